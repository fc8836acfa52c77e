/*
 * Adds a play session key and the ruby balance left.
 */
namespace masquerade_netmodule
{
    public class Res_CorpsBattle_StartGame : ResBase
    {
        public string mCorpPlaySessionKey;
        public int mRemainRuby;
    }
}
