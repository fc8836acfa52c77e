/*
 * Extends ResBase with an item version, an Int32 remaining count, added items in three lists split
 * by item type, and a separate list of removed ItemInfo entries.
 */
using System;
using System.Collections.Generic;
public class ResUseGambleHammer : ResBase
{
	public Int64 mItemVersion;
	public List<ItemInfo> mListAddItem = new List<ItemInfo>();
	public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
	public Int32 mRemainGambleCnt;
	public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	public List<ItemInfo> mListRemoveItem = new List<ItemInfo>();
}
