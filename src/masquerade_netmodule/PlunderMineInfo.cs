/*
 * A mine by index, seen from two sides: the owner's character, badge and nickname, and the
 * defender's index, character, badge, nickname and mMetaInfo, plus the gold and ruby plunder
 * amounts.
 */
namespace masquerade_netmodule
{
    public class PlunderMineInfo
    {
        public long mMineIdx;
        public int mOwnerCharID;
        public int mOwnerBadgeID;
        public string mOwnerNickname;
        public long mDefenseUserIdx;
        public int mDefenseCharID;
        public int mDefenseBadgeID;
        public string mDefenseNickname;
        public int mDefenseMetaInfo;
        public int mPlunderGold;
        public int mPlunderRuby;
    }
}
