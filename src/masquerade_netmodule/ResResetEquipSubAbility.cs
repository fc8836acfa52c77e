using System.Collections.Generic;
using UnityEngine;
using System;

namespace masquerade_netmodule
{
	//
	// 장비 재련
	public class	ResResetEquipSubAbility : ResBase {
		public int		mRuby;						// Ruby
		public long		mItemVersion;				// Version
		public long		mEquipIdx;					// 장비 아이템 Index
		/// <summary>
		/// The sub abilities belong to the item at mEquipIdx; the list starts empty.
		/// </summary>
		public List< ItemSubAbility >	mListSubAbility = new List< ItemSubAbility >();		// 재련된 SubAbility
	} // ResResetEquipSubAbility		

} // masquerade_netmodule
