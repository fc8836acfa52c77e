/*
 * Gathers the city state into one response on top of the base result: monthly shop entries and
 * their timer, shop ids, counts of mines, unread posts, search quests and waiting mission and
 * achievement rewards, the attendance timer, buffs, a friend version and several byte flags. Its
 * three lists start empty, so a section the response leaves out reads as no entries rather than
 * null.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    // mSearchMapStatus: 0 none, 1 a search under way, 2 a search done with its reward waiting.
    public class Res_General_GetCityInfo : ResBase
    {
        public List<City_MonthlyInfo> mMonthlyList = new List<City_MonthlyInfo>();
        public int mMonthlyRemainTime;
        public List<int> mListShopID = new List<int>();
        public int mMineCount;
        public int mNonReadPostCnt;
        public int mSearchQuestCnt;
        public byte mSearchMapStatus;
        public int mAttendanceRemainTime;
        public byte mCorpsBattleExist;
        public int mExistWanderShop;
        public List<City_BuffInfo> mListBuff = new List<City_BuffInfo>();
        public int mMissionRewardCount;
        public int mAchievementRewardCount;
        public long mFriendVersion;
        public byte mEventMoneyOn;
        public byte mOpenChestCompleteCnt;
    }
}
