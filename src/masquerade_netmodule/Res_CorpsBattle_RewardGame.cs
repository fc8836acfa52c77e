/*
 * Adds a corps battle reward: remaining gold, item version, plain and equipment item lists, new
 * mask ids and the attending users. Every list starts empty, so a response without a section reads
 * as no entries.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_CorpsBattle_RewardGame : ResBase
    {
        public int mRemainGold;
        public long mItemVersion;
        public List<ItemInfo> mListAddItem = new List<ItemInfo>();
        public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
        public List<int> mNewMask = new List<int>();
        public List<CorpBattleUser> mlistAttendUser = new List<CorpBattleUser>();
    }
}
