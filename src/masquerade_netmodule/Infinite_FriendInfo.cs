/*
 * A friend's index, name and character, with the stage id where they stand.
 */
namespace masquerade_netmodule
{
    public class Infinite_FriendInfo
    {
        public long mUserIdx;
        public string mUserName;
        public int mCharID;
        public int mPositionStageID;
    }
}
