namespace masquerade_netmodule
{
    // One mission's or achievement's progress. mReward: 0 under way, 1 complete with the reward
    // waiting, 2 reward taken.
    public class Mission_Info
    {
        public int mMissionID;
        public int mPoint;
        public byte mReward;
    }
}
