using System;
using System.Collections.Generic;
using UnityEngine;

public class UIArenaSeasonResult : BasePopup
{
	[System.Serializable]
	public struct UIArenaSeasonResultRewardData
	{
		public string Name;

		public int Count;

		public UIArenaSeasonResultRewardData(string name, int count)
		{
			Name = name;
			Count = count;
		}
	}

	[SerializeField]
	private UILabel _divisionLabel;

	[SerializeField]
	private UILabel _rankingLabel;

	[SerializeField]
	private UILabel _arenaPointLabel;

	[SerializeField]
	private UILabel _newRecordLabel;

	[SerializeField]
	private UILabel _newRecordRewardLabel;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelRewardList;

	private List<UIArenaSeasonResultRewardData> _rewardList;

	private void OnDestroy()
	{
		_divisionLabel = null;
		_rankingLabel = null;
		_arenaPointLabel = null;
		_newRecordLabel = null;
		_newRecordRewardLabel = null;
		_dragPanelRewardList = null;
		_rewardList = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_isFakePage = false;
			masquerade_netmodule.Res_PVP_ConfirmReward res_PVP_ConfirmReward = (masquerade_netmodule.Res_PVP_ConfirmReward)paramList[0];
			if (res_PVP_ConfirmReward == null)
			{
				return false;
			}
			// Second parameter is the total number of ranked players used as the percentile
			// denominator; it must be a boxed int or the cast throws and Init returns false
			// through the catch.
			int rankedCount = (int)paramList[1];
			// The list is reused when the popup is re-initialised; clearing keeps entries from a
			// previous result from accumulating.
			if (_rewardList == null)
			{
				_rewardList = new List<UIArenaSeasonResultRewardData>();
			}
			else
			{
				_rewardList.Clear();
			}
			_divisionLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102171), res_PVP_ConfirmReward.mGroupID);
			// Percentile from rank within a field of rankedCount players; e.g. rankedCount 200,
			// rank 10 gives 100 - (int)(100 * 190/200) = 100 - 95 = 5, shown as "10 (5%)". A zero
			// rankedCount makes the float division yield NaN or infinity, so the cast result is
			// unspecified, not an exception.
			int topPercent = 100 - (int)(100f * ((float)(rankedCount - res_PVP_ConfirmReward.mSeasonRanking) / (float)rankedCount));
			_rankingLabel.text = Text.Str(res_PVP_ConfirmReward.mSeasonRanking.ToString(), " (", topPercent, "%)");
			_arenaPointLabel.text = res_PVP_ConfirmReward.mPoint.ToString();
			// Lower ranking numbers are better, so a new record means this season's rank beat the
			// stored best; an equal rank does not count.
			bool isNewRecord = res_PVP_ConfirmReward.mSeasonRanking < res_PVP_ConfirmReward.mHistoryuTopRanking;
			NGUITools.SetActive(_newRecordLabel.gameObject, isNewRecord);
			NGUITools.SetActive(_newRecordRewardLabel.gameObject, isNewRecord);
			// The new-record entry is inserted first so it heads the list, ahead of the fixed ruby
			// and arena point entries.
			if (isNewRecord)
			{
				_rewardList.Add(new UIArenaSeasonResultRewardData(Singleton<DataMgr>.Inst.GetStringNameData(102252), res_PVP_ConfirmReward.mAddArenaPoint));
			}
			_rewardList.Add(new UIArenaSeasonResultRewardData(Singleton<DataMgr>.Inst.GetStringNameData(102252), res_PVP_ConfirmReward.mAddRuby));
			_rewardList.Add(new UIArenaSeasonResultRewardData(Singleton<DataMgr>.Inst.GetStringNameData(102255), res_PVP_ConfirmReward.mAddArenaPoint));
			for (int i = 0; i < res_PVP_ConfirmReward.mListRewardItem.Count; i++)
			{
				_rewardList.Add(new UIArenaSeasonResultRewardData(Singleton<DataMgr>.Inst.GetItemName(res_PVP_ConfirmReward.mListRewardItem[i].mRewardItemID), res_PVP_ConfirmReward.mListRewardItem[i].mRewardItemCount));
			}
			// Old rows are cleared before rebuilding, because the list is reused across Init calls
			// and the panel would otherwise keep stale row counts.
			_dragPanelRewardList.RemoveAll();
			if (_rewardList.Count > 0)
			{
				_dragPanelRewardList.Init(_rewardList.Count, delegate_Reward);
			}
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	private void delegate_Reward(UIListItem item, int index)
	{
		// Recycled rows can be asked for indices outside the current list after a rebuild, so
		// out-of-range indices are ignored rather than indexed.
		if (index >= 0 && _rewardList.Count > index)
		{
			UIArenaSeasonResultSimpleInfo component = item.Target.GetComponent<UIArenaSeasonResultSimpleInfo>();
			if (!(component == null))
			{
				component.gameObject.SetActive(true);
				component.Init(_rewardList[index].Name, _rewardList[index].Count);
			}
		}
	}
}
public class UIArenaSeasonReward : BasePopup
{
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelRewardList;

