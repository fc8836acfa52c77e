// Part of the server stand-in (GameCalls): the equipment upgrade calls. Enhancement with up to six
// materials (Item_Intensify_Equip: its success rate is the materials' rates by star gap plus the
// bonus the piece carries from failed tries), transcendence past the enhance cap with a spare piece
// of the same mask and star (Item_Transcendence), the star upgrade and the reforge step for meteor
// powder (Equip_UpgradeStar, Equip_Reforge), the reinforce cap extension with a copy of the piece
// (Equip_TransReinforce), and the sub-ability reroll that keeps the held ones
// (Item_ResetEquipSubAbility). Each rule and cost comes from the game data (EquipItemData, one row
// per enhance level and star, FormulaData, ReforgeData, SubAbilityData); the cost is taken from the
// account's gold or rubies and materials, and the changed piece is kept, raising ItemVersion.
using System;
using System.Collections.Generic;
using System.Globalization;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        object IntensifyEquip(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            List<long> materials = req["mListMaterial"] != null ? req["mListMaterial"].ToObject<List<long>>() : new List<long>();
            if (equip == null)
            {
                return Error(ErrNoSuchItem);
            }
            Dictionary<string, string> row = Row("EquipItemData", equip.mID);
            if (Row("EquipItemData", equip.mID + 1) == null || EnhanceLevel(equip) >= EnhanceCap(equip, row) || materials.Count == 0 || materials.Count > 6)
            {
                return Error(ErrBadRequest);
            }
            // Each entry spends one of its stack (or the piece itself) and adds the rate of its star gap.
            int star = GlobalFunction.GetItemStarLevel(equip.mID);
            double rate = 0;
            Dictionary<long, int> uses = new Dictionary<long, int>();
            foreach (long idx in materials)
            {
                int used;
                uses.TryGetValue(idx, out used);
                uses[idx] = used + 1;
                int materialID = MaterialID(a, idx, equip.mIdx, used + 1);
                if (materialID == 0)
                {
                    return Error(ErrNotEnoughMaterial);
                }
                int gap = star - GlobalFunction.GetItemStarLevel(materialID);
                rate += gap >= 0 && gap <= 5 ? FormulaValue("Upgrade_Rate_StarGap_" + gap + "_Eq") : 0;
            }
            int cost = (int)FormulaValue("Upgrade_BaseCost_ForEquip_" + star) * materials.Count;
            if (a.Gold < cost)
            {
                return Error(ErrNotEnoughGold);
            }

            a.Gold -= cost;
            Res_Item_Intensify_Equip res = new Res_Item_Intensify_Equip();
            foreach (KeyValuePair<long, int> use in uses)
            {
                res.mMeterialInfo.Add(new MeterialInfo { mItemIdx = use.Key, mCnt = Spend(a, use.Key, use.Value) });
            }
            if (_random.NextDouble() < Math.Min(1, rate) + equip.mForceBonus / 100.0)
            {
                equip.mID++;
                equip.mForceBonus = 0;
                res.mIsSuccess = 1;
            }
            else
            {
                equip.mForceBonus += (short)Math.Round(FormulaValue("Upgrade_BonusRate_ForEquip") * 100);
            }
            a.ItemVersion++;
            res.mItemID = equip.mID;
            res.mItemBonus = equip.mForceBonus;
            res.mGameMoney = a.Gold;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // Past the enhance cap up to UltimateUpgradeLevel_Max levels more, one level per spare piece
        // of the same mask and star; the cost grows with the levels past the cap.
        object Transcendence(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            if (equip == null)
            {
                return Error(ErrNoSuchItem);
            }
            Dictionary<string, string> row = Row("EquipItemData", equip.mID);
            int level = EnhanceLevel(equip);
            int cap = EnhanceCap(equip, row);
            if (Row("EquipItemData", equip.mID + 1) == null || level < cap || level >= cap + int.Parse(row["UltimateUpgradeLevel_Max"]))
            {
                return Error(ErrBadRequest);
            }
            ItemInfo_Equip material = a.FindEquip((long?)req["mMaterialIdx"] ?? 0);
            if (material == null || material == equip || IsWorn(a, material.mIdx)
                || Row("EquipItemData", material.mID)["MaskIndex"] != row["MaskIndex"] || GlobalFunction.GetItemStarLevel(material.mID) != GlobalFunction.GetItemStarLevel(equip.mID))
            {
                return Error(ErrNotEnoughMaterial);
            }
            double baseCost = FormulaValue("Ultimateup_BaseCost_Eq");
            int cost = (int)(baseCost + (level - cap) * baseCost * FormulaValue("Ultimateup_costIncreasedRate_Eq"));
            if (a.Gold < cost)
            {
                return Error(ErrNotEnoughGold);
            }

            a.Gold -= cost;
            a.Equips.Remove(material);
            equip.mID++;
            equip.mForceBonus = 0;
            a.ItemVersion++;
            return new Res_Item_Transcendence
            {
                mGameMoney = a.Gold,
                mItemVersion = a.ItemVersion,
                mItemIdx = equip.mIdx,
                mItemID = equip.mID,
                mTranscendenceLv = (short)(level + 1 - cap),
                removeItemIdx = material.mIdx,
            };
        }

        // The piece moves to the row of the next star (1000 ids up) at the same enhance level.
        object UpgradeStar(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            if (equip == null)
            {
                return Error(ErrNoSuchItem);
            }
            Dictionary<string, string> row = Row("EquipItemData", equip.mID);
            Dictionary<string, string> next = Row("EquipItemData", equip.mID + 1000);
            if (next == null || EnhanceLevel(equip) < FormulaValue("ENABLESTARUP_ENHANCELVMIN"))
            {
                return Error(ErrBadRequest);
            }
            Res_Equip_UpgradeStar res = new Res_Equip_UpgradeStar();
            int lack = PayWithPowder(a, req, row["MeteorPowderIndex"], row["NeedMeteorPowder"], (int)FormulaValue("STARUP_COST_FOREQUIP_" + next["StarGrade"]), out res.mMaterialInfo);
            if (lack != 0)
            {
                return Error(lack);
            }
            equip.mID += 1000;
            a.ItemVersion++;
            res.mRemainGameMoney = a.Gold;
            res.mEquipInfo = equip;
            return res;
        }

        // One reforge step: the row after the piece's (its ReforgeIndex while it has none), paid as
        // that row says; pieces of star 6 and up at the formula's enhance level.
        object Reforge(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            if (equip == null)
            {
                return Error(ErrNoSuchItem);
            }
            Dictionary<string, string> row = Row("EquipItemData", equip.mID);
            int current = equip.mReforgeID != 0 ? equip.mReforgeID : int.Parse(row["ReforgeIndex"]);
            Dictionary<string, string> next = DataTable.Rows(_dataDir, "ReforgeData").Find(r => r["Index"] == (current + 1).ToString());
            if (next == null || GlobalFunction.GetItemStarLevel(equip.mID) < 6 || EnhanceLevel(equip) < FormulaValue("ENABLEREFORGE_ENHANCELVMIN"))
            {
                return Error(ErrBadRequest);
            }
            Res_Equip_Reforge res = new Res_Equip_Reforge();
            int lack = PayWithPowder(a, req, next["MeteorPowderIndex"], next["NeedMeteorPowder"], int.Parse(next["Reforge_Cost"]), out res.mMaterialInfo);
            if (lack != 0)
            {
                return Error(lack);
            }
            equip.mReforgeID = current + 1;
            a.ItemVersion++;
            res.mRemainGameMoney = a.Gold;
            res.mEquipInfo = equip;
            return res;
        }

        // A star 7 piece at its cap takes in a spare copy of itself (same item, any enhance level)
        // and its cap rises by EXTENSION_LV.
        object TransReinforce(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            if (equip == null)
            {
                return Error(ErrNoSuchItem);
            }
            if (GlobalFunction.GetItemStarLevel(equip.mID) != 7 || EnhanceLevel(equip) != EnhanceCap(equip, Row("EquipItemData", equip.mID)))
            {
                return Error(ErrBadRequest);
            }
            ItemInfo_Equip material = a.FindEquip((long?)req["mMaterialIdx"] ?? 0);
            if (material == null || material == equip || IsWorn(a, material.mIdx) || material.mID / 1000 != equip.mID / 1000)
            {
                return Error(ErrNotEnoughMaterial);
            }
            int cost = (int)FormulaValue("EXTENSIONCOST_GOLD");
            if (a.Gold < cost)
            {
                return Error(ErrNotEnoughGold);
            }

            a.Gold -= cost;
            a.Equips.Remove(material);
            equip.mAddReinforce += (int)FormulaValue("EXTENSION_LV");
            a.ItemVersion++;
            return new Res_Equip_TransReinforce
            {
                mTransItemIdx = equip.mIdx,
                mTransItemID = equip.mID,
                mTransReinforceLv = equip.mAddReinforce,
                mRemainGamemoney = a.Gold,
                mDelItemIdx = material.mIdx,
            };
        }

        // The held sub abilities stay; each other slot gets a sub ability of the piece's star that it
        // does not hold yet, drawn by the table's probabilities, with a value in its range. The ruby
        // cost is the formula's for the star (none for star 1 and 7).
        object ResetEquipSubAbility(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            if (equip == null)
            {
                return Error(ErrNoSuchItem);
            }
            List<int> held = req["mListHoldSubAbilityID"] != null ? req["mListHoldSubAbilityID"].ToObject<List<int>>() : new List<int>();
            int star = GlobalFunction.GetItemStarLevel(equip.mID);
            int cost = star >= 2 && star <= 6 ? (int)FormulaValue("subability_reset_ruby_" + star) : 0;
            if (a.Ruby < cost)
            {
                return Error(ErrNotEnoughRuby);
            }

            List<Dictionary<string, string>> pool = DataTable.Rows(_dataDir, "SubAbilityData").FindAll(r => r["StarGrade"] == star.ToString() && !held.Contains(int.Parse(r["Index"])));
            List<ItemSubAbility> result = new List<ItemSubAbility>();
            foreach (ItemSubAbility old in equip.mlistSubAbility)
            {
                Dictionary<string, string> drawn = held.Contains(old.subAbilityID) ? null : Draw(pool);
                if (drawn == null)
                {
                    result.Add(old);
                    continue;
                }
                pool.Remove(drawn);
                float min = float.Parse(drawn["Ability_MinValue"], CultureInfo.InvariantCulture), max = float.Parse(drawn["Ability_MaxValue"], CultureInfo.InvariantCulture);
                result.Add(new ItemSubAbility { subAbilityID = int.Parse(drawn["Index"]), ability_value = min + (float)_random.NextDouble() * (max - min) });
            }
            a.Ruby -= cost;
            equip.mlistSubAbility = result;
            a.ItemVersion++;
            return new Res_Item_ResetEquipSubAbility { mRuby = a.Ruby, mItemVersion = a.ItemVersion, mListSubAbility = new List<ItemSubAbility>(result) };
        }

        Dictionary<string, string> Draw(List<Dictionary<string, string>> pool)
        {
            double total = 0;
            foreach (Dictionary<string, string> r in pool) total += double.Parse(r["Probability"], CultureInfo.InvariantCulture);
            double pick = _random.NextDouble() * total;
            foreach (Dictionary<string, string> r in pool)
            {
                pick -= double.Parse(r["Probability"], CultureInfo.InvariantCulture);
                if (pick < 0) return r;
            }
            return null;
        }

        // Takes the gold cost and the meteor powder (from the stack the request names, of the powder
        // the data asks for); 0 and the powder stack as it is left, or the error code of what the
        // account lacks.
        int PayWithPowder(Account a, JObject req, string powderID, string needPowder, int cost, out ItemInfo powder)
        {
            powder = a.FindItem((long?)req["mMaterialIdx"] ?? 0);
            int need = int.Parse(needPowder);
            if (powder == null || powder.mID.ToString() != powderID || powder.mCnt < need)
            {
                return ErrNotEnoughMaterial;
            }
            if (a.Gold < cost)
            {
                return ErrNotEnoughGold;
            }
            a.Gold -= cost;
            Spend(a, powder.mIdx, need);
            return 0;
        }

        // The id of the material at idx when it holds count more uses: a stack with that many, or a
        // spare piece (once); 0 when there is none.
        static int MaterialID(Account a, long idx, long targetIdx, int count)
        {
            ItemInfo stack = a.FindItem(idx);
            if (stack != null)
            {
                return stack.mCnt >= count ? stack.mID : 0;
            }
            ItemInfo_Equip piece = a.FindEquip(idx);
            return piece != null && idx != targetIdx && count == 1 && !IsWorn(a, idx) ? piece.mID : 0;
        }

        // Spends count of the stack at idx (a piece is spent whole); what is left of it.
        static short Spend(Account a, long idx, int count)
        {
            ItemInfo stack = a.FindItem(idx);
            if (stack == null)
            {
                a.Equips.RemoveAll(e => e.mIdx == idx);
                return 0;
            }
            stack.mCnt -= (short)count;
            if (stack.mCnt <= 0)
            {
                a.Items.Remove(stack);
            }
            return stack.mCnt;
        }

        static bool IsWorn(Account a, long idx)
        {
            return a.Masks.Exists(m => Array.IndexOf(m.mEquipIdx, idx) >= 0);
        }

        // The enhance level is the last three digits of the item id.
        static int EnhanceLevel(ItemInfo_Equip equip)
        {
            return equip.mID % 1000;
        }

        // The table's enhance cap, raised by the piece's reinforcements.
        static int EnhanceCap(ItemInfo_Equip equip, Dictionary<string, string> row)
        {
            return int.Parse(row["UpgradeLevel_Max"]) + equip.mAddReinforce;
        }
    }
}
