/*
 * Extends ResBase with stage-result fields: stamina, a Byte clear level, exp and currency amounts,
 * an item version, a removed spot, and lists of cleared quests, opened spots and added items split
 * by item type.
 */
using System;
using System.Collections.Generic;
public class ResClearStage : ResBase
{
	public Int16 mStamina;
	public Byte mClearLevel;
	public Int32 mExp;
	public Int32 mGameMoney;
	public Int32 mRuby;
	public Int64 mItemVersion;
	public List<Int32> mListClearQuest = new List<Int32>();
	public Int32 mRemoveSpotID;
	public List<Int32> mListOpenSpotID = new List<Int32>();
	public List<ItemInfo> mListAddItem = new List<ItemInfo>();
	public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
	public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
}
