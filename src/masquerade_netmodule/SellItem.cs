/*
 * One item line of a sale: the item's index and a count held as a short.
 */
namespace masquerade_netmodule
{
    public class SellItem
    {
        public long mItemIdx;
        public short mCount;
    }
}
