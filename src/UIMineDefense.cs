/*
 * Lets the player place a friend as defender on a mine whose MineInfo has mMineType 0, and sends
 * the start request when OK is pressed. Init fills the reward labels and calls refreshUserList,
 * which merges two server lists into _listUsers, sorts it and gives the recycle panel its count.
 * The panel draws each row through delegateFriendInfo. selectListItem fills the defender slot,
 * stores _selectedUserIndex and redraws the panel, and OnClick_ClearDefenseUser undoes this.
 * OnClick_OK reads _listUsers at _selectedUserIndex, so the list and that index must stay in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMineDefense : BasePopup
{
    [SerializeField] private UILabel _lblMineName;
    [SerializeField] private UILabel _lblDefenseUserInfo;
    [SerializeField] private GameObject _grpEmptySlot;
    [SerializeField] private GameObject _grpDefenseUser;
    [SerializeField] private UISprite _sprDefenseUserFrame;
    [SerializeField] private UISprite _sprDefenseUserImg;
    [SerializeField] private UILabel _lblDefenseUserLv;
    [SerializeField] private UILabel _lblDefenseUserName;
    [SerializeField] private UILabel _lblDefenseUserMetaInfo;
    [SerializeField] private UILabel _lblGold;
    [SerializeField] private UILabel _lblRuby;
    [SerializeField] private UILabel _lblConsumeTime;
    [SerializeField] private UISprite _sprFinish;
    [SerializeField] private UIButton _buttonOK;
    [SerializeField] private UILabel _buttonText;
    [SerializeField] private UIDraggableRecyclePanel _dragPanelFriendList;
    /// <summary>
    /// Friend rows in display order after the sort in refreshUserList; the panel, selectListItem,
    /// viewUserDetailInfo and OnClick_OK all index into this list.
    /// </summary>
    List<HunterDetailInfo> _listUsers = new List<HunterDetailInfo>();

    private masquerade_netmodule.MineInfo _mineInfo;
    /// <summary>
    /// -1 means no defender is picked. selectListItem sets it, Init and OnClick_ClearDefenseUser
    /// reset it, and delegateFriendInfo compares it per row to mark the highlight.
    /// </summary>
    private int _selectedUserIndex = -1;

    private bool _isShowUserDetailInfo = false;

    private void OnDestroy()
    {
        _lblMineName = null;
        _lblDefenseUserInfo = null;
        _grpEmptySlot = null;
        _grpDefenseUser = null;
        _sprDefenseUserFrame = null;
        _sprDefenseUserImg = null;
        _lblDefenseUserLv = null;
        _lblDefenseUserName = null;
        _lblDefenseUserMetaInfo = null;
        _lblGold = null;
        _lblRuby = null;
        _lblConsumeTime = null;
        _sprFinish = null;
        _buttonOK = null;
        _buttonText = null;
        _dragPanelFriendList = null;
        if(_listUsers != null){for(int i=0;i<_listUsers.Count;i++){_listUsers[i]=null;}}_listUsers=null;_mineInfo=null;
    }

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            // This is reset before any early return, so the popup starts with nothing selected.
            _selectedUserIndex = -1;
            // The first parameter must be a MineInfo; a wrong type or a missing entry throws, and
            // the catch logs it and returns false.
            _mineInfo = (masquerade_netmodule.MineInfo)paramList[(int)UI_PARAMS.IDX_0];
            // The popup refuses to open for any other mine type.
            if (_mineInfo.mMineType != 0)
                return false;

            MineData mineData = Singleton<DataMgr>.Inst.GetMineData(_mineInfo.mMineID);
            SearchData searchData = Singleton<DataMgr>.Inst.GetSearchData(_mineInfo.mSearchMapID);

            _lblMineName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112406), Singleton<DataMgr>.Inst.GetStringNameData(searchData.Index));
            _lblDefenseUserInfo.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112411), (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Mine_Send_FriendshipPoint));

            // The slot starts empty, with the OK button disabled and greyed until a row is picked.
            clearDefenseUser();

            // The label shows twelve times the table's Gold value with thousands separators, so a
            // Gold of 1500 gives 18,000.
            _lblGold.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112408), (mineData.Gold * 12).ToString("#,0"));
            _lblRuby.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112409), mineData.Ruby.ToString("#,0"));
            _lblConsumeTime.text = Singleton<DataMgr>.Inst.GetStringNameData(112410);

            _sprFinish.gameObject.SetActive(false);
            refreshUserList();

            _buttonText.text = Singleton<DataMgr>.Inst.GetStringNameData(112434);
            
            return true;
        }
        catch (Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
    }

    void clearDefenseUser()
    {
        _grpEmptySlot.SetActive(true);
        _grpDefenseUser.gameObject.SetActive(false);
        _buttonOK.enabled = false;
        _buttonText.color = Color.gray;
    }

    /// <summary>
    /// Fills the defender slot from one friend's data and enables the OK button with white text,
    /// which is the reverse of clearDefenseUser.
    /// </summary>
    void showDefenseUser(int badgeID, int charID, int level, string nickName, int metaInfo)
    {
        _grpEmptySlot.SetActive(false);
        _grpDefenseUser.gameObject.SetActive(true);

        GameUIMgr.SetFrameAndFace(badgeID, ref _sprDefenseUserFrame);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref _sprDefenseUserImg, charID);

        _lblDefenseUserLv.text = Text.Str("Lv ", level);
        _lblDefenseUserName.text = nickName;
        _lblDefenseUserMetaInfo.text = Text.Str(metaInfo);

        _buttonOK.enabled = true;
        _buttonText.color = Color.white;
    }

    /// <summary>
    /// Builds the rows from two requests: the friends that cannot be used, then the linked friends.
    /// If the first request fails, the panel is emptied; if the second fails, only a message box is
    /// shown.
    /// </summary>
    void refreshUserList()
    {
        // The list is cleared first, so every early return below leaves it empty.
        _listUsers.Clear();

        masquerade_netmodule.Res_SearchMap_GetListUnableFriend res_SearchMap_GetListUnableFriend = NetModule.SearchMap_GetListUnableFriend();
        if (res_SearchMap_GetListUnableFriend == null)
        {
            _dragPanelFriendList.RemoveAll();
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
            return;
        }
        else if(res_SearchMap_GetListUnableFriend.mResult != 0)
        {
            _dragPanelFriendList.RemoveAll();
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_SearchMap_GetListUnableFriend.mResult, null, false, false);
            return;
        }

        masquerade_netmodule.Res_Friend_GetLinkList res_Friend_GetLinkList = NetModule.Friend_GetLinkList();
        if (res_Friend_GetLinkList == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(99997, MODAL_TYPE.OK, null, false);
            return;
        }
        else if (res_Friend_GetLinkList.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Friend_GetLinkList.mResult, null, false, false);
            return;
        }

        PCData pcData = null;

        for (int i = 0; i < res_Friend_GetLinkList.mListUserInfo.Count; i++)
        {
            HunterDetailInfo hunterDetailInfo = new HunterDetailInfo();
            hunterDetailInfo.Info = res_Friend_GetLinkList.mListUserInfo[i];
            pcData = Singleton<DataMgr>.Inst.GetPCData(hunterDetailInfo.Info.mUsingCharacterID);
            hunterDetailInfo.CharClass = pcData.CharacterClass;
            hunterDetailInfo.IsSelect = false;
            // 0 means the friend is not in the unable list; the loop below overwrites it with the
            // status of the first entry whose user index matches.
            hunterDetailInfo.UserStatus = 0;

            EXPData expData = Singleton<DataMgr>.Inst.GetExpData(hunterDetailInfo.Info.mLevel);
            hunterDetailInfo.CostHunting = expData.SearchMoney;

            for (int j = 0; j < res_SearchMap_GetListUnableFriend.mlistUnableUsingFriend.Count; j++)
            {
                if(hunterDetailInfo.Info.mUserIdx == res_SearchMap_GetListUnableFriend.mlistUnableUsingFriend[j].mFriendUserIdx)
                {
                    hunterDetailInfo.UserStatus = res_SearchMap_GetListUnableFriend.mlistUnableUsingFriend[j].mStatus;
                    break;
                }
            }

            _listUsers.Add(hunterDetailInfo);
        }

        // Friends with status 0 come first, and within each group a higher mMetaData comes first.
        // For rows (status 0, meta 50), (status 2, meta 90) and (status 0, meta 70), the order is
        // 70, 50, 90. List.Sort is not stable, so rows that tie may swap between refreshes.
        _listUsers.Sort((HunterDetailInfo a, HunterDetailInfo b) => {
            if (a.UserStatus != 0 && b.UserStatus == 0)
                return 1;

            if (a.UserStatus == 0 && b.UserStatus != 0)
                return -1;

            return b.Info.mMetaData.CompareTo(a.Info.mMetaData);
        });

        _dragPanelFriendList.Init(_listUsers.Count, delegateFriendInfo, null);
    }

    /// <summary>
    /// The target is hidden first and shown only after the index is in range, a UIMineUserInfo
    /// exists and its Init succeeds, so any failed check leaves the slot hidden.
    /// </summary>
    void delegateFriendInfo(UIListItem item, int slotIndex)
    {
        item.Target.SetActive(false);

        if (slotIndex < 0 || slotIndex >= _listUsers.Count)
            return;

        UIMineUserInfo btn = item.Target.GetComponent<UIMineUserInfo>();
        if(btn == null)
            return;

        // IsSelect is recomputed on every draw, so calling Refresh after changing
        // _selectedUserIndex is enough to move the highlight.
        _listUsers[slotIndex].IsSelect = _selectedUserIndex == slotIndex;
        bool ret = btn.Init(gameObject, _mineInfo.mMineType, _listUsers[slotIndex].CharClass, _listUsers[slotIndex].Info.mBadgeID, _listUsers[slotIndex].Info.mNickname
            , _listUsers[slotIndex].Info.mLevel, _listUsers[slotIndex].Info.mMetaData, _listUsers[slotIndex].UserStatus, _listUsers[slotIndex].IsSelect, _listUsers[slotIndex].BattleResult, -1);
        
        if (!ret)
            return;

        item.Target.SetActive(true);
    }

    /// <summary>
    /// Takes an index into the sorted _listUsers; Refresh then redraws the visible rows so the old
    /// highlight goes away.
    /// </summary>
    void selectListItem(int index)
    {
        showDefenseUser(_listUsers[index].Info.mBadgeID, _listUsers[index].Info.mUsingCharacterID, _listUsers[index].Info.mLevel, _listUsers[index].Info.mNickname, _listUsers[index].Info.mMetaData);
        _selectedUserIndex = index;
        _dragPanelFriendList.Refresh();
    }

    /// <summary>
    /// Opens the detail popup for one friend. The flag is lowered as soon as the request returns
    /// and before its result is checked, so a failed request does not block later calls.
    /// </summary>
    void viewUserDetailInfo(int index)
    {
        if (_isShowUserDetailInfo)
            return;

        _isShowUserDetailInfo = true;
        masquerade_netmodule.Res_General_GetOtherUserInfo res_General_GetOtherUserInfo = NetModule.General_GetOtherUserInfo(_listUsers[index].Info.mUserIdx);
        _isShowUserDetailInfo = false;
        if (res_General_GetOtherUserInfo == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(99997, MODAL_TYPE.OK, null, false);
            return;
        }
        else if (res_General_GetOtherUserInfo.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_General_GetOtherUserInfo.mResult, null, false, false);
            return;
        }

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.UserDetailInfo, res_General_GetOtherUserInfo);
    }

    public void OnClick_ClearDefenseUser()
    {
        if (_mineInfo.mMineType != 0)
            return;

        clearDefenseUser();
        _selectedUserIndex = -1;
        // The panel is redrawn so the row highlight goes away together with the slot.
        _dragPanelFriendList.Refresh();
    }

    /// <summary>
    /// Set only while a dig-start or dig-end request is running, so a click during that request
    /// returns at once. It is lowered before the result is checked, so errors do not lock the
    /// button.
    /// </summary>
    bool _isOnClick_OK = false;

    public void OnClick_OK()
    {
        // Type 0 starts a dig with the selected friend, type 1 only closes the popup, and type 2
        // sends the end request and stores the returned gold and ruby. Any other type does
        // nothing.
        if (_mineInfo.mMineType == 0)
        {
            if (_isOnClick_OK)
                return;

            _isOnClick_OK = true;
            // _selectedUserIndex must be a valid index here; selectListItem sets it when it
            // enables the OK button.
            masquerade_netmodule.Res_Mine_DigStart res = NetModule.Mine_DigStart(_mineInfo.mMineIdx, _listUsers[_selectedUserIndex].Info.mUserIdx);
            _isOnClick_OK = false;
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
                return;
            }
            else if (res.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null, false, false);
                return;
            }

            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
            // DontRequireReceiver means no error is raised if the Mine popup has no
            // refreshMineList handler.
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Mine, "refreshMineList", SendMessageOptions.DontRequireReceiver);
        }
        else if (_mineInfo.mMineType == 1)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
        }
        else if (_mineInfo.mMineType == 2)
        {
            if (_isOnClick_OK)
                return;

            _isOnClick_OK = true;
            masquerade_netmodule.Res_Mine_DigEnd res = NetModule.Mine_DigEnd(_mineInfo.mMineIdx);
            _isOnClick_OK = false;
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
                return;
            }
            else if (res.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null, false, false);
                return;
            }

            // The server's remaining ruby and gold replace the local values rather than being
            // added to them.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Mine, "refreshMineList", SendMessageOptions.DontRequireReceiver);
        }
    }
}
