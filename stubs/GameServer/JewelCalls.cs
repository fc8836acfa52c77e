// Part of the server stand-in for the game server's request handling (GameCalls): the jewel calls.
// A socket is drilled into a piece of equipment for the drilling tools and gold its row asks for
// (EquipItemData NeedToolForAddSocket, NeedGoldForAddSocket, up to NoOfSocket_Max); a loose jewel
// is set into a free socket, or in place of a jewel it destroys; a jewel is taken out for rubies
// by its star (FormulaData Cost_JewelRemove_n); a jewel is enhanced with material jewels for gold
// by its star (Upgrade_BaseCost_ForJewel_n a material), with the chance of their star gaps
// (Upgrade_Rate_StarGap_n_Jw), a success giving it the next row of the jewel table (its id + 1).
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        // MaterialItemData ItemType DRILLINGTOOL.
        const string DrillingTool = "15";

        readonly Random _jewelRandom = new Random();

        object MakeJewelHole(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            Dictionary<string, string> row = equip != null ? Row("EquipItemData", equip.mID) : null;
            if (row == null)
            {
                return Error(ErrNoSuchItem);
            }
            int socket = equip.mSocketCnt;
            if (socket >= int.Parse(row["NoOfSocket_Max"]))
            {
                return Error(ErrBadRequest);
            }
            int needTools = At(DataTable.Ints(row["NeedToolForAddSocket"]), socket);
            int needGold = At(DataTable.Ints(row["NeedGoldForAddSocket"]), socket);
            ItemInfo tool = a.FindItem((long?)req["mDrillingToolIdx"] ?? 0);
            Dictionary<string, string> toolRow = tool != null ? Row("MaterialItemData", tool.mID) : null;
            if (toolRow == null || toolRow["ItemType"] != DrillingTool || tool.mCnt < needTools)
            {
                return Error(ErrNotEnoughMaterial);
            }
            if (a.Gold < needGold)
            {
                return Error(ErrNotEnoughGold);
            }
            a.Gold -= needGold;
            tool.mCnt -= (short)needTools;
            if (tool.mCnt == 0)
            {
                a.Items.Remove(tool);
            }
            equip.mSocketCnt++;
            a.ItemVersion++;
            return new Res_Item_MakeJewelHole
            {
                mGameMoney = a.Gold,
                mItemVersion = a.ItemVersion,
                mItemIdx = equip.mIdx,
                mItemID = equip.mID,
                mSocketCnt = equip.mSocketCnt,
                mMeterialIdx = tool.mIdx,
                mMeterialID = tool.mID,
                mMeterialCount = tool.mCnt,
            };
        }

        // The jewel goes into the socket of the one it replaces (which is destroyed), else into the
        // first free socket.
        object InstallJewel(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            ItemInfo_Jewel jewel = a.FindJewel((long?)req["mJewelIdx"] ?? 0);
            long removeIdx = (long?)req["mRemoveJewelIdx"] ?? 0;
            if (equip == null || jewel == null || jewel.mInstallEquipIdx != 0)
            {
                return Error(ErrNoSuchItem);
            }
            List<long> sockets = equip.mlistSocketIdx;
            int socket = sockets.IndexOf(removeIdx);
            if (removeIdx != 0 && (socket < 0 || a.FindJewel(removeIdx) == null))
            {
                return Error(ErrNoSuchItem);
            }
            if (socket < 0)
            {
                if (sockets.Count >= equip.mSocketCnt)
                {
                    return Error(ErrBadRequest);
                }
                sockets.Add(0);
                socket = sockets.Count - 1;
            }
            if (removeIdx != 0)
            {
                a.Jewels.Remove(a.FindJewel(removeIdx));
            }
            sockets[socket] = jewel.mIdx;
            jewel.mInstallEquipIdx = equip.mIdx;
            a.ItemVersion++;
            return new Res_Item_InstallJewelTOEquip { mItemVersion = a.ItemVersion, mEquipIdx = equip.mIdx, mJewelList = sockets, mRemoveJewelIdx = removeIdx };
        }

        object UninstallJewel(Account a, JObject req)
        {
            ItemInfo_Equip equip = a.FindEquip((long?)req["mEquipIdx"] ?? 0);
            long jewelIdx = (long?)req["mJewelIdx"] ?? 0;
            ItemInfo_Jewel jewel = a.FindJewel(jewelIdx);
            int socket = equip != null && jewel != null ? equip.mlistSocketIdx.IndexOf(jewelIdx) : -1;
            if (socket < 0)
            {
                return Error(ErrNoSuchItem);
            }
            int cost = (int)FormulaValue("Cost_JewelRemove_" + Star(jewel.mID));
            if (a.Ruby < cost)
            {
                return Error(ErrNotEnoughRuby);
            }
            a.Ruby -= cost;
            equip.mlistSocketIdx[socket] = 0;
            jewel.mInstallEquipIdx = 0;
            a.ItemVersion++;
            return new Res_Item_UninstallJewelFromEquip { mRemainRuby = a.Ruby, mItemVersion = a.ItemVersion, mJewelItemIdx = jewelIdx, mJewelList = equip.mlistSocketIdx };
        }

        // The material jewels are loose ones other than the target; each is spent whatever the
        // outcome. A failure leaves the jewel's level and bonus as they are.
        object IntensifyJewel(Account a, JObject req)
        {
            ItemInfo_Jewel jewel = a.FindJewel((long?)req["mJewelIdx"] ?? 0);
            Dictionary<string, string> row = jewel != null ? Row("JewelItemData", jewel.mID) : null;
            if (row == null)
            {
                return Error(ErrNoSuchItem);
            }
            if (int.Parse(row["EnhanceLevel"]) >= int.Parse(row["UpgradeLevel_Max"]) || Row("JewelItemData", jewel.mID + 1) == null)
            {
                return Error(ErrBadRequest);
            }
            JArray list = req["mListMaterial"] as JArray;
            List<long> materials = list != null ? list.ToObject<List<long>>() : new List<long>();
            if (materials.Count == 0)
            {
                return Error(ErrNotEnoughMaterial);
            }
            Dictionary<long, short> uses = new Dictionary<long, short>();
            double rate = 0;
            foreach (long idx in materials)
            {
                ItemInfo_Jewel material = a.FindJewel(idx);
                if (material == null || material == jewel || material.mInstallEquipIdx != 0)
                {
                    return Error(ErrNoSuchItem);
                }
                short used;
                uses.TryGetValue(idx, out used);
                uses[idx] = ++used;
                if (material.mCnt < used)
                {
                    return Error(ErrNotEnoughMaterial);
                }
                int gap = Star(jewel.mID) - Star(material.mID);
                rate += gap >= 0 && gap <= 5 ? FormulaValue("Upgrade_Rate_StarGap_" + gap + "_Jw") : 0;
            }
            int cost = (int)FormulaValue("Upgrade_BaseCost_ForJewel_" + Star(jewel.mID)) * materials.Count;
            if (a.Gold < cost)
            {
                return Error(ErrNotEnoughGold);
            }
            Res_Item_Intensify_Jewel res = new Res_Item_Intensify_Jewel();
            a.Gold -= cost;
            foreach (KeyValuePair<long, short> use in uses)
            {
                ItemInfo_Jewel material = a.FindJewel(use.Key);
                material.mCnt -= use.Value;
                if (material.mCnt == 0)
                {
                    a.Jewels.Remove(material);
                }
                res.mMeterialInfo.Add(new MeterialInfo { mItemIdx = use.Key, mCnt = material.mCnt });
            }
            if (_jewelRandom.NextDouble() < rate)
            {
                res.mIsSuccess = 1;
                jewel.mID++;
                jewel.mForceBonus = 0;
            }
            a.ItemVersion++;
            res.mItemIdx = jewel.mIdx;
            res.mItemID = jewel.mID;
            res.mItemBonus = jewel.mForceBonus;
            res.mGameMoney = a.Gold;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // The star of an item id: its thousands digit.
        static int Star(int itemID)
        {
            return itemID % 10000 / 1000;
        }

        static int At(List<int> values, int index)
        {
            return index < values.Count ? values[index] : 0;
        }
    }
}
