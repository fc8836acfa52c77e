using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_SearchMap_GetListUnableFriend : ResBase
    {
        public List<SearchMap_UnableFriend> mlistUnableUsingFriend = new List<SearchMap_UnableFriend>();
    }
}
