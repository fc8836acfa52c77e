/*
 * Response data for receiving gacha items: remaining ticket, currency, point and stamina balances,
 * an item version, and three lists of added items split into general, jewel and equipment entries.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Shop_ReceiveGachaItem : ResBase
    {
        public int mRemainTicketCount;
        public int mRemainRuby;		// 가챠 뽑기에서 루비 사용시. 
        public int mRemainGold;		// 가챠 뽑기에서 골드 사용시. 
        public int mRemainFP;
        public int mRemainArenaPoint;
        public int mRemainStamina;
        public long mItemVersion;

        public List<ItemInfo> mListAddItem = new List<ItemInfo>();
        public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
        public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
    }
}
