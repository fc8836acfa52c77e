/*
 * Reply data on top of ResBase: a play session key, the next continue's ruby cost and the
 * continues left.
 */
namespace masquerade_netmodule
{
    public class Res_WeekDungeon_StartStage : ResBase
    {
        public string mPlaySessionKey;
        public int mNextContinueNeedRuby;
        public int mRemainContinueCount;
    }
}
