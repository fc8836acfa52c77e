// Stand-in for the game server's request handling: takes one request line of the game protocol
// ({"call", "session", "req"}, as NetModule sends it) and answers with the response object,
// computed from the request and the signed-in account. A call it does not know answers an error
// code, never a made-up success.
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        // Error codes the client shows as string ids (ShowServerErrorMessageBox).
        public const int ErrUnknownCall = 90001;
        public const int ErrNotSignedIn = 90002;
        public const int ErrDualLogin = 90003;
        public const int ErrBadRequest = 90004;
        public const int ErrNameEmpty = 90005;
        public const int ErrNameTaken = 90006;
        public const int ErrNoCharacter = 90007;
        public const int ErrNoSuchUser = 90008;
        public const int ErrNoGuild = 90009;
        // What an item call spends and the account lacks.
        public const int ErrNoSuchItem = 90010;
        public const int ErrNotEnoughGold = 90011;
        public const int ErrNotEnoughRuby = 90012;
        public const int ErrNotEnoughMaterial = 90013;
        // What a character may not wear: another class's mask or equipment, an item worn in another
        // mask.
        public const int ErrNotForThisClass = 90014;
        public const int ErrWornInAnotherMask = 90015;

        // The chat tab a line is sent from (UIChat.TabType) and the chat types the lines go out
        // with (ChatInfo.mChatType, as UIChat reads them).
        const int TabNormal = 2, TabGuild = 4, TabWhisper = 8;
        const short ChatNormal = 1, ChatWhisperSent = 201, ChatWhisperReceived = 202;

        delegate object Handler(Account account, JObject req);

        readonly object _lock = new object();
        readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, Account> _sessions = new Dictionary<string, Account>();
        readonly Dictionary<string, Handler> _handlers;
        readonly List<ChatLine> _chatLog = new List<ChatLine>();
        // The operators' notices per language; no operator tool fills them here.
        readonly Dictionary<string, List<Chat_Notice>> _notices = new Dictionary<string, List<Chat_Notice>>();
        readonly string _dataDir;
        long _lastUserIdx;

        // dataDir: the game data the new accounts are seeded from (Seed).
        public GameCalls(string dataDir)
        {
            _dataDir = dataDir;
            // The game's own reading of the tables, for the figures the server works out as the game
            // does (ItemMgr.GetOtherUserCharProp); none when the folder holds no game data.
            if (System.IO.File.Exists(System.IO.Path.Combine(dataDir, "GameData.tables")))
            {
                Singleton<DataMgr>.Inst.LoadGameData(DataPacker.Pack(dataDir, "GameData.tables"));
            }
            _handlers = new Dictionary<string, Handler>
            {
                { "NET_GetDualLogin", (a, r) => new ResBase() },
                { "General_GetUserInfo", GetUserInfo },
                { "GetCharacterList", GetCharacterList },
                { "ChangeUserName", ChangeUserName },
                { "SetSelectCharacter", SetSelectCharacter },
                { "SetBadgeID", SetBadgeID },
                { "GetPushSetting", GetPushSetting },
                { "General_GetCityInfo", GetCityInfo },
                { "Event_GetAttendanceInfo", GetAttendanceInfo },
                { "GetItemList", (a, r) => new ResGetItemList { mItemVersion = a.ItemVersion, mItemList = a.Items } },
                { "GetEquipItemList", (a, r) => new ResGetEquipItemList { mItemVersion = a.ItemVersion, mItemList = a.Equips } },
                { "GetJewelItemList", (a, r) => new ResGetJewelItemList { mItemVersion = a.ItemVersion, mItemList = a.Jewels } },
                { "GetMaskList", (a, r) => new ResGetMaskList { mMaskList = a.Masks } },
                { "GetSkillList", (a, r) => OfSelected(a, a.Skills, list => new ResGetSkillList { mListSkill = list }) },
                { "GetSpotList", (a, r) => OfSelected(a, a.Spots, list => new ResGetSpotList { mListSpot = list }) },
                { "GetQuestList", (a, r) => OfSelected(a, a.Quests, list => new ResGetQuestList { mListQuest = list }) },
                { "GambleHammer_GetInfo", (a, r) => new Res_GambleHammer_GetInfo { mRemainGambleCnt = (short)a.GambleCount } },
                { "Preset_GetList", (a, r) => new Res_Preset_GetList { mListLastUseSkillMask = a.Presets[a.SelectCharID] } },
                { "Preset_GetPresentInfo", GetPresentInfo },
                { "Stage_GetStamina", (a, r) => new Res_Stage_GetStamina { mStamnia = (short)a.Stamina } },
                { "Worldboss_GetMyTicketInfo", (a, r) => new Res_Worldboss_GetMyTicketInfo { mRemainTicket = a.WorldBossTicket } },
                { "CorpsBattle_GetList", CorpsBattleGetList },
                { "WanderShop_ViewStatusInfo", WanderShopViewStatusInfo },
                { "Shop_GetPackageItemInfo_Money", GetPackageItemInfoMoney },
                { "Shop_GetPackageItemInfo", GetPackageItemInfo },
                { "Shop_GetGachaItemInfo", GetGachaItemInfo },
                { "Mine_GetList", MineList },
                { "Chestbox_ViewStatusInfo", ChestboxStatus },
                { "Quest_GetListSearchMap", (a, r) => new Res_Quest_GetListSearchMap() },
                { "Equip_Install", EquipInstall },
                { "Item_Sell", ItemSell },
                { "Preset_InstallMask", (a, r) => WearMask(a, r, true) },
                { "Mask_Use", (a, r) => WearMask(a, r, false) },
                { "Preset_SetInfo", SetPreset },
                { "Mask_Upgrade", UpgradeMask },
                { "General_Costume_GetList", CostumeList },
                { "General_Costume_Use", UseCostume },
                { "General_Costume_Buy", BuyCostume },
                { "General_GetOtherUserInfo", OtherUserInfo },
                { "Item_Intensify_Equip", IntensifyEquip },
                { "Item_Transcendence", Transcendence },
                { "Equip_UpgradeStar", UpgradeStar },
                { "Equip_Reforge", Reforge },
                { "Equip_TransReinforce", TransReinforce },
                { "Item_ResetEquipSubAbility", ResetEquipSubAbility },
                { "Item_MakeJewelHole", MakeJewelHole },
                { "Item_InstallJewelTOEquip", InstallJewel },
                { "Item_UninstallJewelFromEquip", UninstallJewel },
                { "Item_Intensify_Jewel", IntensifyJewel },
                { "Friend_GetLinkList", (a, r) => UserList(a.Friends) },
                { "Friend_GetRequestList", (a, r) => UserList(a.FriendRequests) },
                { "Friend_GetRecommendList", GetRecommendList },
                { "Friend_RequestLink", RequestLink },
                { "Friend_AcceptLink", AcceptLink },
                { "Friend_DenyLink", DenyLink },
                { "Friend_DeleteLink", DeleteLink },
                { "Friend_GiveGift", GiveGift },
                { "Post_GetListUser", (a, r) => PostList(a, r, PostFromUser) },
                { "Post_GetListSystem", (a, r) => PostList(a, r, PostFromGame) },
                { "Post_Read", ReadPost },
                { "Post_ReceiveGift", ReceiveGift },
                { "Post_Delete", DeletePost },
                { "Post_Send", SendPost },
                { "Mission_GetList", (a, r) => new Res_Mission_GetList { mListMission = new List<Mission_Info>(a.Missions.Values) } },
                { "GetMission_CheckComplete", CheckMissionComplete },
                { "GetMission_Reward", MissionReward },
                { "General_SetSurveyInfo", SetSurveyInfo },
                { "Stage_StartGame", StartStage },
                { "Stage_EndGame", EndStage },
                { "GambleHammer_Use", UseGambleHammer },
                { "GetChannelIDByChat", (a, r) => new Res_Chat_GetChannelID { mChannelID = a.ChatChannelID } },
                { "EnterChannelByChat", EnterChannel },
                { "GetNoticeMessageByChat", GetNoticeMessage },
                { "SendMessageByChat", SendMessage },
                { "GetMessageByChat", GetMessage },
                { "Shop_BuyPackageItem", BuyPackageItem },
                { "Shop_BuyGachaItem", BuyGachaItem },
                { "Shop_BuyPackageItem_Money", BuyPackageItemMoney },
                { "Shop_BuyMonthlyItem", BuyMonthlyItem },
                { "Shop_RecvMonthlyItem", RecvMonthlyItem },
                { "Shop_GetEventGachaItemInfo", GetEventGachaItemInfo },
                { "Shop_BuyEventGachaItem", BuyEventGachaItem },
                { "Shop_ReceiveEventGachaItem", ReceiveEventGachaItem },
                { "WanderShop_RefreshItemList", WanderShopRefreshItemList },
                { "WanderShop_BuyItem", WanderShopBuyItem },
                { "CorpsBattle_Open", CorpsBattleOpen },
                { "CorpsBattle_StartGame", CorpsBattleStartGame },
                { "CorpsBattle_StartBossGame", CorpsBattleStartBossGame },
                { "CorpsBattle_EndGame", CorpsBattleEndGame },
                { "CorpsBattle_EndBossGame", CorpsBattleEndBossGame },
                { "CorpsBattle_GetJoinUserList", CorpsBattleGetJoinUserList },
                { "CorpsBattle_RewardGame", CorpsBattleRewardGame },
                { "WeekDungeon_GetMyInfo", WeekDungeonGetMyInfo },
                { "WeekDungeon_StartStage", WeekDungeonStartStage },
                { "WeekDungeon_EndStage", WeekDungeonEndStage },
                { "InfiniteTop_GetMyInfo", InfiniteTopGetMyInfo },
                { "InfiniteTop_UseGoldbox", InfiniteTopUseGoldbox },
                { "InfiniteTop_StartStage", InfiniteTopStartStage },
                { "InfiniteTop_EndStage", InfiniteTopEndStage },
                { "InfiniteTop_GetFriendsInfo", InfiniteTopGetFriendsInfo },
                { "PVP_GetMyInfo", PVPGetMyInfo },
                { "PVP_ResetTicket", PVPResetTicket },
                { "Mine_DigStart", DigStart },
                { "Mine_DigEnd", DigEnd },
                { "Mine_ViewStatusInfo", MineStatus },
                { "Mine_GetPlunderList", PlunderList },
                { "Mine_PlunderStart", PlunderStart },
                { "Mine_PlunderEnd", PlunderEnd },
                { "SearchMap_GetListUnableFriend", UnableFriends },
                { "Chestbox_Assign", AssignChestbox },
                { "Chestbox_CompleteImmediately", CompleteChestbox },
                { "Chestbox_Open", OpenChestbox },
                { "SearchMap_Dispatch", DispatchSearch },
                { "SearchMap_CompleteDispatchImmediately", CompleteSearch },
                { "SearchMap_ConfirmResult", ConfirmSearch },
                { "SearchMap_Wakeup_RestUser", WakeupRestUsers },
                { "SearchMap_FindUserInBar", FindUserInBar },
            };
        }

        public string Answer(string line)
        {
            object res;
            try
            {
                JObject message = JObject.Parse(line);
                string call = (string)message["call"] ?? string.Empty;
                string session = (string)message["session"] ?? string.Empty;
                JObject req = message["req"] as JObject ?? new JObject();
                lock (_lock)
                {
                    res = Dispatch(call, session, req);
                }
            }
            catch (JsonException)
            {
                res = Error(ErrBadRequest);
            }
            return JsonConvert.SerializeObject(res);
        }

        object Dispatch(string call, string session, JObject req)
        {
            if (call == "General_Login_Hive")
            {
                return Login(req);
            }
            Handler handler;
            if (!_handlers.TryGetValue(call, out handler))
            {
                return Error(ErrUnknownCall);
            }
            Account account;
            if (!_sessions.TryGetValue(session, out account))
            {
                return Error(ErrNotSignedIn);
            }
            // The account signed in again since: this session no longer holds it.
            if (account.Session != session)
            {
                return Error(ErrDualLogin);
            }
            Renew(account);
            object res = handler(account, req);
            CountProgress(account, call, res);
            return res;
        }

        // What the character in play holds; an error while none is chosen.
        static object OfSelected<T>(Account a, Dictionary<int, List<T>> perCharacter, Func<List<T>, object> answer)
        {
            List<T> list;
            return perCharacter.TryGetValue(a.SelectCharID, out list) ? answer(list) : Error(ErrNoCharacter);
        }

        static ResBase Error(int code)
        {
            return new ResBase { mResult = code };
        }

        // A row of a table by its Index, or null.
        Dictionary<string, string> Row(string table, int index)
        {
            return DataTable.Rows(_dataDir, table).Find(row => row["Index"] == index.ToString());
        }

        // A FormulaData value by its key; 0 when the table has none.
        double FormulaValue(string key)
        {
            Dictionary<string, string> row = DataTable.Rows(_dataDir, "FormulaData").Find(f => f["Key"] == key);
            return row != null ? double.Parse(row["Value"], System.Globalization.CultureInfo.InvariantCulture) : 0;
        }

        // The account is keyed by the platform id (vid), or the device id (uid) when there is none;
        // the first sign-in creates it.
        object Login(JObject req)
        {
            string vid = (string)req["mVID"];
            string signInID = !string.IsNullOrEmpty(vid) ? vid : (string)req["mUID"];
            if (string.IsNullOrEmpty(signInID))
            {
                return Error(ErrBadRequest);
            }
            Res_General_Login_Hive res = new Res_General_Login_Hive();
            Account account;
            if (!_accounts.TryGetValue(signInID, out account))
            {
                account = new Account { UserIdx = ++_lastUserIdx, SignInID = signInID };
                Seed.Fill(account, _dataDir);
                _accounts[signInID] = account;
                res.mNewAccount = 1;
                AddWelcomePost(account);
            }
            account.Session = Guid.NewGuid().ToString("N");
            account.LastSignIn = Now;
            _sessions[account.Session] = account;
            res.mSessionKey = account.Session;
            return res;
        }

        object GetUserInfo(Account a, JObject req)
        {
            return new Res_General_GetUserInfo
            {
                mUserIdx = a.UserIdx,
                mName = a.Name,
                mPresentCharID = a.PresentCharID,
                mSelectCharID = a.SelectCharID,
                mGold = a.Gold,
                mRuby = a.Ruby,
                mTopaz = a.Topaz,
                mStamina = a.Stamina,
                mFriendPoint = a.FriendPoint,
                mEventMoney = a.EventMoney,
            };
        }

        object GetCharacterList(Account a, JObject req)
        {
            return new Res_General_GetCharacterlist { mCharacterList = a.Characters };
        }

        object ChangeUserName(Account a, JObject req)
        {
            string name = ((string)req["mUserName"] ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                return Error(ErrNameEmpty);
            }
            foreach (Account other in _accounts.Values)
            {
                if (other != a && string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return Error(ErrNameTaken);
                }
            }
            a.Name = name;
            return new ResBase();
        }

        object SetSelectCharacter(Account a, JObject req)
        {
            int charID = (int?)req["mCharID"] ?? 0;
            if (a.FindCharacter(charID) == null)
            {
                return Error(ErrNoCharacter);
            }
            a.SelectCharID = charID;
            return new ResBase();
        }

        object GetPushSetting(Account a, JObject req)
        {
            return new Res_General_GetPushSetting
            {
                mPushAll = a.PushAll,
                mNightPush = a.NightPush,
                mNotice = a.Notice,
                mSearch = a.Search,
                mCorpsBattle = a.CorpsBattle,
            };
        }

        // Counts of what the account holds: its unread mail, rewards waiting and friend changes
        // (SocialCityInfo), its mines and chest boxes ready (MineCityInfo); the server keeps no
        // searches, buffs or monthly items yet, and a check-in is open (remaining time 0).
        object GetCityInfo(Account a, JObject req)
        {
            return SearchCityInfo(a, MineCityInfo(a, SocialCityInfo(a, new Res_General_GetCityInfo { mListShopID = CashOffers(a) })));
        }

        // The attendance event is the first of the event table (none when it is empty); the next
        // check-in opens with the next day (UTC).
        object GetAttendanceInfo(Account a, JObject req)
        {
            List<Dictionary<string, string>> events = DataTable.Rows(_dataDir, "EventData");
            return new Res_Event_GetAttendanceInfo { mNextAttendTime = SecondsToNextDay(), mNextAttendanceID = events.Count > 0 ? int.Parse(events[0]["Index"]) : 0 };
        }

        object GetPresentInfo(Account a, JObject req)
        {
            LastUseSkillMask preset = LeaderPreset(a);
            return new Res_Preset_GetPresentInfo
            {
                mPresentCharID = a.PresentCharID,
                mPresentPresetName = preset.mPresetName,
                mMetaInfo = CombatPower(a, a.PresentCharID, preset),
                mSaveType = (byte)preset.mSaveType,
            };
        }

        object EnterChannel(Account a, JObject req)
        {
            long channelID = (long?)req["mChannelID"] ?? 0;
            if (channelID <= 0)
            {
                return Error(ErrBadRequest);
            }
            a.ChatChannelID = channelID;
            return new Res_Chat_EnterChannel { mEnterChannelID = channelID };
        }

        object GetNoticeMessage(Account a, JObject req)
        {
            List<Chat_Notice> notices;
            _notices.TryGetValue((string)req["mLanguage"] ?? string.Empty, out notices);
            return new Res_Chat_GetNoticeMessage { mNotice = notices ?? new List<Chat_Notice>() };
        }

        // A channel line goes into the log under the sender's name, language and channel. A whisper
        // goes in twice: to the named user under the sender's name, and back to the sender under
        // the receiver's name. The server keeps no guilds, so a guild line has nobody to go to.
        object SendMessage(Account a, JObject req)
        {
            string message = (string)req["mMessage"];
            string language = (string)req["mLanguage"] ?? string.Empty;
            if (string.IsNullOrEmpty(message))
            {
                return Error(ErrBadRequest);
            }
            switch ((int?)req["mType"] ?? 0)
            {
                case TabNormal:
                    AddChatLine(ChatNormal, a, message, language, a.ChatChannelID, 0);
                    return new Res_Chat_SendMessage();
                case TabWhisper:
                    Account to = FindByName((string)req["mWhisperUserName"]);
                    if (to == null)
                    {
                        return Error(ErrNoSuchUser);
                    }
                    AddChatLine(ChatWhisperReceived, a, message, language, 0, to.UserIdx);
                    AddChatLine(ChatWhisperSent, to, message, language, 0, a.UserIdx);
                    return new Res_Chat_SendMessage();
                case TabGuild:
                    return Error(ErrNoGuild);
                default:
                    return Error(ErrBadRequest);
            }
        }

        void AddChatLine(short chatType, Account named, string message, string language, long channelID, long toUserIdx)
        {
            ChatInfo info = new ChatInfo
            {
                mChatType = chatType,
                mChatSeqID = _chatLog.Count + 1,
                mUserIdx = named.UserIdx,
                mUserName = named.Name,
                mMessage = message,
            };
            _chatLog.Add(new ChatLine { Info = info, Language = language, ChannelID = channelID, ToUserIdx = toUserIdx });
        }

        Account FindByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            foreach (Account other in _accounts.Values)
            {
                if (string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return other;
                }
            }
            return null;
        }

        // The lines after the last one this account was given: those of its channel in the asked
        // languages, and the whispers for it.
        object GetMessage(Account a, JObject req)
        {
            List<string> languages = req.ToObject<Req_Chat_GetMessage>().mLanguage;
            Res_Chat_GetMessage res = new Res_Chat_GetMessage();
            for (int i = (int)a.LastChatSeq; i < _chatLog.Count; i++)
            {
                ChatLine line = _chatLog[i];
                bool forMe = line.ToUserIdx != 0
                    ? line.ToUserIdx == a.UserIdx
                    : line.ChannelID == a.ChatChannelID && languages.Contains(line.Language);
                if (forMe)
                {
                    res.mChatList.Add(line.Info);
                }
            }
            a.LastChatSeq = _chatLog.Count;
            return res;
        }

        static int SecondsToNextDay()
        {
            DateTime now = DateTime.UtcNow;
            return (int)(now.Date.AddDays(1) - now).TotalSeconds;
        }
    }
}
