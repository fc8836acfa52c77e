/*
 * Pairs an item id with its count; fields only, no behavior.
 */
namespace masquerade_netmodule
{
    public class ChestItemInfo
    {
        public int mItemID;
        public int mItemCount;
    }
}
