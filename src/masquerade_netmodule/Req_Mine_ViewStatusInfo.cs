using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 지도에서 볼 광산 상태
	public class	Req_Mine_ViewStatusInfo {
		/// <summary>
		/// Pass 4294967295, the long value of 0xFFFFFFFF, for the main menu view.
		/// </summary>
		public long		mMineIdx;						// 채굴할 광산의 광산인덱스 0xFFFFFFFF 이면 메인메뉴용
	} // Req_Mine_ViewStatusInfo		

} // masquerade_netmodule
