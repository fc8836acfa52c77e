/*
 * Shows daily, weekly and monthly mission lists behind three tabs, with an optional master mission
 * panel, a once-per-second reset countdown and reward claiming. Init requests the mission list,
 * refreshes the tab badges, reads the reset schedule from formula data, forces the current tab to
 * rebuild, and starts a repeating timer that OnDisable cancels. Each tab fills one of two recycle
 * panels, chosen by whether that tab has a master mission; both panels draw rows through
 * delegate_MissionItem, which reads _curTabType. A claim from a row or from the master button goes
 * through OnClickTakeReward, which calls the server, copies the returned totals into user info,
 * sets the claimed missions' mReward to 2, refreshes the list and badges, then runs a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPopupMission : BasePopup
{
	[SerializeField] UIDraggableRecyclePanel _dragPnl_MissionList = null;
	[SerializeField] UIDraggableRecyclePanel _dragPnl_MissionListWithMaster = null;
	[SerializeField] NSUIBadgeButton _btnTabDaily = null;
	[SerializeField] NSUIBadgeButton _btnTabWeekly = null;
	[SerializeField] NSUIBadgeButton _btnTabMonthly = null;
    [SerializeField] GameObject _goListMission = null;
    [SerializeField] GameObject _goListMissionWithMaster = null;

    [SerializeField] UILabel _lblRemainTime = null;

    /// <summary>
    /// The tab on screen, read by delegate_MissionItem and invokeTimeCountDown on every call. Init
    /// briefly sets it to MissionType.Max so the same tab can be rebuilt.
    /// </summary>
    private MissionType _curTabType;
	/// <summary>
	/// Reset schedule filled by checkRemainTimeByFumula and read by the getRemainTimeBy helpers.
	/// The initializers (day 1, hour 5, Monday) apply only until that method runs.
	/// </summary>
	private int _targetMinuteOfDay;
	private int _targetDayOfMonthly = 1;
	private int _targetHourOfDay = 5;
	private DayOfWeek _targetWeekly = DayOfWeek.Monday;
	/// <summary>
	/// Seconds until the next reset, as computed by the last getRemainTimeBy call.
	/// </summary>
	private float _remainTime;

	[SerializeField] UILabel _lblMasterTitle = null;
	[SerializeField] UISlider _sliderMasterReteGoal = null;
	[SerializeField] UILabel _lblMasterReteGoal = null;
	/// <summary>
	/// Not serialized. It is created under _goMasterParentRewardItem the first time a master
	/// mission is shown, then reused.
	/// </summary>
	UIGameItemSimpleIconInfo _itemIconMasterReward = null;
	[SerializeField] GameObject _goMasterParentRewardItem = null;
	[SerializeField] UILabel _lblMasterRewardName = null;
	[SerializeField] UIButton _btnRewardBtnPossible = null;
	[SerializeField] UILabel _lblRewardBtnPossible = null;
	[SerializeField] UISprite _sprRewardBtnPossibleBG = null;
	[SerializeField] UISprite _sprTakeCheck_Block = null;
	[SerializeField] NSUIEffect _effMasterTakeReward = null;

	/// <summary>
	/// Blocks a second claim while one is in progress. Every exit path after it is set clears it
	/// again.
	/// </summary>
	bool _onClick_TakeReward = false;
	/// <summary>
	/// True when the last claim handed gacha results to the gacha popup instead of adding the items
	/// here.
	/// </summary>
	bool _isTakeGacha = false;

	public override bool Init( params object[] paramList )	
	{	
		base.Init( paramList );

		try
		{
			// Requested first because the badge check and the tab build both read
			// GetListMissionDetail.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestMissionList();
			checkBadge();
			checkRemainTimeByFumula();

			// onClick_TabOnPanel returns early when asked for the tab already shown. The tab is
			// saved, replaced with the Max sentinel, and passed back in, which forces a full
			// rebuild even when the tab is unchanged.
			var curType = _curTabType;
			_curTabType = MissionType.Max;
			onClick_TabOnPanel(curType);

			if (_effMasterTakeReward != null)
			{
				_effMasterTakeReward.Stop();
			}

			// Cancelling before InvokeRepeating stops a second Init from running two timers at
			// once. The 0-second delay fills the label at once.
			if (IsInvoking("invokeTimeCountDown"))
			{
				CancelInvoke("invokeTimeCountDown");
			}
			InvokeRepeating("invokeTimeCountDown", 0f, 1f);
			return true;
		}
		catch( Exception e )
		{
			// The error is logged and false is returned, so the popup reports that Init failed.
			CrashReportToolWrapper.LogHandledException( e );
			return false;
		}
	}

	private void OnDisable()
	{
		// Stops the countdown while the popup is hidden; Init starts it again.
		if (IsInvoking("invokeTimeCountDown"))
		{
			CancelInvoke("invokeTimeCountDown");
		}
	}

	public override void OnClosePopup()
	{
		base.OnClosePopup();
		// After claims, the gold, ruby and other totals and the mission reward count may differ,
		// so the city pages are told to redraw.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onRefreshUI", null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onRefreshUI", null);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
	}

	void onClick_TabOnPanel(MissionType tabType)
	{
		if (_curTabType == tabType)
		{
			return;
		}

		_curTabType = tabType;
        // Exactly one of the two list containers is active, chosen by whether this tab has a
        // master mission.
        _goListMission.SetActive(!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsExistMasterMission(tabType));
        _goListMissionWithMaster.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsExistMasterMission(tabType));
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsExistMasterMission(tabType))
        {
            // The panel gets the row count and delegate_MissionItem, which draws each row on
            // demand.
            _dragPnl_MissionListWithMaster.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(tabType).Count, delegate_MissionItem, null);
            showMasterMission();
        }
        else
        {
            _dragPnl_MissionList.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(tabType).Count, delegate_MissionItem, null);
        }
		// Cleared so the old tab's time doesn't linger; the next timer tick writes the new tab's
		// time.
		_lblRemainTime.text = string.Empty;
	}

	private void delegate_MissionItem(UIListItem item, int index)
	{
		// Rows whose index is past the current tab's mission count are hidden instead of drawn.
		if (index >= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType).Count)
		{
			item.Target.gameObject.SetActive(false);
			return;
		}
		UIScrollMissionContent cs = item.Target.GetComponent<UIScrollMissionContent>();
		if(cs==null)return;
				
		cs.gameObject.SetActive(true);
		// The list is fetched again on each call, so rows always match the tab set at draw time.
		cs.Init(this, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(_curTabType)[index], false);
	}

	void showMasterMission()
	{
		MissionInfo_Client masterMission = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetMasterMission(_curTabType);
		// With no master mission, the title, slider and texts are blanked, the reward icon is
		// hidden, and the button state is left as it was.
		if (masterMission == null)
		{
			if (_lblMasterTitle != null)
			{
				_lblMasterTitle.text = string.Empty;
			}
			_sliderMasterReteGoal.value = 0f;
			_lblMasterReteGoal.text = string.Empty;
			_lblMasterRewardName.text = string.Empty;
			if (_itemIconMasterReward != null)
			{
				_itemIconMasterReward.gameObject.SetActive( false );
			}
			return;
		}

		if (_lblMasterTitle != null)
        {
			_lblMasterTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(masterMission.Data.Index);
		}

        // Progress is capped at the goal. For example, mPoint 12 with GoalCount 10 gives 10, a
        // full slider and the label "10/10". The "#,0" format adds group separators, so 1500 shows
        // as "1,500".
        int missionedCount = Mathf.Min(masterMission.Info.mPoint, masterMission.Data.GoalCount);
		_sliderMasterReteGoal.value = ((float)missionedCount / (float)masterMission.Data.GoalCount);
        _lblMasterReteGoal.text = Text.Str(missionedCount.ToString("#,0"), "/", masterMission.Data.GoalCount.ToString("#,0"));
		MissionData.REWARDGROUP reward = masterMission.Data.StructREWARDGROUP;
		
		// 보상 만들기
		if (_itemIconMasterReward == null)
		{
			// Loaded only once. Later calls reinitialize the same icon with the new reward.
			_itemIconMasterReward = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(_goMasterParentRewardItem.transform);
		}
		_itemIconMasterReward.InitByRewardType( reward.Reward_Type, 1, 0, reward.Reward_Index, false, true, true );

		// Currency-like rewards show the amount, such as "x 1,500". ITEM and GACHA show the icon's
		// item name. Any other type leaves the name label unchanged.
		switch (reward.Reward_Type)
		{
			case REWARDTYPE.GOLD:
			case REWARDTYPE.RUBY:
			case REWARDTYPE.TOPAZ:
			case REWARDTYPE.ACTIONPOINT:
			case REWARDTYPE.FRIENDSHIPPOINT:
			case REWARDTYPE.VIPEXP:
                {
                    if (_lblMasterRewardName != null)
                    {
                        _lblMasterRewardName.text = Text.Str("x ", reward.Reward_Amount.ToString("#,0"));
                    }
                    break;
                }
			case REWARDTYPE.ITEM:
			case REWARDTYPE.GACHA:
                {
                    if (_lblMasterRewardName != null)
                    {
                        _lblMasterRewardName.text = _itemIconMasterReward.GetItemName();
                    }
                    break;
                }
		}

		// mReward 2 means the reward is already taken: the button is disabled, the background
		// becomes "bg_list", text 102031 is shown and the check sprite is turned on.
		if (masterMission.Info.mReward == 2)
		{
			if (_btnRewardBtnPossible != null)
			{
				_btnRewardBtnPossible.enabled = false;
			}
			
			if (_sprRewardBtnPossibleBG != null)
			{
				_sprRewardBtnPossibleBG.spriteName = "bg_list";
			}
			
			if (_lblRewardBtnPossible != null)
			{
				_lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102031);
			}

			if( _lblRewardBtnPossible != null )
			{
				_lblRewardBtnPossible.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOn();
			}

			if (_sprTakeCheck_Block != null)
			{
				_sprTakeCheck_Block.enabled = true;
			}
		}
		else if (masterMission.Info.mReward == 1)
		{
			// mReward 1 is the claimable state: the button is enabled with the "btn_y" background
			// and the "on" text color. checkBadge counts this same value.
			if (_btnRewardBtnPossible != null)
			{
				_btnRewardBtnPossible.enabled = true;
			}

			if (_sprRewardBtnPossibleBG != null)
			{
				_sprRewardBtnPossibleBG.spriteName = "btn_y";
			}

			if (_lblRewardBtnPossible != null)
			{
				_lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102030);
			}

			if (_lblRewardBtnPossible != null)
			{
				_lblRewardBtnPossible.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOn();
			}

			if (_sprTakeCheck_Block != null)
			{
				_sprTakeCheck_Block.enabled = false;
			}
		}
		else
		{
			// Any other mReward value shows a disabled "btn_b" button with the "off" text color.
			if (_btnRewardBtnPossible != null)
			{
				_btnRewardBtnPossible.enabled = false;
			}
			
			if (_sprRewardBtnPossibleBG != null)
			{
				_sprRewardBtnPossibleBG.spriteName = "btn_b";
			}
			
			if (_lblRewardBtnPossible != null)
			{
				_lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102030);
			}
			
			if (_lblRewardBtnPossible != null)
			{
				_lblRewardBtnPossible.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
			}

			if (_sprTakeCheck_Block != null)
			{
				_sprTakeCheck_Block.enabled = false;
			}
		}
	}

	void invokeTimeCountDown()
	{
		// Each tick shows the reset counter kept in user info for the current tab. A value of zero
		// or less blanks the label.
		switch (_curTabType)
        {
			case MissionType.Daily:
                {
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainDailyReset > 0f)
                    {
                        _lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainDailyReset);
                    }
                    else
                    {
                        _lblRemainTime.text = string.Empty;
                    }
                    break;
                }
			case MissionType.Weekly:
                {
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainWeeklyReset > 0f)
                    {
                        _lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainWeeklyReset);
                    }
                    else
                    {
                        _lblRemainTime.text = string.Empty;
                    }
                    break;
                }
			case MissionType.Monthly:
                {
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainMonthlyReset > 0f)
                    {
                        _lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainMonthlyReset);
                    }
                    else
                    {
                        _lblRemainTime.text = string.Empty;
                    }
                    break;
                }
		}
	}

	private void checkRemainTimeByFumula()
	{
		// Formula values are cast to int, so any fraction is truncated.
		_targetDayOfMonthly = (int)Singleton<DataMgr>.Inst.GetFormulaValue( FORMULA.MONTHLYRESETTIME_DAY );
		_targetHourOfDay = (int)Singleton<DataMgr>.Inst.GetFormulaValue( FORMULA.DAILYRESETTIME_HOUR );
		_targetMinuteOfDay = (int)Singleton<DataMgr>.Inst.GetFormulaValue( FORMULA.DAILYRESETTIME_MINUTE );
		int dow = (int)Singleton<DataMgr>.Inst.GetFormulaValue( FORMULA.WEEKLYRESETTIME_DOW );
		// The formula weekday is one higher than DayOfWeek, where Sunday is 0. For example, a
		// formula value of 2 becomes Monday.
		_targetWeekly = (DayOfWeek)(dow-1);
	}

	void getRemainTime()
	{	
		// Sends the call to the helper for the current tab; any other tab leaves _remainTime
		// unchanged.
		if (_curTabType == MissionType.Daily)
		{
			getRemainTimeByDaily();
		}
		else if (_curTabType == MissionType.Monthly)
		{
			getRemainTimeByMonthly();
		}
		else if (_curTabType == MissionType.Weekly)
		{
			getRemainTimeByWeekly();
		}
	}

	private void getRemainTimeByDaily()
	{
		DateTime serverDateTime = DateTime.Now;
		// Targets today at the reset hour and minute. For example, at 06:00 with a 05:00 reset the
		// distance is -3600 s, so tomorrow's 05:00 is used instead, giving 82800 s.
		DateTime target = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
		TimeSpan timeSpanDistance = target.Subtract(serverDateTime);
		_remainTime = (float)timeSpanDistance.TotalSeconds;
		if (_remainTime < 0f)
		{ 
			DateTime nextDay = DateTime.Now.AddDays(1);
			target = new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
			timeSpanDistance = target.Subtract(serverDateTime);
			_remainTime = (float)timeSpanDistance.TotalSeconds;
		}
	}

	private void getRemainTimeByMonthly()
	{
		DateTime serverDateTime = DateTime.Now;
		// Targets the reset day in the current month. If that moment has passed, the same day and
		// time in the next month is used.
		DateTime target = new DateTime(DateTime.Now.Year, DateTime.Now.Month, _targetDayOfMonthly, _targetHourOfDay, _targetMinuteOfDay, 0);
		TimeSpan timeSpanDistance = target.Subtract(serverDateTime);
		_remainTime = (float)timeSpanDistance.TotalSeconds;
		if (_remainTime < 0f)
		{
			DateTime nextMonth = DateTime.Now.AddMonths(1);
			target = new DateTime(nextMonth.Year, nextMonth.Month, _targetDayOfMonthly, _targetHourOfDay, _targetMinuteOfDay, 0);
			timeSpanDistance = target.Subtract(serverDateTime);
			_remainTime = (float)timeSpanDistance.TotalSeconds;
		}
	}

	private void getRemainTimeByWeekly()
	{
		DateTime target = DateTime.Now;
		TimeSpan timeSpanDistance = TimeSpan.Zero;

		// Counts days from today to the target weekday, using DayOfWeek numbering (Sunday is 0).
		int diff = Convert.ToInt32(_targetWeekly) - Convert.ToInt32(DateTime.Now.DayOfWeek);
		// The target weekday is later this week. For example, Thursday (4) to Saturday (6) gives
		// diff 2.
		if (diff > 0)
		{
			DateTime temp = DateTime.Now.AddDays(diff);
			target = new DateTime(temp.Year, temp.Month, temp.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
			timeSpanDistance = target.Subtract(DateTime.Now);
		}
		else if (diff == 0)
		{
			// Today is the reset weekday. If the reset time has already passed, the same time one
			// week ahead is used.
			target = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
			timeSpanDistance = target.Subtract(DateTime.Now);

			if ((float)timeSpanDistance.TotalSeconds < 0f)
			{
				DateTime temp = DateTime.Now.AddDays(7);
				target = new DateTime(temp.Year, temp.Month, temp.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
			}
		}
		else if (diff < 0)
		{
			// The target weekday has already passed this week. For example, Thursday (4) to Monday
			// (1) gives diff -3, so the target is 4 days ahead.
			DateTime temp = DateTime.Now.AddDays(diff + 7);
			target = new DateTime(temp.Year, temp.Month, temp.Day, _targetHourOfDay, _targetMinuteOfDay, 0);
		}

		// Recomputed after the branches because only the final target matters.
		timeSpanDistance = target.Subtract(DateTime.Now);
		_remainTime = (float)timeSpanDistance.TotalSeconds;
	}

	#region ON_CLICK_EVENT
	public void OnClick_TabDaily()
    {
		onClick_TabOnPanel(MissionType.Daily);
    }

	public void OnClick_TabWeekly()
	{
		onClick_TabOnPanel(MissionType.Weekly);
	}

	public void OnClick_TabMonthly()
	{
		onClick_TabOnPanel(MissionType.Monthly);
	}

	public void OnClick_TakeMasterReward()
	{
		// Passing true makes OnClickTakeReward look up the claimed IDs in the list mapped by
		// GetTypeMasterMission. deleMasterReward redraws the panel afterwards.
		OnClickTakeReward(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetMasterMission(_curTabType), deleMasterReward, true);
	}

	void deleMasterReward()
	{
		// Redraws the master panel so the new mReward state shows, then plays the claim effect.
		showMasterMission();
		if (_effMasterTakeReward != null)
		{
			_effMasterTakeReward.Play(null);
		}
	}
    #endregion

    #region ON_CLICK_EVENT_METHOD
    public void OnClickTakeReward(MissionInfo_Client missionInfo, DefaultDelegate dele, bool isMasterMission = false)
	{
        // A mission with no data can't be claimed; the call returns with no message.
        if (missionInfo == null || missionInfo.Data == null)
        {
            return;
        }
        int addItemCount = 0;
        // An item or gacha reward needs one free inventory slot. Other reward types are checked
        // against their cap for the reward amount, and a full cap stops the claim here.
        if (missionInfo.Data.StructREWARDGROUP.Reward_Type == REWARDTYPE.ITEM ||
            missionInfo.Data.StructREWARDGROUP.Reward_Type == REWARDTYPE.GACHA)
        {
            addItemCount += 1;
        }
        else
        {
            if (GlobalFunction.CheckFullGoodsByTakeReward(missionInfo.Data.StructREWARDGROUP.Reward_Type, missionInfo.Data.StructREWARDGROUP.Reward_Amount) == true)
                return;
        }
        if (addItemCount > 0 &&
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFullByAddCount(addItemCount) == true)
        {
            return;
        }

        // Checked after the capacity checks, so a rejected claim never sets the guard.
        if (_onClick_TakeReward)
        {
            return;
        }
        _onClick_TakeReward = true;

		// The server response is used at once. A null response is treated as a lost connection,
		// and a nonzero mResult is shown as a server error. Both clear the guard.
		masquerade_netmodule.Res_Mission_Reward ret = NetModule.GetMission_Reward(missionInfo.Data.Index);
		if (ret == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			_onClick_TakeReward = false;
			return;
		}
		
		if (ret.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult);
			_onClick_TakeReward = false;
			return;
		}

		// The server's totals replace the local values instead of adding the reward to them.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = ret.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = ret.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz = ret.mRemainTopaz;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = ret.mRemainStamina;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPExp = ret.mChangeVIPExp;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney = ret.mRemainEventMoney;
		// The level-up popup is opened before VIPLevel is overwritten, so it receives the old and
		// new levels. It opens only in the lobby and only when the level rises.
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel < ret.mVIPLevel && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby())
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupVIPLevelUp", new object[]{ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel, (int)ret.mVIPLevel});
		}
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel = ret.mVIPLevel;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ApplyVIPRewardByVIPLevel();

		_isTakeGacha = false;
		// With gacha results, the response is kept in _ret_GachaItem and copied into a shop gacha
		// result for the gacha open popup. Items are then added by onResultBuyGachaItem instead of
		// AddListItem below.
		if (ret.mListGacha_Result != null && ret.mListGacha_Result.Count > 0)
		{
			_ret_GachaItem = ret;
			masquerade_netmodule.Res_Shop_BuyGachaItem resultItem = new masquerade_netmodule.Res_Shop_BuyGachaItem();
			resultItem.mRemainRuby = ret.mRemainRuby;
			resultItem.mRemainGold = ret.mRemainGold;
			resultItem.mRemainTopaz = ret.mRemainTopaz;
			resultItem.mRemainStamina = ret.mRemainStamina;
			resultItem.mItemVersion = ret.mItemVersion;
			resultItem.mListAddItem = ret.mListAddItem;
            resultItem.mListAddItem_Jewel = ret.mListAddItem_Jewel;
			resultItem.mListAddItem_Equip = ret.mListAddItem_Equip;
			resultItem.mListGacha_Result = ret.mListGacha_Result;
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopGachaItemOpen", gameObject, true, null, 0, resultItem, true, true, false);
			_isTakeGacha = true;
        }
		else
		{
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(ret.mItemVersion, ret.mListAddItem_Equip, ret.mListAddItem, ret.mNewMask);
        }
        
		// Lowers the city's count of unclaimed mission rewards by one for each claim.
		LobbyInfo.General_CityInfo.mMissionRewardCount -= 1;
		MissionType targetType = _curTabType;
		if (isMasterMission)
		{
			targetType = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetTypeMasterMission(targetType);
		}

		// Each mission ID returned by the server is set to mReward 2 in the target list. IDs not
		// found in that list are skipped.
		for (int i = 0; i < ret.mListMissionID.Count; ++i)
		{
			var targetMission = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(targetType).Find( (MissionInfo_Client data) => { return (data.Data.Index == ret.mListMissionID[i]); } );
			if (targetMission == null)
			{
				continue;
			}
			targetMission.Info.mReward = 2;
			
		}

		// Refreshes whichever of the two panels this tab uses, so the rows redraw with the new
		// mReward values.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsExistMasterMission(_curTabType))
        {
            _dragPnl_MissionListWithMaster.Refresh();
        }
        else
        {
            _dragPnl_MissionList.Refresh();
        }
		checkBadge();
		// The guard is cleared before the callback runs, so the callback can start another claim.
		_onClick_TakeReward = false;

		if (dele != null)
		{
			dele.Invoke();
		}
	}

	void onClickTakeRewardFinishEffect()
	{
		// Without a gacha claim, system message 102329 is shown. The guard is cleared either way.
		if (_isTakeGacha == false)
		{
			_isTakeGacha = false;
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(102329));
		}
		_onClick_TakeReward = false;
	}

	masquerade_netmodule.Res_Mission_Reward _ret_GachaItem = null;
	void onResultBuyGachaItem()
	{
		// Does nothing until a gacha claim has stored its response. It then adds that response's
		// items, which the gacha branch left out.
		if (_ret_GachaItem == null)
		{
			return;
		}
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(_ret_GachaItem.mItemVersion, _ret_GachaItem.mListAddItem_Equip, _ret_GachaItem.mListAddItem, _ret_GachaItem.mNewMask);
	}

	private void netModuleCheckMissionComplete()
	{
		// Null and error responses are handled the same way as in OnClickTakeReward.
		masquerade_netmodule.Res_Mission_CheckComplete ret = NetModule.GetMission_CheckComplete();
		if (ret == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		
		if (ret.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult);
			return;
		}
		
		for (int i = 0; i < ret.mCompleteMissionList.Count; ++i)
		{
			int missionID = ret.mCompleteMissionList[i];
		}
	}

	private void checkBadge()
	{
		List<MissionInfo_Client> target = null;
		target = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(MissionType.Daily);
		// A tab's badge shows when any mission in it has mReward 1, the same state that enables
		// the master claim button.
		target = target.FindAll( (MissionInfo_Client data) => { return (data.Info.mReward == 1); } );
		_btnTabDaily.ShowBadegeNew( target != null && target.Count > 0 );

		target = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(MissionType.Weekly);
		target = target.FindAll( (MissionInfo_Client data) => { return (data.Info.mReward == 1); } );
		_btnTabWeekly.ShowBadegeNew( target != null && target.Count > 0 );

		target = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListMissionDetail(MissionType.Monthly);
		target = target.FindAll( (MissionInfo_Client data) => { return (data.Info.mReward == 1); } );
		_btnTabMonthly.ShowBadegeNew( target != null && target.Count > 0 );
	}
    #endregion

    void OnDestroy()
    {
        // Clears the list panel and the tab button references when the popup is destroyed.
        _dragPnl_MissionList = null;
        _btnTabDaily = null;
        _btnTabWeekly = null;
        _btnTabMonthly = null;
    }
}
