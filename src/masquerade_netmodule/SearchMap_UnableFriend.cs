/*
 * One friend entry: the friend's user index, a status byte and the rest time left.
 */
namespace masquerade_netmodule
{
    public class SearchMap_UnableFriend
    {
        public long mFriendUserIdx;
        public byte mStatus;
        public int mRemainRestTime;
    }
}
