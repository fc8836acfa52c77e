/*
 * Adds no fields of its own; only ResBase's members make up this reply.
 */
namespace masquerade_netmodule
{
    public class Res_SNS_Facebook_NotifyInviter : ResBase
    {
    }
}
