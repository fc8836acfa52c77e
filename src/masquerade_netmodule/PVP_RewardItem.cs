/*
 * A reward item id paired with its count.
 */
namespace masquerade_netmodule
{
    public class PVP_RewardItem
    {
        public int mRewardItemID;
        public int mRewardItemCount;
    }
}
