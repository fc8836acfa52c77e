namespace masquerade_netmodule
{
    // mMoneyType: 1 ruby, 2 gold, 3 friend points.
    public class ShopItem
    {
        public byte mSlotID;
        public int mItemID;
        public int mItemCount;
        public byte mMoneyType;
        public int mPrice;
    }
}
