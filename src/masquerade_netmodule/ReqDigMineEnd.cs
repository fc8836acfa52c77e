using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 채굴 종료
	public class	ReqDigMineEnd {
		/// <summary>
		/// The main menu value is 4294967295 here too, since the field is a long.
		/// </summary>
		public long		mMineIdx;						// 채굴할 광산의 광산인덱스 0xFFFFFFFF 이면 메인메뉴용
	} // ReqDigMineEnd		

} // masquerade_netmodule
