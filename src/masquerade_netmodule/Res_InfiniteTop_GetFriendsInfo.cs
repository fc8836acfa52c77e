/*
 * Adds a list of friends' tower positions, which starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_InfiniteTop_GetFriendsInfo : ResBase
    {
        public List<Infinite_FriendInfo> mFriendList = new List<Infinite_FriendInfo>();
    }
}
