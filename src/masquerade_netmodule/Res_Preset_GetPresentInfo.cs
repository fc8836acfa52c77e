/*
 * Response fields for one preset: a character ID, a name, a meta value and a save type.
 */
namespace masquerade_netmodule
{
    // 새로운 프리셋 정보가 들어옴.
    public class Res_Preset_GetPresentInfo : ResBase
    {
        public int mPresentCharID;
        public string mPresentPresetName;
        public int mMetaInfo;
        public byte mSaveType;
    }
}
