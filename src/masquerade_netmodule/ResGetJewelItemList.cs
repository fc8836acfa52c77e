using System.Collections.Generic;
using UnityEngine;
using System;

namespace masquerade_netmodule
{
	//
	// 유저가 소유하고 있는 원석 리스트를 반환한다.
	public class	ResGetJewelItemList : ResBase {
		/// <summary>
		/// Jewels carry their own version field, apart from the item list version.
		/// </summary>
		public long		mItemVersion;				// Jewel Item Version
		public List< ItemInfo_Jewel >		mItemList = new List<ItemInfo_Jewel>();			// 장창원석 리스트
	} // ResGetJewelItemList		

} // masquerade_netmodule
