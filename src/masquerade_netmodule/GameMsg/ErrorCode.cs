/*
 * Game message error codes; 0, success, is the only named value.
 */
namespace masquerade_netmodule.GameMsg
{
    public enum ErrorCode
    {
        SUCCESS = 0,
    }
}
