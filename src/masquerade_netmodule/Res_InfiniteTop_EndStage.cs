using System.Collections.Generic;

namespace masquerade_netmodule
{
    // A tower floor's end: the gold and items after its clear reward.
    public class Res_InfiniteTop_EndStage : ResBase
    {
        public int mRemainGold;
        public long mItemVersion;
        public List<ItemInfo> mListAddItem = new List<ItemInfo>();
        public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
        public List<int> mNewMask = new List<int>();
    }
}
