/*
 * One attending user: index, kill count, name, and character and badge ids.
 */
namespace masquerade_netmodule
{
    public class CorpBattleUser
    {
        public long mUserIdx;
        public int mKillCount;
        public string mUserName;
        public int mCharID;
        public int mBadgeID;
    }
}
