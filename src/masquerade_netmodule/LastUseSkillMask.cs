namespace masquerade_netmodule
{
    // One preset slot: mSaveType is the 1-based slot number; the skill arrays always hold 2 active
    // and 3 passive ids (0 = empty).
    public class LastUseSkillMask
    {
        public short mSaveType;
        public string mPresetName;
        public int mMaskID;
        public int[] mActiveSkillID = new int[2];
        public int[] mPassiveSkillID = new int[3];
    }
}
