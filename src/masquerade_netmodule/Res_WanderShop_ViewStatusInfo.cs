/*
 * Reply data on top of ResBase: the time left, the refresh count and the shop's item slots.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_WanderShop_ViewStatusInfo : ResBase
    {
        public int mRemainTime;
        public byte mRefreshCount;
        public List<ShopItem> mListShopItem = new List<ShopItem>();
    }
}
