using System.Collections.Generic;
using UnityEngine;
using System;

namespace masquerade_netmodule
{
	//
	// 유저가 소유하고 있는 아이템 리스트를 반환한다.
	public class	ResGetItemList : ResBase {
		/// <summary>
		/// A long version number travels with the item list it describes.
		/// </summary>
		public long		mItemVersion;				// Item Version
		public List< ItemInfo >		mItemList = new List<ItemInfo>();			// 장창아이템 리스트
	} // ResGetItemList		

} // masquerade_netmodule
