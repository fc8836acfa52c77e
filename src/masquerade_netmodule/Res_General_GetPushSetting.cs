namespace masquerade_netmodule
{
    // Each setting is a ToggleType: 0 off, 1 on.
    public class Res_General_GetPushSetting : ResBase
    {
        public byte mPushAll;
        public byte mNightPush;
        public byte mNotice;
        public byte mSearch;
        public byte mCorpsBattle;
    }
}
