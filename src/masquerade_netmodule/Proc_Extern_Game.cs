/*
 * Declares response and record types as plain classes with public fields and no methods. Each Res_
 * class extends ResBase and adds the values that one reply carries. The other classes are element
 * records that those replies hold in lists or single fields. Every list field is created empty at
 * construction, so readers can iterate it without a null check, while single-object fields,
 * strings and scalars start at null or zero until assigned. Several element types are shared, so a
 * change to one, such as ItemInfo_Equip or Gacha_Result, reaches every reply that uses it.
 */
namespace masquerade_netmodule
{

/// <summary>
/// Field widths differ between similar classes: mRemainStamina is a short here, capping it at
/// 32767, but an int in the shop replies. mListGacha_Result reuses Gacha_Result from
/// Res_Shop_BuyGachaItem.
/// </summary>
public class Res_Mission_Reward : ResBase
{
    public int mRemainGold;
    public int mRemainRuby;
    public int mRemainTopaz;
    public int mRemainEventMoney;
    public short mRemainStamina;
    public int mChangeVIPExp;
    public short mVIPLevel;
    public long mItemVersion;
    public System.Collections.Generic.List<int> mListMissionID = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
    public System.Collections.Generic.List<Gacha_Result> mListGacha_Result = new System.Collections.Generic.List<Gacha_Result>();
    public System.Collections.Generic.List<int> mNewMask = new System.Collections.Generic.List<int>();
}

/// <summary>
/// Element of Res_Chat_GetMessage.mChatList; mUserName and mMessage stay null unless assigned, so
/// display code must allow for null text.
/// </summary>
public class ChatInfo
{
    public short mChatType;
    public long mChatSeqID;
    public long mUserIdx;
    public string mUserName;
    public string mMessage;
}

public class Res_Chat_GetChannelID : ResBase
{
    public long mChannelID;
}

public class Res_Chat_GetMessage : ResBase
{
    public System.Collections.Generic.List<ChatInfo> mChatList = new System.Collections.Generic.List<ChatInfo>();
}

/// <summary>
/// Declares no fields of its own, so an instance carries only what ResBase defines.
/// </summary>
public class Res_Chat_SendMessage : ResBase
{
}

public class Res_Chat_EnterChannel : ResBase
{
    public long mEnterChannelID;
}

/// <summary>
/// The semicolon after the closing brace is an empty declaration that C# accepts and ignores;
/// MonthlyItemInfo and PersonGachaInfo end the same way.
/// </summary>
public class Chat_Notice
{
    public short mType;
    public string mMessage;
};

public class Res_Chat_GetNoticeMessage : ResBase
{
    public System.Collections.Generic.List<Chat_Notice> mNotice = new System.Collections.Generic.List<Chat_Notice>();
}

/// <summary>
/// Element of Res_Shop_GetMonthlyItemInfo.mlistMonthly. Its four mAdd fields match those in
/// Res_Shop_RecvMonthlyItem, where they sit directly on the reply instead.
/// </summary>
public class MonthlyItemInfo
{
    public int mShopID;
    public int mRemainNextBuyItem;
    public int mRemainNextRecvTime;
    public int mAddRuby;
    public int mAddGold;
    public int mAddActionPoint;
    public int mAddTopaz;
};

public class Res_Shop_GetMonthlyItemInfo : ResBase
{
    public System.Collections.Generic.List<MonthlyItemInfo> mlistMonthly = new System.Collections.Generic.List<MonthlyItemInfo>();
}

/// <summary>
/// mFirstInAppPurchase is a byte, holding 0 to 255, and Res_Shop_BuyPackageItem_Money uses the same
/// field name and type.
/// </summary>
public class Res_Shop_BuyMonthlyItem : ResBase
{
    public int mShopID;
    public int mRemainRuby;
    public int mRemainNextRecvTime;
    public int mAddPostCount;
    public int mRemainNextBuyItem;
    public byte mFirstInAppPurchase;
}

public class Res_Shop_RecvMonthlyItem : ResBase
{
    public int mRemainNextRecvTime;
    public int mAddRuby;
    public int mAddGold;
    public int mAddTopaz;
    public int mAddActionPoint;
    public int mAddPostCount;
}

/// <summary>
/// Both counts are shorts, so neither can exceed 32767. Res_Shop_BuyPackageItem_Money reports
/// counts of the same width as mMaxBuyCount and mBuyCanCount.
/// </summary>
public class Shop_PackageInfo
{
    public int mShopID;
    public short mMaxStockCnt;
    public short mBuyCanCnt;
}

public class Res_Shop_GetPackageItemInfo_Money : ResBase
{
    public System.Collections.Generic.List<Shop_PackageInfo> mPackageList = new System.Collections.Generic.List<Shop_PackageInfo>();
}

public class Res_Shop_BuyPackageItem_Money : ResBase
{
    public int mBuyShopID;
    public short mMaxBuyCount;
    public short mBuyCanCount;
    public int mAddPostCount;
    public byte mFirstInAppPurchase;
}

/// <summary>
/// mMoneyType is a byte here and in GachaItemInfo and EventGachaItemInfo, but an int in
/// Costume_Buy_RemainMoneyInfo, so copying a value from there into these needs an explicit cast.
/// </summary>
public class ShopItemInfo
{
    public int mShopItemID;
    public byte mMoneyType;
    public int mOriginalPrice;
    public int mRealPrice;
    public short mMaxBuyCnt;
    public short mCanBuyCnt;
    public int mRemainResetTime;
}

public class Res_Shop_GetPackageItemInfo : ResBase
{
    public System.Collections.Generic.List<ShopItemInfo> mPackageList = new System.Collections.Generic.List<ShopItemInfo>();
}

/// <summary>
/// Added items arrive split across three lists by element type: ItemInfo, ItemInfo_Jewel and
/// ItemInfo_Equip. The same trio recurs in the mission, gacha, person gacha, event gacha and
/// tutorial replies, so code applying these results must read all three.
/// </summary>
public class Res_Shop_BuyPackageItem : ResBase
{
    public int mRemainRuby;
    public int mRemainGold;
    public int mRemainFP;
    public int mRemainArenaPoint;
    public int mRemainStamina;
    public int mRemainTopaz;
    public int mRemainEventMoney;
    public int mChangeVIPExp;
    public long mItemVersion;
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
}

public class GachaItemInfo
{
    public int mGachaItemID;
    public byte mMoneyType;
    public int mOriginalPrice;
    public int mRealPrice;
    public int mRemainFreeTime;
    public short mMaxBuyCount;
    public short mCanBuyCount;
}

public class Res_Shop_GetGachaItemInfo : ResBase
{
    public System.Collections.Generic.List<GachaItemInfo> mGachaList = new System.Collections.Generic.List<GachaItemInfo>();
}

/// <summary>
/// Not interchangeable with EventGacha_Result, which adds mItemSlot and orders its fields
/// differently; Res_Mission_Reward and Res_Shop_BuyGachaItem both hold lists of this type.
/// </summary>
public class Gacha_Result
{
    public byte mItemType;
    public int mItemID;
    public int mItemCount;
    public byte mFixType;
}

public class Res_Shop_BuyGachaItem : ResBase
{
    public int mRemainRuby;
    public int mRemainGold;
    public int mRemainFP;
    public int mRemainArenaPoint;
    public int mRemainTopaz;
    public int mRemainEventMoney;
    public int mRemainStamina;
    public long mItemVersion;
    public int mRemainFreeTime;
    public short mMaxBuyCount;
    public short mCanBuyCount;
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
    public System.Collections.Generic.List<Gacha_Result> mListGacha_Result = new System.Collections.Generic.List<Gacha_Result>();
    public System.Collections.Generic.List<int> mNewMask = new System.Collections.Generic.List<int>();
}

/// <summary>
/// Shared by Res_Shop_GetPersonGachaInfo.mPeekItemList and Res_Shop_BuyPersonGachaItem.mGachaInfo,
/// so the listing and the purchase describe entries with the same four fields.
/// </summary>
public class PersonGachaInfo
{
    public short mSlotID;
    public int mItemID;
    public int mItemCount;
    public byte mItemType;
};

public class Res_Shop_GetPersonGachaInfo : ResBase
{
    public byte mFirstItemType;
    public int mFirstItemID;
    public int mFirstItemCount;
    public int mOriginalPrice;
    public int mRealPrice;
    public int mRemainTimeFreeTicket;
    public int mRefreshNeedRuby;
    public int mRemainBuyCount;
    
