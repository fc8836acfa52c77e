/*
 * Extends ResBase with remaining game money and ruby, new skill IDs, an item version, and added
 * items split into ItemInfo, ItemInfo_Jewel and ItemInfo_Equip lists.
 */
using System;
using System.Collections.Generic;
public class ResInstallEquipToMask : ResBase
{
	public Int32 mRemainGameMoney;
	public List<Int32> mNewSkillList = new List<Int32>();
	public List<ItemInfo> mListAddItem = new List<ItemInfo>();
	public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
	public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	public Int32 mRemainRuby;
	public Int64 mItemVersion;
}
