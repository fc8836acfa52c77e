/*
 * Reply data on top of ResBase: the group, the points, the season and top rankings, the arena
 * points and rubies added, and a list of reward items.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_PVP_ConfirmReward : ResBase
    {
        public int mGroupID;
        public int mPoint;
        public int mSeasonRanking;
        public int mHistoryuTopRanking;
        public int mAddArenaPoint;
        public int mAddRuby;
        public List<PVP_RewardItem> mListRewardItem = new List<PVP_RewardItem>();
    }
}
