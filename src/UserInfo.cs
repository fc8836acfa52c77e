using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// The signed-in player (GameMgr.UserInfo): account, characters, currencies and tickets, spots,
/// quests, missions, skills and items, filled from the server's answers. Login stores BaseInfo and
/// the character list; RequestData loads the rest on entering the lobby, RequestDataByCharacter
/// again for a new active character. The screens copy what later answers leave (mRemainGold, ...)
/// into the currency properties, whose setters tell the screens through the On* events.
/// Quest status: 0 can be accepted, 1 under way, 2 cleared with the reward waiting, 3 rewarded.
/// </summary>
public class UserInfo
{
	private Res_General_GetUserInfo _baseInfo;
	private ItemMgr _itemMgr = new ItemMgr();
	private int _activeCharacterID;

	private List<SpotInfo_Client> _spots = new List<SpotInfo_Client>();
	private SpotInfo_Client _curSpot;
	private List<QuestInfo_Client> _quests = new List<QuestInfo_Client>();
	private Dictionary<MissionType, List<MissionInfo_Client>> _missions = new Dictionary<MissionType, List<MissionInfo_Client>>();
	private List<AchievementInfo_Client> _achievements = new List<AchievementInfo_Client>();
	private List<ActiveSkill_Client> _activeSkills = new List<ActiveSkill_Client>();
	private List<PassiveSkill_Client> _supportSkills = new List<PassiveSkill_Client>();
	private List<PassiveSkill_Client> _passiveSkills = new List<PassiveSkill_Client>();
	private List<int> _selectedActiveSkills;
	private List<int> _selectedSupportSkills;

	private int _gold;
	private int _ruby;
	private int _topaz;
	private int _eventMoney;
	private int _friendPoint;
	private int _stamina;
	private int _ticketCorpsBattle;
	private int _worldBossTicket;

	public event Action OnGold;
	public event Action OnRuby;
	public event Action OnTopaz;
	public event Action OnEventMoney;
	public event Action OnFriendPoint;
	public event Action OnStamina;
	public event Action OnCorpsBattleTicket;
	public event Action OnWorldBossTicket;
	public event Action OnExp;

	public string AccountName;
	public long UserIdx;
	public MYSPACE MySpace = MYSPACE.NONE;
	public Theme MyCity = Theme.None;
	public List<CharacterSlot> CharacterList = new List<CharacterSlot>();

	/// <summary>
	/// The mask and costume the active character wears now.
	/// </summary>
	public PresetInfo UsingPresetInfo = new PresetInfo();
	public int SelectedMaskID;

	public int ArenaPoint;
	public int GachaTicketScrapCount;
	public int DailyDungeonTicketCount;
	public int InfiniteTowerTicketCount;
	public int InfiniteTowerCurFloor;
	public int InfiniteTowerPositionSpotID;
	public int RemainGambleCount;
	public int ArenaMaxBrowsingCount;
	public int ArenaRemainBrowsingCount;
	public int ArenaRemainResetTicketcount;

	public int VIPLevel;
	public int VIPExp;

	// The limits a VIP level raises (ApplyVIPRewardByVIPLevel).
	public int ActionPoint_AutoRecovery_Max;
	public int GambleHammer_DailyLimit;
	public int Infinite_Ticket_Limit;
	public int Preset_NumberofPreset;
	public int PC_Frame;

	#region Account and characters
	/// <summary>
	/// The server's account record. Setting it takes over the account's index and balances.
	/// </summary>
	public Res_General_GetUserInfo BaseInfo
	{
		get { return _baseInfo; }
		set
		{
			_baseInfo = value;
			if (value == null)
			{
				return;
			}
			UserIdx = value.mUserIdx;
			Gold = value.mGold;
			Ruby = value.mRuby;
			Topaz = value.mTopaz;
			Stamina = value.mStamina;
			FriendPoint = value.mFriendPoint;
			EventMoney = value.mEventMoney;
		}
	}

	public ItemMgr GetItemMgr()
	{
		return _itemMgr;
	}

