using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 약탈대상 목록 요청
	public class	ReqGetPlunderMineList {
		/// <summary>
		/// The main menu value is positive 4294967295, as in the dig requests.
		/// </summary>
		public long		mMineIdx;						// 채굴할 광산의 광산인덱스 0xFFFFFFFF 이면 메인메뉴용
	} // ReqGetPlunderMineList		



} // masquerade_netmodule
