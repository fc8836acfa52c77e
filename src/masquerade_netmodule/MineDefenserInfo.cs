/*
 * A mine defender: character id, nickname, level, badge id and mMetaInfo.
 */
namespace masquerade_netmodule
{
    public class MineDefenserInfo
    {
        public int mUsingCharacterID;
        public string mNickname;
        public int mLevel;
        public int mBadgeID;
        public int mMetaInfo;
    }
}
