// Stand-in for the game server's new-account defaults: what a first sign-in starts with, taken
// from the game data in data/tables: one character of each playable class (PCData) with the mask
// of its class (MaskItemData) holding its starting equipment in the slots of their parts, its
// starting skills, its start spot open and the quests that accept themselves at the start
// (QuestData); the balances of the first class's row, the daily gamble-hammer count
// (FormulaData GambleHammer_DailyLimit), the corps battle tickets full
// (CORPSBATTLETICKET_AUTORECOVERY_MAX), drilling tools and mask pieces, the materials and the
// spare pieces of the equipment upgrades (EquipItemData, their sub abilities from SubAbilityData),
// and a few loose jewels of the jewel table (JewelItemData) for the socket and jewel enhance screens;
// a vein to dig and a plunder chance (MineData, SearchData) and a few chest boxes.
using System.Collections.Generic;
using System.Globalization;
using masquerade_netmodule;

namespace GameServer
{
    public static class Seed
    {
        public const int WorldBossTicket = 3;
        public const int ChestboxSlots = 4;

        // Drilling tools (GlobalConst.matDrillingToolID), the pieces of one mask upgrade, and the power
        // stones and meteor powder that the equipment upgrades spend.
        public static readonly int[,] Items = { { 602011000, 5 }, { 603011000, 10 }, { 601011000, 3 }, { 604011000, 5 } };

        // Spare pieces that the upgrade screens work on, past the enhance and star levels they ask
        // for: two copies of a star 7 sword at its cap (transcendence, reforge, reinforce) and a
        // star 6 hood at +10 (star upgrade, sub-ability reset).
        public static readonly int[] UpgradeEquips = { 101017010, 101017010, 102016010 };

        // Jewels and how many of each, one item apiece: fire jewels to set and to enhance with, and
        // one of another colour.
        public static readonly int[,] Jewels = { { 501011000, 3 }, { 502011000, 1 } };

        // Chest boxes (UIChestbox's normal and rare box) and how many of each.
        public static readonly int[,] Chestboxes = { { 900011000, 2 }, { 900012000, 1 } };

