using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 진영전 전투 결과
	public class	Req_PVP_EndBattle {
		public string	mPVPSessionKey;							// 진영전 공략 시작시 서버에서 발급한 세션키
		/// <summary>
		/// A partial win reports 0, so only a full win sends 1.
		/// </summary>
		public byte		mPVPResult;								// 전투 결과 0:실패 1:승리 (일부 였을 경우 0)
		public int		mClearTime;								// Clear 시간 (초)
		public int		mPCTotalDamage;							// PC가 준 총 데미지
		public int		mNPCTotalDamage;						// NPC가 준 총 데미지
		public List< PVP_PlayLog >	mPlayLog = new List<PVP_PlayLog>();		// 개별 플레이 로그
	} // Req_PVP_EndBattle		

	//	개별 플레이 로그
	public class	PVP_PlayLog {
		public byte		mPlayer;								// 공격 한 사람 0: 내가, 1:상대
		/// <summary>
		/// Damage for the side named by mPlayer in this entry.
		/// </summary>
		public int		mDamage;								// data
		public int		mEventTime;								// 이벤트 발생 시간
	} // PVP_PlayLog		



} // masquerade_netmodule
