using System.Collections.Generic;
using UnityEngine;
using System;

namespace masquerade_netmodule
{
	//
	// 아이템 구입
	public class	ResBuyItem : ResBase {
		public int		mRuby;						// Ruby
		public int		mGameMoney;					// Game Money
		public long		mItemVersion;				// Version
		public long		mItemIdx;					// Item Index
		public int		mItemID;					// Item ID
		/// <summary>
		/// The count is a short, so one purchase can report at most 32767 added items.
		/// </summary>
		public short		mItemCnt;					// 추가된 아이템의 Count (무기나 요리재료를 여러개 한꺼번에 주도록 아이템 정보로 전달)
		public List< ItemSubAbility >	mListSubAbility = new List< ItemSubAbility >();		// 아이템 SubAbility
	} // ResBuyItem		

} // masquerade_netmodule
