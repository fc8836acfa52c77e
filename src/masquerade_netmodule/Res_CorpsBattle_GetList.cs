/*
 * Adds the corps battle list, which starts empty, and the user's ticket count.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_CorpsBattle_GetList : ResBase
    {
        public List<CorpBattleInfo> mListCorpBattleInfo = new List<CorpBattleInfo>();
        public int mCorpsBattleTicket;
    }
}
