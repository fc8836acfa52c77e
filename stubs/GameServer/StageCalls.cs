// Part of the server stand-in: the stage calls. A stage start spends the stage's TryAP stamina and
// chooses the drops of the stage from its drop pocket for the class in play (StageData StructDROP,
// ItemPocketData); its end spends the ClearAP, gives the chosen drops, the stage's experience
// (StageData ClearEXP, with the level of EXPData it reaches) and the first 2-star gold and 3-star
// rubies by the clear time, counts the stage in the running quests (a quest with all its stages
// cleared is complete, and the quests that follow it accept themselves) and opens the next spot
// of the table on a spot's first clear. The gamble hammer trades checked drops for as many items
// as a third to two thirds of their pieces, drawn from the stage's rare pockets (StageDropData),
// for a free try of the day or its rubies.
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        public const int ErrNotEnoughStamina = 90070;

        const byte QuestRunning = 1, QuestComplete = 2;

        object StartStage(Account a, JObject req)
        {
            Dictionary<string, string> stage = Row("StageData", (int)req["mStageID"]);
            SpotInfo spot = a.Spots[a.SelectCharID].Find(s => s.mSpotID == (int)req["mSpotID"]);
            if (stage == null || spot == null)
            {
                return Error(ErrBadRequest);
            }
            int tryAP = int.Parse(stage["TryAP"]);
            if (a.Stamina < tryAP + int.Parse(stage["ClearAP"]))
            {
                return Error(ErrNotEnoughStamina);
            }
            a.Stamina -= tryAP;
            a.PlayStageID = int.Parse(stage["Index"]);
            a.PlaySpotID = spot.mSpotID;
            a.PlayDrops.Clear();

            // The drop pocket of the class (Lambast, Phaedra, Reaper: CharacterClass 2 to 4).
            Dictionary<string, string> pc = Row("PCData", a.SelectCharID);
            List<int> pockets = DataTable.Ints(stage["StructDROP"]);
            Dictionary<string, string> pocket = Row("ItemPocketData", pockets[Math.Max(0, int.Parse(pc["CharacterClass"]) - 2)]);
            int count = pocket == null ? 0 : _random.Next(int.Parse(pocket["NumberOfItem_Min"]), int.Parse(pocket["NumberOfItem_Max"]) + 1);
            for (int i = 0; i < count; i++)
            {
                int[] drawn = Draw(pocket);
                // An item id's first digit is its ItemType.
                a.PlayDrops.Add(new DropItemInfo { mDropIdx = i + 1, mDropItemID = drawn[0], mDropItemCount = drawn[1], mDropItemType = drawn[0] / 100000000 });
            }
            return new Res_Stage_StartGame { mStamina = (short)a.Stamina, mlistDropItem = a.PlayDrops };
        }

        object EndStage(Account a, JObject req)
        {
            Req_Stage_EndGame end = req.ToObject<Req_Stage_EndGame>();
            Dictionary<string, string> stage = Row("StageData", end.mStageID);
            // Only the stage started, once, and only drops it chose.
            if (stage == null || end.mStageID != a.PlayStageID || !end.mListGainItem.TrueForAll(g => a.PlayDrops.Exists(d => d.mDropIdx == g.mDropIdx)))
            {
                return Error(ErrBadRequest);
            }
            a.PlayStageID = 0;
            Res_Stage_EndGame res = new Res_Stage_EndGame();
            a.Stamina = Math.Max(0, a.Stamina - int.Parse(stage["ClearAP"]));

            // The clear time against the stage's 3-star and 2-star times; a first 2 or 3 stars pay.
            int clearTime = end.mClearTime;
            res.mClearLevel = (byte)(clearTime <= int.Parse(stage["ClearTime_3Star"]) ? 3 : clearTime <= int.Parse(stage["ClearTime_2Star"]) ? 2 : 1);
            List<SpotInfo> spots = a.Spots[a.SelectCharID];
            SpotInfo spot = spots.Find(s => s.mSpotID == a.PlaySpotID);
            byte oldLevel = spot.mClearLevel;
            if (oldLevel < 2 && res.mClearLevel >= 2) a.Gold += int.Parse(stage["FirstClearReward_2Star_Gold"]);
            if (oldLevel < 3 && res.mClearLevel >= 3) a.Ruby += int.Parse(stage["FirstClearReward_3Star_Ruby"]);
            spot.mClearLevel = Math.Max(oldLevel, res.mClearLevel);
            if (oldLevel == 0)
            {
                List<Dictionary<string, string>> spotRows = DataTable.Rows(_dataDir, "SpotData");
                int next = spotRows.FindIndex(r => r["Index"] == spot.mSpotID.ToString()) + 1;
                if (next > 0 && next < spotRows.Count && !spots.Exists(s => s.mSpotID.ToString() == spotRows[next]["Index"]))
                {
                    SpotInfo opened = new SpotInfo { mSpotID = int.Parse(spotRows[next]["Index"]) };
                    spots.Add(opened);
                    res.mListOpenSpotID.Add(opened.mSpotID);
                }
            }

            CharacterInfo character = a.FindCharacter(a.SelectCharID);
            character.mExp += int.Parse(stage["ClearEXP"]);
            foreach (Dictionary<string, string> level in DataTable.Rows(_dataDir, "EXPData"))
            {
                if (int.Parse(level["Accumulate_EXP"]) <= character.mExp) character.mLevel = short.Parse(level["Index"]);
            }
            res.mExp = character.mExp;

            foreach (DropItemInfo drop in a.PlayDrops)
            {
                GiveItem(a, drop.mDropItemID, drop.mDropItemCount, res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
            }
            CountQuests(a, end.mStageID, end.mListQuest, res.mListClearQuest);

            res.mStamina = (short)a.Stamina;
            res.mGameMoney = a.Gold;
            res.mRuby = a.Ruby;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // The stage counts in the running quests named that have it as an objective; a quest with all
        // its objective stages cleared is complete, and the quests after it that accept themselves
        // are accepted.
        void CountQuests(Account a, int stageID, List<int> questIDs, List<int> completed)
        {
            List<QuestInfo> quests = a.Quests[a.SelectCharID];
            List<Dictionary<string, string>> rows = DataTable.Rows(_dataDir, "QuestData");
            foreach (QuestInfo quest in quests.FindAll(q => q.mStatus == QuestRunning && questIDs.Contains(q.mQuestID)))
            {
                List<int> objectives = DataTable.Ints(rows.Find(r => r["Index"] == quest.mQuestID.ToString())["StructOBJECTIVE"]);
                List<int> stages = new List<int>();
                for (int i = 1; i < objectives.Count; i += 2)
                {
                    if (objectives[i] != 0) stages.Add(objectives[i]);
                }
                if (!stages.Contains(stageID)) continue;
                if (!quest.mClearStageID.Contains(stageID)) quest.mClearStageID.Add(stageID);
                if (!stages.TrueForAll(quest.mClearStageID.Contains)) continue;

                quest.mStatus = QuestComplete;
                completed.Add(quest.mQuestID);
                foreach (Dictionary<string, string> after in rows)
                {
                    int id = int.Parse(after["Index"]);
                    if (after["IsAutoAccept"] == "true" && DataTable.Ints(after["PrevQuestIndex"]).Contains(quest.mQuestID) && !quests.Exists(q => q.mQuestID == id))
                    {
                        quests.Add(new QuestInfo { mQuestID = id, mStatus = QuestRunning });
                    }
                }
            }
        }

        object UseGambleHammer(Account a, JObject req)
        {
            Req_GambleHammer_Use use = req.ToObject<Req_GambleHammer_Use>();
            Dictionary<string, string> stage = Row("StageData", use.mStageID);
            if (stage == null || use.mlistMaterial.Count < 2)
            {
                return Error(ErrBadRequest);
            }
            // The pieces by item: each idx comes once per piece.
            Dictionary<long, int> pieces = new Dictionary<long, int>();
            foreach (long idx in use.mlistMaterial)
            {
                pieces[idx] = pieces.ContainsKey(idx) ? pieces[idx] + 1 : 1;
            }
            foreach (KeyValuePair<long, int> piece in pieces)
            {
                ItemInfo held = (ItemInfo)a.FindItem(piece.Key) ?? (ItemInfo)a.FindEquip(piece.Key) ?? a.FindJewel(piece.Key);
                if (held == null || held.mCnt < piece.Value) return Error(ErrNoSuchItem);
            }
            int ruby = (int)FormulaValue("GambleHammer_GamblingRuby");
            if (a.GambleCount <= 0 && a.Ruby < ruby)
            {
                return Error(ErrNotEnoughRuby);
            }
            if (a.GambleCount > 0) a.GambleCount--;
            else a.Ruby -= ruby;

            Res_GambleHammer_Use res = new Res_GambleHammer_Use();
            a.ItemVersion++;
            foreach (KeyValuePair<long, int> piece in pieces)
            {
                ItemInfo stack = a.FindItem(piece.Key);
                if (stack != null)
                {
                    stack.mCnt = (short)(stack.mCnt - piece.Value);
                    if (stack.mCnt <= 0) a.Items.Remove(stack);
                }
                a.Equips.RemoveAll(e => e.mIdx == piece.Key);
                a.Jewels.RemoveAll(j => j.mIdx == piece.Key);
                res.mListRemoveItem.Add(new ItemInfo { mIdx = piece.Key, mCnt = stack != null ? Math.Max(stack.mCnt, (short)0) : (short)0 });
            }

            // Each item from the class's rare pocket or the common one, by their weights.
            Dictionary<string, string> drop = Row("StageDropData", int.Parse(stage["StageDropData_Index"]));
            int classColumn = int.Parse(Row("PCData", a.SelectCharID)["CharacterClass"]);
            string[] columns = { "GHRare_PocketIndexForLambast", "GHRare_PocketIndexForPhaedra", "GHRare_PocketIndexForReaper" };
            Dictionary<string, string> rare = Row("ItemPocketData", int.Parse(drop[columns[Math.Max(0, Math.Min(2, classColumn - 2))]]));
            Dictionary<string, string> common = Row("ItemPocketData", int.Parse(drop["GHRare_PocketIndex"]));
            int rareWeight = PocketWeight(rare), commonWeight = PocketWeight(common);
            int count = _random.Next(use.mlistMaterial.Count / 3, (int)(use.mlistMaterial.Count / 1.5f) + 1);
            for (int i = 0; i < count; i++)
            {
                int[] drawn = Draw(_random.Next(rareWeight + commonWeight) < rareWeight ? rare : common);
                GiveItem(a, drawn[0], drawn[1], res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
            }
            res.mRemainGambleCnt = (short)a.GambleCount;
            res.mRemainRuby = a.Ruby;
            res.mRemainGold = a.Gold;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        static int PocketWeight(Dictionary<string, string> pocket)
        {
            List<int> groups = DataTable.Ints(pocket["StructITEMGROUP"]);
            int total = 0;
            for (int i = 0; i + 4 < groups.Count; i += 5) total += groups[i + 2] != 0 ? groups[i] : 0;
            return total;
        }
    }
}