    public System.Collections.Generic.List<PersonGachaInfo> mPeekItemList = new System.Collections.Generic.List<PersonGachaInfo>();
}

public class Res_Shop_RefreshPersonGacha : ResBase
{
    public int mRemainRuby;
}

/// <summary>
/// Has no Gacha_Result list; its returned entries arrive as PersonGachaInfo in mGachaInfo, next to
/// the usual three add-item lists.
/// </summary>
public class Res_Shop_BuyPersonGachaItem : ResBase
{
    public int mRemainFreeNextTime;
    public int mRemainRuby;
    public int mRemainGold;
    public int mRemainFP;
    public int mRemainStamina;
    public long mItemVersion;
    
    public System.Collections.Generic.List<PersonGachaInfo> mGachaInfo = new System.Collections.Generic.List<PersonGachaInfo>();
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
    public System.Collections.Generic.List<int> mNewMask = new System.Collections.Generic.List<int>();
}

// Event Gacha Info
public class EventGachaWinUserInfo
{
    public long mUserIdx;
    public int mCharID;
    public int mBadgeID;
    public short mLevel;
    public string mUserName;
}

/// <summary>
/// Each instance creates its own empty mWinUserList, so two EventGachaItemInfo entries never share
/// one list of winners.
/// </summary>
public class EventGachaItemInfo
{
    public int mGachaID;
    public byte mMoneyType;
    public int mOriginalPrice;
    public int mRealPrice;
    public int mRemainFreeTime;
    public System.Collections.Generic.List<EventGachaWinUserInfo> mWinUserList = new System.Collections.Generic.List<EventGachaWinUserInfo>();
}

public class Res_Shop_GetEventGachaItemInfo : ResBase
{
    public int mTicketCount;
    public System.Collections.Generic.List<EventGachaItemInfo> mGachaList = new System.Collections.Generic.List<EventGachaItemInfo>();
}

public class EventGacha_Result
{
    public byte mItemSlot;
    public byte mItemType;
    public int mItemID;
    public int mItemCount;
}

public class Res_Shop_BuyEventGachaItem : ResBase
{
    public int mRemainRuby;
    public int mRemainGold;
    public int mRemainFP;
    public int mRemainArenaPoint;
    public int mRemainTopaz;
    public int mRemainEventMoney;
    public int mRemainGachaTicket;
    public int mRemainStamina;
    public long mItemVersion;
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
    public System.Collections.Generic.List<EventGacha_Result> mListGacha_Result = new System.Collections.Generic.List<EventGacha_Result>();
    public System.Collections.Generic.List<int> mNewMask = new System.Collections.Generic.List<int>();
}

public class ModifyItemInfo
{
    public long mItemIdx;
    public short mItemCount;
}

/// <summary>
/// Reports changes as ModifyItemInfo entries, each a long item index with a short count, in place
/// of the three add-item lists the purchase replies use.
/// </summary>
public class Res_Shop_ReceiveEventGachaItem : ResBase
{
    public int mRemainTicketCount;
    public int mRemainRuby;
    public int mRemainGold;
    public int mRemainFP;
    public int mRemainArenaPoint;
    public int mRemainTopaz;
    public int mRemainEventMoney;
    public int mRemainStamina;
    public long mItemVersion;
    public System.Collections.Generic.List<ModifyItemInfo> mListModifyItem = new System.Collections.Generic.List<ModifyItemInfo>();
}

// 출석 정보 획득
public class Res_Event_GetAttendanceInfo : ResBase
{
    public int mNextAttendTime;
    public int mNextAttendanceID;
}

public class Res_Event_AttendGame : ResBase
{
    public int mAttendanceID;
}

//! 튜토리얼 정보 획득
public class Res_Tutorial_GetCompleteList : ResBase
{
    public System.Collections.Generic.List<int> mCompleteTutorialList = new System.Collections.Generic.List<int>();
}

/// <summary>
/// Carries the same three add-item lists and mNewMask as the purchase replies, plus mItemVersion,
/// but no currency balances.
/// </summary>
public class Res_Tutorial_ClearStep : ResBase
{
    public long mItemVersion;
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
    public System.Collections.Generic.List<int> mNewMask = new System.Collections.Generic.List<int>();
}

public class Res_Equip_GetList : ResBase 
{
    public System.Collections.Generic.List<ItemInfo_Equip> mListEquip = new System.Collections.Generic.List<ItemInfo_Equip>();
}

/// <summary>
/// Eight long fields, one per named slot; Res_Equip_GetInstallInfo returns a list of these rather
/// than a single record.
/// </summary>
public class Equip_InstallInfo
{
    public long mWeapon;
    public long mHead;
    public long mChest;
    public long mLeg;
    public long mFoot;
    public long mRing;
    public long mEarring;
    public long mNecklace;
}

public class Res_Equip_GetInstallInfo : ResBase 
{
    public System.Collections.Generic.List<Equip_InstallInfo> mInstallEquip = new System.Collections.Generic.List<Equip_InstallInfo>();
}

public class Res_Equip_Install : ResBase 
{
    public long mInstallEquipIdx;
    public long mUninstallEquipIdx;
}

public class Res_Equip_Reinforce : ResBase
{
    public long mItemIdx;
    public int mItemID;
    public int mItemExp;
    public int mGameMoney;
    public System.Collections.Generic.List<ItemInfo> mListMaterial = new System.Collections.Generic.List<ItemInfo>();
}

/// <summary>
/// mEquipInfo and mMaterialInfo have no initializer and stay null until assigned, unlike the list
/// fields. Res_Equip_Reforge and Res_Equip_ResetSubability share this shape and differ only in
/// their currency field.
/// </summary>
public class Res_Equip_UpgradeStar : ResBase
{
    public int mRemainGameMoney;
    public ItemInfo_Equip mEquipInfo;
    public ItemInfo mMaterialInfo;
}

public class Res_Equip_Reforge : ResBase
{
    public int mRemainGameMoney;
    public ItemInfo_Equip mEquipInfo;
    public ItemInfo mMaterialInfo;
}

public class Res_Equip_ResetSubability : ResBase
{
    public int mRemainRuby;
    public ItemInfo_Equip mEquipInfo;
    public ItemInfo mMaterialInfo;
}

/// <summary>
/// Carries exactly two deleted item indexes, as separate long fields rather than a list.
/// </summary>
public class Res_Equip_Compose : ResBase
{
    public int mRemainGamemoney;
    public ItemInfo_Equip mEquipInfo;
    public long mDeleteItemIdx1;
    public long mDeleteItemIdx2;
}

public class Res_Equip_TransReinforce : ResBase
{
    public long mTransItemIdx; // 강화 정도를 이전 받을 아이템의 일련번호
    public int mTransItemID;   // 강화 정도를 이전 받을 아이템의 TID
    public int mTransReinforceLv; // 이전한 강화레 벨
    public int mRemainGamemoney; // 연산후 남은 게임머니
    public long mDelItemIdx; // 강화 정도를 이전 해준 아이템의 일련번호
}

/// <summary>
/// Full and current boss health are both long; narrowing either to int would lose any value above
/// 2,147,483,647.
/// </summary>
public class Res_Worldboss_GetInfo : ResBase
{
    public long mBossIdx;
    public int mBossID;
    public long mBossFullHP;
    public long mBossHP;
    public int mRemainTime;
    public byte mStatus;
    public int mRewardRank;
    public int mRewardMaxRank;
    public long mRewardTotalDamage;
    public int mRewardBossID;
}

public class WorldBoss_UserInfo
{
    public long mUserIdx;
    public int mCharID;
    public short mLevel;
    public string mUserName;
    public int mBadgeID;
    public int mRank;
    public long mTotalDamage;
    public int mTotalPlayCount;
}

public class Res_Worldboss_GetRanking : ResBase
{
    public int mMyRank;
    public long mMyTotalDamage;
    public int mMyTotalPlayCount;
    public System.Collections.Generic.List<WorldBoss_UserInfo> mUserList = new System.Collections.Generic.List<WorldBoss_UserInfo>();
}

/// <summary>
/// Reports boss health as long here too, alongside the ticket counts and the mBattleSession string,
/// which stays null unless assigned.
/// </summary>
public class Res_Worldboss_StartGame : ResBase
{
    public int mRemainTicket;
    public int mRemainAddTicketTime;
    public int mBossID;
    public long mBossFullHP;
    public long mBossHP;
    public string mBattleSession;
}

/// <summary>
/// mWinGift and mFirstJoinReward are bytes, while mDailyTotalDamage is a long like the boss health
/// fields.
/// </summary>
public class Res_Worldboss_EndGame : ResBase
{
    public byte mWinGift;
    public byte mFirstJoinReward;
    public long mDailyTotalDamage;
    public int mDailyRank;
    public int mDailyMaxRank;
}

public class Res_Worldboss_BuyTicket : ResBase
{
    public int mRemainUseRuby;
    public int mRemainTicket;
}

public class Res_Worldboss_GetMyTicketInfo : ResBase
{
    public int mRemainTicket;
    public int mRemainAddTicketTime;
}

public class CostumeInfo
{
    public int mCostumeID;
    public byte mUse;
}

/// <summary>
/// Each CostumeInfo in the list pairs an int id with a byte mUse.
/// </summary>
public class Res_Costume_GetList : ResBase
{
    public System.Collections.Generic.List<CostumeInfo> mCostumeList = new System.Collections.Generic.List<CostumeInfo>();
}

/// <summary>
/// mMoneyType is an int here, unlike the byte fields of the shop item records; Res_Costume_Buy
/// holds these in mListMoney.
/// </summary>
public class Costume_Buy_RemainMoneyInfo
{
    public int mMoneyType;
    public int mRemainMoney;
}

public class Res_Costume_Buy : ResBase
{
    public int mAddCostumeID;
    public System.Collections.Generic.List<Costume_Buy_RemainMoneyInfo> mListMoney = new System.Collections.Generic.List<Costume_Buy_RemainMoneyInfo>();
}

/// <summary>
/// mCostumeVisable and mPresetID are bytes, so each holds 0 to 255.
/// </summary>
public class Res_Costume_Use : ResBase
{
    public int mUseCostumeID;
    public byte mCostumeVisable;
    public byte mPresetID;
}

}
