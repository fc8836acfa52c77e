/*
 * Reply data on top of ResBase: a list of plunder mine entries, which starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Mine_GetPlunderList : ResBase
    {
        public List<PlunderMineInfo> mlistPlunderMineInfo = new List<PlunderMineInfo>();
    }
}
