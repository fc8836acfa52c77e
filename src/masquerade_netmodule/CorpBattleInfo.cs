/*
 * One entry of the corps battle list: its index and id, a byte status, the remaining NPC count,
 * the owner's index and nickname, the remaining time, mFirstJoin and the attendance count.
 */
namespace masquerade_netmodule
{
    public class CorpBattleInfo
    {
        public long mCorpBattleIdx;
        public int mCorpBattleID;
        public byte mStatus;
        public int mRemainNPCCnt;
        public long mOwnerUserIdx;
        public string mOwnerNickname;
        public int mRemainTime;
        public byte mFirstJoin;
        public int mAttendUserCnt;
    }
}
