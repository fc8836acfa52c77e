/*
 * Runs the lobby screen. It waits for the game manager to initialise and sets up the window
 * manager. It then shows either class selection or the city or field-map page, along with any
 * popups queued in LobbyInfo. Top-level popups sit on a stack whose top is frontmost: each level
 * adds 100 to a running depth so higher popups draw above lower ones, and the city top menu is
 * lifted 50 above the nearest popup flagged IsFakePage. Start and the user-data callback count
 * down _needInitCount through OnFinishedInitScenes, which runs the post-load work once, including
 * shop popups, purchase restore, coupon processing and dual-login polling. Other code reaches
 * pages and popups by name through the SendMessage helpers, and the class caches server responses
 * used for badge checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;

public class LobbyMgr : MonoBehaviourSingleton<LobbyMgr>
{
    /// <summary>
    /// Countdown of completion signals OnFinishedInitScenes must receive before the post-load work
    /// runs. Start sets it to 4 for the city and 2 for the field map, and it is parked at -9999
    /// once the work has run.
    /// </summary>
    private int _needInitCount = 4;

#region private
    /// <summary>
    /// Parent transform handed to UIWndMgr.Initialize in Start, before any page or popup is looked
    /// up.
    /// </summary>
    [SerializeField]
    private Transform _wndRoot;

    /// <summary>
    /// These page references are cached in Start only when a character exists; on the class-select
    /// path they stay null, so the Show and SendMessage helpers test them before use.
    /// </summary>
    private BasePage _uiPageCity;

    private BasePage _uiPageCityMenu;

    private BasePage _uiPageCityTopMenu;

    /// <summary>
    /// Fetched lazily by ShowSelectClass, unlike the other cached pages.
    /// </summary>
    private BasePage _uiPageSelectClass;

    private BasePage _uiPageFieldMapMenu;

    /// <summary>
    /// Depth base of the top popup: 0 with no popups, then 100 per stacked popup, so 300 with three
    /// open.
    /// </summary>
    int _currPopupDepth = 0;

    /// <summary>
    /// Open top-level popups, with Peek giving the frontmost. Child popups are not pushed here;
    /// their parent tracks them. DestroyInSingleton sets this to null.
    /// </summary>
    private Stack<BasePopup> _stackPopup = new Stack<BasePopup>();

    private GameObject _goCameraRenderTexture;

#endregion

    /// <summary>
    /// 3600 = 60 × 60.
    /// </summary>
    public const int SECONDS_IN_AN_HOUR = 3600;
    public const int SECONDS_IN_A_MINUTE = 60;

    public string LoginID = string.Empty;
    /// <summary>
    /// This list and the two response caches below are cleared in Start. IsBadgeSearch_Mine and
    /// IsBadgeChestbox refill the caches on demand, so each lobby visit works from fresh data.
    /// </summary>
    public List<CorpBattleInfo> ListCorpsBattle;
    public Res_Mine_GetList Res_Mine_GetList = null;
    public Res_Chestbox_ViewStatusInfo Res_Chestbox_ViewStatusInfo = null;

    /// <summary>
    /// Reset at the start of Start and set only at the end of the post-load work in
    /// OnFinishedInitScenes.
    /// </summary>
    bool _isComplete = false;
    public bool IsComplete
    {
        get
        {
            return _isComplete;
        }
    }

    UIRoot _uiroot;
    /// <summary>
    /// Caches the UIRoot of the object named "UI Root" on the first successful find. While nothing
    /// is found, the search repeats on every call and null is returned.
    /// </summary>
    public UIRoot GetUIRoot()
    {
        if(_uiroot == null){
            GameObject rootObject=GameObject.Find("UI Root");
            if(rootObject != null){
                _uiroot = rootObject.GetComponent<UIRoot>();
            }
        }
        return _uiroot;
    }

    /// <summary>
    /// Guarded by isInitInAwake, so calls after the first do nothing.
    /// </summary>
    public override void InitInAwake()
    {
        if (isInitInAwake)
            return;

        isInitInAwake = true;
    }

    /// <summary>
    /// Both lookups delegate to UIWndMgr by popup class name.
    /// </summary>
    public bool IsShowUIPopupBy(string popupClassName)
    {
        return MonoBehaviourSingleton<UIWndMgr>.Inst.IsShowPopup(popupClassName);
    }

    public BasePopup GetUIPopupBy(string popupClassName)
    {
        return MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);
    }

    /// <summary>
    /// Maps the enum to its class name through UIWndMgr.GetPopupName and uses the string overload.
    /// </summary>
    public BasePopup GetUIPopupBy(BASE_POPUP popup)
    {
        return GetUIPopupBy(UIWndMgr.GetPopupName(popup));
    }

    /// <summary>
    /// Runs as a coroutine that polls once per frame until GameMgr reports Initialized, because
    /// UserInfo and the window setup below depend on it.
    /// </summary>
    IEnumerator Start()
    {
        _isComplete = false;

        while (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized)
        {
            yield return null;
        }

        try
        {
            // Must run before any GetBasePage or GetBasePopup lookup below.
            MonoBehaviourSingleton<UIWndMgr>.Inst.Initialize(_wndRoot);

            _goCameraRenderTexture = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadCameraRenderTexture();

            // Character id 0 sends the player to class selection. On that path the city pages stay
            // uncached and no init countdown is used.
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID == 0)
            {
                ShowSelectClass(true);
            }
            else
            {
                _uiPageCity = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UICity");
                _uiPageCityMenu = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UICityMenu");
                _uiPageCityTopMenu = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UICityTopMenu");
                _uiPageFieldMapMenu = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UIFieldMapMenu");

                // Dropping the cached responses forces IsBadgeSearch_Mine and IsBadgeChestbox to
                // request fresh data.
                ListCorpsBattle = null;
                Res_Mine_GetList = null;
                Res_Chestbox_ViewStatusInfo = null;

                // First entry expects four completion signals. The user-data request calls
                // onFinishedInitLobbyMgr, which shows the city and sends one of them.
                if (LobbyInfo.FromFirst)
                {
                    _needInitCount = 4;

                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestData(onFinishedInitLobbyMgr);
                    ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Facebook_IsLogin(callBack_CheckLoginByFacebook);
                    GlobalFunction.Push_DescriptionByHIVE();
                }
                else
                {
                    // Returning from elsewhere, city info is fetched synchronously. On failure the
                    // loading screen is hidden and Start ends without showing a page, leaving
                    // _isComplete false.
                    if (false == RefreshCityInfo())
                    {
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
                        yield break;
                    }

                    // The city expects four completion signals and the field map two, so the
                    // post-load work waits for the matching number of OnFinishedInitScenes calls.
                    if (LobbyInfo.NextLobbyPage == "UICity")
                    {
                        _needInitCount = 4;
                        ShowCity();
                    }
                    else
                    {
                        _needInitCount = 2;
                        ShowFieldMap();
                    }

                    // For these three popups, NextLobbyPopup is set to "UIPopupChallenge" before
                    // opening. OpenUIPopup therefore opens the challenge popup first and the
                    // requested one on top of it, both with LobbyInfo.NextLobbyPopupParamList.
                    if (LobbyInfo.NextLobbyPopup == "UIPopupWorldBoss"
                        || LobbyInfo.NextLobbyPopup == "UICorpsBattle"
                        || LobbyInfo.NextLobbyPopup == "UIArenaSingle")
                    {
                        string targetNextPopup = LobbyInfo.NextLobbyPopup;
                        LobbyInfo.NextLobbyPopup = "UIPopupChallenge";
                        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(targetNextPopup, LobbyInfo.NextLobbyPopupParamList);
                        LobbyInfo.NextLobbyPopupParamList = null;
                    }
                    else if (LobbyInfo.NextLobbyPopup == "UIPopupStartStage" || LobbyInfo.NextLobbyPopup == "UIPopupDailyDungeon" || LobbyInfo.NextLobbyPopup == "UIPopupSearch" || LobbyInfo.NextLobbyPopup == "UIPopupMine")
                    {
                        // Queuing UIPopupAdventure makes opening UIPopupSearch stack Adventure,
                        // then Search. The queue is then emptied and UIPopupMine opens on top,
                        // giving Adventure, Search, Mine from bottom to top.
                        if (LobbyInfo.NextLobbyPopup == "UIPopupMine")
                        {
                            LobbyInfo.NextLobbyPopup = "UIPopupAdventure";
                            
                            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSearch", LobbyInfo.NextLobbyPopupParamList);
                            LobbyInfo.NextLobbyPopup = null;
                            LobbyInfo.NextLobbyPopupParamList = null;
                            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMine", LobbyInfo.NextLobbyPopupParamList);
                        }
                        else
                        {
                            // The other adventure popups are stacked over UIPopupAdventure in the
                            // same way.
                            string targetNextPopup = LobbyInfo.NextLobbyPopup;
                            LobbyInfo.NextLobbyPopup = "UIPopupAdventure";
                            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(targetNextPopup, LobbyInfo.NextLobbyPopupParamList);
                            LobbyInfo.NextLobbyPopupParamList = null;
                        }
                    }

                    // Any other queued popup name is opened here on its own. For the cases above,
                    // OpenUIPopup has already consumed and cleared the name.
                    if (string.IsNullOrEmpty(LobbyInfo.NextLobbyPopup) == false)
                    {
                        string ingamePopupName = LobbyInfo.NextLobbyPopup;
                        LobbyInfo.NextLobbyPopup = string.Empty;

                        OpenUIPopup(ingamePopupName, LobbyInfo.NextLobbyPopupParamList);
                    }

                    // Sends this path's only completion signal from Start.
                    OnFinishedInitScenes();
                }
            }
        }
        catch(System.Exception e)
        {
            // Exceptions are logged and not rethrown, so the coroutine simply ends.
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    protected override void DestroyInSingleton()
    {
        base.DestroyInSingleton();

        // CloseAllPopup and closeTopPopup return early once this is null.
        _stackPopup = null;
    }

    public void OnFinishedInitScenes()
    {
        // The count is pre-decremented. Starting at 2, the first call gives 1 and does nothing,
        // and the second gives 0 and runs the block. The -9999 set below makes later calls reach
        // -10000 and fail the second test, so the block runs once per countdown.
        if (--_needInitCount <= 0 && _needInitCount > -9999)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckStartRequestChat();
            // processDualLogin guards itself, so a second start returns immediately.
            StartCoroutine(processDualLogin());
            ImmortalMonoBehaviourSingleton<XignCodeMgr>.Inst.StartXignCode(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.AccountName);
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckTutorial(false);

            // On the first lobby entry while in the lobby space, the full ShowBanner sequence runs
            // (unless a tutorial is in progress) and pending purchases are restored. Otherwise
            // only the lighter ShowBanner2 set is tried.
            if (LobbyInfo.FromFirst && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby)
            {
                if(!ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing())
                {
                    ShowBanner(false);
                }
                
                ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Restore(onInappRestoreCallback);
            }
            else
            {
                ShowBanner2();
            }

            MonoBehaviourSingleton<DeepLinkMgr>.Inst.ProcessCoupon(HiveMgr.UserInfo.VID, HiveMgr.UserInfo.DID, BranchInfo.ISZSN);

            // Clearing FromFirst sends later lobby entries down the restore path in Start.
            LobbyInfo.FromFirst = false;
            _isComplete = true;
            _needInitCount = -9999;

            // 만약 목장 버프가 있을 경우 시간 계산해주도록 리프레쉬.
            SendMessageToPage("UICityTopMenu", "refreshBuffEvent", null);
        }
    }

    /// <summary>
    /// Callback for UserInfo.RequestData on first entry. On success it loads badge state, fetches
    /// city info, shows the city and sends one completion signal.
    /// </summary>
    void onFinishedInitLobbyMgr(int error)
    {
        try
        {
            if (error != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
                // An error of -1 is shown as message 99997 and any other nonzero code as itself,
                // with onResultError as the box callback.
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(error == -1 ? 99997 : error, onResultError, true, false);
                return;
            }

            Singleton<UIBadgeMgr>.Inst.Load();

            // On failure RefreshCityInfo has already shown its own message box, so only the
            // loading screen is hidden here.
            if (false == RefreshCityInfo(true))
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
                return;
            }


            ShowCity();
            
            OnFinishedInitScenes();
        }
        catch(System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Returns to the title space through Loading.LoadLobby.
    /// </summary>
    void onResultError(MSGBOX_RESULT result)
    {
        try
        {
            ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Title, Theme.None, false);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Before the requested popup opens, any name queued in LobbyInfo.NextLobbyPopup is opened
    /// first with the queued parameters, so it ends up beneath the requested one. The queue is
    /// cleared before the recursive call, which stops that call from draining it again.
    /// </summary>
    public void OpenUIPopup(string popupClassName, params object[] paramList)
    {
        try
        {
            if (string.IsNullOrEmpty(LobbyInfo.NextLobbyPopup) == false)
            {
                string ingamePopupName = LobbyInfo.NextLobbyPopup;
                LobbyInfo.NextLobbyPopup = string.Empty;
                OpenUIPopup(ingamePopupName, LobbyInfo.NextLobbyPopupParamList);
            }
            // Passing Vector3.zero selects the positioned overload, which starts the open
            // coroutine.
            OpenUIPopup(popupClassName, Vector3.zero, paramList);
        }
        catch(System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    public void OpenUIPopup(BASE_POPUP popup, params object[] paramList)
    {
        OpenUIPopup(UIWndMgr.GetPopupName(popup), paramList);
    }

    public void OpenUIPopup(string popupClassName, Vector3 startPos, params object[] paramList)
    {
        // The coroutine body contains no yield that waits, so the popup is initialised and pushed
        // before StartCoroutine returns. Popups opened one after another therefore stack in call
        // order.
        StartCoroutine(openUIPopupAsync(popupClassName, startPos, paramList));
    }

    /// <summary>
    /// Shows the throbber while the popup is found, activated and initialised. A missing popup, or
    /// Init returning false, hides the throbber and leaves the stack untouched.
    /// </summary>
    IEnumerator openUIPopupAsync(string popupClassName, Vector3 startPos, params object[] paramList)
    {
        Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);

        BasePopup target = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);
        if (target == null)
        {
            Singleton<UIThrobber>.Inst.HideThrobber();
            yield break;
        }

        // The popup is activated before Init and deactivated again if Init rejects the parameters.
        target.gameObject.SetActive(true);
        if (!target.Init(paramList))
        {
            Singleton<UIThrobber>.Inst.HideThrobber();
            target.gameObject.SetActive(false);
            yield break;
        }

        openPopup(target, startPos);

		// Reports the popup's runtime type and parameters to GameUIMgr for tutorial handling.
		popupOpenEventByTutorial(target.GetType(), paramList);

        Singleton<UIThrobber>.Inst.HideThrobber();
    }

    /// <summary>
    /// Set while OpenUIPopupAlignAsync is placing a popup; a request that finds it set is dropped.
    /// </summary>
    bool _isOpenUIPopupAlign = false;
    public void OpenUIPopupAlign(string popupClassName, int align, bool modaless, int offset_x, int offset_y, params object[] paramList)
    {
        StartCoroutine(OpenUIPopupAlignAsync(popupClassName, align, modaless, offset_x, offset_y, paramList));
    }

    public void OpenUIPopupAlign(BASE_POPUP popup, int align, bool modaless, params object[] paramList)
    {
        // Enum overload with both offsets at zero.
        OpenUIPopupAlign(UIWndMgr.GetPopupName(popup), align, modaless, 0, 0, paramList);
    }

    IEnumerator OpenUIPopupAlignAsync(string popupClassName, int align, bool modaless, int offset_x, int offset_y, params object[] paramList)
    {
        Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);

        BasePopup target = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);
        if (target == null)
        {
            Singleton<UIThrobber>.Inst.HideThrobber();
            yield break;
        }

        // 동시다발적으로 요청시
        if (_isOpenUIPopupAlign)
        {
            Singleton<UIThrobber>.Inst.HideThrobber();
            yield break;
        }

        _isOpenUIPopupAlign = true;

        target.gameObject.SetActive(true);
        // The flag is cleared on this failure path as well as after a successful open, so a
        // rejected Init does not block later requests.
        if (!target.Init(paramList))
        {
            Singleton<UIThrobber>.Inst.HideThrobber();
            target.gameObject.SetActive(false);
            _isOpenUIPopupAlign = false;
            yield break;
        }
        
        Vector3 startPos = Vector3.zero;
        Bounds targetBounds = target.GetBounds();

        // Worked example with bounds size.x 400, center.x 20 and offset_x 10: align -1 gives -200
        // - 20 + 10 = -210, and align 1 gives 200 - 20 - 10 = 170. Align 0, or any value with no
        // case, keeps x at 0.
        switch (align)
        {
            case -1:
                startPos.x = -targetBounds.size.x * 0.5f - targetBounds.center.x + offset_x;
                break;
            case 0:
                break;
            case 1:
                startPos.x = targetBounds.size.x * 0.5f - targetBounds.center.x - offset_x;
                break;
        }

        // With modaless true, openPopup skips LoadBackground for this popup.
        openPopup(target, startPos, modaless);

        _isOpenUIPopupAlign = false;
        Singleton<UIThrobber>.Inst.HideThrobber();
    }

    public void OpenUIPopupAsChild(BasePopup parent, string popupClassName, params object[] paramList)
    {
        OpenUIPopupAsChild(parent, popupClassName, Vector3.zero, paramList);
    }

    /// <summary>
    /// Aligned child variant: the position starts at zero and only its x is changed by align.
    /// </summary>
    public void OpenUIPopupAsChild(BasePopup parent, string popupClassName, int align, int offset_x = 0, int offset_y = 0, params object[] paramList)
    {
        StartCoroutine(openUIPopupAsChildAsync(parent, popupClassName, Vector3.zero, align, offset_x, offset_y, paramList));
    }

    public void OpenUIPopupAsChild(BasePopup parent, string popupClassName, Vector3 startPos, params object[] paramList)
    {
        StartCoroutine(openUIPopupAsChildAsync(parent, popupClassName, startPos, 0, 0, 0, paramList));
    }

    /// <summary>
    /// Child popups come from GetBaseChildPopup and go to the parent's OpenChildPopup instead of
    /// the stack, so _currPopupDepth is unchanged.
    /// </summary>
    IEnumerator openUIPopupAsChildAsync(BasePopup parent, string popupClassName, Vector3 startPos, int align, int offset_x = 0, int offset_y = 0, params object[] paramList)
    {
        Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);

        BasePopup target = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBaseChildPopup(popupClassName);
        if (target == null)
        {
            Singleton<UIThrobber>.Inst.HideThrobber();
            yield break;
        }

        target.gameObject.SetActive(true);
        if (!target.Init(paramList))
        {
            Singleton<UIThrobber>.Inst.HideThrobber();
            target.gameObject.SetActive(false);
            yield break;
        }

        target.IsClosed = false;

        Bounds targetBounds = target.GetBounds();

        // Uses the same horizontal formula as OpenUIPopupAlignAsync, but any negative or positive
        // align counts, and the caller's startPos.x is replaced.
        if (align < 0)
        {
            startPos.x = -targetBounds.size.x * 0.5f - targetBounds.center.x + offset_x;
        }
        else if(align > 0)
        {
            startPos.x = targetBounds.size.x * 0.5f - targetBounds.center.x - offset_x;
        }

        target.transform.localPosition = startPos;

        parent.OpenChildPopup(target);

        // The depth base is the parent's first panel depth rounded down to a multiple of 100, or
        // _currPopupDepth if the parent has no panels. Child panels keep their depth mod 50 and
        // sit 50 above that base. For example, a parent panel at 212 gives 200, and a child panel
        // at 63 becomes 13 + 250 = 263.
        int parentDepth = parent.CachedChildUIPanels.Length > 0 ? parent.CachedChildUIPanels[0].depth : _currPopupDepth;
        parentDepth = (parentDepth / 100) * 100;

        for (int i = 0; i < target.CachedChildUIPanels.Length; ++i)
        {
            target.CachedChildUIPanels[i].depth %= 50;
            target.CachedChildUIPanels[i].depth += (parentDepth + 50);
        }

        Singleton<UIThrobber>.Inst.HideThrobber();
    }

    /// <summary>
    /// Pushes a popup and assigns its draw depth; the previous top is told through OnBackFromTop
    /// before the push.
    /// </summary>
    void openPopup(BasePopup popup, Vector3 startPos, bool modaless = false)
    {
        try
        {
            if (_stackPopup != null)
            {
                if (_stackPopup.Count > 0)
                {
                    _stackPopup.Peek().OnBackFromTop();
                }

                popup.IsClosed = false;
                _stackPopup.Push(popup);

                popup.gameObject.transform.localPosition = startPos;

                // Each level adds 100 and panels keep only their depth mod 100, so a panel at 7
                // becomes 107 in the first popup and 207 in the second.
                _currPopupDepth += 100;

                for (int i = 0; i < popup.CachedChildUIPanels.Length; ++i)
                {
                    popup.CachedChildUIPanels[i].depth %= 100;
                    popup.CachedChildUIPanels[i].depth += _currPopupDepth;
                }
                
                if (modaless == false)
                {
                    popup.LoadBackground(_currPopupDepth);
                }

                // A popup flagged IsFakePage gets the top-menu page drawn 50 above it, for example
                // at depth 150 over the first popup.
                if (popup.IsFakePage)
                {
                    _uiPageCityTopMenu.Depth = _currPopupDepth + 50;
                }
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }

        // Tells the top menu whether the stack is empty; right after a push this is false.
        if (_uiPageCityTopMenu != null)
        {
            _uiPageCityTopMenu.SendMessage("showCorpsBattleMenu", _stackPopup.Count <= 0, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Pops every popup, runs its close hooks, strips the level from its panel depths and
    /// deactivates it. It then resets the depth base to 0 and the top menu to depth 50.
    /// </summary>
    public void CloseAllPopup()
    {
        try
        {
            if (_stackPopup == null)
                return;

            while (_stackPopup.Count > 0)
            {
                BasePopup popup = _stackPopup.Pop();
                popup.IsClosed = true;
                popup.OnClosePopup();
                popup.UnLoadBackground();
                popup.ResetTweener();

                for (int i = 0; i < popup.CachedChildUIPanels.Length; ++i)
                {
                    popup.CachedChildUIPanels[i].depth %= 100;
                }

                popup.gameObject.SetActive(false);
            }

            _currPopupDepth = 0;

            if (_uiPageCityTopMenu != null){
                _uiPageCityTopMenu.SendMessage("showCorpsBattleMenu", _stackPopup.Count <= 0, SendMessageOptions.DontRequireReceiver);
                _uiPageCityTopMenu.Depth = 50;
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// An unknown popup name is ignored.
    /// </summary>
    public void CloseUIPopup(string popupClassName)
    {
        try
        {
            BasePopup target = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);
            if (target == null)
                return;

            CloseUIPopup(target);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    public void CloseUIPopup(BASE_POPUP popup)
    {
        CloseUIPopup(UIWndMgr.GetPopupName(popup));
    }

    /// <summary>
    /// A child popup is closed through its parent only and never touches the stack. A top-level
    /// popup first closes all its children, then the stack is unwound down to it.
    /// </summary>
    public void CloseUIPopup(BasePopup target)
    {
        try
        {
            if(target.ParentPopup != null)
            {
                target.ParentPopup.CloseChildPopup(target);
                target.IsClosed = true;
                target.OnClosePopup();
                target.ResetTweener();
                target.gameObject.SetActive(false);
            }
            else
            {
                target.CloseChildPopupAll();
                closePopupWithChildren(target);
                if (_uiPageCityTopMenu != null)
                {
                    _uiPageCityTopMenu.SendMessage("showCorpsBattleMenu", _stackPopup.Count <= 0, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Returns at once for a closed target or an empty or null stack. Otherwise it pops the top
    /// entry and closes it only when that entry is target.
    /// </summary>
    void closeTopPopup(BasePopup target)
    {
        try
        {
            if (target.IsClosed)
                return;

            if (_stackPopup == null || _stackPopup.Count == 0)
                return;

            BasePopup popup = _stackPopup.Pop();
            if (target != popup)
                return;

            closePopup(popup);
        }
        catch(System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Pops and closes entries until target comes off the stack, then closes target; if target is
    /// not on the stack, every entry gets closed. An already closed target returns at once, and
    /// with an empty stack Pop throws and the catch logs it.
    /// </summary>
    void closePopupWithChildren(BasePopup target)
    {
        try
        {
            if (target.IsClosed)
                return;

            BasePopup popup = _stackPopup.Pop();

            while (popup != target)
            {
                closePopup(popup);

                if (_stackPopup.Count > 0)
                    popup = _stackPopup.Pop();
                else
                {
                    popup = null;
                    break;
                }
            }

            if (popup != null)
                closePopup(popup);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Expects the popup to have been popped already. It resets the popup's panel depths to their
    /// mod-100 values, runs the close hooks, deactivates it, then restores whatever is now on top.
    /// </summary>
    void closePopup(BasePopup popup)
    {
        try
        {
            if (popup.IsClosed)
                return;

            for (int i = 0; i < popup.CachedChildUIPanels.Length; ++i)
            {
                popup.CachedChildUIPanels[i].depth %= 100;
            }

            popup.IsClosed = true;
            popup.OnClosePopup();
            popup.UnLoadBackground();
            popup.ResetTweener();
            popup.gameObject.SetActive(false);

            // With an empty stack the depth base returns to 0 and the top menu to 50, the depth
            // ShowCity gives it.
            if (_stackPopup.Count <= 0)
            {
                _currPopupDepth = 0;
                _uiPageCityTopMenu.Depth = 50;
            }
            else
            {
                // Otherwise the level drops by 100, and the new top is re-based, reactivated and
                // told OnTop.
                _currPopupDepth -= 100;
                BasePopup top = _stackPopup.Peek();
                for (int i = 0; i < top.CachedChildUIPanels.Length; ++i)
                {
                    top.CachedChildUIPanels[i].depth %= 100;
                    top.CachedChildUIPanels[i].depth += _currPopupDepth;
                }

                top.gameObject.SetActive(true);
                top.IsClosed = false;

                top.OnTop();

                if (top.IsFakePage)
                {
                    _uiPageCityTopMenu.Depth = _currPopupDepth + 50;
                }
                else
                {
                    // ToArray lists the stack from top to bottom, so depth steps down 100 per
                    // entry to find the nearest IsFakePage popup. With base 200 and the fake page
                    // second from the top, the top menu gets 100 + 50 = 150. If no popup is a fake
                    // page, the top menu depth is left as it was.
                    int depth = _currPopupDepth;
                    BasePopup[] stackPopup = _stackPopup.ToArray();
                    for (int i = 0; i < stackPopup.Length; ++i)
                    {
                        if(stackPopup[i].IsFakePage)
                        {
                            _uiPageCityTopMenu.Depth = depth + 50;
                            break;
                        }

                        depth -= 100;
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Index 0 is the topmost popup, because ToArray returns pop order. Out-of-range indexes give
    /// an empty string; valid ones give the full type name.
    /// </summary>
    public string GetPopupTypeByStackPopupIndex(int index)
    {
        if (index < 0 || _stackPopup.Count <= index)
            return string.Empty;

        BasePopup[] stackPopup = _stackPopup.ToArray();

        System.Type type = stackPopup[index].GetType();
        return type.ToString();
    }

    public bool IsExistOpenPopup()
    {
        return _stackPopup.Count > 0;
    }

    /// <summary>
    /// With no popup open, the current page may consume the back key through OnKey_Back; if it does
    /// not, the game-end confirmation is shown. With popups open, only the top one receives
    /// OnClick_BackButton, and not when it sets IsIgnoreBackKey.
    /// </summary>
    public void OnClick_ExitByFirstPopup()
    {
        try
        {
            if (_stackPopup == null || _stackPopup.Count <= 0)
            {
                BasePage basePage = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage(LobbyInfo.CurrLobbyPage);
                if (basePage != null && basePage.OnKey_Back())
                    return;

                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox_GameEnd(900001, MODAL_TYPE.YESNO);
            }
            else
            {
                BasePopup popup = _stackPopup.Peek();
                if (popup != null && popup.IsIgnoreBackKey == false)
                {
                    popup.gameObject.SendMessage("OnClick_BackButton", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Sends to every stacked popup from top to bottom, then to the current page. A null value uses
    /// the SendMessage overload that passes no argument.
    /// </summary>
    public void SendMessageToAll(string methodName, System.Object value = null)
    {
        try
        {
            BasePopup[] popupArray = _stackPopup.ToArray();

            for (int i = 0; i < popupArray.Length; ++i)
            {
                if (value == null)
                    popupArray[i].gameObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
                else
                    popupArray[i].gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }

            if (!string.IsNullOrEmpty(LobbyInfo.CurrLobbyPage))
                SendMessageToCurPage(methodName, value);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    public void SendMessageToCurPage(string methodName, System.Object value = null)
    {
        try
        {
            if (string.IsNullOrEmpty(LobbyInfo.CurrLobbyPage))
                return;

            SendMessageToPage(LobbyInfo.CurrLobbyPage, methodName, value);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Only the five cached page fields can be reached; an unknown name or a page not yet cached is
    /// ignored.
    /// </summary>
    public void SendMessageToPage(string pageClassName, string methodName, System.Object value = null)
    {
        try
        {
            BasePage target = null;
            switch (pageClassName)
            {
                case "UICity":
                    target = _uiPageCity;
                    break;
                case "UIPageSelectClass":
                    target = _uiPageSelectClass;
                    break;
                case "UICityMenu":
                    target = _uiPageCityMenu;
                    break;
                case "UICityTopMenu":
                    target = _uiPageCityTopMenu;
                    break;
                case "UIFieldMapMenu":
                    target = _uiPageFieldMapMenu;
                    break;
            }

            if (target == null)
                return;

            if (value == null)
                target.gameObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
            else
                target.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// The enum overloads map through UIWndMgr name lookups and reuse the string versions.
    /// </summary>
    public void SendMessageToPage(BASE_PAGE page, string methodName, System.Object value = null)
    {
        SendMessageToPage(UIWndMgr.GetPageName(page), methodName, value);
    }

    public void SendMessageToPopup(BASE_POPUP popup, string methodName, System.Object value = null)
    {
        SendMessageToPopup(UIWndMgr.GetPopupName(popup), methodName, value);
    }

    public void SendMessageToPopup(string popupClassName, string methodName, System.Object value = null)
    {
        try
        {
            BasePopup target = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup(popupClassName);
            if (target != null)
            {
                if(value != null)
                {
                    target.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    target.gameObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Closes all popups and shows class selection with 30 as the Show value, over the city page at
    /// 20 when the city page is cached, and hides both menus.
    /// </summary>
    public void ShowSelectClass(bool first = false)
    {
        try
        {
            CloseAllPopup();

            if (_uiPageSelectClass == null)
                _uiPageSelectClass = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePage("UIPageSelectClass");

            BasePage.Show(_uiPageSelectClass.gameObject, true, 30);
            _uiPageSelectClass.gameObject.SendMessage("OnShow", first, SendMessageOptions.DontRequireReceiver);

            if (_uiPageCity != null)
                BasePage.Show(_uiPageCity.gameObject, true, 20);

            if (_uiPageCityTopMenu != null)
                BasePage.Show(_uiPageCityTopMenu.gameObject, false);

            if (_uiPageCityMenu != null)
                BasePage.Show(_uiPageCityMenu.gameObject, false);

            LobbyInfo.NextLobbyPage = string.Empty;
            LobbyInfo.CurrLobbyPage = "UIPageSelectClass";
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Marks the player as in the lobby space before showing pages, so ShowBanner and ShowBanner2
    /// see MYSPACE.Lobby. Show receives 20, 30 and 50 here, and 50 matches the Depth the popup code
    /// restores for the top menu.
    /// </summary>
    public void ShowCity()
    {
        try
        {
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = MYSPACE.Lobby;

            LobbyInfo.NextLobbyPage = string.Empty;
            LobbyInfo.CurrLobbyPage = "UICity";

            CloseAllPopup();

            if (_uiPageCity != null)
                BasePage.Show(_uiPageCity.gameObject, true, 20);

            if (_uiPageCityMenu != null)
                BasePage.Show(_uiPageCityMenu.gameObject, true, 30);

            if (_uiPageCityTopMenu != null)
                BasePage.Show(_uiPageCityTopMenu.gameObject, true, 50);

            if (_uiPageSelectClass != null)
                BasePage.Show(_uiPageSelectClass.gameObject, false);

            if (_uiPageFieldMapMenu != null)
                BasePage.Show(_uiPageFieldMapMenu.gameObject, false);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Follows the same pattern for the field map: the top menu stays shown at 50, the field-map
    /// menu at 60, and the city and select pages are hidden. NextLobbyPage is non-empty only while
    /// this call runs.
    /// </summary>
    public void ShowFieldMap()
    {
        try
        {
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = MYSPACE.FieldMap;

            LobbyInfo.NextLobbyPage = "UIFieldMapMenu";

            CloseAllPopup();

            if (_uiPageCityTopMenu != null)
                BasePage.Show(_uiPageCityTopMenu.gameObject, true, 50);

            if (_uiPageFieldMapMenu != null)
                BasePage.Show(_uiPageFieldMapMenu.gameObject, true, 60);

            if (_uiPageCity != null)
                BasePage.Show(_uiPageCity.gameObject, false);

            if (_uiPageCityMenu != null)
                BasePage.Show(_uiPageCityMenu.gameObject, false);

            if (_uiPageSelectClass != null)
                BasePage.Show(_uiPageSelectClass.gameObject, false);

            LobbyInfo.NextLobbyPage = string.Empty;
            LobbyInfo.CurrLobbyPage = "UIFieldMapMenu";
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }
    /// <summary>
    /// First-purchase flag from the last successful restored purchase; onConfirmMsgBox opens
    /// UIPopupShopFirst when it is 1.
    /// </summary>
    private byte _firstInAppPurchase = 0;

    public void ShowFirstInAppPurchase()
    {
        OpenUIPopup("UIPopupShopFirst");
    }

    /// <summary>
    /// The full sequence runs only while LobbyInfo.IsShowBanner is false, and later calls only
    /// refresh the city's attendance info. Each open completes synchronously, so the popups stack
    /// in call order with UIPopupShopMasker on top.
    /// </summary>
    public void ShowBanner(bool donotShowAfterTutorial = false)
    {
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.Lobby)
            return;

        if (LobbyInfo.IsShowBanner)
        {
            SendMessageToPage("UICity", "onRefreshEventAttendanceInfo", false);
            return;
        }

        LobbyInfo.IsShowBanner = true;
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_Show_FullBanner();

        SendMessageToPage("UICity", "onRefreshEventAttendanceInfo", false);

        if (donotShowAfterTutorial == false)
            OpenUIPopup("UIPopupShopLimitedMonthly");

        if (donotShowAfterTutorial == false)
            OpenUIPopup("UIPopupShopBeginner2", false);

        OpenUIPopup("UIPopupShopBeginner", false);
        OpenUIPopup("UIPopupShopMasker");
    }

    /// <summary>
    /// Opens two shop popups only when no popup is open, no tutorial is running and the player is
    /// in the lobby space.
    /// </summary>
    public void ShowBanner2()
    {
        if (IsExistOpenPopup())
            return;

        if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing())
            return;

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.Lobby)
            return;

        OpenUIPopup("UIPopupShopLimitedMonthly");
        OpenUIPopup("UIPopupShopMasker");
    }

    /// <summary>
    /// Casts the cached menu page to its concrete type; an exception from the call is logged.
    /// </summary>
    public void ShowBadgeFieldMap()
    {
        try
        {
            if (_uiPageCityMenu == null)
                return;

            ((UICityMenu)_uiPageCityMenu).ShowBadgeFieldMap();
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    public void ShowBadgeChat(int count)
    {
        try
        {
            if (_uiPageCityTopMenu == null)
                return;

            ((UICityTopMenu)_uiPageCityTopMenu).ShowBadgeChat(count);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    public int GetDepthByPageCityTopMenu()
    {
        return _uiPageCityTopMenu.Depth;
    }

    void popupOpenEventByTutorial(System.Type type, params object[] paramList)
    {
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.PopupOpenEventByTutorial(type, paramList);
    }

    bool _isProcessingDualLogin = false;
    /// <summary>
    /// Started from OnFinishedInitScenes, with the flag keeping a single loop alive. It checks
    /// NetModule every 60 seconds and, once a dual login is reported, shows the game-end box and
    /// stops.
    /// </summary>
    IEnumerator processDualLogin()
    {
        if (_isProcessingDualLogin)
        {
            yield break;
        }

        _isProcessingDualLogin = true;

        while (true)
        {
            yield return new WaitForSeconds(60f);

            if (NetModule.NET().fn_GetDualLogin())
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox_GameEnd(Singleton<DataMgr>.Inst.GetStringNameData(10004), MODAL_TYPE.OK);
                break;
            }   
        }
    }

    /// <summary>
    /// Returns true without refreshing while any movie is playing. Otherwise it fetches city info
    /// synchronously and returns false after showing a disconnect or server-error box. On success
    /// it records Time.time, rebuilds the monthly remain list and asks the top menu to refresh its
    /// buff display.
    /// </summary>
    public bool RefreshCityInfo(bool force = false)
    {
        if(MoviePlayer.PlayingCount > 0){// ui video playing
            return true;
        }
        
        LobbyInfo.General_CityInfo = NetModule.General_GetCityInfo();

        if (LobbyInfo.General_CityInfo == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
            return false;
        }

        if (LobbyInfo.General_CityInfo.mResult != (int)RESULT_CODE.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(LobbyInfo.General_CityInfo.mResult, null, true, false);
            return false;
        }

        LobbyInfo.UpdateTime_CityInfo = Time.time;

        // Cleared first so the list holds exactly one entry per monthly item in the latest
        // response.
        LobbyInfo.ListMonthlyRemainInfo.Clear();
        for (int i = 0; i < LobbyInfo.General_CityInfo.mMonthlyList.Count; i++)
        {
            MonthlyItemRemainInfo monthlyRemainInfo = new MonthlyItemRemainInfo();
            monthlyRemainInfo.ShopID = LobbyInfo.General_CityInfo.mMonthlyList[i].mShopID;
            monthlyRemainInfo.RemainNextRecvTime = LobbyInfo.General_CityInfo.mMonthlyList[i].mRemainTime;
            LobbyInfo.ListMonthlyRemainInfo.Add(monthlyRemainInfo);
        }

        SendMessageToPage("UICityTopMenu", "refreshBuffEvent", null);

        return true;
    }

    /// <summary>
    /// Reads LobbyInfo.General_CityInfo, so RefreshCityInfo must have succeeded first. The mine
    /// list is fetched once and cached until Start clears it. The badge shows when a mine whose
    /// type is not 1 exists and UIBadgeMgr.CheckMine returns true.
    /// </summary>
    public bool IsBadgeSearch_Mine()
    {
        if (LobbyInfo.General_CityInfo.mMineCount <= 0)
            return false;

        if (Res_Mine_GetList == null)
            Res_Mine_GetList = NetModule.Mine_GetList();

        if (Res_Mine_GetList == null || Res_Mine_GetList.mResult != (int)RESULT_CODE.SUCCESS)
            return false;

        for (int index = 0; index < Res_Mine_GetList.mlistMineInfo.Count;++index )
        {
            if (Res_Mine_GetList.mlistMineInfo[index].mMineType == 1)
                continue;

            if (Singleton<UIBadgeMgr>.Inst.CheckMine() == false)
                continue;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Fetched once and cached like the mine list. With 4 slots, 3 assigned and an item of count 2,
    /// the result is true; with every slot assigned, only an assigned box whose remaining time is 0
    /// or less gives true.
    /// </summary>
    public bool IsBadgeChestbox()
    {
        if (Res_Chestbox_ViewStatusInfo == null)
            Res_Chestbox_ViewStatusInfo = NetModule.Chestbox_ViewStatusInfo();

        if (Res_Chestbox_ViewStatusInfo == null || Res_Chestbox_ViewStatusInfo.mResult != (int)RESULT_CODE.SUCCESS)
            return false;

        //상자 받자마자 보상 획득할수 있는 문제 수정 - 슬롯 비면 신규 상자 한개 더(슬롯 최대 갯수 보다 크지 않도록한다)
        if (Res_Chestbox_ViewStatusInfo.mMaxChestBoxSlot > Res_Chestbox_ViewStatusInfo.mAssignChestboxList.Count)
        {
            for (int i = 0; i < Res_Chestbox_ViewStatusInfo.mChestItemList.Count; ++i)
            {
                if (Res_Chestbox_ViewStatusInfo.mChestItemList[i].mItemCount > 0)
                    return true;
            }
        }

        for (int i = 0; i < Res_Chestbox_ViewStatusInfo.mAssignChestboxList.Count; ++i )
        {
            if (Res_Chestbox_ViewStatusInfo.mAssignChestboxList[i].mRemainTime <= 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Restore callback for pending purchases. PID is emptied first, then filled from the "pid"
    /// entry, with quantity 1 and the receipt fields. The purchase is then reported to the server
    /// with the locally looked-up price and currency.
    /// </summary>
    void onInappRestoreCallback(VelraRia.Parameter arg, VelraRia.Error errSns)
    {
        InAppProductList.Proudctreceipt.PID = string.Empty;
        if (null != arg && arg.ContainsKey("pid") && arg.ContainsKey("receipt"))
        {
            InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
            InAppProductList.Proudctreceipt.Quantity = (1);
            var receipt = arg["receipt"] as Dictionary<string, object>;
            InAppProductList.Proudctreceipt.ReceiptData = (string)receipt["GOOGLEPLAY_RECEIPT"];
            InAppProductList.Proudctreceipt.Signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];

            if(false == string.IsNullOrEmpty(InAppProductList.Proudctreceipt.PID))
            {
                string currencyCode = string.Empty;
                float price = 0;

                InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref currencyCode, ref price);

                int shopID = Singleton<DataMgr>.Inst.GetShopIDBy(InAppProductList.Proudctreceipt.PID);
                ShopData shopData = Singleton<DataMgr>.Inst.GetShopData(shopID);

                if(null != shopData)
                {
                    // Daily-ruby products use the monthly endpoint with the shop data index and
                    // update the ruby balance. Every other selling type uses the package endpoint
                    // with the shop id.
                    if (shopData.SellingType == SELLINGTYPE.DAILYRUBY)
                    {
                        Res_Shop_BuyMonthlyItem resBuyMonthly = NetModule.Shop_BuyMonthlyItem(shopData.Index, InAppProductList.Proudctreceipt, 
                            InAppProductList.Proudctreceipt.Signature, currencyCode, price);

                        // A null response shows the disconnected alert and a non-success result
                        // the server error; both return before Inapp_Finish is called.
                        if (null == resBuyMonthly)
                        {
                            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                            return;
                        }

                        if (resBuyMonthly.mResult != (int)RESULT_CODE.SUCCESS)
                        {
                            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resBuyMonthly.mResult, null, false, false);
                            return;
                        }

                        _firstInAppPurchase = resBuyMonthly.mFirstInAppPurchase;

                        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resBuyMonthly.mRemainRuby;

                        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);

                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(
                                    Singleton<DataMgr>.Inst.GetStringNameData(102317), 
                                    Singleton<DataMgr>.Inst.GetStringNameData(shopData.StringIndex)), 
                                        MODAL_TYPE.OK, onConfirmMsgBox);

                        // The post count the purchase adds goes into the unread count and the top
                        // menu's post badge.
                        LobbyInfo.General_CityInfo.mNonReadPostCnt += resBuyMonthly.mAddPostCount;
                        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
                    }
                    else
                    {
                        Res_Shop_BuyPackageItem_Money resBuyPackageItemSecond = NetModule.Shop_BuyPackageItem_Money(shopID, InAppProductList.Proudctreceipt, 
                            InAppProductList.Proudctreceipt.Signature, currencyCode, price);

                        if (null == resBuyPackageItemSecond)
                        {
                            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                            return;
                        }

                        if (resBuyPackageItemSecond.mResult != (int)RESULT_CODE.SUCCESS)
                        {
                            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resBuyPackageItemSecond.mResult, null, false, false);
                            return;
                        }

                        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);
                        // Stored for onConfirmMsgBox, which reads it when the purchase message box
                        // is confirmed.
                        _firstInAppPurchase = resBuyPackageItemSecond.mFirstInAppPurchase;

                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(
                                    Singleton<DataMgr>.Inst.GetStringNameData(102317),
                                    Singleton<DataMgr>.Inst.GetStringNameData(shopData.StringIndex)),
                                        MODAL_TYPE.OK, onConfirmMsgBox);

                        LobbyInfo.General_CityInfo.mNonReadPostCnt += resBuyPackageItemSecond.mAddPostCount;
                        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);

                        if (shopData.SellingType == SELLINGTYPE.GROWTHPACK)
                        {
                            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShopLimitedMonthly");
                        }

                        if (shopData.SellingType == SELLINGTYPE.ACTIONPACK)
                        {
                            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShopBeginner");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Callback of the purchase message box; it opens the first-purchase shop popup when the flag
    /// is 1.
    /// </summary>
    void onConfirmMsgBox(MSGBOX_RESULT result)
    {
        if(_firstInAppPurchase == 1)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFirstInAppPurchase();
        }
    }

    /// <summary>
    /// An error ends the check. The authorisation flag is read from either key spelling and
    /// defaults to false, and user info is requested only for an authorised player who is still in
    /// the lobby.
    /// </summary>
    void callBack_CheckLoginByFacebook(VelraRia.Parameter arg, VelraRia.Error err)
    {
        if (null != err)
            return;

        bool isAuthorized = false;

        if (arg.ContainsKey("isAuthorized"))
            isAuthorized = (bool)arg["isAuthorized"];
        else
        if( arg.ContainsKey("is_authorized"))
            isAuthorized = (bool)arg["is_authorized"];

        if (isAuthorized && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby())
        {
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Facebook_User(GlobalFunction.CallBack_LoginByFacebook);
        }
    }

    void successFacebookLogin()
    {
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Friends_InviteMe_Facebook(1, GlobalFunction.CallBack_InviteMeListByFaceBook);
    }
}