	private ArenaData _arenaData;

	private void OnDestroy()
	{
		_dragPanelRewardList = null;
		_arenaData = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_isFakePage = false;
			// Arena data is fetched once and cached; later Init calls reuse it, so changes to the
			// table after the first open are not picked up.
			if (_arenaData == null)
			{
				_arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPType.Personal);
			}
			if (_arenaData == null)
			{
				return false;
			}
			// One row per reward group; a zero-length array shows an empty panel.
			_dragPanelRewardList.Init(_arenaData.StructRewardGroup.Length, delegate_SeasonReward);
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	private void delegate_SeasonReward(UIListItem item, int index)
	{
		if (index >= 0 && _arenaData.StructRewardGroup.Length > index)
		{
			UIArenaRewardSimpleInfo component = item.Target.GetComponent<UIArenaRewardSimpleInfo>();
			if (!(component == null))
			{
				component.gameObject.SetActive(true);
				component.Init(_arenaData.StructRewardGroup[index]);
			}
		}
	}
}
public class UIChatMultiLanguageInfo : UIScrollListBase
{
	[SerializeField]
	private UISprite _sprLanguage;

	[SerializeField]
	private GameObject _goOnEffect;

	[SerializeField]
	private GameObject _goOffEffect;

	private UIChat _parentUI;

	private void OnDestroy()
	{
		_parentUI = null;
		_sprLanguage = null;
		_goOnEffect = null;
		_goOffEffect = null;
	}

	/// <summary>
	/// Sets the flag sprite and the on/off state together; the parent reference must be set here
	/// for the click handlers to forward anything.
	/// </summary>
	public void Init(UIChat parent, SystemLanguage systemLanguage, bool isOn)
	{
		_parentUI = parent;
		_sprLanguage.spriteName = getSpriteName(systemLanguage);
		setOnButton(isOn);
	}

	private string getSpriteName(SystemLanguage systemLanguage)
	{
		switch (systemLanguage)
		{
		case SystemLanguage.Korean:
			return "lang_kr_t";
		case SystemLanguage.ChineseSimplified:
			return "lang_cn_t";
		case SystemLanguage.ChineseTraditional:
			return "lang_tw_t";
		case SystemLanguage.Japanese:
			return "lang_jp_t";
		case SystemLanguage.English:
			return "lang_us_t";
		case SystemLanguage.Spanish:
			return "lang_es_t";
		case SystemLanguage.German:
			return "lang_de_t";
		case SystemLanguage.French:
			return "lang_fr_t";
		case SystemLanguage.Russian:
			return "lang_ru_t";
		case SystemLanguage.Portuguese:
			return "lang_pt_t";
		case SystemLanguage.Vietnamese:
			return "lang_vn_t";
		case SystemLanguage.Thai:
			return "lang_th_t";
		case SystemLanguage.Indonesian:
			return "lang_id_t";
		// Any language outside the listed set falls back to the English sprite.
		default:
			return "lang_us_t";
		}
	}

