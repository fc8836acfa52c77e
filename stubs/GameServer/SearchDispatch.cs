// Stand-in for the game server's search store: one search of an account as the server keeps it,
// the region's SearchData index, the friends sent out on it and when it ends.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public sealed class SearchDispatch
    {
        public long Idx;
        public int SearchMapID;
        public readonly List<long> Friends = new List<long>();
        public DateTime End;
    }
}
