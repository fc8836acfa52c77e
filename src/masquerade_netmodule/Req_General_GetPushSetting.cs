/*
 * Has no fields, so sending it carries nothing beyond its type.
 */
namespace masquerade_netmodule
{
    public class Req_General_GetPushSetting
    {
    }
}
