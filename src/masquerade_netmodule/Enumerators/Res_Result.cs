/*
 * Response result codes, where only success, as 0, is named.
 */
namespace masquerade_netmodule.Enumerators
{
    public enum Res_Result
    {
        SUCCESS = 0,
    }
}
