/*
 * Reply data on top of ResBase: the time left, rubies left and the shop's item slots.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_WanderShop_RefreshItemList : ResBase
    {
        public int mRemainTime;
        public int mRemainRuby;
        public List<ShopItem> mListShopItem = new List<ShopItem>();
    }
}
