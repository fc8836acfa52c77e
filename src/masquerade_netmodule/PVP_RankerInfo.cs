namespace masquerade_netmodule
{
    // One player of the arena ranking; mRankMove is the places gained since the last ranking.
    public class PVP_RankerInfo
    {
        public long mUserIdx;
        public string mUserName;
        public int mCharID;
        public int mBadgeID;
        public int mRanking;
        public int mRankMove;
        public int mPoint;
    }
}
