using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//	맵탐색 파견 정보
	public class	SearchMap_Dispatch {
		public int		mSearchMapID;				// 맵 ID
		public long		mSearchMapUserIdx;			// 탐색할 맵의 유저 IDX
	} // SearchMap_Dispatch		

	//
	// 맵탐색 파견
	public class	Req_SearchMap_Dispatch {
		/// <summary>
		/// Several maps go in one request, one entry per map and owner.
		/// </summary>
		public List< SearchMap_Dispatch >	mSearchMapList = new List< SearchMap_Dispatch >();	// 파견할 맵 목록
	} // Req_SearchMap_Dispatch		



} // masquerade_netmodule
