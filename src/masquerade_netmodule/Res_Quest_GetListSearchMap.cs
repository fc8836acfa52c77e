/*
 * Reply data on top of ResBase: a list of search quest entries, which starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Quest_GetListSearchMap : ResBase
    {
        public List<SearchQuestInfo> mlistQuest = new List<SearchQuestInfo>();
    }
}
