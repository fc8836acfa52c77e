/*
 * Reply data on top of ResBase for setting jewels in an equip: an item version, the equip's index,
 * a list of jewel indexes and one removed jewel's index.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Item_InstallJewelTOEquip : ResBase
    {
        public long mItemVersion;
        public long mEquipIdx;
        public List<long> mJewelList = new List<long>();
        public long mRemoveJewelIdx;
    }
}
