using System.Collections.Generic;

namespace masquerade_netmodule
{
    // mListChangeItem: each sold item with the count left (0 = gone).
    public class Res_Item_Sell : ResBase
    {
        public int mGameMoney;
        public long mItemVersion;
        public List<SellItem> mListChangeItem = new List<SellItem>();
    }
}
