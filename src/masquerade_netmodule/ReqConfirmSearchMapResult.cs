using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 탐색결과 확인요청
	public class	ReqConfirmSearchMapResult {
		public long			mSearchMapIdx;					// 맵탐색 IDX
		/// <summary>
		/// Starts empty; only the selected subset of friends is added and sent.
		/// </summary>
		public List< long >	mConfirmFriendList = new List< long >();	// 확인한 특정 친구 (기존 배열을 Request 단계에서 select)
	} // ReqConfirmSearchMapResult



} // masquerade_netmodule