	public string GetName()
	{
		return (_baseInfo != null) ? _baseInfo.mName : string.Empty;
	}

	public bool IsLobby()
	{
		return MySpace == MYSPACE.Lobby || MySpace == MYSPACE.FieldMap;
	}

	/// <summary>
	/// The id of the character being played; 0 while none is chosen. Setting it makes that
	/// character of CharacterList the active one and puts on what it wears. The active character
	/// changes place with the first, as the city's slots hold them (slot 0 the active one, then the
	/// others in list order).
	/// </summary>
	public int ActiveCharacterID
	{
		get { return _activeCharacterID; }
		set
		{
			_activeCharacterID = value;
			CharacterSlot slot = ActiveCharacterSlot;
			if (slot == null)
			{
				return;
			}
			CharacterList[CharacterList.IndexOf(slot)] = CharacterList[0];
			CharacterList[0] = slot;
			UsingPresetInfo.mMaskID = slot.Info.mUseMaskID;
			UsingPresetInfo.mCostumeID = slot.Info.mCostumeID;
			UsingPresetInfo.mCostumeVisable = slot.Info.mCostumeVisable;
			_itemMgr.ActiveMaskID = slot.Info.mUseMaskID;
		}
	}

	public CharacterSlot ActiveCharacterSlot
	{
		get { return CharacterList.Find(slot => slot.Info.mCharID == _activeCharacterID); }
	}

	public CharacterClass ActiveCharacterClass
	{
		get
		{
			CharacterSlot slot = ActiveCharacterSlot;
			return (slot != null) ? slot.CharProp.CharClass : CharacterClass.None;
		}
	}

	public int GetLevel()
	{
		CharacterSlot slot = ActiveCharacterSlot;
		return (slot != null) ? slot.CharProp.Level : 0;
	}

	/// <summary>
	/// The active character's total experience.
	/// </summary>
	public int GetExp()
	{
		CharacterSlot slot = ActiveCharacterSlot;
		return (slot != null) ? slot.Info.mExp : 0;
	}

	/// <summary>
	/// Sets the active character's total experience and the level it reaches (EXPData).
	/// </summary>
	public void SetExp(int exp)
	{
		CharacterSlot slot = ActiveCharacterSlot;
		if (slot == null)
		{
			return;
		}
		int level = 1;
		for (EXPData next = Singleton<DataMgr>.Inst.GetExpData(2); next != null && next.Accumulate_EXP <= exp; next = Singleton<DataMgr>.Inst.GetExpData(level + 1))
		{
			level++;
		}
		slot.Info.mExp = exp;
		slot.Info.mLevel = (short)level;
		slot.CharProp.Level = level;
		if (OnExp != null)
		{
			OnExp();
		}
	}
	#endregion

	#region Currencies and tickets
	public int Gold
	{
		get { return _gold; }
		set { _gold = value; raise(OnGold); }
	}

	public int Ruby
	{
		get { return _ruby; }
		set { _ruby = value; raise(OnRuby); }
	}

	public int Topaz
	{
		get { return _topaz; }
		set { _topaz = value; raise(OnTopaz); }
	}

	public int EventMoney
	{
		get { return _eventMoney; }
		set { _eventMoney = value; raise(OnEventMoney); }
	}

	public int FriendPoint
	{
		get { return _friendPoint; }
		set { _friendPoint = value; raise(OnFriendPoint); }
	}

	public int Stamina
	{
		get { return _stamina; }
		set { _stamina = value; raise(OnStamina); }
	}

	public int TicketCropsBattle
	{
		get { return _ticketCorpsBattle; }
		set { _ticketCorpsBattle = value; raise(OnCorpsBattleTicket); }
	}

	public int WorldBossTicket
	{
		get { return _worldBossTicket; }
		set { _worldBossTicket = value; raise(OnWorldBossTicket); }
	}

	private static void raise(Action handler)
	{
		if (handler != null)
		{
			handler();
		}
	}

