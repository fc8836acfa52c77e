/*
 * Adds the user's position stage id, ticket count and time left until a ticket is added.
 */
namespace masquerade_netmodule
{
    public class Res_InfiniteTop_GetMyInfo : ResBase
    {
        public int mPositionStageID;
        public int mTicketCount;
        public int mRemainTimeAddTicket;
    }
}
