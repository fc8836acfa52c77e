// Part of the server stand-in (GameCalls): the item calls. It answers putting equipment on and
// taking it off (Equip_Install: the slots of the active character's mask) and item sales
// (Item_Sell: the items leave the account for their table selling price).
using System.Collections.Generic;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        // The item tables that give a selling price (SellingGold).
        static readonly string[] SellingTables = { "EquipItemData", "JewelItemData", "MaterialItemData", "JunkItemData", "SkinItemData", "SpiritItemData" };

        // Equipment not worn goes into its part's slot (MinorParts) of the mask of the character in
        // play, and what was there comes out; worn equipment comes out and leaves its slot empty.
        // Equipment of another class, or worn in another mask, is refused.
        object EquipInstall(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            Dictionary<string, string> row = equip != null ? Row("EquipItemData", equip.mID) : null;
            if (row == null)
            {
                return Error(ErrNoSuchItem);
            }
            CharacterInfo character = a.FindCharacter(a.SelectCharID);
            MaskInfo mask = character != null ? a.Masks.Find(m => m.mMaskID == character.mUseMaskID) : null;
            if (mask == null)
            {
                return Error(ErrNoCharacter);
            }
            if (!OfClass(character, row["CharacterClass"])) return Error(ErrNotForThisClass);
            if (a.Masks.Exists(m => m != mask && System.Array.IndexOf(m.mEquipIdx, equip.mIdx) >= 0)) return Error(ErrWornInAnotherMask);
            int slot = int.Parse(row["MinorParts"]);
            Res_Equip_Install res = new Res_Equip_Install();
            if (mask.mEquipIdx[slot] == equip.mIdx)
            {
                res.mUninstallEquipIdx = equip.mIdx;
                mask.mEquipIdx[slot] = 0;
            }
            else
            {
                res.mUninstallEquipIdx = mask.mEquipIdx[slot];
                res.mInstallEquipIdx = equip.mIdx;
                mask.mEquipIdx[slot] = equip.mIdx;
            }
            return res;
        }

        // Each item sold, or count of a stack, leaves the account (a sold piece of equipment leaves
        // the mask slot it was worn in) and its table selling price times the count goes to the
        // gold. Nothing is sold when one of the items is not owned or its count is above the one
        // owned.
        object ItemSell(Account a, JObject req)
        {
            List<SellItem> sold = req["mListSellItem"] != null ? req["mListSellItem"].ToObject<List<SellItem>>() : new List<SellItem>();
            Dictionary<long, int> counts = new Dictionary<long, int>();
            foreach (SellItem s in sold)
            {
                if (s.mCount <= 0)
                {
                    return Error(ErrBadRequest);
                }
                int count;
                counts.TryGetValue(s.mItemIdx, out count);
                counts[s.mItemIdx] = count + s.mCount;
            }
            int gold = 0;
            foreach (KeyValuePair<long, int> c in counts)
            {
                ItemInfo item = SaleItem(a, c.Key);
                if (item == null)
                {
                    return Error(ErrNoSuchItem);
                }
                if (c.Value > item.mCnt)
                {
                    return Error(ErrNotEnoughMaterial);
                }
                gold += SellingGold(item.mID) * c.Value;
            }

            Res_Item_Sell res = new Res_Item_Sell();
            foreach (KeyValuePair<long, int> c in counts)
            {
                ItemInfo item = SaleItem(a, c.Key);
                item.mCnt -= (short)c.Value;
                if (item.mCnt == 0)
                {
                    a.Items.Remove(item);
                    a.Equips.Remove(item as ItemInfo_Equip);
                    a.Jewels.Remove(item as ItemInfo_Jewel);
                    foreach (MaskInfo mask in a.Masks)
                    {
                        int slot = System.Array.IndexOf(mask.mEquipIdx, item.mIdx);
                        if (slot >= 0) mask.mEquipIdx[slot] = 0;
                    }
                }
                res.mListChangeItem.Add(new SellItem { mItemIdx = item.mIdx, mCount = item.mCnt });
            }
            a.Gold += gold;
            a.ItemVersion++;
            res.mGameMoney = a.Gold;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        static ItemInfo SaleItem(Account a, long itemIdx)
        {
            return (ItemInfo)a.FindEquip(itemIdx) ?? (ItemInfo)a.FindJewel(itemIdx) ?? a.FindItem(itemIdx);
        }

        int SellingGold(int itemID)
        {
            foreach (string table in SellingTables)
            {
                Dictionary<string, string> row = Row(table, itemID);
                if (row != null) return int.Parse(row["SellingGold"]);
            }
            return 0;
        }
    }
}
