// Stand-in for the game server's mine store: one mine of an account as the server keeps it. A vein
// (MineType 0 held, 1 being dug, 2 dug out) has its friend defending, when the dig ends, the
// material it gives and what raiders took from it; a plunder chance (type 11) has the plunder
// under way from it.
using System;
using System.Collections.Generic;
using masquerade_netmodule;

namespace GameServer
{
    public sealed class Mine
    {
        // As Mine_GetList sends it (its mineDefenserInfo while a friend defends it).
        public MineInfo Info;
        public long DefenderIdx;
        public DateTime DigEnd;
        public int ItemCount;
        public int PlunderedGold, PlunderedRuby;
        public readonly List<PlunderMineUser> Plunderers = new List<PlunderMineUser>();
        // The plunder started from a plunder chance: its index, session key and the mine raided.
        public long PlunderIdx;
        public string PlunderSessionKey;
        public long PlunderTarget;
    }
}
