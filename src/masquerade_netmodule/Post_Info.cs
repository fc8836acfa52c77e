namespace masquerade_netmodule
{
    // One post: from a user (mType 4) or the game (mType 1), its sender's character (mCharID, 0
    // for the game) and its gift (mGiftType, GiftType; mTakeItem 1 once taken).
    public class Post_Info
    {
        public long mPostIdx;
        public byte mType;
        public string mUserName;
        public int mCharID;
        public int mBadgeID;
        public string mTitle;
        public byte mIsMessage;
        public byte mReadPost;
        public int mRemainExpireTime;
        public byte mGiftType;
        public int mItemIndex;
        public int mAmount;
        public byte mTakeItem;
    }
}
