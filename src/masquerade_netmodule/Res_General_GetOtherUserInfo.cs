/*
 * Adds one OtherUserPresetInfo, which stays null unless the response sets it.
 */
namespace masquerade_netmodule
{
    public class Res_General_GetOtherUserInfo : ResBase
    {
        public OtherUserPresetInfo mOtherUserInfo;
    }
}
