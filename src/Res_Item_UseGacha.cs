/*
 * Extends ResBase with three typed added-item lists, remaining ruby, gold, FP, topaz and stamina,
 * a list of gacha results, new mask IDs and an item version.
 */
using System;
using System.Collections.Generic;
public class Res_Item_UseGacha : ResBase
{
	public List<ItemInfo> mListAddItem = new List<ItemInfo>();
	public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
	public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	public Int32 mRemainRuby;
	public Int32 mRemainGold;
	/// <summary>
	/// Results are masquerade_netmodule.Gacha_Result entries, held apart from the added-item lists
	/// above.
	/// </summary>
	public List<masquerade_netmodule.Gacha_Result> mListGacha_Result = new List<masquerade_netmodule.Gacha_Result>();
	public List<Int32> mNewMask = new List<Int32>();
	public Int32 mRemainFP;
	public Int64 mItemVersion;
	public Int32 mRemainTopaz;
	public Int32 mRemainStamina;
}
