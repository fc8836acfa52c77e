using UnityEngine;

namespace masquerade_netmodule
{
	//	개별 플레이 로그
	public class	PlayLog {
		public float	mOwnerPosX;				// ownner 위치 X
		public float	mOwnerPosZ;				// ownner 위치 Z
		public float	mDefensePosX;			// 상대 위치 X
		public float	mDefensePosZ;			// 상대 위치 Z
		/// <summary>
		/// Codes 0 to 7; mDamage below holds damage or an amount given, depending on this type.
		/// </summary>
		public int		mAttckType;				// 공격타입 (0:공격실패 1:적금화1, 2:적금화2, 3:아군금화 4적HP:, 5:아군HP, 
		// 6 적 토핑, 7:아군 토핑)
		public int		mDamage;				// 데미지 or 지급량
	} // PlayLog		


} // masquerade_netmodule
