/*
 * One mine as a response carries it: its index and id, its search map, its digging state, the time
 * left and its defender.
 */
namespace masquerade_netmodule
{
    // mMineType: 0 no digging, 2 digging finished (MineType).
    public class MineInfo
    {
        public long mMineIdx;
        public int mMineID;
        public int mSearchMapID;
        public byte mMineType;
        public int mRemainTime;
        public MineDefenserInfo mineDefenserInfo;
    }
}
