using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 지도에서 볼 광산 상태
	public class	ReqViewMineStatus {
		/// <summary>
		/// 0xFFFFFFFF equals 4294967295 in a long; -1 is a different value.
		/// </summary>
		public long		mMineIdx;						// 채굴할 광산의 광산인덱스 0xFFFFFFFF 이면 메인메뉴용
	} // ReqViewMineStatus		

} // masquerade_netmodule
