/*
 * Extends ResBase with exp, ruby and game money amounts, an item version, Int16 remaining stamina,
 * three typed added-item lists, new mask IDs and NewSkillInfo entries.
 */
using System;
using System.Collections.Generic;
public class Res_Quest_Reward : ResBase
{
	public Int32 mExp;
	public Int32 mRuby;
	public Int32 mGameMoney;
	public Int64 mItemVersion;
	public Int16 mRemainStamina;
	public List<ItemInfo> mListAddItem = new List<ItemInfo>();
	public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
	public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	public List<Int32> mNewMask = new List<Int32>();
	public List<NewSkillInfo> mNewSkill = new List<NewSkillInfo>();
}
