/*
 * One searched user's outcome: a result code, the user's nickname, character and badge, a
 * disappear byte, and the point and item values added.
 */
namespace masquerade_netmodule
{
    public class SearchUserInfo
    {
        public int mResult;
        public string mNickname;
        public int mUsingCharacterID;
        public int mBadgeID;
        public byte mFindDisappear;
        public int mAddPoint;
        public int mAddItem;
    }
}
