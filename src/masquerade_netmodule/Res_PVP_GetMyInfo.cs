using System.Collections.Generic;

namespace masquerade_netmodule
{
    // The arena as the player sees it: its searching points of the day, the charges left and the
    // ranking of the players.
    public class Res_PVP_GetMyInfo : ResBase
    {
        public int mMaxBrowsingCount;
        public int mRemainBrowsingCount;
        public int mRemainResetTicketcount;
        public List<PVP_RankerInfo> mListRanker = new List<PVP_RankerInfo>();
    }
}
