// Part of the server stand-in (GameCalls): the mines, answered from the account's mines and the
// tables. A vein is dug with a friend defending it for Mine_MiningTime seconds (FormulaData); it
// digs its MineData gold in twelve parts over that time and its rubies and material at the end,
// less what raiders took, and is gone once collected. A plunder chance lists the veins of other
// accounts being dug; a plunder's start hands the raider the vein's defender, whom the game fights
// in the plunder stage, and a won plunder takes PlunderMine_Plunder_Rate of what the vein has dug.
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        public const int ErrNotReady = 90030;
        // A plunder chance (MineInfo.mMineType 11).
        const byte PlunderChance = 11;
        // How many veins a plunder chance lists (the plunder popup's target slots).
        const int PlunderTargets = 3;

        // The server's clock; a test may move it on (ClockShift) to reach a dig's end.
        public TimeSpan ClockShift;

        DateTime Now
        {
            get { return DateTime.UtcNow + ClockShift; }
        }

        long _lastPlunderIdx;

        static long MineIdxOf(JObject req, string field)
        {
            return (long?)req[field] ?? 0;
        }

        static Mine FindMine(Account a, long mineIdx)
        {
            return a.Mines.Find(m => m.Info.mMineIdx == mineIdx);
        }

        int RemainTime(Mine mine)
        {
            return mine.DefenderIdx == 0 ? 0 : Math.Max(0, (int)Math.Ceiling((mine.DigEnd - Now).TotalSeconds));
        }

        // A vein's state now: 0 held, 1 being dug, 2 dug out.
        byte MineState(Mine mine)
        {
            if (mine.Info.mMineType == PlunderChance) return PlunderChance;
            return (byte)(mine.DefenderIdx == 0 ? 0 : RemainTime(mine) > 0 ? 1 : 2);
        }

        // What the vein has dug so far, less what raiders took: its gold part by part, its rubies
        // at the end.
        int DugGold(Mine mine)
        {
            Dictionary<string, string> row = Row("MineData", mine.Info.mMineID);
            double total = FormulaValue("Mine_MiningTime");
            int parts = total <= 0 ? 12 : (int)Math.Min(12, Math.Floor(12 * (total - RemainTime(mine)) / total));
            return int.Parse(row["Gold"]) * parts - mine.PlunderedGold;
        }

        int DugRuby(Mine mine)
        {
            return (RemainTime(mine) > 0 ? 0 : int.Parse(Row("MineData", mine.Info.mMineID)["Ruby"])) - mine.PlunderedRuby;
        }

        // The mines held and whether a chest box in a slot is ready to open.
        Res_General_GetCityInfo MineCityInfo(Account a, Res_General_GetCityInfo res)
        {
            res.mMineCount = a.Mines.Count;
            foreach (byte slot in a.AssignedChestboxes.Keys)
            {
                if (ChestRemainTime(a, slot) == 0) res.mOpenChestCompleteCnt = 1;
            }
            return res;
        }

        object MineList(Account a, JObject req)
        {
            Res_Mine_GetList res = new Res_Mine_GetList();
            foreach (Mine mine in a.Mines)
            {
                mine.Info.mMineType = MineState(mine);
                mine.Info.mRemainTime = RemainTime(mine);
                res.mlistMineInfo.Add(mine.Info);
            }
            return res;
        }

        object DigStart(Account a, JObject req)
        {
            Mine mine = FindMine(a, MineIdxOf(req, "mMineIdx"));
            long friendIdx = (long?)req["mUserIdx"] ?? 0;
            Account friend = a.Friends.Contains(friendIdx) ? FindByIdx(friendIdx) : null;
            if (mine == null || MineState(mine) != 0) return Error(ErrBadRequest);
            if (friend == null) return Error(ErrNoSuchUser);
            if (IsBusy(a, friendIdx)) return Error(ErrNotReady);
            masquerade_netmodule.UserInfo info = UserInfoOf(friend);
            mine.DefenderIdx = friendIdx;
            mine.DigEnd = Now.AddSeconds(FormulaValue("Mine_MiningTime"));
            Dictionary<string, string> row = Row("MineData", mine.Info.mMineID);
            mine.ItemCount = _random.Next(int.Parse(row["Amount_Min"]), int.Parse(row["Amount_Max"]) + 1);
            mine.Info.mineDefenserInfo = new MineDefenserInfo { mUsingCharacterID = info.mUsingCharacterID, mNickname = info.mNickname, mLevel = info.mLevel, mBadgeID = info.mBadgeID, mMetaInfo = info.mMetaData };
            // The friend sent out earns the friendship points the popup names.
            friend.FriendPoint += (int)FormulaValue("Mine_Send_FriendshipPoint");
            return new Res_Mine_DigStart();
        }

        object MineStatus(Account a, JObject req)
        {
            Mine mine = FindMine(a, MineIdxOf(req, "mMineIdx"));
            if (mine == null || mine.DefenderIdx == 0) return Error(ErrBadRequest);
            Res_Mine_ViewStatusInfo res = new Res_Mine_ViewStatusInfo
            {
                mRemainTime = RemainTime(mine),
                mDiggingGold = DugGold(mine),
                mDiggingRuby = DugRuby(mine),
                mAddItemID = int.Parse(Row("MineData", mine.Info.mMineID)["Material_Index"]),
                mAddItemCount = mine.ItemCount,
            };
            res.mlistPlunderMineUser.AddRange(mine.Plunderers);
            return res;
        }

        object DigEnd(Account a, JObject req)
        {
            Mine mine = FindMine(a, MineIdxOf(req, "mMineIdx"));
            if (mine == null || mine.DefenderIdx == 0) return Error(ErrBadRequest);
            if (RemainTime(mine) > 0) return Error(ErrNotReady);
            Res_Mine_DigEnd res = new Res_Mine_DigEnd();
            a.Gold += DugGold(mine);
            a.Ruby += DugRuby(mine);
            GiveItem(a, int.Parse(Row("MineData", mine.Info.mMineID)["Material_Index"]), mine.ItemCount, res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
            a.Mines.Remove(mine);
            res.mRemainGold = a.Gold;
            res.mRemainRuby = a.Ruby;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // Whether a friend defends one of the account's veins being dug or is out on a search.
        bool IsBusy(Account a, long friendIdx)
        {
            return a.Mines.Exists(m => m.DefenderIdx == friendIdx && RemainTime(m) > 0) || a.Searches.Exists(s => s.Friends.Contains(friendIdx));
        }

        // The veins of other accounts being dug, with what a won plunder takes from each.
        List<KeyValuePair<Account, Mine>> PlunderableMines(Account a)
        {
            List<KeyValuePair<Account, Mine>> list = new List<KeyValuePair<Account, Mine>>();
            foreach (Account owner in _accounts.Values)
            {
                if (owner == a) continue;
                foreach (Mine mine in owner.Mines)
                {
                    if (MineState(mine) == 1) list.Add(new KeyValuePair<Account, Mine>(owner, mine));
                }
            }
            return list;
        }

        object PlunderList(Account a, JObject req)
        {
            Mine chance = FindMine(a, MineIdxOf(req, "mMineIdx"));
            if (chance == null || chance.Info.mMineType != PlunderChance) return Error(ErrBadRequest);
            Res_Mine_GetPlunderList res = new Res_Mine_GetPlunderList();
            double rate = FormulaValue("PlunderMine_Plunder_Rate");
            foreach (KeyValuePair<Account, Mine> target in PlunderableMines(a))
            {
                if (res.mlistPlunderMineInfo.Count == PlunderTargets) break;
                masquerade_netmodule.UserInfo owner = UserInfoOf(target.Key);
                Account defender = FindByIdx(target.Value.DefenderIdx);
                masquerade_netmodule.UserInfo defense = UserInfoOf(defender);
                res.mlistPlunderMineInfo.Add(new PlunderMineInfo
                {
                    mMineIdx = target.Value.Info.mMineIdx,
                    mOwnerCharID = owner.mUsingCharacterID,
                    mOwnerBadgeID = owner.mBadgeID,
                    mOwnerNickname = owner.mNickname,
                    mDefenseUserIdx = defense.mUserIdx,
                    mDefenseCharID = defense.mUsingCharacterID,
                    mDefenseBadgeID = defense.mBadgeID,
                    mDefenseNickname = defense.mNickname,
                    mPlunderGold = (int)(DugGold(target.Value) * rate),
                    mPlunderRuby = (int)(DugRuby(target.Value) * rate),
                });
            }
            return res;
        }

        object PlunderStart(Account a, JObject req)
        {
            Mine chance = FindMine(a, MineIdxOf(req, "mMineIdx"));
            KeyValuePair<Account, Mine> target = PlunderableMines(a).Find(t => t.Value.Info.mMineIdx == MineIdxOf(req, "mPlunderMineIdx"));
            if (chance == null || chance.Info.mMineType != PlunderChance || target.Value == null) return Error(ErrBadRequest);
            Res_General_GetOtherUserInfo defender = OtherUserInfo(a, new JObject { { "mUserIdx", target.Value.DefenderIdx } }) as Res_General_GetOtherUserInfo;
            if (defender == null) return Error(ErrNoSuchUser);
            chance.PlunderIdx = ++_lastPlunderIdx;
            chance.PlunderSessionKey = Guid.NewGuid().ToString("N");
            chance.PlunderTarget = target.Value.Info.mMineIdx;
            return new Res_Mine_PlunderStart { mPlunderIdx = chance.PlunderIdx, mPlunderSessionKey = chance.PlunderSessionKey, mDefenseUserInfo = defender.mOtherUserInfo };
        }

        // The plunder ends: won, it takes its share of the vein's gold and rubies; either way the
        // vein's owner sees the raider and the outcome, and the plunder chance is used up.
        object PlunderEnd(Account a, JObject req)
        {
            long plunderIdx = (long?)req["mPlunderIdx"] ?? 0;
            Mine chance = a.Mines.Find(m => m.PlunderIdx != 0 && m.PlunderIdx == plunderIdx && m.PlunderSessionKey == (string)req["mPlunderSessionKey"]);
            if (chance == null) return Error(ErrBadRequest);
            a.Mines.Remove(chance);
            KeyValuePair<Account, Mine> target = PlunderableMines(a).Find(t => t.Value.Info.mMineIdx == chance.PlunderTarget);
            bool won = ((int?)req["mPlunderSuccess"] ?? 0) == 1;
            if (target.Value != null)
            {
                if (won)
                {
                    double rate = FormulaValue("PlunderMine_Plunder_Rate");
                    int gold = (int)(DugGold(target.Value) * rate), ruby = (int)(DugRuby(target.Value) * rate);
                    target.Value.PlunderedGold += gold;
                    target.Value.PlunderedRuby += ruby;
                    a.Gold += gold;
                    a.Ruby += ruby;
                }
                masquerade_netmodule.UserInfo raider = UserInfoOf(a);
                target.Value.Plunderers.Add(new PlunderMineUser { mUserIdx = a.UserIdx, mNickname = a.Name, mLevel = raider.mLevel, mUsingCharacterID = raider.mUsingCharacterID, mWinLose = (byte)(won ? 1 : 0) });
            }
            return new Res_Mine_PlunderEnd { mRemainGold = a.Gold, mRemainRuby = a.Ruby };
        }
    }
}
