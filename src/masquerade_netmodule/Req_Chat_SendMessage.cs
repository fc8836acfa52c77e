/*
 * Sends a chat message with a byte type, a language and a whisper user name.
 */
namespace masquerade_netmodule
{
    public class Req_Chat_SendMessage
    {
        public byte mType;
        public string mLanguage;
        public string mMessage;
        public string mWhisperUserName;
    }
}
