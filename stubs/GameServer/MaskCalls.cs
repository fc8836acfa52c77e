// Part of the game server stand-in (GameCalls): the calls of the masks, presets, costumes and
// another user's detail, answered from the account and the tables: a mask upgrade spends the
// mask's pieces and gold (MaskItemData) and turns the mask into its next level; the mask worn,
// the presets' masks, skills and names, and the costumes bought and worn are kept; a costume bought
// spends the prices it is bought at (CostumeData); another user's detail is that account's
// leading character as it is dressed now.
using System.Collections.Generic;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        // CharacterClass Common: what every class may wear.
        const string CommonClass = "5";

        // Whether the character may wear what is made for that class: its own class's, or Common.
        bool OfClass(CharacterInfo character, string itemClass)
        {
            return itemClass == CommonClass || itemClass == Row("PCData", character.mCharID)["CharacterClass"];
        }

        // The character in play wears the mask of its class (the preset it plays with takes it).
        object WearMask(Account a, JObject req, bool answerMask)
        {
            int maskID = (int?)req["mMaskID"] ?? 0;
            CharacterInfo character = a.FindCharacter(a.SelectCharID);
            if (character == null) return Error(ErrNoCharacter);
            if (a.Masks.Find(m => m.mMaskID == maskID) == null) return Error(ErrNoSuchItem);
            if (!OfClass(character, Row("MaskItemData", maskID)["Limit_CharacterClass"])) return Error(ErrNotForThisClass);
            character.mUseMaskID = maskID;
            return answerMask ? new Res_Preset_InstallMask { mMaskID = maskID } : (object)new ResBase();
        }

        // A preset slot (mSaveType 1 to 4) of the character in play; mIsPresent 1 makes it the one
        // shown to others.
        object SetPreset(Account a, JObject req)
        {
            LastUseSkillMask preset = req["mPreset"] != null ? req["mPreset"].ToObject<LastUseSkillMask>() : null;
            List<LastUseSkillMask> presets;
            if (preset == null || preset.mSaveType < 1 || preset.mSaveType > 4) return Error(ErrBadRequest);
            if (!a.Presets.TryGetValue(a.SelectCharID, out presets)) return Error(ErrNoCharacter);
            if (preset.mMaskID != 0 && a.Masks.Find(m => m.mMaskID == preset.mMaskID) == null) return Error(ErrNoSuchItem);
            presets.RemoveAll(p => p.mSaveType == preset.mSaveType);
            presets.Add(preset);
            presets.Sort((x, y) => x.mSaveType.CompareTo(y.mSaveType));
            if ((int?)req["mIsPresent"] == 1)
            {
                a.PresentCharID = a.SelectCharID;
                a.PresentSaveType = preset.mSaveType;
            }
            return new ResBase();
        }

        // The mask becomes the next level's (its id plus one) for the pieces and gold of its row;
        // what wears it or holds it in a preset follows.
        object UpgradeMask(Account a, JObject req)
        {
            int maskID = (int?)req["mMaskID"] ?? 0;
            MaskInfo mask = a.Masks.Find(m => m.mMaskID == maskID);
            Dictionary<string, string> row = Row("MaskItemData", maskID);
            if (mask == null || row == null) return Error(ErrNoSuchItem);
            if (Row("MaskItemData", maskID + 1) == null || maskID % 1000 >= int.Parse(row["EnhanceLV_Max"])) return Error(ErrBadRequest);
            int pieceCount = int.Parse(row["NoOfMaterial"]), cost = int.Parse(row["CostOfMaskUp"]);
            ItemInfo piece = a.FindItem((long?)req["mPieceItemIdx"] ?? 0);
            if (piece == null || piece.mID.ToString() != row["MaterialIndex"] || piece.mCnt < pieceCount) return Error(ErrNotEnoughMaterial);
            if (a.Gold < cost) return Error(ErrNotEnoughGold);

            a.Gold -= cost;
            piece.mCnt -= (short)pieceCount;
            if (piece.mCnt == 0) a.Items.Remove(piece);
            a.ItemVersion++;
            mask.mMaskID = maskID + 1;
            foreach (CharacterInfo character in a.Characters)
            {
                if (character.mUseMaskID == maskID) character.mUseMaskID = mask.mMaskID;
            }
            a.Equips.ForEach(e => { if (e.mMaskID == maskID) e.mMaskID = mask.mMaskID; });
            foreach (List<LastUseSkillMask> presets in a.Presets.Values)
            {
                presets.ForEach(p => { if (p.mMaskID == maskID) p.mMaskID = mask.mMaskID; });
            }
            return new Res_Mask_Upgrade
            {
                mOldMaskID = maskID,
                mNewMaskID = mask.mMaskID,
                mRemainGameMoney = a.Gold,
                mSpriteItemIdx = piece.mIdx,
                mRemainSpriteItemCount = piece.mCnt,
            };
        }

        object CostumeList(Account a, JObject req)
        {
            CharacterInfo character = a.FindCharacter(a.SelectCharID);
            Res_Costume_GetList res = new Res_Costume_GetList();
            foreach (int costumeID in a.Costumes)
            {
                byte use = (byte)(character != null && character.mCostumeID == costumeID ? 1 : 0);
                res.mCostumeList.Add(new CostumeInfo { mCostumeID = costumeID, mUse = use });
            }
            return res;
        }

        object UseCostume(Account a, JObject req)
        {
            int costumeID = (int?)req["mCostumeID"] ?? 0;
            CharacterInfo character = a.FindCharacter(a.SelectCharID);
            if (character == null) return Error(ErrNoCharacter);
            if (!a.Costumes.Contains(costumeID)) return Error(ErrNoSuchItem);
            character.mCostumeID = costumeID;
            character.mCostumeVisable = (byte)((int?)req["mCostumeVisable"] ?? 0);
            return new Res_Costume_Use { mUseCostumeID = costumeID, mCostumeVisable = character.mCostumeVisable };
        }

        // Each price asked must be one of the costume's (CURRENCY and amount of StructPRICEGROUP) and
        // is spent.
        object BuyCostume(Account a, JObject req)
        {
            int costumeID = (int?)req["mCostumeID"] ?? 0;
            Dictionary<string, string> row = DataTable.Rows(_dataDir, "CostumeData").Find(c => c["Index"] == costumeID.ToString());
            List<Costume_Buy_MoneyInfo> money = req["mListMoney"] != null ? req["mListMoney"].ToObject<List<Costume_Buy_MoneyInfo>>() : null;
            if (row == null) return Error(ErrNoSuchItem);
            if (money == null || money.Count == 0 || a.Costumes.Contains(costumeID)) return Error(ErrBadRequest);
            List<int> prices = DataTable.Ints(row["StructPRICEGROUP"]);
            int gold = 0, ruby = 0;
            foreach (Costume_Buy_MoneyInfo pay in money)
            {
                // the empty second price of a costume sold for one currency
                if (pay.mMoneyType == 0 && pay.mUseMoney == 0) continue;
                bool listed = false;
                for (int i = 0; i + 1 < prices.Count; i += 2) listed |= prices[i] == pay.mMoneyType && prices[i + 1] == pay.mUseMoney;
                if (!listed) return Error(ErrBadRequest);
                if (pay.mMoneyType == CurrencyGold) gold += pay.mUseMoney;
                else if (pay.mMoneyType == CurrencyRuby) ruby += pay.mUseMoney;
            }
            if (a.Gold < gold) return Error(ErrNotEnoughGold);
            if (a.Ruby < ruby) return Error(ErrNotEnoughRuby);

            a.Gold -= gold;
            a.Ruby -= ruby;
            a.Costumes.Add(costumeID);
            Res_Costume_Buy res = new Res_Costume_Buy { mAddCostumeID = costumeID };
            if (gold > 0) res.mListMoney.Add(new Costume_Buy_RemainMoneyInfo { mMoneyType = CurrencyGold, mRemainMoney = a.Gold });
            if (ruby > 0) res.mListMoney.Add(new Costume_Buy_RemainMoneyInfo { mMoneyType = CurrencyRuby, mRemainMoney = a.Ruby });
            return res;
        }

        // CURRENCY RUBY and GOLD.
        const int CurrencyRuby = 1, CurrencyGold = 2;

        // The preset shown to others: the leading character's slot PresentSaveType, else its first.
        static LastUseSkillMask LeaderPreset(Account a)
        {
            return a.Presets[a.PresentCharID].Find(p => p.mSaveType == a.PresentSaveType) ?? a.Presets[a.PresentCharID][0];
        }

        // A preset's combat power as the game counts its own (CharPresetInfo.CP): the equipment in
        // its mask's slots with the jewels set in it, the preset's skills and the character's
        // passive skills; an id of no row adds 0.
        int CombatPower(Account a, int charID, LastUseSkillMask preset)
        {
            DataMgr data = Singleton<DataMgr>.Inst;
            int cp = 0;
            MaskInfo mask = a.Masks.Find(m => m.mMaskID == preset.mMaskID);
            foreach (ItemInfo_Equip equip in a.Equips.FindAll(e => mask != null && System.Array.IndexOf(mask.mEquipIdx, e.mIdx) >= 0))
            {
                EquipItemData equipData = data.GetEquipItemData(equip.mID);
                cp += equipData != null ? equipData.EquipCP : 0;
                foreach (ItemInfo_Jewel jewel in a.Jewels.FindAll(j => equip.mlistSocketIdx.Contains(j.mIdx)))
                {
                    JewelItemData jewelData = data.GetJewelItemData(jewel.mID);
                    cp += jewelData != null ? jewelData.JewelCP : 0;
                }
            }
            foreach (int skillID in preset.mActiveSkillID)
            {
                ActiveSkillData skill = data.GetActiveSkillData(skillID);
                cp += skill != null ? skill.SkillCP : 0;
            }
            // the preset's passive skills, and those the character owns but the support ones
            List<PassiveSkillData> passives = new List<int>(preset.mPassiveSkillID).ConvertAll(data.GetPassiveSkillData);
            passives.AddRange(a.Skills[charID].ConvertAll(s => data.GetPassiveSkillData(s.mSkillID)).FindAll(s => s != null && s.SkillType != SkillType.Support));
            foreach (PassiveSkillData skill in passives)
            {
                cp += skill != null ? skill.SkillCP : 0;
            }
            return cp;
        }

        // The account's leading character as others see it: its mask with the equipment in the
        // mask's slots, its costume and its skills.
        object OtherUserInfo(Account a, JObject req)
        {
            Account other = FindByIdx(UserIdxOf(req));
            CharacterInfo character = other != null ? other.FindCharacter(other.PresentCharID) : null;
            if (character == null) return Error(ErrNoSuchUser);
            MaskInfo mask = other.Masks.Find(m => m.mMaskID == character.mUseMaskID);
            List<SkillInfo> skills;
            other.Skills.TryGetValue(character.mCharID, out skills);
            return new Res_General_GetOtherUserInfo
            {
                mOtherUserInfo = new OtherUserPresetInfo
                {
                    mUserIdx = other.UserIdx,
                    mUserName = other.Name,
                    mLevel = character.mLevel,
                    mCharID = character.mCharID,
                    mBadgeID = character.mBadgeID,
                    mMaskID = character.mUseMaskID,
                    mCostumeID = character.mCostumeID,
                    mCostumeVisable = character.mCostumeVisable,
                    mListEquip = other.Equips.FindAll(e => mask != null && System.Array.IndexOf(mask.mEquipIdx, e.mIdx) >= 0),
                    mListSkill = skills ?? new List<SkillInfo>(),
                },
            };
        }
    }
}
