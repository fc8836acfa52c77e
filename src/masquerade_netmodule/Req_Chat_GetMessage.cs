/*
 * Asks for chat messages in a list of language strings, which starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Req_Chat_GetMessage
    {
        public List<string> mLanguage = new List<string>();
    }
}
