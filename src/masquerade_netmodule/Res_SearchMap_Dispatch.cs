/*
 * Reply data on top of ResBase: gold left and one result entry per dispatched search.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_SearchMap_Dispatch : ResBase
    {
        public int mRemainGold;
        public List<SearchMap_Dispatch_Result> mlistDispatchResult = new List<SearchMap_Dispatch_Result>();
    }
}