        public static void Fill(Account account, string dataDir)
        {
            // A vein of the first mine row in the first search region, and a plunder chance there.
            List<Dictionary<string, string>> mineRows = DataTable.Rows(dataDir, "MineData"), searchRows = DataTable.Rows(dataDir, "SearchData");
            foreach (byte mineType in new byte[] { 0, 11 })
            {
                if (mineRows.Count == 0 || searchRows.Count == 0) break;
                account.Mines.Add(new Mine { Info = new MineInfo { mMineIdx = account.NewMineIdx(), mMineID = int.Parse(mineRows[0]["Index"]), mSearchMapID = int.Parse(searchRows[0]["Index"]), mMineType = mineType } });
            }
            for (int i = 0; i < Chestboxes.GetLength(0); i++) account.Chestboxes[Chestboxes[i, 0]] = Chestboxes[i, 1];
            List<Dictionary<string, string>> masks = DataTable.Rows(dataDir, "MaskItemData");
            List<Dictionary<string, string>> equips = DataTable.Rows(dataDir, "EquipItemData");
            foreach (Dictionary<string, string> pc in DataTable.Rows(dataDir, "PCData"))
            {
                if (pc["CharacterType"] != "1") continue;
                int charID = int.Parse(pc["Index"]);
                if (account.Characters.Count == 0)
                {
                    account.SelectCharID = charID;
                    account.PresentCharID = charID;
                    account.Gold = int.Parse(pc["StartGold"]);
                    account.Ruby = int.Parse(pc["StartRuby"]);
                    account.Stamina = int.Parse(pc["StartActionPoint"]);
                }

                Dictionary<string, string> maskRow = masks.Find(m => m["Limit_CharacterClass"] == pc["CharacterClass"]);
                MaskInfo mask = null;
                if (maskRow != null)
                {
                    mask = new MaskInfo { mMaskID = int.Parse(maskRow["Index"]) };
                    account.Masks.Add(mask);
                }
                account.Characters.Add(new CharacterInfo { mCharID = charID, mLevel = 1, mUseMaskID = mask != null ? mask.mMaskID : 0 });
                foreach (int equipID in DataTable.Ints(pc["DefaultEquipIndex"]))
                {
                    Dictionary<string, string> equipRow = equips.Find(e => e["Index"] == equipID.ToString());
                    if (equipRow == null) continue;
                    ItemInfo_Equip equip = new ItemInfo_Equip { mID = equipID, mIdx = account.NewItemIdx(), mCnt = 1 };
                    if (mask != null)
                    {
                        equip.mMaskID = mask.mMaskID;
                        mask.mEquipIdx[int.Parse(equipRow["MinorParts"])] = equip.mIdx;
                    }
                    account.Equips.Add(equip);
                }

                List<SkillInfo> skills = new List<SkillInfo>();
                foreach (int skillID in DataTable.Ints(pc["DefaultActiveSkillIndex"] + "," + pc["DefaultPassiveSkill_Index"]))
                {
                    skills.Add(new SkillInfo { mSkillID = skillID, mSkillLevel = 1 });
                }
                account.Skills[charID] = skills;
                account.Spots[charID] = new List<SpotInfo> { new SpotInfo { mSpotID = int.Parse(pc["StartSpotIndex"]) } };
                List<QuestInfo> quests = new List<QuestInfo>();
                foreach (Dictionary<string, string> quest in DataTable.Rows(dataDir, "QuestData"))
                {
                    if (quest["IsAutoAccept"] == "true" && DataTable.Ints(quest["PrevQuestIndex"]).Count == 0)
                    {
                        quests.Add(new QuestInfo { mQuestID = int.Parse(quest["Index"]), mStatus = 1 });
                    }
                }
                account.Quests[charID] = quests;
                account.Presets[charID] = new List<LastUseSkillMask> { new LastUseSkillMask { mSaveType = 1, mPresetName = string.Empty, mMaskID = mask != null ? mask.mMaskID : 0 } };
            }
            account.WorldBossTicket = WorldBossTicket;
            account.ChestboxSlots = ChestboxSlots;
            Dictionary<string, string> gamble = DataTable.Rows(dataDir, "FormulaData").Find(f => f["Key"] == "GambleHammer_DailyLimit");
            account.GambleCount = gamble != null ? int.Parse(gamble["Value"]) : 0;
            Dictionary<string, string> tickets = DataTable.Rows(dataDir, "FormulaData").Find(f => f["Key"] == "CORPSBATTLETICKET_AUTORECOVERY_MAX");
            account.CorpsBattleTicket = tickets != null ? int.Parse(tickets["Value"]) : 0;
            for (int i = 0; i < Items.GetLength(0); i++)
            {
                account.Items.Add(new ItemInfo { mID = Items[i, 0], mIdx = account.NewItemIdx(), mCnt = (short)Items[i, 1] });
            }
            // A spare piece comes with as many sub abilities as its row's NoOfRandomOption: the first
            // ones of its star, at their lowest value.
            List<Dictionary<string, string>> subAbilities = DataTable.Rows(dataDir, "SubAbilityData");
            foreach (int equipID in UpgradeEquips)
            {
                Dictionary<string, string> equipRow = equips.Find(e => e["Index"] == equipID.ToString());
                if (equipRow == null) continue;
                ItemInfo_Equip equip = new ItemInfo_Equip { mID = equipID, mIdx = account.NewItemIdx(), mCnt = 1 };
                List<Dictionary<string, string>> ofStar = subAbilities.FindAll(r => r["StarGrade"] == equipRow["StarGrade"]);
                for (int i = 0; i < ofStar.Count && i < int.Parse(equipRow["NoOfRandomOption"]); i++)
                {
                    equip.mlistSubAbility.Add(new ItemSubAbility { subAbilityID = int.Parse(ofStar[i]["Index"]), ability_value = float.Parse(ofStar[i]["Ability_MinValue"], CultureInfo.InvariantCulture) });
                }
                account.Equips.Add(equip);
            }
            List<Dictionary<string, string>> jewels = DataTable.Rows(dataDir, "JewelItemData");
            for (int i = 0; i < Jewels.GetLength(0); i++)
            {
                if (!jewels.Exists(j => j["Index"] == Jewels[i, 0].ToString())) continue;
                for (int n = 0; n < Jewels[i, 1]; n++)
                {
                    account.Jewels.Add(new ItemInfo_Jewel { mID = Jewels[i, 0], mIdx = account.NewItemIdx(), mCnt = 1 });
                }
            }
        }
    }
}
