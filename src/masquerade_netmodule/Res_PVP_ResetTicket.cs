/*
 * Reply data on top of ResBase: rubies left, and the browsing and reset ticket counts.
 */
namespace masquerade_netmodule
{
    public class Res_PVP_ResetTicket : ResBase
    {
        public int mRemainRuby;
        public int mMaxBrowsingCount;
        public int mRemainBrowsingCount;
        public int mRemainResetTicketcount;
    }
}
