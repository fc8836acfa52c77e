using System.Collections.Generic;
using UnityEngine;
using System;

namespace masquerade_netmodule
{
	//
	// 유저가 소유하고 있는 아이템 리스트를 반환한다.
	public class	ResGetEquipItemList : ResBase {
		/// <summary>
		/// The equipment list reply carries its own version in the same long field.
		/// </summary>
		public long		mItemVersion;				// Item Version
		public List< ItemInfo_Equip >		mItemList = new List<ItemInfo_Equip>();			// 장창아이템 리스트
	} // ResGetEquipItemList		

} // masquerade_netmodule
