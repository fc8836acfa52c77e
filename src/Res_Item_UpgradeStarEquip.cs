/*
 * Extends ResBase with game money, item version, the upgraded item's index, ID, Int16 bonus and
 * sub-abilities, the material's index, ID and count, new skill IDs, three typed added-item lists
 * and remaining ruby.
 */
using System;
using System.Collections.Generic;
public class Res_Item_UpgradeStarEquip : ResBase
{
	public Int32 mGameMoney;
	public Int64 mItemVersion;
	public Int64 mItemIdx;
	public Int32 mItemID;
	public Int16 mItemBonus;
	/// <summary>
	/// Entries are masquerade_netmodule.ItemSubAbility objects, and the list starts empty rather
	/// than null.
	/// </summary>
	public List<masquerade_netmodule.ItemSubAbility> mlistSubAbility = new List<masquerade_netmodule.ItemSubAbility>();
	public Int64 mMeterialIdx;
	public Int32 mMeterialID;
	public Int16 mMeterialCount;
	public List<Int32> mNewSkillList = new List<Int32>();
	public List<ItemInfo> mListAddItem = new List<ItemInfo>();
	public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
	public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	public Int32 mRemainRuby;
}
