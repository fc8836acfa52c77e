/*
 * Reply data on top of ResBase: a money type byte with the balance left in that money, the item
 * version, and the items added. The added items come in three lists (plain, jewel and equip), each
 * starting empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_WanderShop_BuyItem : ResBase
    {
        public byte mMoneyType;
        public int mRemainMoney;
        public long mItemVersion;
        public List<ItemInfo> mListAddItem = new List<ItemInfo>();
        public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
        public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
    }
}
