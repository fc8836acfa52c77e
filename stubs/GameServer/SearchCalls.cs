// Part of the server stand-in (GameCalls): the search map and the chest boxes, answered from the
// account and the tables. A search sends friends to a region for the SearchMoney of their levels
// (EXPData) and ends after the region's SearchTime seconds (SearchData), or at once for its
// CompleteRuby rubies; confirmed, each friend brings the region's next outcome in turn (its result
// code and gold, rubies or item into the account) and rests for its RestTime seconds unless woken.
// A friend lost in a bar (result 21) is looked for there: the gold multiplied by
// Search_Pub_Multiply_MoneyReward is lost or won by the Search_Pub_* rates (FormulaData). A friend
// defending a vein being dug or out on a search is busy (status 2), one resting status 1; their list
// also names the searches under way. A chest box set in a free slot opens after its
// Chest_*_OpenTime seconds (FormulaData), or at once for its Chest_*_OpenRuby rubies; opened, it
// gives draws from the item pocket of its own index (ItemPocketData).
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
        const byte StatusResting = 1, StatusOut = 2;
        // The search results (SearchUserInfo.mResult) that give gold, rubies or an item, and a
        // friend lost in a bar.
        const int ResultGold = 31, ResultRuby = 32, ResultItem = 33, ResultLostInBar = 21;
        long _lastSearchIdx;

        object UnableFriends(Account a, JObject req)
        {
            Res_SearchMap_GetListUnableFriend res = new Res_SearchMap_GetListUnableFriend();
            res.mlistDispatchResult = a.Searches.ConvertAll(s => new SearchMap_Dispatch_Result { mSearchMapIdx = s.Idx, mSearchMapID = s.SearchMapID, mRemainTime = SearchRemainTime(s) });
            foreach (long friendIdx in a.Friends)
            {
                if (IsBusy(a, friendIdx)) res.mlistUnableUsingFriend.Add(new SearchMap_UnableFriend { mFriendUserIdx = friendIdx, mStatus = StatusOut });
                else if (RestTime(a, friendIdx) > 0) res.mlistUnableUsingFriend.Add(new SearchMap_UnableFriend { mFriendUserIdx = friendIdx, mStatus = StatusResting, mRemainRestTime = RestTime(a, friendIdx) });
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

        int RestTime(Account a, long friendIdx)
        {
            DateTime until;
            return a.RestingUntil.TryGetValue(friendIdx, out until) ? Math.Max(0, (int)Math.Ceiling((until - Now).TotalSeconds)) : 0;
        }

        int SearchRemainTime(SearchDispatch search)
        {
            return Math.Max(0, (int)Math.Ceiling((search.End - Now).TotalSeconds));
        }

        // What a friend's search costs, and what a bar's gamble with him is worth.
        int SearchMoney(Account friend)
        {
            return int.Parse(Row("EXPData", UserInfoOf(friend).mLevel)["SearchMoney"]);
        }

        // 1 while a search runs, 2 once one can be confirmed.
        Res_General_GetCityInfo SearchCityInfo(Account a, Res_General_GetCityInfo res)
        {
            if (a.Searches.Count > 0) res.mSearchMapStatus = (byte)(a.Searches.Exists(s => SearchRemainTime(s) == 0) ? 2 : 1);
            return res;
        }

        object DispatchSearch(Account a, JObject req)
        {
            Dictionary<int, SearchDispatch> searches = new Dictionary<int, SearchDispatch>();
            int cost = 0;
            foreach (JToken entry in (JArray)req["mSearchMapList"] ?? new JArray())
            {
                int searchMapID = (int?)entry["mSearchMapID"] ?? 0;
                long friendIdx = (long?)entry["mSearchMapUserIdx"] ?? 0;
                Account friend = a.Friends.Contains(friendIdx) ? FindByIdx(friendIdx) : null;
                if (Row("SearchData", searchMapID) == null || a.Searches.Exists(s => s.SearchMapID == searchMapID)) return Error(ErrBadRequest);
                if (friend == null) return Error(ErrNoSuchUser);
                if (IsBusy(a, friendIdx) || RestTime(a, friendIdx) > 0) return Error(ErrNotReady);
                if (!searches.ContainsKey(searchMapID)) searches[searchMapID] = new SearchDispatch { Idx = ++_lastSearchIdx, SearchMapID = searchMapID, End = Now.AddSeconds(int.Parse(Row("SearchData", searchMapID)["SearchTime"])) };
                searches[searchMapID].Friends.Add(friendIdx);
                cost += SearchMoney(friend);
            }
            if (searches.Count == 0) return Error(ErrBadRequest);
            if (a.Gold < cost) return Error(ErrNotEnoughGold);
            a.Gold -= cost;
            Res_SearchMap_Dispatch res = new Res_SearchMap_Dispatch { mRemainGold = a.Gold };
            foreach (SearchDispatch search in searches.Values)
            {
                a.Searches.Add(search);
                res.mlistDispatchResult.Add(new SearchMap_Dispatch_Result { mSearchMapIdx = search.Idx, mSearchMapID = search.SearchMapID, mRemainTime = SearchRemainTime(search) });
            }
            return res;
        }

        object CompleteSearch(Account a, JObject req)
        {
            long idx = (long?)req["mSearchMapIdx"] ?? 0;
            SearchDispatch search = a.Searches.Find(s => s.Idx == idx);
            if (search == null) return Error(ErrBadRequest);
            int cost = SearchRemainTime(search) > 0 ? int.Parse(Row("SearchData", search.SearchMapID)["CompleteRuby"]) : 0;
            if (a.Ruby < cost) return Error(ErrNotEnoughRuby);
            a.Ruby -= cost;
            search.End = Now;
            return new Res_SearchMap_CompleteDispatchImmediately { mRemainRuby = a.Ruby };
        }

        object ConfirmSearch(Account a, JObject req)
        {
            List<SearchDispatch> searches = new List<SearchDispatch>();
            foreach (JToken idx in (JArray)req["mConfirmSearchMapList"] ?? new JArray())
            {
                SearchDispatch search = a.Searches.Find(s => s.Idx == (long)idx);
                if (search == null) return Error(ErrBadRequest);
                if (SearchRemainTime(search) > 0) return Error(ErrNotReady);
                searches.Add(search);
            }
            Res_SearchMap_ConfirmResult res = new Res_SearchMap_ConfirmResult();
            foreach (SearchDispatch search in searches)
            {
                Dictionary<string, string> row = Row("SearchData", search.SearchMapID);
                string[] outcomes = row["Outcomes"].Split(',');
                foreach (long friendIdx in search.Friends)
                {
                    masquerade_netmodule.UserInfo friend = UserInfoOf(FindByIdx(friendIdx));
                    string[] outcome = outcomes[a.SearchCount++ % outcomes.Length].Trim().Split(':');
                    SearchUserInfo info = new SearchUserInfo { mResult = int.Parse(outcome[0]), mNickname = friend.mNickname, mUsingCharacterID = friend.mUsingCharacterID, mBadgeID = friend.mBadgeID };
                    int value = int.Parse(outcome[1]);
                    if (info.mResult == ResultGold) a.Gold += info.mAddPoint = value;
                    else if (info.mResult == ResultRuby) a.Ruby += info.mAddPoint = value;
                    else if (info.mResult == ResultItem) GiveItem(a, info.mAddItem = value, 1, res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
                    else if (info.mResult == ResultLostInBar) a.MissingUserIdx = friendIdx;
                    a.RestingUntil[friendIdx] = Now.AddSeconds(int.Parse(row["RestTime"]));
                    res.mlistSearchUserInfo.Add(info);
                }
                a.Searches.Remove(search);
            }
            res.mRemainGold = a.Gold;
            res.mRemainRuby = a.Ruby;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        object WakeupRestUsers(Account a, JObject req)
        {
            foreach (JToken idx in (JArray)req["mWakeupUserList"] ?? new JArray()) a.RestingUntil.Remove((long)idx);
            return new ResBase();
        }

        // The friend lost in a bar: a gamble lost (1), a lost love (2) or a gamble won (3).
        object FindUserInBar(Account a, JObject req)
        {
            Account friend = a.MissingUserIdx != 0 ? FindByIdx(a.MissingUserIdx) : null;
            if (friend == null) return Error(ErrBadRequest);
            a.MissingUserIdx = 0;
            double roll = _random.NextDouble(), lose = FormulaValue("Search_Pub_GambleLose_Rate");
            byte found = roll < lose ? (byte)1 : roll < lose + FormulaValue("Search_Pub_LostLove_Rate") ? (byte)2 : (byte)3;
            int stake = (int)(SearchMoney(friend) * FormulaValue("Search_Pub_Multiply_MoneyReward"));
            if (found == 1) a.Gold = Math.Max(0, a.Gold - stake);
            else if (found == 3) a.Gold += stake;
            masquerade_netmodule.UserInfo info = UserInfoOf(friend);
            return new Res_SearchMap_FindUserInBar { mUsingCharacterID = info.mUsingCharacterID, mNickname = info.mNickname, mFindResultType = found, mChangeGold = a.Gold };
        }
    }
}
