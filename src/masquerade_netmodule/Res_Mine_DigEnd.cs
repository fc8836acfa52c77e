/*
 * Reply data on top of ResBase: gold and rubies left, the item version, and the items added. The
 * added items are split into three lists by kind (plain, jewel and equip), and each list starts
 * empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Mine_DigEnd : ResBase
    {
        public int mRemainGold;
        public int mRemainRuby;
        public long mItemVersion;
        public List<ItemInfo> mListAddItem = new List<ItemInfo>();
        public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
        public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
    }
}
