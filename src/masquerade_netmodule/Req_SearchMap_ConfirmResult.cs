using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	//맵탐색 결과 확인하기
	public class	Req_SearchMap_ConfirmResult {
		/// <summary>
		/// Confirms in batches: every listed exploration index goes in one request.
		/// </summary>
		public List< long >		mConfirmSearchMapList = new List< long >();			// 확인할 SearchMap IDX 목록
	} // Req_SearchMap_ConfirmResult		


} // masquerade_netmodule