	/// <summary>
	/// Sets the limits a VIP level raises: each starts from its Formula value and gains the rewards
	/// of the VIPData row of VIPLevel.
	/// </summary>
	public void ApplyVIPRewardByVIPLevel()
	{
		ActionPoint_AutoRecovery_Max = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.ActionPoint_AutoRecovery_Max);
		Infinite_Ticket_Limit = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Infinite_Ticket_Limit);
		Preset_NumberofPreset = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Preset_NumberofPreset);
		GambleHammer_DailyLimit = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.GambleHammer_DailyLimit);
		PC_Frame = 0;

		VIPData vip = Singleton<DataMgr>.Inst.GetVIPDataList().Find(data => data.Index == VIPLevel);
		if (vip == null)
		{
			return;
		}
		for (int i = 0; i < vip.StructREWARDGROUP.Length; i++)
		{
			int amount = vip.StructREWARDGROUP[i].Reward_Amount;
			switch (vip.StructREWARDGROUP[i].Reward_Type)
			{
				case VIPReward.ActionPoint_AutoRecovery_Max:	ActionPoint_AutoRecovery_Max += amount;	break;
				case VIPReward.Infinite_Ticket_Limit:			Infinite_Ticket_Limit += amount;		break;
				case VIPReward.Preset_NumberofPreset:			Preset_NumberofPreset += amount;		break;
				case VIPReward.GambleHammer_DailyLimit:			GambleHammer_DailyLimit += amount;		break;
				case VIPReward.PC_Frame:						PC_Frame += amount;						break;
			}
		}
	}

	private VIPData curVIPData
	{
		get { return Singleton<DataMgr>.Inst.GetVIPDataList().Find(data => data.Index == VIPLevel); }
	}

	public string CurVIPString
	{
		get { return (curVIPData != null) ? Singleton<DataMgr>.Inst.GetStringNameData(curVIPData.StringIndex) : string.Empty; }
	}

	public string CurVIPImage
	{
		get { return (curVIPData != null) ? curVIPData.ResourceName1 : string.Empty; }
	}

	public string CurVIPNumImage
	{
		get { return (curVIPData != null) ? curVIPData.ResourceName2 : string.Empty; }
	}

	/// <summary>
	/// Seconds until the next daily reset (DAILYRESETTIME_HOUR:DAILYRESETTIME_MINUTE).
	/// </summary>
	public float RemainDailyReset
	{
		get { return (float)(nextDailyReset(DateTime.Now) - DateTime.Now).TotalSeconds; }
	}

	/// <summary>
	/// Seconds until the daily reset of the day of week WEEKLYRESETTIME_DOW (0 Sunday).
	/// </summary>
	public float RemainWeeklyReset
	{
		get
		{
			DateTime reset = nextDailyReset(DateTime.Now);
			while ((int)reset.DayOfWeek != (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WEEKLYRESETTIME_DOW))
			{
				reset = reset.AddDays(1);
			}
			return (float)(reset - DateTime.Now).TotalSeconds;
		}
	}

	/// <summary>
	/// Seconds until the daily reset of the day of month MONTHLYRESETTIME_DAY.
	/// </summary>
	public float RemainMonthlyReset
	{
		get
		{
			DateTime reset = nextDailyReset(DateTime.Now);
			while (reset.Day != (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.MONTHLYRESETTIME_DAY))
			{
				reset = reset.AddDays(1);
			}
			return (float)(reset - DateTime.Now).TotalSeconds;
		}
	}

	private static DateTime nextDailyReset(DateTime now)
	{
		DateTime reset = now.Date.AddHours(Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DAILYRESETTIME_HOUR)).AddMinutes(Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DAILYRESETTIME_MINUTE));
		return (reset > now) ? reset : reset.AddDays(1);
	}
	#endregion

	#region Loading
	/// <summary>
	/// Loads what the lobby shows: the account record and its corps-battle tickets, then the active
	/// character's data (RequestDataByCharacter). onDone gets 0, the server's error, or -1 when it
	/// cannot be reached.
	/// </summary>
	public void RequestData(Action<int> onDone)
	{
		Res_General_GetUserInfo res = NetModule.General_GetUserInfo();
		Res_CorpsBattle_GetList resCorpsBattle = NetModule.CorpsBattle_GetList();
		int error = (resultOf(res) != 0) ? resultOf(res) : resultOf(resCorpsBattle);
		if (error == 0)
		{
			BaseInfo = res;
			TicketCropsBattle = resCorpsBattle.mCorpsBattleTicket;
			GlobalConst.GOLD_MAX = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Gold_Max);
			GlobalConst.RUBY_MAX = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Ruby_Max);
			GlobalConst.FRIENDSHIPPOINT_MAX = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Friendshippoint_Max);
			GlobalConst.ACTIONPOINT_MAX = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Actionpoint_Max);
			GlobalConst.TICKET_CORPSBATTLE_MAX = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CORPSBATTLETICKET_AUTORECOVERY_MAX);
			ApplyVIPRewardByVIPLevel();
			error = requestCharacterData();
		}
		if (onDone != null)
		{
			onDone(error);
		}
	}

	/// <summary>
	/// Loads the active character's items, masks, skills, spots and quests, its stamina and its
	/// gamble-hammer count. onDone gets 0, the server's error, or -1 when it cannot be reached.
	/// </summary>
	public void RequestDataByCharacter(Action<int> onDone)
	{
		int error = requestCharacterData();
		if (onDone != null)
		{
			onDone(error);
		}
	}

	private static int resultOf(masquerade_netmodule.ResBase res)
	{
		return (res == null) ? -1 : res.mResult;
	}

	private int requestCharacterData()
	{
		ResGetItemList resItem = NetModule.GetItemList();
		ResGetEquipItemList resEquip = NetModule.GetEquipItemList();
		ResGetJewelItemList resJewel = NetModule.GetJewelItemList();
		ResGetMaskList resMask = NetModule.GetMaskList();
		ResGetSkillList resSkill = NetModule.GetSkillList();
		ResGetSpotList resSpot = NetModule.GetSpotList();
		Res_Stage_GetStamina resStamina = NetModule.Stage_GetStamina();
		Res_GambleHammer_GetInfo resGamble = NetModule.GambleHammer_GetInfo();
		masquerade_netmodule.ResBase[] answers = { resItem, resEquip, resJewel, resMask, resSkill, resSpot, resStamina, resGamble };
		for (int i = 0; i < answers.Length; i++)
		{
			if (resultOf(answers[i]) != 0)
			{
				return resultOf(answers[i]);
			}
		}

		_itemMgr.Clear();
		_itemMgr.AddListItem(resEquip.mItemVersion, resEquip.mItemList, resJewel.mItemList, resItem.mItemList);
		_itemMgr.SetMaskList(resMask.mMaskList);
		ActiveCharacterID = _activeCharacterID;

		setSkillList(resSkill.mListSkill);

		_spots.Clear();
		for (int i = 0; i < resSpot.mListSpot.Count; i++)
		{
			SetSpotClearLevel(resSpot.mListSpot[i].mSpotID, resSpot.mListSpot[i].mClearLevel);
			FindSpot(resSpot.mListSpot[i].mSpotID).Info.mComboClear = resSpot.mListSpot[i].mComboClear;
		}
		_curSpot = null;
		_curSpot = FindSpot(GetCurMySpotID());

		Stamina = resStamina.mStamnia;
		RemainGambleCount = resGamble.mRemainGambleCnt;

		return RequestQuestList();
	}

	private void setSkillList(List<SkillInfo> skills)
	{
		ResetSelectedSkill();
		_activeSkills.Clear();
		_supportSkills.Clear();
		_passiveSkills.Clear();
		for (int i = 0; i < skills.Count; i++)
		{
			ActiveSkillData activeData = Singleton<DataMgr>.Inst.GetActiveSkillData(skills[i].mSkillID);
			if (activeData != null)
			{
				ActiveSkill_Client active = new ActiveSkill_Client();
				active.Info = skills[i];
				active.Data = activeData;
				_activeSkills.Add(active);
				continue;
			}
			PassiveSkillData passiveData = Singleton<DataMgr>.Inst.GetPassiveSkillData(skills[i].mSkillID);
			if (passiveData != null)
			{
				PassiveSkill_Client passive = new PassiveSkill_Client();
				passive.Info = skills[i];
				passive.Data = passiveData;
				if (passiveData.SkillType == SkillType.Support)
				{
					_supportSkills.Add(passive);
				}
				else
				{
					_passiveSkills.Add(passive);
				}
			}
		}
	}

	/// <summary>
	/// Loads the active character's quests; 0, the server's error or -1.
	/// </summary>
	public int RequestQuestList()
	{
		ResGetQuestList res = NetModule.GetQuestList();
		if (resultOf(res) != 0)
		{
			return resultOf(res);
		}
		_quests.Clear();
		for (int i = 0; i < res.mListQuest.Count; i++)
		{
			QuestData data = Singleton<DataMgr>.Inst.GetQuestData(res.mListQuest[i].mQuestID);
			if (data != null)
			{
				QuestInfo_Client quest = new QuestInfo_Client();
				quest.Info = res.mListQuest[i];
				quest.Data = data;
				quest.CloseTime = res.mListQuest[i].mRemainOpenTime;
				quest.SaveRealTime = Time.realtimeSinceStartup;
				_quests.Add(quest);
			}
		}
		return 0;
	}

	/// <summary>
	/// As RequestQuestList, showing the error box when it fails.
	/// </summary>
	public bool RequestQuestListWithErrorMessageBox()
	{
		int error = RequestQuestList();
		if (error == -1)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
		}
		else if (error != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(error, null, false, false);
		}
		return error == 0;
	}
	#endregion

	#region Spots
	public SpotInfo_Client GetCurrSpot()
	{
		return _curSpot;
	}

	public void SetCurrSpot(int spotID)
	{
		_curSpot = FindSpot(spotID);
	}

	public void SetCurrSpot(SpotInfo_Client spot)
	{
		_curSpot = spot;
	}

	/// <summary>
	/// The open spot with this id, or null.
	/// </summary>
	public SpotInfo_Client FindSpot(int spotID)
	{
		return _spots.Find(spot => spot.Data.Index == spotID);
	}

	/// <summary>
	/// The spot the player is at: the current spot, else (before the spots are loaded, or when it
	/// is not open) the active character's start spot, else the first open spot; 0 with none.
	/// </summary>
	public int GetCurMySpotID()
	{
		if (_curSpot != null)
		{
			return _curSpot.Data.Index;
		}
		CharacterSlot slot = ActiveCharacterSlot;
		if (slot != null && slot.Data != null && (_spots.Count == 0 || FindSpot(slot.Data.StartSpotIndex) != null))
		{
			return slot.Data.StartSpotIndex;
		}
		return (_spots.Count > 0) ? _spots[0].Data.Index : 0;
	}

	/// <summary>
	/// The last open spot of the city the player is in, to go back to it from the field map.
	/// </summary>
	public SpotInfo_Client GetCurCitySpot()
	{
		SpotInfo_Client citySpot = _spots.FindLast(spot => IsMainSpot(spot.Data.SpotType) && GetCityTheme(spot.Data.Theme) == MyCity);
		return (citySpot != null) ? citySpot : _curSpot;
	}

	/// <summary>
	/// True for the spots of the main stages (plain, gold and experience).
	/// </summary>
	public bool IsMainSpot(SPOTTYPE spotType)
	{
		return spotType == SPOTTYPE.MAIN || spotType == SPOTTYPE.MAIN_GOLD || spotType == SPOTTYPE.MAIN_EXP;
	}

	public bool IsCurrSpotByStageNo(int stageNo1, int stageNo2)
	{
		return _curSpot != null && _curSpot.Data.StageNo1 == stageNo1 && _curSpot.Data.StageNo2 == stageNo2;
	}

	public int GetCurrSpotByComboClear()
	{
		return (_curSpot != null) ? _curSpot.Info.mComboClear : 0;
	}

	public bool GetSpotClearStateByIndex(int spotID)
	{
		SpotInfo_Client spot = FindSpot(spotID);
		return spot != null && spot.Info.mClearLevel > 0;
	}

	/// <summary>
	/// True once a spot of the theme's area tier (the last digit of a spot index) is open.
	/// </summary>
	public bool GetFirstSpotStateByTheme(Theme theme, byte areaLevel)
	{
		return _spots.Exists(spot => spot.Data.Theme == theme && spot.Data.Index % 10 == areaLevel);
	}

	/// <summary>
	/// The furthest open spot of a continent's area tier, or null.
	/// </summary>
	public SpotInfo_Client GetLastSpotByContinentType(CONTINENTTYPE continentType, byte areaLevel)
	{
		return _spots.FindLast(spot => spot.Data.ContinentType == continentType && spot.Data.Index % 10 == areaLevel);
	}

	/// <summary>
	/// Sets the clear level of a spot; a spot not yet known is opened with it.
	/// </summary>
	public void SetSpotClearLevel(int spotID, byte clearLevel)
	{
		SpotInfo_Client spot = FindSpot(spotID);
		if (spot == null)
		{
			SpotData data = Singleton<DataMgr>.Inst.GetSpotData(spotID);
			if (data == null)
			{
				return;
			}
			spot = new SpotInfo_Client();
			spot.Data = data;
			spot.StageID = data.MainStageIndex;
			spot.Info = new SpotInfo();
			spot.Info.mSpotID = spotID;
			_spots.Add(spot);
			_spots.Sort((a, b) => a.Data.Index.CompareTo(b.Data.Index));
		}
		spot.Info.mClearLevel = clearLevel;
	}

	public Theme GetCityThemeBy(int spotID)
	{
		SpotData data = Singleton<DataMgr>.Inst.GetSpotData(spotID);
		return (data != null) ? GetCityTheme(data.Theme) : Theme.Lerad;
	}

	/// <summary>
	/// The city of a region: EasternLerad and NorthernLerad belong to Lerad, and so on.
	/// </summary>
	public Theme GetCityTheme(Theme theme)
	{
		for (Theme city = Theme.Lerad; city < Theme.Max; city++)
		{
			if (theme.ToString().EndsWith(city.ToString()))
			{
				return city;
			}
		}
		return theme;
	}

	public Theme GetCurrentCityTheme()
	{
		return GetCityThemeBy(GetCurMySpotID());
	}

	/// <summary>
	/// The shown name of a region: the name of its search region (SearchData, whose index is the
	/// name's string id), else the theme's own name.
	/// </summary>
	public string GetThemeName(Theme theme)
	{
		SearchData data = Singleton<DataMgr>.Inst.GetSearchDataByRegion(theme);
		return (data != null) ? Singleton<DataMgr>.Inst.GetStringNameData(data.Index) : theme.ToString();
	}
	#endregion

	#region Quests and missions
	public List<QuestInfo_Client> GetQuestListIng()
	{
		return _quests.FindAll(quest => quest.Info.mStatus == 1);
	}

	public List<QuestInfo_Client> GetQuestListInComplete()
	{
		return _quests.FindAll(quest => quest.Info.mStatus == 2);
	}

	public List<QuestInfo_Client> GetQuestListAcceptWithIng()
	{
		return _quests.FindAll(quest => quest.Info.mStatus == 0 || quest.Info.mStatus == 1);
	}

	/// <summary>
	/// Drops the rewarded quests from the list.
	/// </summary>
	public void UpdateMyQuestList()
	{
		_quests.RemoveAll(quest => quest.Info.mStatus == 3);
	}

	public void UpdateQuestStatus(int questID, int status)
	{
		QuestInfo_Client quest = _quests.Find(item => item.Info.mQuestID == questID);
		if (quest != null)
		{
			quest.Info.mStatus = (byte)status;
		}
	}

	/// <summary>
	/// Records that a quest's stage is cleared.
	/// </summary>
	public void UpdateSubQuestProgress(int questID, int stageID)
	{
		QuestInfo_Client quest = _quests.Find(item => item.Info.mQuestID == questID);
		if (quest != null && quest.Info.mClearStageID.Contains(stageID) == false)
		{
			quest.Info.mClearStageID.Add(stageID);
		}
	}

	public List<MissionInfo_Client> GetListMissionDetail(MissionType missionType)
	{
		if (_missions.ContainsKey(missionType) == false)
		{
			_missions[missionType] = new List<MissionInfo_Client>();
		}
		return _missions[missionType];
	}

	/// <summary>
	/// The master mission of a tab: the mission whose argument is that tab's MissionType (to finish
	/// the tab's missions), in whichever list it stands; null when there is none.
	/// </summary>
	public MissionInfo_Client GetMasterMission(MissionType missionType)
	{
		foreach (List<MissionInfo_Client> list in _missions.Values)
		{
			MissionInfo_Client master = list.Find(mission => isMasterOf(mission, missionType));
			if (master != null)
			{
				return master;
			}
		}
		return null;
	}

	private static bool isMasterOf(MissionInfo_Client mission, MissionType missionType)
	{
		for (int i = 0; i < mission.Data.StructARGU1GROUP.Length; i++)
		{
			MissionType argument;
			if (mission.Data.StructARGU1GROUP[i].Argu1_Type == ObjArgument.MissionType
				&& Enum.TryParse(mission.Data.StructARGU1GROUP[i].Argu1_Value, out argument) && argument == missionType)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsExistMasterMission(MissionType missionType)
	{
		return GetMasterMission(missionType) != null;
	}

	/// <summary>
	/// The list that holds the master mission of a tab.
	/// </summary>
	public MissionType GetTypeMasterMission(MissionType missionType)
	{
		MissionInfo_Client master = GetMasterMission(missionType);
		return (master != null) ? master.Data.MissionType : missionType;
	}

	public List<AchievementInfo_Client> GetListAchievement()
	{
		return _achievements;
	}

	/// <summary>
	/// Builds the mission lists (by MissionType) and the achievement list from the tables with the
	/// account's progress (0 points where the server has none), then marks the missions the server
	/// reports complete as ready for their reward (mReward 1).
	/// </summary>
	public void RequestMissionList()
	{
		Res_Mission_GetList resList = NetModule.Mission_GetList();
		if (resList == null || resList.mResult != 0)
		{
			return;
		}
		_missions.Clear();
		foreach (MissionData data in Singleton<DataMgr>.Inst.GetMissionDataList())
		{
			GetListMissionDetail(data.MissionType).Add(new MissionInfo_Client { Data = data, Info = progressOf(resList, data.Index) });
		}
		_achievements.Clear();
		foreach (AchievementData data in Singleton<DataMgr>.Inst.GetAchievementDataList())
		{
			_achievements.Add(new AchievementInfo_Client { Data = data, Info = progressOf(resList, data.Index) });
		}

		Res_Mission_CheckComplete res = NetModule.GetMission_CheckComplete();
		if (res == null || res.mResult != 0)
		{
			return;
		}
		foreach (List<MissionInfo_Client> list in _missions.Values)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (res.mCompleteMissionList.Contains(list[i].Data.Index) && list[i].Info.mReward == 0)
				{
					list[i].Info.mReward = 1;
				}
			}
		}
	}

	private static Mission_Info progressOf(Res_Mission_GetList res, int missionID)
	{
		return res.mListMission.Find(info => info.mMissionID == missionID) ?? new Mission_Info { mMissionID = missionID };
	}

	/// <summary>
	/// As RequestMissionList, from the space the player is in.
	/// </summary>
	public void GetMission_CheckComplete(MYSPACE mySpace)
	{
		RequestMissionList();
	}
	#endregion

	#region Skills and presets
	public ActiveSkill_Client GetActiveSkillByID(int skillID)
	{
		return _activeSkills.Find(skill => sameSkill(skill.Info.mSkillID, skillID, false));
	}

	public ActiveSkill_Client GetActiveSkillByIndex(int index)
	{
		return (index >= 0 && index < _activeSkills.Count) ? _activeSkills[index] : null;
	}

	public int GetActiveSkillCount()
	{
		return _activeSkills.Count;
	}

	public List<ActiveSkill_Client> GetActiveSkillList()
	{
		return _activeSkills;
	}

	/// <summary>
	/// The owned support skill with this id; without exactID any level of the skill matches.
	/// </summary>
	public PassiveSkill_Client GetSupportSkillByID(int skillID, bool exactID = false)
	{
		return _supportSkills.Find(skill => sameSkill(skill.Info.mSkillID, skillID, exactID));
	}

	public PassiveSkill_Client GetSupportSkillByIndex(int index)
	{
		return (index >= 0 && index < _supportSkills.Count) ? _supportSkills[index] : null;
	}

	public int GetSupportSkillCount()
	{
		return _supportSkills.Count;
	}

	public List<PassiveSkill_Client> GetSupportSkill()
	{
		return _supportSkills;
	}

	/// <summary>
	/// The owned always-on passive skill with this id; without exactID any level matches.
	/// </summary>
	public PassiveSkill_Client GetPassiveSkillByID(int skillID, bool exactID)
	{
		return _passiveSkills.Find(skill => sameSkill(skill.Info.mSkillID, skillID, exactID));
	}

	public PassiveSkill_Client GetPassiveSkillByIndex(int index)
	{
		return (index >= 0 && index < _passiveSkills.Count) ? _passiveSkills[index] : null;
	}

	public int GetPassiveSkillCount()
	{
		return _passiveSkills.Count;
	}

	// A skill id holds its level in the last three digits.
	private static bool sameSkill(int ownedID, int skillID, bool exactID)
	{
		return exactID ? ownedID == skillID : ownedID / 1000 == skillID / 1000;
	}

	/// <summary>
	/// True when the preset leaves a slot empty while an owned active skill is in none of them.
	/// </summary>
	public bool ShouldEquipActiveSkill(int[] skillIDs)
	{
		return Array.IndexOf(skillIDs, 0) >= 0 && _activeSkills.Exists(skill => Array.Exists(skillIDs, id => id != 0 && sameSkill(skill.Info.mSkillID, id, false)) == false);
	}

	/// <summary>
	/// True when the preset leaves a slot empty while an owned support skill is in none of them.
	/// </summary>
	public bool ShouldEquipPassiveSkill(int[] skillIDs)
	{
		return Array.IndexOf(skillIDs, 0) >= 0 && _supportSkills.Exists(skill => Array.Exists(skillIDs, id => id != 0 && sameSkill(skill.Info.mSkillID, id, false)) == false);
	}

	/// <summary>
	/// Forgets the skills a pre-battle preset chose, before it hands in its own.
	/// </summary>
	public void ResetSelectedSkill()
	{
		_selectedActiveSkills = null;
		_selectedSupportSkills = null;
	}

	/// <summary>
	/// The active skills the pre-battle preset chose (0 leaves a slot empty).
	/// </summary>
	public void AddSelectedActiveSkill(int[] skillIDs)
	{
		_selectedActiveSkills = addSelected(_selectedActiveSkills, skillIDs);
	}

	/// <summary>
	/// The support skills the pre-battle preset chose (0 leaves a slot empty): the character's stats
	/// take these instead of every owned support skill.
	/// </summary>
	public void AddSelectedSupportSkill(int[] skillIDs)
	{
		_selectedSupportSkills = addSelected(_selectedSupportSkills, skillIDs);
	}

	private static List<int> addSelected(List<int> selected, int[] skillIDs)
	{
		selected = selected ?? new List<int>();
		selected.AddRange(Array.FindAll(skillIDs, id => id != 0));
		return selected;
	}

	/// <summary>
	/// The support skills of the preset chosen before a stage; null while no preset has chosen.
	/// </summary>
	public List<int> GetSelectedSupportSkill()
	{
		return _selectedSupportSkills;
	}
	#endregion
}
