/*
 * Reply data on top of ResBase: a play session key and the rubies a continue costs.
 */
namespace masquerade_netmodule
{
    public class Res_InfiniteTop_StartStage : ResBase
    {
        public string mPlaySessionKey;
        public int mContinueNeedRuby;
    }
}
