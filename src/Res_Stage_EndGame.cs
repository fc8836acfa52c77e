/*
 * Extends ResBase with every field of ResClearStage, and adds a total clear star point, new masks
 * and skills, a Byte new-post value, event money, extra added items and a list of buffs.
 */
using System;
using System.Collections.Generic;
public class Res_Stage_EndGame : ResBase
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
	public Int32 mTotalClearStarPoint;
	public List<ItemInfo> mListAddItem = new List<ItemInfo>();
	public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
	public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	public List<Int32> mNewMask = new List<Int32>();
	public List<NewSkillInfo> mNewSkill = new List<NewSkillInfo>();
	public Byte mNewPost;
	public Int32 mEventMoney;
	/// <summary>
	/// The extra lists hold only ItemInfo and ItemInfo_Equip entries, with no extra jewel list.
	/// </summary>
	public List<ItemInfo> mListAddItem_Extra = new List<ItemInfo>();
	public List<ItemInfo_Equip> mListAddItem_Equip_Extra = new List<ItemInfo_Equip>();
	/// <summary>
	/// Each BuffInfo pairs an event_id with a float multiply value.
	/// </summary>
	public List<BuffInfo> mListBuff = new List<BuffInfo>();
}
