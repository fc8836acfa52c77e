/*
 * Adds no fields, so this reply carries only what ResBase holds.
 */
namespace masquerade_netmodule
{
    public class Res_Mine_DigStart : ResBase
    {
    }
}
