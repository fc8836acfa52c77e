/*
 * Reply data on top of ResBase: the ids of completed missions, in a list that starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Mission_CheckComplete : ResBase
    {
        public List<int> mCompleteMissionList = new List<int>();
    }
}
