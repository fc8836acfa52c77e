/*
 * Extends ResBase with added items in three typed lists, a list of removed items, remaining counts
 * and currencies, an item version and a list of new mask IDs.
 */
using System;
using System.Collections.Generic;
public class Res_GambleHammer_Use : ResBase
{
	public List<ItemInfo> mListAddItem = new List<ItemInfo>();
	public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
	public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	public List<ItemInfo> mListRemoveItem = new List<ItemInfo>();
	/// <summary>
	/// Kept as a separate field from mRemainGambleCnt below, and both are Int16.
	/// </summary>
	public Int16 mRemainFreeGambleCnt;
	public Int16 mRemainGambleCnt;
	public Int64 mItemVersion;
	public Int32 mRemainRuby;
	public Int32 mRemainGold;
	public List<Int32> mListNewMask = new List<Int32>();
}
