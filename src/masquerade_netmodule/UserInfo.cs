namespace masquerade_netmodule
{
    // A friend as the friend and mine lists send it; mPassConnectTime is in seconds since the last
    // sign-in.
    public class UserInfo
    {
        public long mUserIdx;
        public string mNickname;
        public int mLevel;
        public int mUsingCharacterID;
        public int mBadgeID;
        public int mMetaData;
        public int mAttack;
        public int mArmor;
        public int mPassConnectTime;
    }
}
