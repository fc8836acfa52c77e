namespace masquerade_netmodule
{
    // mReward: 1 under way, 2 reward taken.
    public class Mission_Info
    {
        public int mPoint;
        public byte mReward;
    }
}
