/*
 * Shows the week's daily dungeons. The server's info sets today's tab, the ticket count and the
 * opening level. Choosing a tab (OnSelectedWeekTab) rebuilds the level entries and hands the level
 * to delegate_SelectLevel, which saves it per day in PlayerPrefs and says how the skill preset's
 * combat power fits that level's recommended range. Start works only on today's tab, with a ticket
 * and room in the inventory; once the server agrees, it stores the session values in GameMgr and
 * loads the stage.
 */
using System;
using UnityEngine;

public class UIPopupDailyDungeon : BasePopup
{
	public DefaultDelegate DeleOnShow;

	[SerializeField]
	private UIToggle[] _weekToggles;

	[SerializeField]
	private UIDailyDungeonSimpleInfo[] _dailyDungeons;

	[SerializeField]
	private UIGameSkillPreset _skillPreset;

	[SerializeField]
	private UILabel _recommandedMetaScoreLabel;

	[SerializeField]
	private UILabel _ticketCountLabel;

	[SerializeField]
	private UISprite _stageImage;

	/// <summary>
	/// The day the server reports as open; only this day's dungeon can be started.
	/// </summary>
	private DayType _today;

	private DayType _selectedWeekType;

	/// <summary>
	/// Set only while the start request runs, so a second click cannot send another.
	/// </summary>
	private bool _isOnClick_Start;

	/// <summary>
	/// A 1-based level; delegate_SelectLevel uses it to index _dailyDungeons[level - 1].
	/// </summary>
	private int _selectedLevel = 1;

