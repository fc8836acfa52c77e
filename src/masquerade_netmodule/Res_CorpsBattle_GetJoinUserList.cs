/*
 * Adds the list of users attending a corps battle, which starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_CorpsBattle_GetJoinUserList : ResBase
    {
        public List<CorpBattleUser> mlistAttendUser = new List<CorpBattleUser>();
    }
}
