using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 채굴 시작
	public class	ReqDigMineStart {
		/// <summary>
		/// 0xFFFFFFFF is 4294967295 as a long, not -1; send that exact value.
		/// </summary>
		public long		mMineIdx;						// 채굴할 광산의 광산인덱스 0xFFFFFFFF 이면 메인메뉴용
		public long		mUserIdx;						// 채굴할 광산의 유저인덱스 0xFFFFFFFF 이면 메인메뉴용
	} // ReqDigMineStart		

} // masquerade_netmodule
