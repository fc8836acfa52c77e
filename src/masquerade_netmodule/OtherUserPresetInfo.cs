/*
 * Another user's profile: index, name, level, character, badge, mask and costume ids, a costume
 * visibility byte, and equipment and skill lists that start empty rather than null.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class OtherUserPresetInfo
    {
        public long mUserIdx;
        public string mUserName;
        public short mLevel;
        public int mCharID;
        public int mBadgeID;
        public int mMaskID;
        public int mCostumeID;
        public byte mCostumeVisable;
        public List<ItemInfo_Equip> mListEquip = new List<ItemInfo_Equip>();
        public List<SkillInfo> mListSkill = new List<SkillInfo>();
    }
}