	private string getSpriteNameFlag(SystemLanguage systemLanguage)
	{
		switch (systemLanguage)
		{
		case SystemLanguage.Korean:
			return "lang_kr";
		case SystemLanguage.ChineseSimplified:
			return "lang_cn";
		case SystemLanguage.ChineseTraditional:
			return "lang_tw";
		case SystemLanguage.Japanese:
			return "lang_jp";
		case SystemLanguage.English:
			return "lang_us";
		case SystemLanguage.Spanish:
			return "lang_es";
		case SystemLanguage.German:
			return "lang_de";
		case SystemLanguage.French:
			return "lang_fr";
		case SystemLanguage.Russian:
			return "lang_ru";
		case SystemLanguage.Portuguese:
			return "lang_pt";
		case SystemLanguage.Vietnamese:
			return "lang_vn";
		case SystemLanguage.Thai:
			return "lang_th";
		case SystemLanguage.Indonesian:
			return "lang_id";
		default:
			return "lang_us_t";
		}
	}

	private void setOnButton(bool isOn)
	{
		_goOnEffect.SetActive(isOn);
		_goOffEffect.SetActive(!isOn);
	}

	/// <summary>
	/// Visual state is updated locally before the parent is told, keyed by this row's list index.
	/// </summary>
	public void OnClick_On()
	{
		if (!(_parentUI == null))
		{
			setOnButton(true);
			_parentUI.OnClickMultiLanguageInfo(ListItem.Index, isOn: true);
		}
	}

	public void OnClick_Off()
	{
		if (!(_parentUI == null))
		{
			setOnButton(false);
			_parentUI.OnClickMultiLanguageInfo(ListItem.Index, isOn: false);
		}
	}
}
public class UIChatSimpleInfo : UIScrollListBase
{
	[SerializeField]
	private UILabel _lblContent;

	private UIChat _parentUI;

	private List<Vector2> _listPosNumber = new List<Vector2>();

	protected short ChatType;

	public UILabel LabelContent => _lblContent;

	private void OnDestroy()
	{
		_lblContent = null;
		_parentUI = null;
		_listPosNumber = null;
	}

	/// <summary>
	/// Each Vector2 holds a half-open character range [x, y) of a clickable span in the content;
	/// the list is copied so later changes to the caller's list do not affect this row.
	/// </summary>
	public void Init(UIChat parent, string content, List<Vector2> listPosNumber)
	{
		_parentUI = parent;
		_lblContent.text = content;
		// Limited to one line so character indices from a click match the single rendered line.
		_lblContent.maxLineCount = 1;
		_listPosNumber.Clear();
		for (int i = 0; i < listPosNumber.Count; i++)
		{
			_listPosNumber.Add(listPosNumber[i]);
		}
	}

	public void OnClick()
	{
		if (_parentUI == null || _listPosNumber.Count <= 0)
		{
			return;
		}
		// Maps the last touch position to a character index in the label text, used to find which
		// span was hit.
		int characterIndexAtPosition = _lblContent.GetCharacterIndexAtPosition(UICamera.lastWorldPosition, precise: false);
		for (int i = 0; i < _listPosNumber.Count; i++)
		{
			// Hit test uses x inclusive and y exclusive. Overlapping spans each fire a callback
			// with their own index, since the loop does not stop at the first match.
			if (!(_listPosNumber[i].x <= (float)characterIndexAtPosition) || !((float)characterIndexAtPosition < _listPosNumber[i].y))
			{
				continue;
			}
			_parentUI.OnClickChatItem(ListItem.Index, i, ChatType);
		}
	}
}
public class UIScrollCorpsBattlePartyUser : UIScrollListBase
{
	public UISprite GradeImg;

	public UILabel GradeText;

	[SerializeField]
	private UISprite _sprCharFrame;

