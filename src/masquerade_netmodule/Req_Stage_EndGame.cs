/*
 * Ends a stage: its id, the gained drop items, the quest ids, the clear time, and the combo and
 * NPC kill counts. Both lists start empty, not null.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Req_Stage_EndGame
    {
        public int mStageID;
        public List<DropItemInfo> mListGainItem = new List<DropItemInfo>();
        public List<int> mListQuest = new List<int>();
        public int mClearTime;
        public int mComboCount;
        public int mKillNPCCount;
    }
}
