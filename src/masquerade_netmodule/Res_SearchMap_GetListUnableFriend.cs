using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_SearchMap_GetListUnableFriend : ResBase
    {
        public List<SearchMap_UnableFriend> mlistUnableUsingFriend = new List<SearchMap_UnableFriend>();
        // The searches sent out and not yet confirmed, with their remaining times.
        public List<SearchMap_Dispatch_Result> mlistDispatchResult = new List<SearchMap_Dispatch_Result>();
    }
}