	[SerializeField]
	private UISprite _sprCharImg;

	public UILabel CharNickName;

	public UILabel KillText;

	private void OnDestroy()
	{
		GradeImg = null;
		GradeText = null;
		_sprCharFrame = null;
		_sprCharImg = null;
		CharNickName = null;
		KillText = null;
	}

	/// <summary>
	/// A party member of a corps battle at its rank, with its share of the raid's monsters.
	/// </summary>
	public bool Init(int rank, masquerade_netmodule.CorpBattleUser user, float killRate)
	{
		PCData pcData = Singleton<DataMgr>.Inst.GetPCData(user.mCharID);
		return Init(null, rank, (pcData != null) ? pcData.CharacterClass : CharacterClass.None, user.mBadgeID, user.mUserName, user.mKillCount, killRate);
	}

	public bool Init(GameObject parentUI, int grade, CharacterClass charClass, int badgeID, string charName, int killCount, float killRate)
	{
		try
		{
			// Grades 1 to 3 use an icon named icon_grade_N; larger grades fall back to plain text.
			if (grade <= 3)
			{
				GradeImg.gameObject.SetActive(true);
				GradeText.gameObject.SetActive(false);
				GradeImg.spriteName = Text.Str("icon_grade_", grade);
			}
			else
			{
				GradeImg.gameObject.SetActive(false);
				GradeText.gameObject.SetActive(true);
				GradeText.text = grade.ToString();
			}
			GameUIMgr.SetFrameAndFace(badgeID, ref _sprCharFrame);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharImg, charClass);
			CharNickName.text = charName;
			// killRate is a 0-to-1 fraction scaled to a percentage, so 0.25 shows as 25.
			KillText.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112112), killCount, killRate * 100f);
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}
}
public class UICorpsInfo : UIScrollListBase
{
	[SerializeField]
	private UILabel _lblCorpsName;

	[SerializeField]
	private UILabel _lblLevel;

	[SerializeField]
	private UILabel _lblRemainTime;

	[SerializeField]
	private GameObject _grpProgress;

	[SerializeField]
	private UIProgressBar _progressRate;

	[SerializeField]
	private UILabel _lblProgressText;

	[SerializeField]
	private UILabel _lblDiscoverer;

	[SerializeField]
	private GameObject _appearBossMsg;

	[SerializeField]
	private GameObject _grpCost;

	[SerializeField]
	private GameObject _grpFree;

	[SerializeField]
	private GameObject _grpRewardBoss;

	[SerializeField]
	private UILabel _lblRubyCost;

	[SerializeField]
	private UILabel _lblBtnText;

	[SerializeField]
	private UISprite _sprBossImage;

	[SerializeField]
	private UISprite _sprClearImage;

	[SerializeField]
	private GameObject _newImage;

	private GameObject _parentUI;

	private float _remainTime;

	private masquerade_netmodule.CorpBattleInfo _corpsBattleInfo;

	private void OnDestroy()
	{
		_lblCorpsName = null;
		_lblLevel = null;
		_lblRemainTime = null;
		_grpProgress = null;
		_progressRate = null;
		_lblProgressText = null;
		_lblDiscoverer = null;
		_appearBossMsg = null;
		_grpCost = null;
		_grpFree = null;
		_grpRewardBoss = null;
		_lblRubyCost = null;
		_lblBtnText = null;
		_sprBossImage = null;
		_sprClearImage = null;
		_newImage = null;
		_parentUI = null;
		_corpsBattleInfo = null;
	}

