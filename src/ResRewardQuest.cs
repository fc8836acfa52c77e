/*
 * Extends ResBase with exp, ruby and game money amounts, an item version, three added-item lists
 * split by item type, and one new skill ID.
 */
using System;
using System.Collections.Generic;
public class ResRewardQuest : ResBase
{
	public Int32 mExp;
	public Int32 mRuby;
	public Int32 mGameMoney;
	public Int64 mItemVersion;
	public List<ItemInfo> mListAddItem = new List<ItemInfo>();
	public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
	public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	public Int32 mNewSkillID;
}
