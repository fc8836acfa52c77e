/*
 * Reply data on top of ResBase for intensifying an equip: a success byte, the item's id and bonus,
 * game money, the item version and a list of material entries, which starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Item_Intensify_Equip : ResBase
    {
        public byte mIsSuccess;
        public int mItemID;
        public short mItemBonus;
        public int mGameMoney;
        public long mItemVersion;
        public List<MeterialInfo> mMeterialInfo = new List<MeterialInfo>();
    }
}
