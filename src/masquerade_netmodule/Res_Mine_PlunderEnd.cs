/*
 * Reply data on top of ResBase: the gold and ruby balances left.
 */
namespace masquerade_netmodule
{
    public class Res_Mine_PlunderEnd : ResBase
    {
        public int mRemainGold;
        public int mRemainRuby;
    }
}