	/// <summary>
	/// Status codes drive the layout: 1 shows progress, a countdown and the cost or free group; 2
	/// and 4 hide the timer and show the reward button; any other value, including 3, shows the
	/// timer with a different reward button label.
	/// </summary>
	public bool Init(GameObject parentUI, masquerade_netmodule.CorpBattleInfo corpsBattleInfo, bool isNew)
	{
		try
		{
			_parentUI = parentUI;
			_corpsBattleInfo = corpsBattleInfo;
			CorpsBattleData corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(_corpsBattleInfo.mCorpBattleID);
			if (corpsBattleData == null)
			{
				return false;
			}
			_newImage.gameObject.SetActive(isNew);
			NPCData nPCData = Singleton<DataMgr>.Inst.GetNPCData(corpsBattleData.BossIndex);
			_lblCorpsName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112103), (nPCData != null) ? Singleton<DataMgr>.Inst.GetStringNameData(nPCData.StringIndex) : string.Empty);
			_sprBossImage.spriteName = corpsBattleData.ResourceName;
			_lblLevel.text = Singleton<DataMgr>.Inst.GetStringNameData(corpsBattleData.RankStringIndex);
			_grpProgress.SetActive(_corpsBattleInfo.mStatus == 1);
			_appearBossMsg.SetActive(_corpsBattleInfo.mStatus == 3);
			if (_corpsBattleInfo.mStatus == 1)
			{
				_sprBossImage.gameObject.SetActive(_corpsBattleInfo.mRemainNPCCnt > 0);
				_sprClearImage.gameObject.SetActive(_corpsBattleInfo.mRemainNPCCnt <= 0);
				// Bar fills by the remaining count over the table total, e.g. 3 remaining of 12
				// gives 0.25. A zero MonsterNumber makes the float division produce NaN or
				// infinity rather than throw.
				_progressRate.value = (float)_corpsBattleInfo.mRemainNPCCnt / corpsBattleData.MonsterNumber;

				_lblProgressText.text = Text.Str(_corpsBattleInfo.mRemainNPCCnt, "/", corpsBattleData.MonsterNumber);
			}
			else
			{
				_sprBossImage.gameObject.SetActive(true);
				_sprClearImage.gameObject.SetActive(false);
			}
			_lblDiscoverer.text = _corpsBattleInfo.mOwnerNickname;
			_remainTime = _corpsBattleInfo.mRemainTime;
			if (_corpsBattleInfo.mStatus == 1)
			{
				_lblRemainTime.gameObject.SetActive(true);
				// mFirstJoin of zero shows the ruby cost; any nonzero value shows the free entry
				// instead.
				_grpCost.SetActive(_corpsBattleInfo.mFirstJoin == 0);
				_grpFree.SetActive(_corpsBattleInfo.mFirstJoin != 0);
				_grpRewardBoss.SetActive(false);
				if (_corpsBattleInfo.mFirstJoin == 0)
				{
					_lblRubyCost.text = Singleton<DataMgr>.Inst.GetFormulaValue(Formula.BattleCorps_Replay_Ruby).ToString("#,0");
				}
			}
			else if (_corpsBattleInfo.mStatus == 2 || _corpsBattleInfo.mStatus == 4)
			{
				_lblRemainTime.gameObject.SetActive(false);
				_grpCost.SetActive(false);
				_grpFree.SetActive(false);
				_grpRewardBoss.SetActive(true);
				_lblBtnText.text = Singleton<DataMgr>.Inst.GetStringNameData(112108);
			}
			else
			{
				_lblRemainTime.gameObject.SetActive(true);
				_grpCost.SetActive(false);
				_grpFree.SetActive(false);
				_grpRewardBoss.SetActive(true);
				_lblBtnText.text = Singleton<DataMgr>.Inst.GetStringNameData(112123);
			}
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	/// <summary>
	/// Counts down locally from the server value; once it reaches zero the label keeps its last
	/// text.
	/// </summary>
	private void Update()
	{
		if (_remainTime > 0f)
		{
			_remainTime -= Time.deltaTime;
			// At an hour or more the label shows whole hours rounded up, e.g. 5400 s shows 2;
			// below that it shows minutes rounded up, e.g. 61 s shows 2.
			if (_remainTime >= 3600f)
			{
				_lblRemainTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112105), (int)Math.Ceiling(_remainTime / 3600f));
			}
			else
			{
				_lblRemainTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112106), (int)Math.Ceiling(_remainTime / 60f));
			}
		}
	}

	public void OnClick_FreeClear()
	{
		if (!(_parentUI == null))
		{
			// Statuses 1 and 3 open the start popup; other statuses open the reward popup, but
			// only when the inventory has room.
			if (_corpsBattleInfo.mStatus == 1 || _corpsBattleInfo.mStatus == 3)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.CorpsBattleStart, _corpsBattleInfo);
			}
			else if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.CorpsBattleReward, _corpsBattleInfo.mCorpBattleID, _corpsBattleInfo.mCorpBattleIdx);
			}
		}
	}

	public void OnClick_CostClear()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.CorpsBattleStart, _corpsBattleInfo);
	}
}
internal class CorpBattleUserInfo_Client
{
	public masquerade_netmodule.CorpBattleUser User;

