namespace masquerade_netmodule
{
    public class Post_Info
    {
        public byte mType;
        public string mUserName;
        public int mBadgeID;
        public string mTitle;
        public byte mIsMessage;
        public byte mReadPost;
        public int mRemainExpireTime;
    }
}
