using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 채굴 종료
	public class	Req_Mine_DigEnd {
		/// <summary>
		/// The main menu value 0xFFFFFFFF is 4294967295 here, not -1.
		/// </summary>
		public long		mMineIdx;						// 채굴할 광산의 광산인덱스 0xFFFFFFFF 이면 메인메뉴용
	} // Req_Mine_DigEnd		

} // masquerade_netmodule