	private void OnDestroy()
	{
		DeleOnShow = null;
		if (_weekToggles != null)
		{
			for (int i = 0; i < _weekToggles.Length; i++)
			{
				_weekToggles[i] = null;
			}
		}
		_weekToggles = null;
		if (_dailyDungeons != null)
		{
			for (int j = 0; j < _dailyDungeons.Length; j++)
			{
				_dailyDungeons[j] = null;
			}
		}
		_dailyDungeons = null;
		_skillPreset = null;
		_recommandedMetaScoreLabel = null;
		_ticketCountLabel = null;
		_stageImage = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			// Either a dungeon index to open on or 0; if it is missing or not an int this throws,
			// the catch below logs it and Init returns false.
			int openDungeonIndex = (int)paramList[0];
			masquerade_netmodule.Res_WeekDungeon_GetMyInfo res_WeekDungeon_GetMyInfo = NetModule.WeekDungeon_GetMyInfo();
			if (res_WeekDungeon_GetMyInfo == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
				return false;
			}
			if (res_WeekDungeon_GetMyInfo.mResult != 0)
			{
				ShowServerErrorMessageBox(res_WeekDungeon_GetMyInfo.mResult);
				return false;
			}
			_skillPreset.Init();
			// Every toggle is turned off first, and only the chosen day's toggle is turned on
			// again once its tab is built.
			for (int i = 0; i < _weekToggles.Length; i++)
			{
				_weekToggles[i].Set(state: false);
			}
			// The server's day codes 1 to 7 run from Sun to Sat; any other value falls back to
			// Sun.
			switch (res_WeekDungeon_GetMyInfo.mOpenDungeonType)
			{
			case 1:
				_today = DayType.Sun;
				break;
			case 2:
				_today = DayType.Mon;
				break;
			case 3:
				_today = DayType.Tue;
				break;
			case 4:
				_today = DayType.Wed;
				break;
			case 5:
				_today = DayType.Thu;
				break;
			case 6:
				_today = DayType.Fri;
				break;
			case 7:
				_today = DayType.Sat;
				break;
			default:
				_today = DayType.Sun;
				break;
			}
			_selectedWeekType = _today;
			OnSelectedWeekTab(_selectedWeekType, openDungeonIndex);
			_weekToggles[(int)_selectedWeekType].Set(state: true);
			// Stored in UserInfo before the label refresh, which reads it from there;
			// OnClick_Start also checks this value.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount = res_WeekDungeon_GetMyInfo.mRemainTicket;
			onRefreshTicketCount();
			if (DeleOnShow != null)
			{
				DeleOnShow();
			}
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	public override void OnTop()
	{
		_skillPreset.RefreshUI();
	}

	public void OnClick_Monday()
	{
		OnSelectedWeekTab(DayType.Mon);
	}

	public void OnClick_Tuesday()
	{
		OnSelectedWeekTab(DayType.Tue);
	}

	public void OnClick_Wednesday()
	{
		OnSelectedWeekTab(DayType.Wed);
	}

	public void OnClick_Thursday()
	{
		OnSelectedWeekTab(DayType.Thu);
	}

	public void OnClick_Friday()
	{
		OnSelectedWeekTab(DayType.Fri);
	}

	public void OnClick_Saturday()
	{
		OnSelectedWeekTab(DayType.Sat);
	}

	public void OnClick_Sunday()
	{
		OnSelectedWeekTab(DayType.Sun);
	}

	private void OnSelectedWeekTab(DayType type, int selectedDungeonIndex = 0)
	{
		_selectedWeekType = type;
		switch (type)
		{
		case DayType.Mon:
			_stageImage.spriteName = "dun_fri";
			break;
		case DayType.Tue:
			_stageImage.spriteName = "dun_tue";
			break;
		case DayType.Wed:
			_stageImage.spriteName = "dun_wen";
			break;
		case DayType.Thu:
			_stageImage.spriteName = "dun_thu";
			break;
		case DayType.Fri:
			_stageImage.spriteName = "dun_fri";
			break;
		case DayType.Sat:
			_stageImage.spriteName = "dun_sat";
			break;
		case DayType.Sun:
			_stageImage.spriteName = "dun_sun";
			break;
		}
		// With 0 the level saved for this day is restored (1 if none was saved); otherwise it is
		// the given dungeon's level, so a level-3 dungeon opens on level 3. An unknown index keeps
		// level 1.
		_selectedLevel = 1;
		if (selectedDungeonIndex == 0)
		{
			_selectedLevel = PlayerPrefs.GetInt(Text.Str("SelectedDailyDungeonLevel_", _selectedWeekType), 1);
		}
		else
		{
			DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(selectedDungeonIndex);
			if (dungeonData != null)
			{
				_selectedLevel = dungeonData.Level;
			}
		}
		// The entries are numbered 1 to Length, and a click on one calls delegate_SelectLevel with
		// its number.
		for (int i = 0; i < _dailyDungeons.Length; i++)
		{
			_dailyDungeons[i].Init(type, i + 1, delegate_SelectLevel);
		}
		delegate_SelectLevel(_selectedLevel);
	}

	private void delegate_SelectLevel(int level)
	{
		// The key joins the prefix with the day, so each day keeps its own saved level.
		PlayerPrefs.SetInt(Text.Str("SelectedDailyDungeonLevel_", _selectedWeekType), level);
		_selectedLevel = level;
		_dailyDungeons[_selectedLevel - 1].SelectForced();
		DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(_selectedWeekType, _selectedLevel);
		// Three cases: below RecommendedCP_Min, above RecommendedCP_Max, or within the range,
		// bounds included.
		if (_skillPreset.CurPresetCP < dungeonData.RecommendedCP_Min)
		{
			_recommandedMetaScoreLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(104028);
		}
		else if (_skillPreset.CurPresetCP > dungeonData.RecommendedCP_Max)
		{
			_recommandedMetaScoreLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(104026);
		}
		else
		{
			_recommandedMetaScoreLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(104027);
		}
	}

	public void OnClick_Start()
	{
		// Checks run in order: wrong day, no tickets left, full inventory. A full inventory
		// returns without a message box from this method.
		if (_selectedWeekType != _today)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130112));
			return;
		}
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount <= 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130111));
			return;
		}
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			return;
		}
		DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(_selectedWeekType, _selectedLevel);
		if (dungeonData != null && !_isOnClick_Start)
		{
			// The flag is cleared as soon as the call returns, whatever the result.
			_isOnClick_Start = true;
			masquerade_netmodule.Res_WeekDungeon_StartStage res_WeekDungeon_StartStage = NetModule.WeekDungeon_StartStage(_selectedLevel);
			_isOnClick_Start = false;
			if (res_WeekDungeon_StartStage == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			}
			else if (res_WeekDungeon_StartStage.mResult != 0)
			{
				ShowServerErrorMessageBox(res_WeekDungeon_StartStage.mResult);
			}
			else
			{
				// The preset is applied and the session values stored only after a successful
				// reply, and before the stage load starts.
				_skillPreset.ApplyPreset();
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = res_WeekDungeon_StartStage.mPlaySessionKey;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby = res_WeekDungeon_StartStage.mNextContinueNeedRuby;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageRevivalCount = res_WeekDungeon_StartStage.mRemainContinueCount;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.DailyDungeon;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.DailyDungeonGameStartLevel = _selectedLevel;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().DropItemList.Clear();
				ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(dungeonData.BackGroundScene_Name, dungeonData.Prefap_Name);
			}
		}
	}

	private void onRefreshTicketCount()
	{
		// The label gets the count and the daily limit, with one text for zero tickets and another
		// otherwise; 2 tickets left with a limit of 3 passes 2 and 3.
		int value = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Dungeon_Daily_Limit);
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount == 0)
		{
			_ticketCountLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130015), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount, value);
		}
		else
		{
			_ticketCountLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130014), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount, value);
		}
	}
}
