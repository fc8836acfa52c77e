/*
 * Drives the city lobby menu page: on scene entry it shows the city name, refreshes badges and
 * highlight effects on the character, adventure, challenge and side-menu buttons, and shows or
 * hides a free-gacha label using a server query. Most click handlers first close the open spread
 * trigger and the side menu, then open a popup through LobbyMgr. Side-menu visibility is kept in
 * _isShowSideMenu and played by a position tween, and the arrow tween follows once that animation
 * ends. The friend badge compares the server's friend version with a copy cached in PlayerPrefs
 * under a key built from the user's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICityMenu : BasePage
{
	#region UIObject
	[SerializeField] private UILabel _cityName; // 지역

	[SerializeField] private UITweener _tweenPosForSideMenu; // 사이드 메뉴 모션
	[SerializeField] private UITweener _tweenForArrow; // Arrow 모션

	[SerializeField] private NSUIBadgeButton _btnMenu; // 메뉴 버튼
	[SerializeField] private NSUIBadgeButton _btnAchive; // 업적 버튼
	[SerializeField] private NSUIBadgeButton _btnAlbum; // 도감 버튼
	[SerializeField] private NSUIBadgeButton _btnQuest; // 퀘스트 버튼
	[SerializeField] private NSUIBadgeButton _btnMission; // 미션 버튼
	[SerializeField] private NSUIBadgeButton _btnGuild; // 길드 버튼
	[SerializeField] private NSUIBadgeButton _btnFriends; // 친구 버튼

	[SerializeField] private NSUISpreadTrigger _triggerCharacter; // 하단 메뉴 ( 캐릭터 )
	[SerializeField] private NSUIBadgeButton _btnMainCharacter; // 캐릭터 버튼
	[SerializeField] private NSUIBadgeButton _btnSubInven; // 인벤토리 버튼
	[SerializeField] private NSUIBadgeButton _btnSubSkill; // 스킬 버튼
	[SerializeField] private NSUIBadgeButton _btnSubMask; // 가면 버튼
    [SerializeField] private NSUIBadgeButton _btnChallenge;
    [SerializeField] private GameObject _goLightEfectChallenge;
    [SerializeField] private NSUIBadgeButton _btnAdventure;
    [SerializeField] private GameObject _goLightEfectAdventure;

    [SerializeField] private NSUISpreadTrigger _triggerGPGS; // 하단 메뉴 ( 외부 연동 )
	[SerializeField] private UIButton _btnGameCenter; // 게임센터 버튼

	[SerializeField] private UIChatNotice _uiChatNotice; // 채팅 공지

	[SerializeField] private NSLabel _lbFreeGacha;
	[SerializeField] private GameObject _goLightEfectShop;
    #endregion

	/// <summary>
	/// The spread trigger that is currently open, so offSpreadTrigger can close it; only
	/// OnClick_Character assigns it.
	/// </summary>
	private NSUISpreadTrigger _curActivatedTrigger;
	/// <summary>
	/// Direction the side-menu tween last played; showSideMenu compares against it to skip repeated
	/// requests, and OnFinishedAniSideMenu reads it to choose the arrow direction.
	/// </summary>
	private bool _isShowSideMenu;
	[SerializeField] private NSUIBadgeButton _btnFieldMap;

    //뽑기 무료 상태
    private bool StateFreeGacha()
    {
        // Makes a network request on every call; no response gives a disconnect alert, a nonzero
        // mResult gives a server error box, and both return false.
        masquerade_netmodule.Res_Shop_GetGachaItemInfo res_gachaitem = NetModule.Shop_GetGachaItemInfo();
        if (res_gachaitem == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        }

        if (res_gachaitem.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_gachaitem.mResult);
            return false;
        }

        masquerade_netmodule.GachaItemInfo property = res_gachaitem.mGachaList.Find(delegate(masquerade_netmodule.GachaItemInfo gachaitem)
        {
            if (gachaitem.mGachaItemID == 30000002)//한번뽑기
                return true;
            return false;
        });

        // True only when the item exists and its mRemainFreeTime is zero or less: 0 gives true,
        // 12.5 gives false, and a missing item gives false.
        if (property != null)
        {
            if(property.mRemainFreeTime > 0.0f)
                return false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// -1 means the cached version has not been read from PlayerPrefs yet; checkFriendsBadge loads
    /// it lazily on first use.
    /// </summary>
    private long _friendVersion = -1;

	private void OnDestroy()
	{
	}

	protected override void OnEnterScene()
	{
		// Any exception is logged and swallowed, so steps after the failing one, including the
		// LobbyMgr notification, do not run.
		try
		{
			_triggerGPGS.gameObject.SetActive(true);
			_btnGameCenter.gameObject.SetActive(false);
			
			_cityName.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetThemeName(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity);

			onRefreshUI();
			_uiChatNotice.Init();

            RefreshFreeGacha();

			// Runs last so LobbyMgr is told only after this page has finished its own setup.
			MonoBehaviourSingleton<LobbyMgr>.Inst.OnFinishedInitScenes();
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

    private void onField_HighLightEffect()
    {
        // Turns the adventure glow on unconditionally; unlike RefreshFreeGacha this skips the
        // tutorial check and never hides the label.
        _goLightEfectAdventure.SetActive(true);

        if (StateFreeGacha())
        {
            if(_goLightEfectShop != null)
                _goLightEfectShop.SetActive(true);
            _lbFreeGacha.transform.parent.gameObject.SetActive(true);
            _lbFreeGacha.text = Singleton<DataMgr>.Inst.GetStringNameData(105062);
        }
    }

    // 새로운 컨텐츠 오픈 체크
    private void checkOpenContent()
    {
        // Adventure glows when either search or dungeon is newly opened; challenge glows only for
        // arena.
        if (Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_SEARCH) || 
            Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_DUNGEON))
            _goLightEfectAdventure.SetActive(true);
        else
            _goLightEfectAdventure.SetActive(false);
        if (Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_ARENA))
            _goLightEfectChallenge.SetActive(true);
        else
            _goLightEfectChallenge.SetActive(false);
    }

    private void onRefreshUI()
	{
        checkOpenContent();
		onRefreshCharacter();
		onRefreshChallenge();
		onRefreshAdventure();
		checkSideMenuBadge();
	}

	private void onRefreshAdventure()
	{
        // Locked search content clears the adventure badge whatever the other badge sources say.
        if (GlobalFunction.IsLockContent(FORMULA.OPEN_SEARCH))
        {
            _btnAdventure.ShowBadegeNew(false);
            return;
        }
        
		_btnAdventure.ShowBadegeNew(
			checkBadgeSearch() ||
			MonoBehaviourSingleton<LobbyMgr>.Inst.IsBadgeSearch_Mine() ||
			MonoBehaviourSingleton<LobbyMgr>.Inst.IsBadgeChestbox()
			);
	}

    private void onRefreshChallenge()
    {
        _btnChallenge.ShowBadegeNew(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsNewWorldBossForLobby(false) || Singleton<UIBadgeMgr>.Inst.CheckCorpsBattle(MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle));
    }

	private void onRefreshCharacter()
	{
		int invenCount = Singleton<UIBadgeMgr>.Inst.GetNewItemCount();
		_btnSubInven.SetBadgeCount(invenCount);
		int skillCount = Singleton<UIBadgeMgr>.Inst.GetNewSkilllCount();
		_btnSubSkill.SetBadgeCount(skillCount);
		int maskCount = Singleton<UIBadgeMgr>.Inst.GetNewMaskCount();
		_btnSubMask.SetBadgeCount(maskCount);
		// The parent button shows the sum of its three sub-buttons, e.g. 2 items, 1 skill and 0
		// masks give 3.
		_btnMainCharacter.SetBadgeCount(invenCount + skillCount + maskCount);
	}

	//탐색지역 탐색 무료 있을 때
	private bool checkBadgeSearch()
	{
		// Status 1 and 2 both mean a free search is available; any other value, including 0, gives
		// no badge.
		if (LobbyInfo.General_CityInfo.mSearchMapStatus == 1)
		{
			return true;
		}
		else if (LobbyInfo.General_CityInfo.mSearchMapStatus == 2)
		{
			return true;
		}
		return false;
	}
	#region Common UI
	public void RefreshFreeGacha()
	{
        // The label stays hidden during a tutorial even when a free draw exists; its parent object
        // is toggled, not the label alone.
        if (StateFreeGacha() && !ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing())
        {
            _lbFreeGacha.transform.parent.gameObject.SetActive(true);
            _lbFreeGacha.text = Singleton<DataMgr>.Inst.GetStringNameData(105062);
        }
        else
            _lbFreeGacha.transform.parent.gameObject.SetActive(false);
	}
	public void OnClick_SideMenu()
	{
		offSpreadTrigger();
		showSideMenu(!_isShowSideMenu);
	}
	private void showSideMenu(bool show)
	{
		// Repeating the current direction does nothing; with no tween the flag also stays
		// unchanged, so _isShowSideMenu changes only when a tween plays.
		if (show == _isShowSideMenu)
		{
			return;
		}

		if (null == _tweenPosForSideMenu)
		{
			return;
		}

		_tweenPosForSideMenu.enabled = true;
		if (show)
		{
			_tweenPosForSideMenu.PlayForward();
		}
		else
		{
			_tweenPosForSideMenu.PlayReverse();
		}
		_isShowSideMenu = show;
	}
	public void OnFinishedAniSideMenu()
	{
		// The arrow follows the flag that showSideMenu set before the menu tween started, so it
		// ends in the direction just requested.
		_tweenForArrow.enabled = true;
		if (_isShowSideMenu)
		{
			_tweenForArrow.PlayForward();
		}
		else
		{
			_tweenForArrow.PlayReverse();
		}
	}
	#endregion


	#region Side Menu
	public void OnClick_Menu_Achievement()
	{
		offSpreadTrigger();
		showSideMenu(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAchievement");
	}
	public void OnClick_Menu_Album()
	{
		offSpreadTrigger();
		showSideMenu(false);
		// The album popup is opened with a single argument, 0.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAlbum", new object[] { 0 });
	}
	public void OnClick_Menu_Quest()
	{
		offSpreadTrigger();
		showSideMenu(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupQuestList");
	}
	public void OnClick_Menu_Mission()
	{
		offSpreadTrigger();
		showSideMenu(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMission");
	}
	public void OnClick_Menu_Guild()
	{
		offSpreadTrigger();
		showSideMenu(false);
		// The guild entry shows an OK message box by string ID instead of opening a popup.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102019, MODAL_TYPE.OK, null, false);
	}
	public void OnClick_Menu_Friend()
	{
		offSpreadTrigger();
		showSideMenu(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupFriends");
	}
	public void OnClick_Sub_Attendance()
	{
		offSpreadTrigger();
		showSideMenu(false);
		// Forwards to the UICity page by method name with true as the argument.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICity", "onRefreshEventAttendanceInfo", true);
	}
	public void OnClick_Menu_Class()
	{
		offSpreadTrigger();
		showSideMenu(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.ShowSelectClass(false);
	}
	#endregion


	#region Chat Notice
	public void OnRefreshChatNotice(masquerade_netmodule.ChatInfo chatInfo)
	{
		_uiChatNotice.OnRefreshChatNotice(chatInfo);
	}
	#endregion


	#region Character
	private void offSpreadTrigger()
	{
		if (_curActivatedTrigger != null)
		{
			_curActivatedTrigger.Go(false);
			// Clearing the reference makes a second call do nothing.
			_curActivatedTrigger = null;
		}
	}

	public void OnClick_Background()
	{
		offSpreadTrigger();
		showSideMenu(false);
	}

	public void OnClick_Character()
	{
		if (null == _triggerCharacter)
		{
			return;
		}

		showSideMenu(false);

		// An already spread trigger is collapsed directly; otherwise any other open trigger is
		// closed first, this one spreads, and it is recorded as the active one.
		if (_triggerCharacter.IsSpread())
		{
			_triggerCharacter.Go(false);
		}
		else
		{
			offSpreadTrigger();
			_triggerCharacter.Go(true);
			_curActivatedTrigger = _triggerCharacter;
		}
	}

	public void OnClick_Sub_Inventory()
	{
		offSpreadTrigger();
		showSideMenu(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInventory");
	}

	public void OnClick_Sub_Skill()
	{
		offSpreadTrigger();
		showSideMenu(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSkill");
	}

	public void OnClick_Sub_Mask()
	{
		offSpreadTrigger();
		showSideMenu(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMask");
	}
	#endregion
    
	public void OnClickShop()
	{
		offSpreadTrigger();
		showSideMenu(false);
        // Opening the shop clears the shop glow and free-gacha label; they return only when
        // RefreshFreeGacha or onField_HighLightEffect runs again.
        if(_goLightEfectShop != null)
            _goLightEfectShop.SetActive(false);
        _lbFreeGacha.transform.parent.gameObject.SetActive(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop");
	}

	public void OnClickAdventure()
	{
		offSpreadTrigger();
		showSideMenu(false);
        // The adventure glow is cleared once the player opens the adventure popup.
        _goLightEfectAdventure.SetActive(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAdventure");
	}

	#region NewContent
    public void OnClickChallenge()
    {
        offSpreadTrigger();
        showSideMenu(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupChallenge");
    }
	#endregion

	#region GPGS
	public void OnClick_GPGS()
	{
		// Both this handler and OnClick_GPGS_Achievement open the achievement board.
		GooglePlayManager.getInstance().showGooglePlayServiceBoard(GooglePlayManager.BOARD_TYPE_ACHIEVEMENT, string.Empty);
	}

	public void OnClick_GPGS_Achievement()
	{
		GooglePlayManager.getInstance().showGooglePlayServiceBoard(GooglePlayManager.BOARD_TYPE_ACHIEVEMENT, string.Empty);
	}

	public void OnClick_GPGS_Record()
	{
		GooglePlayManager.getInstance().clickGooglePlayServiceVideoRecording();
	}

	#endregion

	#region GameCenter
	public void OnClick_GameCenter()
	{
		MonoBehaviourSingleton<GameCenterMgr>.Inst.Initialize();
	}
	#endregion

	public void OnClick_Sub_News()
	{
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_Show_Event(true);
	}

	public void ShowBadgeFieldMap()
	{
		List<QuestInfo_Client> listQI = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListAcceptWithIng();
		// Badge count equals the number of quests accepted or in progress.
		_btnFieldMap.SetBadgeCount(listQI.Count);
	}

	private void checkSideMenuBadge()
	{
		// The sub-checks run first so the menu button's badge reflects their fresh state.
		checkQuestBadge();
		checkMissionBadge();
		checkAchievementBadge();
		checkFriendsBadge();
		// The menu button shows its badge if any of the six side buttons shows one; album and
		// guild badges are not set here, so whatever state they already have still counts.
		if (_btnAchive.IsShowBadge() || _btnAlbum.IsShowBadge() || _btnQuest.IsShowBadge()
			|| _btnMission.IsShowBadge() || _btnGuild.IsShowBadge() || _btnFriends.IsShowBadge())
		{
			_btnMenu.ShowBadegeNew(true);
		}
		else
		{
			_btnMenu.ShowBadegeNew(false);
		}
	}

	private void checkQuestBadge()
	{
		List<QuestInfo_Client> qiList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListIng();
		// Badge shows when any in-progress quest has IsNew set.
		_btnQuest.ShowBadegeNew(null != qiList.Find(delegate (QuestInfo_Client item) { return item.IsNew; }));
	}

	private void checkMissionBadge()
	{
		_btnMission.SetBadgeCount(LobbyInfo.General_CityInfo.mMissionRewardCount);
	}

	private void checkAchievementBadge()
	{
		_btnAchive.SetBadgeCount(LobbyInfo.General_CityInfo.mAchievementRewardCount);
	}

	private string getKeyByFriendsBadge()
	{
		// An empty key makes callers skip all friend-badge work.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst == null ||
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null ||
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo == null)
		{
			return string.Empty;
		}

		// Keyed by user name so accounts sharing a device keep separate stored versions.
		return Text.Str("badge_mFriendVersion_", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
	}

	private void writeFriendVersion()
	{
		string key = getKeyByFriendsBadge();
		if (string.IsNullOrEmpty(key))
		{
			return;
		}

		// Only a newer server version is stored, so this method never lowers the saved value;
		// afterwards the comparison in checkFriendsBadge is false and the badge clears.
		if (LobbyInfo.General_CityInfo.mFriendVersion > _friendVersion)
		{
			_friendVersion = LobbyInfo.General_CityInfo.mFriendVersion;
			PlayerPrefs.SetString(key, LobbyInfo.General_CityInfo.mFriendVersion.ToString());
		}
	}

	private void resetFriendVersion()
	{
		// Sets 0 rather than -1, so the next check does not reload PlayerPrefs and any positive
		// server version shows the badge.
		_friendVersion = 0;
	}

	private void checkFriendsBadge()
	{
		try
		{
			string key = getKeyByFriendsBadge();
			if (string.IsNullOrEmpty(key))
			{
				return;
			}

			if (_friendVersion == -1)
			{
				string strVersion = PlayerPrefs.GetString(key);
				// A missing key or unparsable string leaves _friendVersion at 0 after TryParse.
				long.TryParse(strVersion, out _friendVersion);
			}

			// E.g. server version 5 against a cached 3 shows the badge; 5 against 5 hides it.
			_btnFriends.ShowBadegeNew(LobbyInfo.General_CityInfo.mFriendVersion > _friendVersion);
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	void onSetFriendsBadge(bool isBadge)
	{
		// checkSideMenuBadge calls checkFriendsBadge, which sets this badge again from the version
		// comparison, so the value passed here stays only when the key is empty.
		_btnFriends.ShowBadegeNew(isBadge);

		checkSideMenuBadge();
	}
}
