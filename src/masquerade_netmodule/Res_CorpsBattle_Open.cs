/*
 * Adds the opened battle's id and the ticket count left.
 */
namespace masquerade_netmodule
{
    public class Res_CorpsBattle_Open : ResBase
    {
        public int mCorpsBattleID;
        public int mRemainCorpsBattleTicketCnt;
    }
}
