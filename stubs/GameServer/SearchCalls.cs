// Part of the server stand-in (GameCalls): the search map's friends and the chest boxes, answered
// from the account and the tables. A friend defending a vein being dug is busy (status 2). A chest
// box set in a free slot opens after its Chest_*_OpenTime seconds (FormulaData), or at once for its
// Chest_*_OpenRuby rubies; opened, it gives draws from the item pocket of its own index
// (ItemPocketData).
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        // The chest box items (UIChestbox) and the names of their FormulaData rows.
        const int NormalChestbox = 900011000, RareChestbox = 900012000;
        // What keeps a friend from being sent (HunterInfoStatus): out on a vein.
        const byte StatusOut = 2;

        object UnableFriends(Account a, JObject req)
        {
            Res_SearchMap_GetListUnableFriend res = new Res_SearchMap_GetListUnableFriend();
            foreach (long friendIdx in a.Friends)
            {
                if (IsBusy(a, friendIdx)) res.mlistUnableUsingFriend.Add(new SearchMap_UnableFriend { mFriendUserIdx = friendIdx, mStatus = StatusOut });
            }
            return res;
        }

        static string ChestKind(int chestboxItemID)
        {
            return chestboxItemID == RareChestbox ? "Rare" : "Normal";
        }

        int ChestRemainTime(Account a, byte slot)
        {
            return Math.Max(0, (int)Math.Ceiling((a.ChestboxOpenAt[slot] - Now).TotalSeconds));
        }

        ChestboxInfo ChestSlot(Account a, byte slot)
        {
            ChestboxInfo info = a.AssignedChestboxes[slot];
            info.mRemainTime = ChestRemainTime(a, slot);
            info.mOpenUsingRuby = info.mRemainTime > 0 ? (int)FormulaValue("Chest_" + ChestKind(info.mChestboxItemID) + "_OpenRuby") : 0;
            return info;
        }

        object ChestboxStatus(Account a, JObject req)
        {
            Res_Chestbox_ViewStatusInfo res = new Res_Chestbox_ViewStatusInfo { mMaxChestBoxSlot = (byte)a.ChestboxSlots };
            foreach (KeyValuePair<int, int> box in a.Chestboxes)
            {
                if (box.Value > 0) res.mChestItemList.Add(new ChestItemInfo { mItemID = box.Key, mItemCount = box.Value });
            }
            foreach (byte slot in a.AssignedChestboxes.Keys) res.mAssignChestboxList.Add(ChestSlot(a, slot));
            return res;
        }

        object AssignChestbox(Account a, JObject req)
        {
            byte slot = (byte?)req["mChestboxSlotID"] ?? 0;
            int itemID = (int?)req["mChestboxItemID"] ?? 0;
            int count;
            if (slot >= a.ChestboxSlots || a.AssignedChestboxes.ContainsKey(slot)) return Error(ErrBadRequest);
            if (!a.Chestboxes.TryGetValue(itemID, out count) || count <= 0) return Error(ErrNoSuchItem);
            a.Chestboxes[itemID] = count - 1;
            a.AssignedChestboxes[slot] = new ChestboxInfo { mSlotNo = slot, mChestboxItemID = itemID };
            a.ChestboxOpenAt[slot] = Now.AddSeconds(FormulaValue("Chest_" + ChestKind(itemID) + "_OpenTime"));
            return new Res_Chestbox_Assign { mChestboxInfo = ChestSlot(a, slot) };
        }

        object CompleteChestbox(Account a, JObject req)
        {
            byte slot = (byte?)req["mChestboxSlotID"] ?? 0;
            if (!a.AssignedChestboxes.ContainsKey(slot)) return Error(ErrNoSuchItem);
            int cost = ChestSlot(a, slot).mOpenUsingRuby;
            if (a.Ruby < cost) return Error(ErrNotEnoughRuby);
            a.Ruby -= cost;
            a.ChestboxOpenAt[slot] = Now;
            return new Res_Chestbox_CompleteImmediately { mRemainRuby = a.Ruby };
        }

        object OpenChestbox(Account a, JObject req)
        {
            byte slot = (byte?)req["mChestboxSlotID"] ?? 0;
            if (!a.AssignedChestboxes.ContainsKey(slot)) return Error(ErrNoSuchItem);
            if (ChestRemainTime(a, slot) > 0) return Error(ErrNotReady);
            Res_Chestbox_Open res = new Res_Chestbox_Open();
            Dictionary<string, string> pocket = Row("ItemPocketData", a.AssignedChestboxes[slot].mChestboxItemID);
            int draws = _random.Next(int.Parse(pocket["NumberOfItem_Min"]), int.Parse(pocket["NumberOfItem_Max"]) + 1);
            for (int i = 0; i < draws; i++)
            {
                int[] drawn = Draw(pocket);
                GiveItem(a, drawn[0], drawn[1], res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
            }
            a.AssignedChestboxes.Remove(slot);
            a.ChestboxOpenAt.Remove(slot);
            res.mItemVersion = a.ItemVersion;
            res.mRemainGold = a.Gold;
            res.mRemainRuby = a.Ruby;
            return res;
        }
    }
}
