/*
 * Adds a play session key and the count of continues left.
 */
namespace masquerade_netmodule
{
    public class Res_CorpsBattle_StartBossGame : ResBase
    {
        public string mCorpPlaySessionKey;
        public int mRemainContinueCnt;
    }
}
