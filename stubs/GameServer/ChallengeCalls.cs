// Part of the server stand-in (GameCalls): the challenge modes. Corps battles summoned by rank for a
// corps battle ticket (CorpsBattleData), kept on the server and fought by their finder and the
// finder's friends: the corps stage until the soldiers (MonsterNumber) are defeated, then the boss,
// each for the stamina of its stage (StageData TryAP at the start, refused without its ClearAP
// too, and ClearAP at the end), then each party member's reward, drawn from the pocket of its
// class; the daily dungeon of the day (DungeonData) for its daily tickets, with its clear reward;
// the infinite tower's floors (InfiniteTowerData) for tickets that recover with time, its gold
// chest and the floors the friends reached; the arena's ranking of the accounts by their points
// and the charge of its searching points for rubies (FormulaData).
using System;
using System.Collections.Generic;
using System.Globalization;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        public const int ErrNoTicket = 90160;
        public const int ErrNoSuchCorpsBattle = 90161;
        public const int ErrWrongStage = 90162;

        // CorpBattleInfo.mStatus: the soldiers, the boss cleared, the boss, the time over.
        const byte CorpsStatusCorps = 1, CorpsStatusCleared = 2, CorpsStatusBoss = 3, CorpsStatusTimeOver = 4;

        // A corps battle: its row, finder and state, until when it runs, the kills of each member
        // of its party (by UserIdx, in the order they joined) and the members who took their reward.
        sealed class CorpsBattle
        {
            public long Idx;
            public Dictionary<string, string> Row;
            public Account Owner;
            public byte Status = CorpsStatusCorps;
            public int RemainNPC;
            public DateTime Until;
            public readonly Dictionary<long, int> Kills = new Dictionary<long, int>();
            public readonly List<long> Rewarded = new List<long>();
        }

        readonly List<CorpsBattle> _corpsBattles = new List<CorpsBattle>();

        // The daily counts come back with each day (UTC); a first visit puts the account on the
        // tower's first floor with its tickets full.
        void RefreshChallenge(Account a)
        {
            DateTime today = DateTime.UtcNow.Date;
            if (a.ChallengeDay != today)
            {
                a.ChallengeDay = today;
                a.DungeonTickets = (int)FormulaValue("Dungeon_Daily_Limit");
                a.ArenaBrowsing = (int)FormulaValue("Arena_Ticket_DailyLimit");
                a.ArenaResetTickets = (int)FormulaValue("Arena_Recharging_Ticket_DailyLimit");
            }
            if (a.TowerStageID == 0)
            {
                List<Dictionary<string, string>> floors = DataTable.Rows(_dataDir, "InfiniteTowerData");
                a.TowerStageID = floors.Count > 0 ? int.Parse(floors[0]["Index"]) : 0;
                a.TowerTickets = (int)FormulaValue("Infinite_Ticket_Limit");
                a.TowerTicketSince = DateTime.UtcNow;
            }
        }

        // A FormulaData value of the row whose level range holds the level.
        double FormulaValueAt(string key, int level)
        {
            Dictionary<string, string> row = DataTable.Rows(_dataDir, "FormulaData").Find(f => f["Key"] == key && int.Parse(f["MinLv"]) <= level && level <= int.Parse(f["MaxLv"]));
            return row != null ? double.Parse(row["Value"], CultureInfo.InvariantCulture) : 0;
        }

        string NewChallengeSession(Account a, int stageID)
        {
            a.ChallengeSessionKey = Guid.NewGuid().ToString("N");
            a.ChallengeStageID = stageID;
            return a.ChallengeSessionKey;
        }

        // The stage in play ends: true when the key is the one its start gave.
        static bool EndChallengeSession(Account a, JObject req, string keyName)
        {
            if (a.ChallengeSessionKey == null || (string)req[keyName] != a.ChallengeSessionKey) return false;
            a.ChallengeSessionKey = null;
            return true;
        }

        // The clear reward of a dungeon or tower row: gold, or the item of the row.
        static void GiveClearReward(Account a, bool gold, int itemID, int count, List<ItemInfo> items, List<ItemInfo_Equip> equips)
        {
            if (gold) a.Gold += count;
            else GiveItem(a, itemID, count, items, equips, new List<ItemInfo_Jewel>());
        }

        // ---- corps battle ----

        // The corps battles the account finds in its list: its own, those it fought in and those of
        // its friends, until it has taken their reward.
        List<CorpsBattle> CorpsBattlesOf(Account a)
        {
            DateTime now = DateTime.UtcNow;
            List<CorpsBattle> list = new List<CorpsBattle>();
            foreach (CorpsBattle battle in _corpsBattles)
            {
                if (now >= battle.Until && battle.Status != CorpsStatusCleared) battle.Status = CorpsStatusTimeOver;
                bool mine = battle.Owner == a || battle.Kills.ContainsKey(a.UserIdx) || a.Friends.Contains(battle.Owner.UserIdx);
                if (mine && !battle.Rewarded.Contains(a.UserIdx)) list.Add(battle);
            }
            return list;
        }

        CorpsBattle FindCorpsBattle(Account a, JObject req)
        {
            long idx = (long?)req["mCorpBattleIdx"] ?? (long?)req["mCorpsBattleIdx"] ?? 0;
            return CorpsBattlesOf(a).Find(b => b.Idx == idx);
        }

        object CorpsBattleGetList(Account a, JObject req)
        {
            Res_CorpsBattle_GetList res = new Res_CorpsBattle_GetList { mCorpsBattleTicket = a.CorpsBattleTicket };
            foreach (CorpsBattle battle in CorpsBattlesOf(a))
            {
                res.mListCorpBattleInfo.Add(new CorpBattleInfo
                {
                    mCorpBattleIdx = battle.Idx,
                    mCorpBattleID = int.Parse(battle.Row["Index"]),
                    mStatus = battle.Status,
                    mRemainNPCCnt = battle.RemainNPC,
                    mOwnerUserIdx = battle.Owner.UserIdx,
                    mOwnerNickname = battle.Owner.Name,
                    mRemainTime = Math.Max(0, (int)(battle.Until - DateTime.UtcNow).TotalSeconds),
                    // the first fight in a corps battle is free, the next ones cost rubies
                    mFirstJoin = (byte)(battle.Kills.ContainsKey(a.UserIdx) ? 0 : 1),
                    mAttendUserCnt = battle.Kills.Count,
                });
            }
            return res;
        }

        // A corps battle of the rank, for a ticket.
        object CorpsBattleOpen(Account a, JObject req)
        {
            string rank = ((int?)req["mOpenRank_CorpsBattle"] ?? 0).ToString();
            Dictionary<string, string> row = DataTable.Rows(_dataDir, "CorpsBattleData").Find(r => r["Rank"] == rank);
            if (row == null) return Error(ErrBadRequest);
            if (a.CorpsBattleTicket <= 0) return Error(ErrNoTicket);
            a.CorpsBattleTicket--;
            _corpsBattles.Add(new CorpsBattle
            {
                Idx = _corpsBattles.Count + 1,
                Row = row,
                Owner = a,
                RemainNPC = int.Parse(row["MonsterNumber"]),
                Until = DateTime.UtcNow.AddSeconds(FormulaValue("BattleCorps_TimeLimit_FirstTime")),
            });
            return new Res_CorpsBattle_Open { mCorpsBattleID = int.Parse(row["Index"]), mRemainCorpsBattleTicketCnt = a.CorpsBattleTicket };
        }

        // The stamina a corps battle stage asks for at its start: its TryAP and ClearAP.
        bool LacksStamina(Account a, string stageID)
        {
            Dictionary<string, string> stage = Row("StageData", int.Parse(stageID));
            return a.Stamina < int.Parse(stage["TryAP"]) + int.Parse(stage["ClearAP"]);
        }

        // The corps stage: free the first time, then for BattleCorps_Replay_Ruby rubies.
        object CorpsBattleStartGame(Account a, JObject req)
        {
            CorpsBattle battle = FindCorpsBattle(a, req);
            if (battle == null || battle.Status != CorpsStatusCorps) return Error(ErrNoSuchCorpsBattle);
            if (LacksStamina(a, battle.Row["StageIndex_Corps"])) return Error(ErrNotEnoughStamina);
            if (battle.Kills.ContainsKey(a.UserIdx))
            {
                int cost = (int)FormulaValue("BattleCorps_Replay_Ruby");
                if (a.Ruby < cost) return Error(ErrNotEnoughRuby);
                a.Ruby -= cost;
            }
            else
            {
                battle.Kills[a.UserIdx] = 0;
            }
            a.Stamina -= int.Parse(Row("StageData", int.Parse(battle.Row["StageIndex_Corps"]))["TryAP"]);
            return new Res_CorpsBattle_StartGame { mCorpPlaySessionKey = NewChallengeSession(a, int.Parse(battle.Row["StageIndex_Corps"])), mRemainRuby = a.Ruby };
        }

        object CorpsBattleStartBossGame(Account a, JObject req)
        {
            CorpsBattle battle = FindCorpsBattle(a, req);
            if (battle == null || battle.Status != CorpsStatusBoss) return Error(ErrNoSuchCorpsBattle);
            if (LacksStamina(a, battle.Row["StageIndex_Boss"])) return Error(ErrNotEnoughStamina);
            if (!battle.Kills.ContainsKey(a.UserIdx)) battle.Kills[a.UserIdx] = 0;
            a.Stamina -= int.Parse(Row("StageData", int.Parse(battle.Row["StageIndex_Boss"]))["TryAP"]);
            return new Res_CorpsBattle_StartBossGame { mCorpPlaySessionKey = NewChallengeSession(a, int.Parse(battle.Row["StageIndex_Boss"])) };
        }

        // The soldiers defeated count for the member and come off the corps; with none left the
        // boss comes out.
        object CorpsBattleEndGame(Account a, JObject req)
        {
            CorpsBattle battle = FindCorpsBattle(a, req);
            if (battle == null || battle.Status != CorpsStatusCorps) return Error(ErrNoSuchCorpsBattle);
            if (!EndChallengeSession(a, req, "mCorpPlaySessionKey")) return Error(ErrWrongStage);
            a.Stamina = Math.Max(0, a.Stamina - int.Parse(Row("StageData", a.ChallengeStageID)["ClearAP"]));
            int defeated = Math.Max(0, (int?)req["mDefeatNPCCount"] ?? 0);
            battle.Kills[a.UserIdx] += defeated;
            battle.RemainNPC = Math.Max(0, battle.RemainNPC - defeated);
            if (battle.RemainNPC == 0) battle.Status = CorpsStatusBoss;
            return new ResBase();
        }

        object CorpsBattleEndBossGame(Account a, JObject req)
        {
            CorpsBattle battle = FindCorpsBattle(a, req);
            if (battle == null || battle.Status != CorpsStatusBoss) return Error(ErrNoSuchCorpsBattle);
            if (!EndChallengeSession(a, req, "mCorpPlaySessionKey")) return Error(ErrWrongStage);
            a.Stamina = Math.Max(0, a.Stamina - int.Parse(Row("StageData", a.ChallengeStageID)["ClearAP"]));
            battle.Kills[a.UserIdx] += Math.Max(0, (int?)req["mKillNPCCount"] ?? 0);
            if (((int?)req["mKillBoss"] ?? 0) == 1) battle.Status = CorpsStatusCleared;
            return new ResBase();
        }

        List<CorpBattleUser> PartyOf(CorpsBattle battle)
        {
            List<CorpBattleUser> party = new List<CorpBattleUser>();
            foreach (KeyValuePair<long, int> kills in battle.Kills)
            {
                Account member = FindByIdx(kills.Key);
                party.Add(new CorpBattleUser { mUserIdx = kills.Key, mKillCount = kills.Value, mUserName = member.Name, mCharID = member.SelectCharID });
            }
            return party;
        }

        object CorpsBattleGetJoinUserList(Account a, JObject req)
        {
            CorpsBattle battle = FindCorpsBattle(a, req);
            if (battle == null) return Error(ErrNoSuchCorpsBattle);
            return new Res_CorpsBattle_GetJoinUserList { mlistAttendUser = PartyOf(battle) };
        }

        // A party member's reward once the corps battle is over: a draw from the boss reward pocket
        // of its character's class when the boss fell, else from the corps reward pocket.
        object CorpsBattleRewardGame(Account a, JObject req)
        {
            CorpsBattle battle = FindCorpsBattle(a, req);
            if (battle == null || !battle.Kills.ContainsKey(a.UserIdx) || (battle.Status != CorpsStatusCleared && battle.Status != CorpsStatusTimeOver))
            {
                return Error(ErrNoSuchCorpsBattle);
            }
            battle.Rewarded.Add(a.UserIdx);
            Res_CorpsBattle_RewardGame res = new Res_CorpsBattle_RewardGame { mlistAttendUser = PartyOf(battle) };
            Dictionary<string, string> pc = Row("PCData", a.SelectCharID);
            string suffix = pc == null ? null : pc["CharacterClass"] == "2" ? "_4La" : pc["CharacterClass"] == "3" ? "_4Ph" : "_4Re";
            Dictionary<string, string> pocket = suffix != null ? Row("ItemPocketData", int.Parse(battle.Row[(battle.Status == CorpsStatusCleared ? "BossRw" : "CorpsRw") + suffix])) : null;
            int[] drawn = pocket != null ? Draw(pocket) : null;
            if (drawn != null) GiveItem(a, drawn[0], drawn[1], res.mListAddItem, res.mListAddItem_Equip, new List<ItemInfo_Jewel>());
            res.mRemainGold = a.Gold;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // ---- daily dungeon ----

        // The day whose dungeon is open: DayType, Mon 0 to Sun 6.
        static int DungeonDayType()
        {
            return ((int)DateTime.UtcNow.DayOfWeek + 6) % 7;
        }

        object WeekDungeonGetMyInfo(Account a, JObject req)
        {
            RefreshChallenge(a);
            return new Res_WeekDungeon_GetMyInfo { mOpenDungeonType = (byte)((int)DateTime.UtcNow.DayOfWeek + 1), mRemainTicket = a.DungeonTickets };
        }

        object WeekDungeonStartStage(Account a, JObject req)
        {
            RefreshChallenge(a);
            string level = ((int?)req["mLevel"] ?? 0).ToString();
            Dictionary<string, string> row = DataTable.Rows(_dataDir, "DungeonData").Find(d => d["Day_Type"] == DungeonDayType().ToString() && d["Level"] == level);
            if (row == null) return Error(ErrWrongStage);
            if (a.DungeonTickets <= 0) return Error(ErrNoTicket);
            return new Res_WeekDungeon_StartStage
            {
                mPlaySessionKey = NewChallengeSession(a, int.Parse(row["Index"])),
                mNextContinueNeedRuby = (int)FormulaValue("Dungeon_Revival_Ruby"),
                mRemainContinueCount = (int)FormulaValue("Dungeon_Continue_Limit"),
            };
        }

        // A ticket is spent; a cleared dungeon gives its reward (ClearReward_Type 2 gold, else its item).
        object WeekDungeonEndStage(Account a, JObject req)
        {
            if (!EndChallengeSession(a, req, "mPlaySessionKey")) return Error(ErrWrongStage);
            Dictionary<string, string> row = Row("DungeonData", a.ChallengeStageID);
            a.DungeonTickets = Math.Max(0, a.DungeonTickets - 1);
            Res_WeekDungeon_EndStage res = new Res_WeekDungeon_EndStage();
            if (row != null && ((int?)req["mClear"] ?? 0) == 1)
            {
                GiveClearReward(a, row["ClearReward_Type"] == "2", int.Parse(row["ClearRewardItem_Index"]), int.Parse(row["ClearRewardItem_Count"]), res.mListAddItem, res.mListAddItem_Equip);
            }
            res.mRemainGold = a.Gold;
            res.mRemainRuby = a.Ruby;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // ---- infinite tower ----

        // The tickets recovered since the last one, one each Infinite_Ticket_Recovery_Period, up to
        // Infinite_Ticket_Limit; returns the seconds until the next one.
        int RecoverTowerTickets(Account a)
        {
            RefreshChallenge(a);
            int limit = (int)FormulaValue("Infinite_Ticket_Limit");
            int period = Math.Max(1, (int)FormulaValue("Infinite_Ticket_Recovery_Period"));
            DateTime now = DateTime.UtcNow;
            if (a.TowerTickets >= limit)
            {
                a.TowerTicketSince = now;
                return period;
            }
            int recovered = (int)((now - a.TowerTicketSince).TotalSeconds / period);
            a.TowerTickets = Math.Min(limit, a.TowerTickets + recovered);
            a.TowerTicketSince = a.TowerTicketSince.AddSeconds(recovered * period);
            return period - (int)(now - a.TowerTicketSince).TotalSeconds;
        }

        int TowerFloor(Account a)
        {
            Dictionary<string, string> row = Row("InfiniteTowerData", a.TowerStageID);
            return row != null ? int.Parse(row["Floor"]) : 1;
        }

        object InfiniteTopGetMyInfo(Account a, JObject req)
        {
            int remain = RecoverTowerTickets(a);
            return new Res_InfiniteTop_GetMyInfo { mPositionStageID = a.TowerStageID, mTicketCount = a.TowerTickets, mRemainTimeAddTicket = remain };
        }

        // A ticket for the gold of the floor reached (Infinite_Gold_Box_Reward).
        object InfiniteTopUseGoldbox(Account a, JObject req)
        {
            RecoverTowerTickets(a);
            if (a.TowerTickets <= 0) return Error(ErrNoTicket);
            a.TowerTickets--;
            a.Gold += (int)FormulaValueAt("Infinite_Gold_Box_Reward", TowerFloor(a));
            return new Res_InfiniteTop_UseGoldbox { mRemainGold = a.Gold, mRemainTicket = a.TowerTickets, mRemainTimeAddTicket = RecoverTowerTickets(a) };
        }

        // The floor reached, for the tickets of its level (Infinite_Ticket_Use).
        object InfiniteTopStartStage(Account a, JObject req)
        {
            RecoverTowerTickets(a);
            int cost = (int)FormulaValueAt("Infinite_Ticket_Use", TowerFloor(a));
            if (a.TowerTickets < cost) return Error(ErrNoTicket);
            a.TowerTickets -= cost;
            return new Res_InfiniteTop_StartStage { mPlaySessionKey = NewChallengeSession(a, a.TowerStageID), mContinueNeedRuby = (int)FormulaValue("Infinite_Revival_Ruby") };
        }

        // A floor won gives its clear reward (ClearRewardItem_Type 10 gold, else its item) and
        // opens the next one.
        object InfiniteTopEndStage(Account a, JObject req)
        {
            if (((int?)req["mPlayStageID"] ?? 0) != a.TowerStageID || !EndChallengeSession(a, req, "mPlaySessionKey")) return Error(ErrWrongStage);
            Dictionary<string, string> row = Row("InfiniteTowerData", a.TowerStageID);
            Res_InfiniteTop_EndStage res = new Res_InfiniteTop_EndStage();
            if (row != null && ((int?)req["mWin"] ?? 0) == 1)
            {
                GiveClearReward(a, row["ClearRewardItem_Type"] == "10", int.Parse(row["ClearRewardItem_Index"]), int.Parse(row["ClearRewardItem_Count"]), res.mListAddItem, res.mListAddItem_Equip);
                if (row["Next_Stage_Index"] != "0") a.TowerStageID = int.Parse(row["Next_Stage_Index"]);
            }
            res.mRemainGold = a.Gold;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        object InfiniteTopGetFriendsInfo(Account a, JObject req)
        {
            Res_InfiniteTop_GetFriendsInfo res = new Res_InfiniteTop_GetFriendsInfo();
            foreach (long userIdx in a.Friends)
            {
                Account friend = FindByIdx(userIdx);
                if (friend == null) continue;
                RefreshChallenge(friend);
                res.mFriendList.Add(new Infinite_FriendInfo { mUserIdx = userIdx, mUserName = friend.Name, mCharID = friend.SelectCharID, mPositionStageID = friend.TowerStageID });
            }
            return res;
        }

        // ---- arena ----

        // The named accounts by their arena points, the earlier account first among equals.
        object PVPGetMyInfo(Account a, JObject req)
        {
            RefreshChallenge(a);
            List<Account> ranked = new List<Account>();
            foreach (Account other in _accounts.Values)
            {
                if (other.Name.Length > 0) ranked.Add(other);
            }
            ranked.Sort((x, y) => x.ArenaPoint != y.ArenaPoint ? y.ArenaPoint.CompareTo(x.ArenaPoint) : x.UserIdx.CompareTo(y.UserIdx));
            Res_PVP_GetMyInfo res = new Res_PVP_GetMyInfo
            {
                mMaxBrowsingCount = (int)FormulaValue("Arena_Ticket_DailyLimit"),
                mRemainBrowsingCount = a.ArenaBrowsing,
                mRemainResetTicketcount = a.ArenaResetTickets,
            };
            for (int i = 0; i < ranked.Count; i++)
            {
                res.mListRanker.Add(new PVP_RankerInfo { mUserIdx = ranked[i].UserIdx, mUserName = ranked[i].Name, mCharID = ranked[i].PresentCharID, mRanking = i + 1, mPoint = ranked[i].ArenaPoint });
            }
            return res;
        }

        // The searching points back to the day's number, for the rubies of the player's level
        // (Arena_Daily_Play_Reset_Ruby), while charges are left.
        object PVPResetTicket(Account a, JObject req)
        {
            RefreshChallenge(a);
            CharacterInfo character = a.FindCharacter(a.SelectCharID);
            int cost = (int)FormulaValueAt("Arena_Daily_Play_Reset_Ruby", character != null ? character.mLevel : 1);
            if (a.ArenaResetTickets <= 0) return Error(ErrNoTicket);
            if (a.Ruby < cost) return Error(ErrNotEnoughRuby);
            a.Ruby -= cost;
            a.ArenaResetTickets--;
            a.ArenaBrowsing = (int)FormulaValue("Arena_Ticket_DailyLimit");
            return new Res_PVP_ResetTicket { mRemainRuby = a.Ruby, mMaxBrowsingCount = a.ArenaBrowsing, mRemainBrowsingCount = a.ArenaBrowsing, mRemainResetTicketcount = a.ArenaResetTickets };
        }
    }
}
