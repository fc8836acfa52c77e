namespace masquerade_netmodule
{
    public class CorpBattleUser
    {
        public long mUserIdx;
        public int mKillCount;
    }
}