	public int Number = 1;
}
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

	private DayType _today;

	private DayType _selectedWeekType;

	private bool _isOnClick_Start;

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
			// A nonzero index preselects that dungeon's level; zero restores the level saved for
			// the day.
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
			// Every tab is cleared first so only today's tab ends up checked.
			for (int i = 0; i < _weekToggles.Length; i++)
			{
				_weekToggles[i].Set(state: false);
			}
			// The server sends days numbered 1 to 7 starting at Sunday; unknown values fall back
			// to Sunday.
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
			// Indexing toggles by DayType assumes the toggle array follows the enum's order and
			// has an entry for every day.
			_weekToggles[(int)_selectedWeekType].Set(state: true);
			// The server's ticket count is stored before the label refresh, which reads it back.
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
		// Reset first so a missing dungeon entry falls back to level 1.
		_selectedLevel = 1;
		if (selectedDungeonIndex == 0)
		{
			// Saved level is per day, stored in PlayerPrefs under a key made from the day name.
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
		for (int i = 0; i < _dailyDungeons.Length; i++)
		{
			// Slot i shows level i + 1, so levels are 1-based and bounded by the slot count.
			_dailyDungeons[i].Init(type, i + 1, delegate_SelectLevel);
		}
		delegate_SelectLevel(_selectedLevel);
	}

	private void delegate_SelectLevel(int level)
	{
		// Saving on every selection means the chosen level is restored the next time that day tab
		// opens.
		PlayerPrefs.SetInt(Text.Str("SelectedDailyDungeonLevel_", _selectedWeekType), level);
		_selectedLevel = level;
		// A level outside 1 to the slot count throws here, for example a stale saved value.
		_dailyDungeons[_selectedLevel - 1].SelectForced();
		DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(_selectedWeekType, _selectedLevel);
		// Label picks one of three messages by comparing the preset's power against the dungeon's
		// recommended minimum and maximum, both ends inclusive for the middle case.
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
		// Only the current server day can be started; other tabs are preview only.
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
		// The flag blocks a second start while a request is in flight; it is cleared right after
		// the call returns, whatever the result.
		if (dungeonData != null && !_isOnClick_Start)
		{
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
				// The preset is applied and session data stored only after the server accepts the
				// start, so a failed request leaves game state unchanged.
				_skillPreset.ApplyPreset();
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = res_WeekDungeon_StartStage.mPlaySessionKey;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby = res_WeekDungeon_StartStage.mNextContinueNeedRuby;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageRevivalCount = res_WeekDungeon_StartStage.mRemainContinueCount;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.DailyDungeon;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.DailyDungeonGameStartLevel = _selectedLevel;
				// Drops from an earlier stage are cleared before loading so the new run starts
				// with an empty drop list.
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().DropItemList.Clear();
				ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(dungeonData.BackGroundScene_Name, dungeonData.Prefap_Name);
			}
		}
	}

	private void onRefreshTicketCount()
	{
		int value = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Dungeon_Daily_Limit);
		// A zero count uses a separate string so the empty state can be shown differently; both
		// show the count against the daily limit.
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
