/*
 * Reply data on top of ResBase: gold and tickets left, and the time until the next ticket.
 */
namespace masquerade_netmodule
{
    public class Res_InfiniteTop_UseGoldbox : ResBase
    {
        public int mRemainGold;
        public int mRemainTicket;
        public int mRemainTimeAddTicket;
    }
}
