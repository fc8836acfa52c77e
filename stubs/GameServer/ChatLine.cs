// Stand-in for the game server's chat log: one line as the server keeps it, with whom it is for.
using masquerade_netmodule;

namespace GameServer
{
    public sealed class ChatLine
    {
        // What the client is given (its mChatSeqID is the line's place in the log, from 1).
        public ChatInfo Info;
        public string Language;
        public long ChannelID;
        // The one account a whisper line is for; 0 for a channel line.
        public long ToUserIdx;
    }
}
