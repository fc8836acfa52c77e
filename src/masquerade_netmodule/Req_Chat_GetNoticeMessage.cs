/*
 * Asks for notice messages in a single language string.
 */
namespace masquerade_netmodule
{
    public class Req_Chat_GetNoticeMessage
    {
        public string mLanguage;
    }
}
