/*
 * Reply data on top of ResBase: gold and rubies left, the item version, and the items added in
 * plain and equip lists, with no jewel list here. It also carries new mask ids.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_WeekDungeon_EndStage : ResBase
    {
        public int mRemainGold;
        public int mRemainRuby;
        public long mItemVersion;
        public List<ItemInfo> mListAddItem = new List<ItemInfo>();
        public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
        public List<int> mNewMask = new List<int>();
    }
}
