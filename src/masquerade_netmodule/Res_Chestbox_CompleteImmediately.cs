/*
 * Adds the ruby balance left to the base result.
 */
namespace masquerade_netmodule
{
    public class Res_Chestbox_CompleteImmediately : ResBase
    {
        public int mRemainRuby;
    }
}
