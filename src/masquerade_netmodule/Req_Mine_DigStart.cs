using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 채굴 시작
	public class	Req_Mine_DigStart {
		public long		mMineIdx;						// 채굴할 광산의 광산인덱스 0xFFFFFFFF 이면 메인메뉴용
		/// <summary>
		/// Both indexes use 4294967295 for the main menu; in a long that is positive, not -1.
		/// </summary>
		public long		mUserIdx;						// 채굴할 광산의 유저인덱스 0xFFFFFFFF 이면 메인메뉴용
	} // Req_Mine_DigStart		

} // masquerade_netmodule
