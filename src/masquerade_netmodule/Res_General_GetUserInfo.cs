namespace masquerade_netmodule
{
    // The account as the client keeps it in UserInfo.BaseInfo: name, the leader character
    // (mPresentCharID), the character in play (mSelectCharID, 0 = none chosen yet) and the
    // currencies the client's UserInfo starts from.
    public class Res_General_GetUserInfo : ResBase
    {
        public long mUserIdx;
        public string mName;
        public int mPresentCharID;
        public int mSelectCharID;
        public int mGold;
        public int mRuby;
        public int mTopaz;
        public int mStamina;
        public int mFriendPoint;
        public int mEventMoney;
    }
}
