/*
 * Reply data on top of ResBase: only the ruby balance left.
 */
namespace masquerade_netmodule
{
    public class Res_SearchMap_CompleteDispatchImmediately : ResBase
    {
        public int mRemainRuby;
    }
}
