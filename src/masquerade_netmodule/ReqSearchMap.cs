using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 맵 탐색
	public class	ReqSearchMap {
		public int				mSearchMapID;		// 맵 ID
		/// <summary>
		/// Starts empty; each entry is a friend user index to explore for.
		/// </summary>
		public List< long >		friendList = new List<long>();	// 친구에게 맵 탐색
	} // ReqSearchMap		

} // masquerade_netmodule
