namespace masquerade_netmodule
{
    public class Res_General_GetUserInfo : ResBase
    {
        public long mUserIdx;
        public string mName;
        public int mPresentCharID;
        public int mGold;
        public int mRuby;
        public int mTopaz;
        public int mStamina;
        public int mFriendPoint;
        public int mEventMoney;
    }
}
