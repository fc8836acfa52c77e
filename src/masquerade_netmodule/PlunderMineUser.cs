/*
 * A user in the mine list: index, nickname, level, character, mMetaInfo, a win/lose byte and
 * mPastTime.
 */
namespace masquerade_netmodule
{
    public class PlunderMineUser
    {
        public long mUserIdx;
        public string mNickname;
        public int mLevel;
        public int mUsingCharacterID;
        public int mMetaInfo;
        public byte mWinLose;
        public int mPastTime;
    }
}
