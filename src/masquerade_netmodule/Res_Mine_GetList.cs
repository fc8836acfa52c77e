/*
 * Reply data on top of ResBase: a list of mine entries, which starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Mine_GetList : ResBase
    {
        public List<MineInfo> mlistMineInfo = new List<MineInfo>();
    }
}
