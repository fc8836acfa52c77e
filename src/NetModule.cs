/*
 * Wraps each game-server call in a static method that builds the request and hands it to Send. The
 * request is either an anonymous object or a Req_ class, and its field names become the JSON keys.
 * Send passes the calling method's own name as the call name, so the C# method name is what the
 * server is asked for. Every call goes through one shared NetConnection, and its Session is sent
 * with each request. Only two methods act on the answer: General_Login_Hive keeps the session key,
 * and GetCharacterList fills the player's characters and shows error boxes. ServerIP and
 * ServerPort are read at each request, so they must hold the server's address before the first
 * call.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using masquerade_netmodule;

/// <summary>
/// The game server's calls. Each one sends its request under its own name through NET() and
/// returns the server's answer, or null when the server cannot be reached.
/// </summary>
public static class NetModule
{
	/// <summary>
	/// NetConnection.Request reads these again for every call and opens a new connection each time,
	/// so a change here moves all later calls to the new address without any reconnect step.
	/// </summary>
	public static string ServerIP;
	public static int ServerPort;

	/// <summary>
	/// The one connection behind every call here, so its Session is shared: after one successful
	/// login, every later call carries that key.
	/// </summary>
	static readonly NetConnection _net = new NetConnection();

	/// <summary>
	/// Hands out the shared connection for what this class does not wrap, such as fn_GetDualLogin
	/// or reading Session.
	/// </summary>
	public static NetConnection NET()
	{
		return _net;
	}

	/// <summary>
	/// C# fills call with the calling method's name, so General_GetUserInfo goes out as
	/// {"call":"General_GetUserInfo",...}. Renaming a method here changes what the server is asked
	/// for. A null req reaches the server as an empty object.
	/// </summary>
	static T Send<T>(object req, [CallerMemberName] string call = null) where T : class
	{
		return _net.Request<T>(call, req);
	}

#region General
	/// <summary>
	/// The login request itself carries whatever Session holds at the time, which is empty before
	/// the first successful login.
	/// </summary>
	public static Res_General_Login_Hive General_Login_Hive(string vid, string uid, string sessionToken, byte osType, string deviceName, string did, byte loginType)
	{
		Res_General_Login_Hive res = Send<Res_General_Login_Hive>(new { mVID = vid, mUID = uid, mSessionToken = sessionToken, mOSType = osType, mDeviceName = deviceName, mDID = did, mLoginType = loginType });
		// The key is kept only when the server answered and mResult is 0. A failed or unanswered
		// login leaves the previous Session in place, so later calls still send the old key.
		if (res != null && res.mResult == 0)
		{
			_net.Session = res.mSessionKey;
		}
		return res;
	}

	public static Res_General_GetUserInfo General_GetUserInfo()
	{
		return Send<Res_General_GetUserInfo>(null);
	}

	/// <summary>
	/// Fills the player's characters from the server and makes the character in play
	/// (BaseInfo.mSelectCharID, 0 while none is chosen) the active one. When the call fails it shows
	/// the disconnection or the server error box and returns false.
	/// </summary>
	public static bool GetCharacterList()
	{
		Res_General_GetCharacterlist res = Send<Res_General_GetCharacterlist>(null);
		// null means no usable answer at all (server unreachable, timeout or no reply line). That
		// case gets the disconnection box rather than an error code.
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return false;
		}
		// A nonzero mResult is the server's refusal. Its code goes to the error box, and
		// CharacterList is left exactly as it was before the call.
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null, false, false);
			return false;
		}

		UserInfo userInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		// Cleared first so the list holds exactly the server's characters in the server's order,
		// and a repeated call does not add them twice.
		userInfo.CharacterList.Clear();
		for (int i = 0; i < res.mCharacterList.Count; i++)
		{
			userInfo.CharacterList.Add(new CharacterSlot(res.mCharacterList[i]));
		}
		// The id comes from BaseInfo, which this call does not refresh, so the active character is
		// whatever BaseInfo last held.
		userInfo.ActiveCharacterID = userInfo.BaseInfo.mSelectCharID;
		return true;
	}

	/// <summary>
	/// The second argument is the caller's own marker and is not sent.
	/// </summary>
	public static ResBase ChangeUserName(string userName, object tag)
	{
		return Send<ResBase>(new { mUserName = userName });
	}

	public static masquerade_netmodule.ResBase SetSelectCharacter(int charID)
	{
		// Changes only the server's choice; nothing local is updated here.
		// UserInfo.ActiveCharacterID keeps its value until something sets it again, as
		// GetCharacterList does from BaseInfo.
		return Send<masquerade_netmodule.ResBase>(new { mCharID = charID });
	}

	public static masquerade_netmodule.ResBase SetBadgeID(int frameIndex, int badgeValue)
	{
		// Both values go out together in one request, as mFrameIndex and mBadgeValue.
		return Send<masquerade_netmodule.ResBase>(new { mFrameIndex = frameIndex, mBadgeValue = badgeValue });
	}

	public static Res_General_GetCityInfo General_GetCityInfo()
	{
		// The answer is returned as is, and nothing here records it or the time it came. A caller
		// that keeps it in LobbyInfo.General_CityInfo also sets UpdateTime_CityInfo itself.
		return Send<Res_General_GetCityInfo>(null);
	}

	public static Res_General_GetOtherUserInfo General_GetOtherUserInfo(long userIdx)
	{
		return Send<Res_General_GetOtherUserInfo>(new { mUserIdx = userIdx });
	}

	public static Res_General_GetPushSetting GetPushSetting(Req_General_GetPushSetting req)
	{
		// Takes a prebuilt request and sends it unchanged; its field names become the JSON keys
		// under "req".
		return Send<Res_General_GetPushSetting>(req);
	}

	public static masquerade_netmodule.ResBase General_SetStarWatch()
	{
		return Send<masquerade_netmodule.ResBase>(null);
	}

	public static Res_General_SetSurveyInfo General_SetSurveyInfo(int surveyIndex, byte answerIndex)
	{
		return Send<Res_General_SetSurveyInfo>(new { mSurveyIndex = surveyIndex, mAnswerIndex = answerIndex });
	}

	public static Res_Costume_GetList General_Costume_GetList()
	{
		return Send<Res_Costume_GetList>(null);
	}

	public static Res_Costume_Use General_Costume_Use(int costumeID, int costumeVisable)
	{
		return Send<Res_Costume_Use>(new { mCostumeID = costumeID, mCostumeVisable = costumeVisable });
	}

	public static Res_Costume_Buy General_Costume_Buy(int costumeID, List<Costume_Buy_MoneyInfo> listMoney)
	{
		// listMoney goes out as a JSON array of Costume_Buy_MoneyInfo objects, each written with
		// its own field names.
		return Send<Res_Costume_Buy>(new { mCostumeID = costumeID, mListMoney = listMoney });
	}

	public static Res_Event_GetAttendanceInfo Event_GetAttendanceInfo()
	{
		return Send<Res_Event_GetAttendanceInfo>(null);
	}
#endregion

#region Items
	/// <summary>
	/// The lists of owned items, equipment and jewels that the client loads on entering the lobby.
	/// </summary>
	public static ResGetItemList GetItemList()
	{
		return Send<ResGetItemList>(null);
	}

	public static ResGetEquipItemList GetEquipItemList()
	{
		return Send<ResGetEquipItemList>(null);
	}

	public static ResGetJewelItemList GetJewelItemList()
	{
		return Send<ResGetJewelItemList>(null);
	}

	/// <summary>
	/// The owned masks with the equipment in their slots, loaded with the item lists.
	/// </summary>
	public static ResGetMaskList GetMaskList()
	{
		return Send<ResGetMaskList>(null);
	}

	public static Res_Item_Intensify_Equip Item_Intensify_Equip(long equipIdx, List<long> listMaterial)
	{
		// listMaterial is sent as a JSON array of item idx values, so an empty list goes out as
		// [].
		return Send<Res_Item_Intensify_Equip>(new { mEquipIdx = equipIdx, mListMaterial = listMaterial });
	}

	public static Res_Item_Intensify_Jewel Item_Intensify_Jewel(long jewelIdx, List<long> listMaterial)
	{
		return Send<Res_Item_Intensify_Jewel>(new { mJewelIdx = jewelIdx, mListMaterial = listMaterial });
	}

	public static Res_Item_Transcendence Item_Transcendence(long equipIdx, long materialIdx)
	{
		return Send<Res_Item_Transcendence>(new { mEquipIdx = equipIdx, mMaterialIdx = materialIdx });
	}

	public static Res_Item_MakeJewelHole Item_MakeJewelHole(long equipIdx, long drillingToolIdx)
	{
		return Send<Res_Item_MakeJewelHole>(new { mEquipIdx = equipIdx, mDrillingToolIdx = drillingToolIdx });
	}

	public static Res_Item_InstallJewelTOEquip Item_InstallJewelTOEquip(long equipIdx, long jewelIdx, long removeJewelIdx)
	{
		return Send<Res_Item_InstallJewelTOEquip>(new { mEquipIdx = equipIdx, mJewelIdx = jewelIdx, mRemoveJewelIdx = removeJewelIdx });
	}

	public static Res_Item_UninstallJewelFromEquip Item_UninstallJewelFromEquip(long equipIdx, long jewelIdx)
	{
		return Send<Res_Item_UninstallJewelFromEquip>(new { mEquipIdx = equipIdx, mJewelIdx = jewelIdx });
	}

	public static Res_Item_ResetEquipSubAbility Item_ResetEquipSubAbility(long equipIdx, List<int> listHoldSubAbilityID)
	{
		return Send<Res_Item_ResetEquipSubAbility>(new { mEquipIdx = equipIdx, mListHoldSubAbilityID = listHoldSubAbilityID });
	}

	public static Res_Item_Sell Item_Sell(List<SellItem> listSellItem)
	{
		// Several items go in one call, each as a SellItem object inside mListSellItem.
		return Send<Res_Item_Sell>(new { mListSellItem = listSellItem });
	}

	/// <summary>
	/// Puts the equipment on in its part's slot of the active character's mask, or takes it off
	/// when it is worn there.
	/// </summary>
	public static Res_Equip_Install Equip_Install(long equipIdx)
	{
		return Send<Res_Equip_Install>(new { mEquipIdx = equipIdx });
	}

	public static Res_Equip_UpgradeStar Equip_UpgradeStar(long equipIdx, long materialIdx, short needPowder, int cost)
	{
		// needPowder and cost are worked out by the caller and sent as given; this method checks
		// neither. Equip_Reforge and Equip_TransReinforce pass their values the same way.
		return Send<Res_Equip_UpgradeStar>(new { mEquipIdx = equipIdx, mMaterialIdx = materialIdx, mNeedPowder = needPowder, mCost = cost });
	}

	public static Res_Equip_Reforge Equip_Reforge(long equipIdx, long materialIdx, short needPowder, int cost)
	{
		return Send<Res_Equip_Reforge>(new { mEquipIdx = equipIdx, mMaterialIdx = materialIdx, mNeedPowder = needPowder, mCost = cost });
	}

	public static Res_Equip_TransReinforce Equip_TransReinforce(long equipIdx, long materialIdx, int cost)
	{
		return Send<Res_Equip_TransReinforce>(new { mEquipIdx = equipIdx, mMaterialIdx = materialIdx, mCost = cost });
	}

	public static Res_Mask_Upgrade Mask_Upgrade(int maskID, long pieceItemIdx, short pieceCount, int cost)
	{
		// maskID is the mask's current server id (MaskItem_Client.MaskID). That id changes with
		// each upgrade, so it must be read again after an upgrade rather than reused.
		return Send<Res_Mask_Upgrade>(new { mMaskID = maskID, mPieceItemIdx = pieceItemIdx, mPieceCount = pieceCount, mCost = cost });
	}

	public static masquerade_netmodule.ResBase Mask_Use(int maskID)
	{
		return Send<masquerade_netmodule.ResBase>(new { mMaskID = maskID });
	}
#endregion

#region Presets
	/// <summary>
	/// The skills of the character in play.
	/// </summary>
	public static ResGetSkillList GetSkillList()
	{
		return Send<ResGetSkillList>(null);
	}

	public static Res_Preset_GetList Preset_GetList()
	{
		return Send<Res_Preset_GetList>(null);
	}

	public static Res_Preset_GetPresentInfo Preset_GetPresentInfo()
	{
		return Send<Res_Preset_GetPresentInfo>(null);
	}

	public static Res_Preset_InstallMask Preset_InstallMask(int maskID, long skinIdx)
	{
		return Send<Res_Preset_InstallMask>(new { mMaskID = maskID, mSkinIdx = skinIdx });
	}

	public static masquerade_netmodule.ResBase Preset_SetInfo(short saveType, string presetName, byte isPresent, int maskID, int[] activeSkillID, int[] passiveSkillID)
	{
		// The preset fields travel inside one LastUseSkillMask object. Any field of it not set
		// here keeps its default value.
		LastUseSkillMask preset = new LastUseSkillMask();
		preset.mSaveType = saveType;
		preset.mPresetName = presetName;
		preset.mMaskID = maskID;
		preset.mActiveSkillID = activeSkillID;
		preset.mPassiveSkillID = passiveSkillID;
		// isPresent goes beside mPreset in the request, not inside it.
		return Send<masquerade_netmodule.ResBase>(new { mPreset = preset, mIsPresent = isPresent });
	}
#endregion

#region Stages and dungeons
	public static Res_Stage_StartGame Stage_StartGame(int spotID, int stageID, int questID)
	{
		// The spot, stage and quest ids go together in one request.
		return Send<Res_Stage_StartGame>(new { mSpotID = spotID, mStageID = stageID, mQuestID = questID });
	}

	public static Res_Stage_EndGame Stage_EndGame(Req_Stage_EndGame req)
	{
		// The end-of-stage request is built by the caller and sent unchanged. WeekDungeon_EndStage
		// and InfiniteTop_EndStage pass theirs the same way.
		return Send<Res_Stage_EndGame>(req);
	}

	public static Res_Stage_GetStamina Stage_GetStamina()
	{
		return Send<Res_Stage_GetStamina>(null);
	}

	public static Res_GambleHammer_GetInfo GambleHammer_GetInfo()
	{
		return Send<Res_GambleHammer_GetInfo>(null);
	}

	public static Res_GambleHammer_Use GambleHammer_Use(Req_GambleHammer_Use req)
	{
		return Send<Res_GambleHammer_Use>(req);
	}

	/// <summary>
	/// The spots the character in play has opened, with their clear levels.
	/// </summary>
	public static ResGetSpotList GetSpotList()
	{
		return Send<ResGetSpotList>(null);
	}

	/// <summary>
	/// The quests of the character in play, with their status.
	/// </summary>
	public static ResGetQuestList GetQuestList()
	{
		return Send<ResGetQuestList>(null);
	}

	public static Res_Quest_GetListSearchMap Quest_GetListSearchMap()
	{
		return Send<Res_Quest_GetListSearchMap>(null);
	}

	public static Res_Mission_Reward GetMission_Reward(int missionID)
	{
		return Send<Res_Mission_Reward>(new { mMissionID = missionID });
	}

	/// <summary>
	/// The account's progress in the missions and the achievements.
	/// </summary>
	public static Res_Mission_GetList Mission_GetList()
	{
		return Send<Res_Mission_GetList>(null);
	}

	public static Res_Mission_CheckComplete GetMission_CheckComplete()
	{
		return Send<Res_Mission_CheckComplete>(null);
	}

	public static Res_WeekDungeon_GetMyInfo WeekDungeon_GetMyInfo()
	{
		return Send<Res_WeekDungeon_GetMyInfo>(null);
	}

	public static Res_WeekDungeon_StartStage WeekDungeon_StartStage(int level)
	{
		// Only the chosen level is sent.
		return Send<Res_WeekDungeon_StartStage>(new { mLevel = level });
	}

	public static Res_WeekDungeon_EndStage WeekDungeon_EndStage(Req_WeekDungeon_EndStage req)
	{
		return Send<Res_WeekDungeon_EndStage>(req);
	}

	public static Res_InfiniteTop_GetMyInfo InfiniteTop_GetMyInfo()
	{
		return Send<Res_InfiniteTop_GetMyInfo>(null);
	}

	public static Res_InfiniteTop_UseGoldbox InfiniteTop_UseGoldbox()
	{
		return Send<Res_InfiniteTop_UseGoldbox>(null);
	}

	public static Res_InfiniteTop_StartStage InfiniteTop_StartStage()
	{
		return Send<Res_InfiniteTop_StartStage>(null);
	}

	public static Res_InfiniteTop_GetFriendsInfo InfiniteTop_GetFriendsInfo()
	{
		return Send<Res_InfiniteTop_GetFriendsInfo>(null);
	}

	public static Res_InfiniteTop_EndStage InfiniteTop_EndStage(Req_InfiniteTop_EndStage req)
	{
		return Send<Res_InfiniteTop_EndStage>(req);
	}

	public static Res_PVP_GetMyInfo PVP_GetMyInfo()
	{
		return Send<Res_PVP_GetMyInfo>(null);
	}

	public static Res_PVP_ResetTicket PVP_ResetTicket()
	{
		return Send<Res_PVP_ResetTicket>(null);
	}

	public static Res_Worldboss_GetMyTicketInfo Worldboss_GetMyTicketInfo()
	{
		return Send<Res_Worldboss_GetMyTicketInfo>(null);
	}
#endregion

#region Corps battle
	public static Res_CorpsBattle_GetList CorpsBattle_GetList()
	{
		return Send<Res_CorpsBattle_GetList>(null);
	}

	public static Res_CorpsBattle_Open CorpsBattle_Open(byte rank)
	{
		// Many calls from here on use typed Req_ classes instead of anonymous objects. The JSON is
		// built the same way, from the class's field names.
		return Send<Res_CorpsBattle_Open>(new Req_CorpsBattle_Open { mOpenRank_CorpsBattle = rank });
	}

	public static Res_CorpsBattle_StartGame CorpsBattle_StartGame(long corpBattleIdx)
	{
		return Send<Res_CorpsBattle_StartGame>(new Req_CorpsBattle_StartGame { mCorpBattleIdx = corpBattleIdx });
	}

	public static Res_CorpsBattle_StartBossGame CorpsBattle_StartBossGame(long corpBattleIdx)
	{
		return Send<Res_CorpsBattle_StartBossGame>(new Req_CorpsBattle_StartBossGame { mCorpBattleIdx = corpBattleIdx });
	}

	public static Res_CorpsBattle_GetJoinUserList CorpsBattle_GetJoinUserList(long corpBattleIdx)
	{
		// In this request the idx goes under mCorpsBattleIdx, set from the corpBattleIdx argument.
		return Send<Res_CorpsBattle_GetJoinUserList>(new Req_CorpsBattle_GetJoinUserList { mCorpsBattleIdx = corpBattleIdx });
	}

	public static Res_CorpsBattle_RewardGame CorpsBattle_RewardGame(long corpBattleIdx)
	{
		return Send<Res_CorpsBattle_RewardGame>(new Req_CorpsBattle_RewardGame { mCorpBattleIdx = corpBattleIdx });
	}

	public static masquerade_netmodule.ResBase CorpsBattle_EndGame(Req_CorpsBattle_EndGame req)
	{
		// Both end calls answer with ResBase, whose mResult tells whether the server took the
		// result.
		return Send<masquerade_netmodule.ResBase>(req);
	}

	public static masquerade_netmodule.ResBase CorpsBattle_EndBossGame(Req_CorpsBattle_EndBossGame req)
	{
		return Send<masquerade_netmodule.ResBase>(req);
	}
#endregion

#region Chest box
	public static Res_Chestbox_ViewStatusInfo Chestbox_ViewStatusInfo()
	{
		return Send<Res_Chestbox_ViewStatusInfo>(null);
	}

	public static Res_Chestbox_Assign Chestbox_Assign(byte slotID, int chestboxItemID)
	{
		// The slot is sent as a byte, together with the chest box item id for that slot.
		return Send<Res_Chestbox_Assign>(new Req_Chestbox_Assign { mChestboxSlotID = slotID, mChestboxItemID = chestboxItemID });
	}

	public static Res_Chestbox_CompleteImmediately Chestbox_CompleteImmediately(byte slotID)
	{
		return Send<Res_Chestbox_CompleteImmediately>(new Req_Chestbox_CompleteImmediately { mChestboxSlotID = slotID });
	}

	public static Res_Chestbox_Open Chestbox_Open(byte slotID)
	{
		return Send<Res_Chestbox_Open>(new Req_Chestbox_Open { mChestboxSlotID = slotID });
	}
#endregion

#region Mine and search map
	public static Res_Mine_GetList Mine_GetList()
	{
		return Send<Res_Mine_GetList>(null);
	}

	public static Res_Mine_DigStart Mine_DigStart(long mineIdx, long userIdx)
	{
		// The mine idx and the user idx go together in one Req_Mine_DigStart.
		return Send<Res_Mine_DigStart>(new Req_Mine_DigStart { mMineIdx = mineIdx, mUserIdx = userIdx });
	}

	public static Res_Mine_DigEnd Mine_DigEnd(long mineIdx)
	{
		return Send<Res_Mine_DigEnd>(new Req_Mine_DigEnd { mMineIdx = mineIdx });
	}

	public static Res_Mine_ViewStatusInfo Mine_ViewStatusInfo(long mineIdx)
	{
		return Send<Res_Mine_ViewStatusInfo>(new Req_Mine_ViewStatusInfo { mMineIdx = mineIdx });
	}

	public static Res_Mine_GetPlunderList Mine_GetPlunderList(long mineIdx)
	{
		return Send<Res_Mine_GetPlunderList>(new Req_Mine_GetPlunderList { mMineIdx = mineIdx });
	}

	public static Res_Mine_PlunderStart Mine_PlunderStart(long mineIdx, long plunderMineIdx)
	{
		return Send<Res_Mine_PlunderStart>(new Req_Mine_PlunderStart { mMineIdx = mineIdx, mPlunderMineIdx = plunderMineIdx });
	}

	public static Res_Mine_PlunderEnd Mine_PlunderEnd(long plunderMineIdx, string plunderSessionKey, byte plunderSuccess, long plunderIdx, int clearTime)
	{
		// plunderSessionKey is a field of its own in the request. It is separate from the
		// connection's Session, which is still sent beside it as with every call.
		return Send<Res_Mine_PlunderEnd>(new Req_Mine_PlunderEnd { mPlunderMineIdx = plunderMineIdx, mPlunderSessionKey = plunderSessionKey, mPlunderSuccess = plunderSuccess, mPlunderIdx = plunderIdx, mClearTime = clearTime });
	}

	public static Res_SearchMap_GetListUnableFriend SearchMap_GetListUnableFriend()
	{
		return Send<Res_SearchMap_GetListUnableFriend>(null);
	}

	public static Res_SearchMap_FindUserInBar SearchMap_FindUserInBar()
	{
		return Send<Res_SearchMap_FindUserInBar>(null);
	}

	public static Res_SearchMap_Dispatch SearchMap_Dispatch(List<SearchMap_Dispatch> searchMapList)
	{
		// The dispatch entries go as one list, so several dispatches are sent in a single call.
		return Send<Res_SearchMap_Dispatch>(new Req_SearchMap_Dispatch { mSearchMapList = searchMapList });
	}

	public static Res_SearchMap_ConfirmResult SearchMap_ConfirmResult(List<long> confirmSearchMapList)
	{
		return Send<Res_SearchMap_ConfirmResult>(new Req_SearchMap_ConfirmResult { mConfirmSearchMapList = confirmSearchMapList });
	}

	public static Res_SearchMap_CompleteDispatchImmediately SearchMap_CompleteDispatchImmediately(long searchMapIdx)
	{
		return Send<Res_SearchMap_CompleteDispatchImmediately>(new Req_SearchMap_CompleteDispatchImmediately { mSearchMapIdx = searchMapIdx });
	}

	public static masquerade_netmodule.ResBase SearchMap_Wakeup_RestUser(List<long> wakeupUserList)
	{
		// All the user idx values to wake go in one list, under mWakeupUserList.
		return Send<masquerade_netmodule.ResBase>(new Req_SearchMap_Wakeup_RestUser { mWakeupUserList = wakeupUserList });
	}
#endregion

#region Shop
	public static Res_Shop_GetPackageItemInfo_Money Shop_GetPackageItemInfo_Money()
	{
		return Send<Res_Shop_GetPackageItemInfo_Money>(null);
	}

	public static Res_Shop_GetPackageItemInfo Shop_GetPackageItemInfo()
	{
		return Send<Res_Shop_GetPackageItemInfo>(null);
	}

	public static Res_Shop_GetGachaItemInfo Shop_GetGachaItemInfo()
	{
		return Send<Res_Shop_GetGachaItemInfo>(null);
	}

	public static Res_Shop_BuyPackageItem Shop_BuyPackageItem(int shopID, byte moneyType, int price)
	{
		// moneyType and price are sent exactly as the caller gives them.
		return Send<Res_Shop_BuyPackageItem>(new { mShopID = shopID, mMoneyType = moneyType, mPrice = price });
	}

	public static Res_Shop_BuyGachaItem Shop_BuyGachaItem(int gachaItemID, short buyCount, byte moneyType, int price)
	{
		return Send<Res_Shop_BuyGachaItem>(new { mGachaItemID = gachaItemID, mBuyCount = buyCount, mMoneyType = moneyType, mPrice = price });
	}

	public static Res_Shop_BuyPackageItem_Money Shop_BuyPackageItem_Money(int shopID, ReceiptInfo receipt, string signature, string currencyCode, float price)
	{
		// This purchase uses a typed request, while Shop_BuyMonthlyItem uses an anonymous one.
		// Both put the shop id under mBuyItemID and the purchase under mPerchaseInfo, so the
		// server gets the same shape of request.
		Req_Shop_BuyPackageItem_Money req = new Req_Shop_BuyPackageItem_Money();
		req.mBuyItemID = shopID;
		req.mPerchaseInfo = Purchase(receipt, signature, currencyCode, price);
		return Send<Res_Shop_BuyPackageItem_Money>(req);
	}

	public static Res_Shop_BuyMonthlyItem Shop_BuyMonthlyItem(int shopID, ReceiptInfo receipt, string signature, string currencyCode, float price)
	{
		return Send<Res_Shop_BuyMonthlyItem>(new { mBuyItemID = shopID, mPerchaseInfo = Purchase(receipt, signature, currencyCode, price) });
	}

	/// <summary>
	/// Never sent itself, so CallerMemberName plays no part here. It only builds the purchase block
	/// that both real-money buys share: the receipt's PID and ReceiptData, plus the signature,
	/// currency code and price.
	/// </summary>
	static PerchaseInfo Purchase(ReceiptInfo receipt, string signature, string currencyCode, float price)
	{
		PerchaseInfo info = new PerchaseInfo();
		info.mPID = receipt.PID;
		info.mReceiptData = receipt.ReceiptData;
		info.mSignature = signature;
		info.mCurrencyCode = currencyCode;
		info.mPrice = price;
		return info;
	}

	public static Res_Shop_RecvMonthlyItem Shop_RecvMonthlyItem(int shopID)
	{
		// Only the shop id is sent for the monthly package being received.
		return Send<Res_Shop_RecvMonthlyItem>(new { mShopID = shopID });
	}

	public static Res_Shop_GetEventGachaItemInfo Shop_GetEventGachaItemInfo()
	{
		return Send<Res_Shop_GetEventGachaItemInfo>(null);
	}

	public static Res_Shop_BuyEventGachaItem Shop_BuyEventGachaItem(int gachaID, short buyCount, byte moneyType, int price)
	{
		return Send<Res_Shop_BuyEventGachaItem>(new { mGachaID = gachaID, mBuyCount = buyCount, mMoneyType = moneyType, mPrice = price });
	}

	public static Res_Shop_ReceiveEventGachaItem Shop_ReceiveEventGachaItem(int gachaID, List<byte> listSlot)
	{
		// gachaID goes out under mBuyItemID, and the chosen slots go as a byte list under
		// mRecvItemList.
		return Send<Res_Shop_ReceiveEventGachaItem>(new Req_Shop_ReceiveEventGachaItem { mBuyItemID = gachaID, mRecvItemList = listSlot });
	}

	public static Res_WanderShop_ViewStatusInfo WanderShop_ViewStatusInfo()
	{
		return Send<Res_WanderShop_ViewStatusInfo>(null);
	}

	public static Res_WanderShop_RefreshItemList WanderShop_RefreshItemList()
	{
		return Send<Res_WanderShop_RefreshItemList>(null);
	}

	public static Res_WanderShop_BuyItem WanderShop_BuyItem(byte slotID)
	{
		// Buys by slot id, not by item id.
		return Send<Res_WanderShop_BuyItem>(new Req_WanderShop_BuyItem { mShopItemSlotID = slotID });
	}
#endregion

#region Friends, chat and SNS
	public static Res_Friend_GetLinkList Friend_GetLinkList()
	{
		return Send<Res_Friend_GetLinkList>(null);
	}

	public static masquerade_netmodule.ResBase Friend_RequestLink(long userIdx)
	{
		// Friend_RequestLink, Friend_AcceptLink, Friend_DenyLink and Friend_DeleteLink all send
		// the same {mUserIdx} body. Only the call name taken from the method tells the server
		// which action is meant.
		return Send<masquerade_netmodule.ResBase>(new { mUserIdx = userIdx });
	}

	/// <summary>
	/// The players who asked this account as a friend.
	/// </summary>
	public static Res_Friend_GetLinkList Friend_GetRequestList()
	{
		// Same answer type and empty request as Friend_GetLinkList and Friend_GetRecommendList;
		// the call name alone picks which list comes back.
		return Send<Res_Friend_GetLinkList>(null);
	}

	/// <summary>
	/// Players this account may ask as friends.
	/// </summary>
	public static Res_Friend_GetLinkList Friend_GetRecommendList()
	{
		return Send<Res_Friend_GetLinkList>(null);
	}

	public static masquerade_netmodule.ResBase Friend_AcceptLink(long userIdx)
	{
		return Send<masquerade_netmodule.ResBase>(new { mUserIdx = userIdx });
	}

	public static masquerade_netmodule.ResBase Friend_DenyLink(long userIdx)
	{
		return Send<masquerade_netmodule.ResBase>(new { mUserIdx = userIdx });
	}

	public static masquerade_netmodule.ResBase Friend_DeleteLink(long userIdx)
	{
		return Send<masquerade_netmodule.ResBase>(new { mUserIdx = userIdx });
	}

	public static Res_Friend_GiveGift Friend_GiveGift(List<long> listUserIdx)
	{
		// Gifts to several friends go in one call, as the list mGiveGiftUserList.
		return Send<Res_Friend_GiveGift>(new Req_Friend_GiveGift { mGiveGiftUserList = listUserIdx });
	}

	public static Res_Chat_GetChannelID GetChannelIDByChat()
	{
		return Send<Res_Chat_GetChannelID>(null);
	}

	public static Res_Chat_EnterChannel EnterChannelByChat(long channelID)
	{
		// Only the channel id is sent.
		return Send<Res_Chat_EnterChannel>(new { mChannelID = channelID });
	}

	public static Res_Chat_GetNoticeMessage GetNoticeMessageByChat(Req_Chat_GetNoticeMessage req)
	{
		return Send<Res_Chat_GetNoticeMessage>(req);
	}

	public static Res_Chat_SendMessage SendMessageByChat(Req_Chat_SendMessage req)
	{
		return Send<Res_Chat_SendMessage>(req);
	}

	/// <summary>
	/// The chat lines since the last ones this account was given, in the asked languages.
	/// </summary>
	public static Res_Chat_GetMessage GetMessageByChat(Req_Chat_GetMessage req)
	{
		return Send<Res_Chat_GetMessage>(req);
	}

	public static Res_SNS_Facebook_Login SNS_Facebook_Login(Req_SNS_Facebook_Login req)
	{
		return Send<Res_SNS_Facebook_Login>(req);
	}

	public static Res_SNS_Facebook_NotifyInviter SNS_Facebook_NotifyInviter(Req_SNS_Facebook_NotifyInviter req)
	{
		return Send<Res_SNS_Facebook_NotifyInviter>(req);
	}
#endregion

#region Social
	/// <summary>
	/// The posts from users (Req_Post_GetListUser) or from the game (Req_Post_GetListSystem); type
	/// 0 the sent ones, 1 the received ones.
	/// </summary>
	public static Res_Post_GetList Post_GetListUser(byte type)
	{
		// Post_GetListUser and Post_GetListSystem both return Res_Post_GetList. They differ only
		// in call name and request class.
		return Send<Res_Post_GetList>(new Req_Post_GetListUser { mType = type });
	}

	public static Res_Post_GetList Post_GetListSystem(byte type)
	{
		return Send<Res_Post_GetList>(new Req_Post_GetListSystem { mType = type });
	}

	public static Res_Post_Read Post_Read(long postIdx)
	{
		return Send<Res_Post_Read>(new Req_Post_Read { mPostIdx = postIdx });
	}

	public static Res_Post_ReceiveGift Post_ReceiveGift(List<long> listPostIdx)
	{
		// The post idx values go as one list under mPostListIdx, so several gifts are received in
		// a single call.
		return Send<Res_Post_ReceiveGift>(new Req_Post_ReceiveGift { mPostListIdx = listPostIdx });
	}

	public static masquerade_netmodule.ResBase Post_Delete(long postIdx)
	{
		return Send<masquerade_netmodule.ResBase>(new Req_Post_Delete { mPostIdx = postIdx });
	}

	public static masquerade_netmodule.ResBase Post_Send(string title, string message, List<long> listReceiverUserIdx)
	{
		// Receivers are given as user idx values in mReceiverUserList; the title and message go as
		// plain strings.
		return Send<masquerade_netmodule.ResBase>(new Req_Post_Send { mTitle = title, mMessage = message, mReceiverUserList = listReceiverUserIdx });
	}
#endregion
}
