using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 약탈대상 목록 요청
	public class	Req_Mine_GetPlunderList {
		/// <summary>
		/// Same 0xFFFFFFFF main menu value as the other mine requests.
		/// </summary>
		public long		mMineIdx;						// 채굴할 광산의 광산인덱스 0xFFFFFFFF 이면 메인메뉴용
	} // Req_Mine_GetPlunderList		



} // masquerade_netmodule
