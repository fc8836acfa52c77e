/*
 * Reply data on top of ResBase: the time left, the gold and rubies dug, one added item's id and
 * count, and a list of plundering users.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Mine_ViewStatusInfo : ResBase
    {
        public int mRemainTime;
        public int mDiggingGold;
        public int mDiggingRuby;
        public int mAddItemID;
        public int mAddItemCount;
        public List<PlunderMineUser> mlistPlunderMineUser = new List<PlunderMineUser>();
    }
}
