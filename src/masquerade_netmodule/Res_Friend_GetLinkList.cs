/*
 * Adds a list of UserInfo entries, which starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Friend_GetLinkList : ResBase
    {
        public List<UserInfo> mListUserInfo = new List<UserInfo>();
    }
}
