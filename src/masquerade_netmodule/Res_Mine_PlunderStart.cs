/*
 * Reply data on top of ResBase: a plunder index, a plunder session key and the defending user's
 * preset info.
 */
namespace masquerade_netmodule
{
    public class Res_Mine_PlunderStart : ResBase
    {
        public long mPlunderIdx;
        public string mPlunderSessionKey;
        public OtherUserPresetInfo mDefenseUserInfo;
    }
}
