/*
 * Reply data on top of ResBase: rubies left, the item version, one jewel item index and a list of
 * jewel indexes.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Item_UninstallJewelFromEquip : ResBase
    {
        public int mRemainRuby;
        public long mItemVersion;
        public long mJewelItemIdx;
        public List<long> mJewelList = new List<long>();
    }
}
