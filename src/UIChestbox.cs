/*
 * Drives the chest box popup. On Init it fetches the chest status from the server, totals the
 * normal and rare boxes the player holds, and sets up each UIChestboxItem slot as assigned, empty
 * or locked. The two box buttons ask the server to place one box in the first empty slot, then
 * lower the local count and refresh the guide text. Slots report the start and end of an opening
 * through SendMessage to onStartOpeningBox and onCompleteOpeningBox, and while any opening is
 * pending, exit and both assign buttons do nothing. On exit the cached status is cleared and a
 * city-info flag records whether any slot still has a box counting down.
 */
using UnityEngine;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIChestbox : BasePopup
{
    [SerializeField] private UILabel                _lblGuide;
    [SerializeField] private UIChestboxItem[]       _chestBoxItems;
    [SerializeField] private UILabel                _lblNormalBoxCount;
    [SerializeField] private UILabel                _lblRareBoxCount;

    /// <summary>
    /// Normal boxes held but not yet placed in a slot. Init sums this from the status response and
    /// OnClick_NormalBox decrements it after each successful assign.
    /// </summary>
    private int                                     _normalChestboxCount;

    /// <summary>
    /// Rare boxes held but not yet placed in a slot. Init fills it and OnClick_RareBox decrements
    /// it.
    /// </summary>
    private int                                     _rearChestboxCount;

    /// <summary>
    /// Count of slot openings in progress, raised and lowered by the slots through SendMessage; any
    /// value above zero blocks exit and both assign buttons.
    /// </summary>
    private byte                                    _isOpeningBox;

    /// <summary>
    /// Reentry guard for OnClick_NormalBox. It is held for the whole slot search and cleared on
    /// every return path.
    /// </summary>
    private bool                                    _isOnClick_NormalBox;

    private bool                                    _isOnClick_RareBox;

    // 결과 패널.
    [SerializeField] private GameObject             _goRewardPanel;
    [SerializeField] private UILabel                _lblRewardTitle;
    [SerializeField] private UIGrid                 _gridParentRewardItem;
    /// <summary>
    /// Reward icons built by GlobalFunction.ShowRewardItemList; passed by ref so that call can fill
    /// or replace the list on each opening.
    /// </summary>
    private List<UIGameItemSimpleIconInfo>          _listRewardItem;

    /// <summary>
    /// Item IDs that identify the two box kinds. They are matched against both the held-item list
    /// and the slot assignments, and are sent with Chestbox_Assign.
    /// </summary>
    private int                                     _normalChestboxID = 900011000;
    private int                                     _rareChestboxID = 900012000;

    /// <summary>
    /// Drops references to the serialized widgets and reward icons when the popup is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        _lblGuide = null;

        if (null != _chestBoxItems)
        {
            for (int i = 0; i < _chestBoxItems.Length; i++)
            {
                _chestBoxItems[i] = null;
            }
        }
        _chestBoxItems = null;

        _lblNormalBoxCount = null;
        _lblRareBoxCount = null;

        if (null != _listRewardItem)
        {
            for (int i = 0; i < _listRewardItem.Count; i++)
            {
                _listRewardItem[i] = null;
            }
        }
        _listRewardItem = null;
    }

    /// <summary>
    /// Returns true only when the status request succeeds and every slot has been set up. Any
    /// exception is logged and reported as false.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            // 상자 정보 요청.
            LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo = NetModule.Chestbox_ViewStatusInfo();
            // A null response is shown as a lost connection. The response stays on LobbyMgr until
            // OnClick_Exit clears it.
            if (null == LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }

            // 네트워크 실패 체크.
            if (0 != LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mResult)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mResult);
                return false;
            }

            // 상자 갯수 체크.
            _normalChestboxCount = 0;
            _rearChestboxCount = 0;

            // The list may hold several entries with the same ID, so counts are summed: normal
            // entries of 3 and 2 give "x 5". Entries with other IDs are ignored.
            for (int i = 0; i < LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mChestItemList.Count; i++)
            {
                if (LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mChestItemList[i].mItemID == _normalChestboxID)
                {
                    _normalChestboxCount += LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mChestItemList[i].mItemCount;
                    continue;
                }
                if (LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mChestItemList[i].mItemID == _rareChestboxID)
                {
                    _rearChestboxCount += LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mChestItemList[i].mItemCount;
                    continue;
                }
            }
            _lblNormalBoxCount.text = "x " + _normalChestboxCount;
            _lblRareBoxCount.text = "x " + _rearChestboxCount;

            // 상자 슬롯 상태에 따른 초기화.
            byte boxType = 0;
            for (int i = 0; i < LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mAssignChestboxList.Count; i++)
            {
                if (LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mAssignChestboxList[i].mChestboxItemID == _normalChestboxID)
                {
                    boxType = 1;
                }
                else if (LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mAssignChestboxList[i].mChestboxItemID == _rareChestboxID)
                {
                    boxType = 2;
                }

                // mSlotNo is used directly as the array index, so the server's slot numbers must
                // lie within _chestBoxItems. Each assigned slot receives its remaining time and
                // its ruby cost to finish early.
                _chestBoxItems[LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mAssignChestboxList[i].mSlotNo].Init(this,
                        boxType,
                        LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mAssignChestboxList[i].mSlotNo,
                        LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mAssignChestboxList[i].mRemainTime,
                        LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mAssignChestboxList[i].mOpenUsingRuby);
            }

            // Slots the server did not fill become empty (type 0) below mMaxChestBoxSlot and
            // locked (type 99) from there on. With 4 widgets and a max of 3, index 3 is locked.
            for (int i = 0; i < _chestBoxItems.Length; i++)
            {
                if (_chestBoxItems[i].Initialized)
                    continue;
                
                if (i < LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo.mMaxChestBoxSlot)
                    _chestBoxItems[i].Init(this, 0, 0, 0, 0);
                else
                    _chestBoxItems[i].Init(this, 99, 0, 0, 0);
            }

            // 가이드 메세지.
            onUpdateGuideMsg();

            // The reward panel starts hidden and opens only through ShowRewardPanel.
            _goRewardPanel.SetActive(false);

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    public override void OnClick_Exit()
    {
        // Closing is refused while a box is being opened.
        if (0 < _isOpeningBox)
            return;

        // Clears the cached status and tells the search popup to refresh before the popup closes.
        LobbyMgr.Inst.Res_Chestbox_ViewStatusInfo = null;
        LobbyMgr.Inst.SendMessageToPopup("UIPopupSearch", "onRefreshUI", null);

        base.OnClick_Exit();

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();

        // 자동으로 열리는 것에 대한 체크를 하고 상자 버튼 활성화를 셋팅한다.
        bool isActiveChestBoxButton = false;
        // The flag becomes 1 if any slot holds a box whose timer is still running, and 0
        // otherwise.
        for (int i = 0; i < _chestBoxItems.Length; i++)
        {            
            if (!_chestBoxItems[i].IsEmpty && _chestBoxItems[i].IsRemainTime)
            {                
                isActiveChestBoxButton = true;
                break;
            }
        }

        LobbyInfo.General_CityInfo.mOpenChestCompleteCnt = isActiveChestBoxButton ? (byte)1 : (byte)0;
    }

    /// <summary>
    /// Places one normal box in the lowest-index empty slot. It requires that no opening is pending
    /// and that at least one box is held. If no slot is empty, nothing is sent. On a null or failed
    /// response the count is left unchanged.
    /// </summary>
    public void OnClick_NormalBox()
    {
        if (0 < _isOpeningBox)
            return;

        if (0 >= _normalChestboxCount)
            return;

        if (_isOnClick_NormalBox)
            return;

        _isOnClick_NormalBox = true;

        // 여분의 슬롯에 상자 채우기.
        for (int i = 0; i < _chestBoxItems.Length; i++ )
        {
            if (!_chestBoxItems[i].IsEmpty)
                continue;
            
            Res_Chestbox_Assign resAssign = NetModule.Chestbox_Assign((byte)i, _normalChestboxID);
            if (null == resAssign)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                _isOnClick_NormalBox = false;
                return;
            }
                
            if (0 != resAssign.mResult)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resAssign.mResult);
                _isOnClick_NormalBox = false;
                return;
            }

            // The slot becomes type 1, using the timer and cost returned by the server.
            _chestBoxItems[i].Init(this, 1, (byte)i, resAssign.mChestboxInfo.mRemainTime, resAssign.mChestboxInfo.mOpenUsingRuby);
            _normalChestboxCount--;
            _lblNormalBoxCount.text = "x " + _normalChestboxCount; ;

            // 가이드 메세지.
            onUpdateGuideMsg();
            _isOnClick_NormalBox = false;
            return;
        }
        _isOnClick_NormalBox = false;
    }

    /// <summary>
    /// Places one rare box in the lowest-index empty slot. Here the guard is set only around the
    /// assign request and is cleared as soon as it returns, before the result is checked.
    /// </summary>
    public void OnClick_RareBox()
    {
        if (0 < _isOpeningBox)
            return;

        if (0 >= _rearChestboxCount)
            return;

        for (int i = 0; i < _chestBoxItems.Length; i++)
        {
            if (!_chestBoxItems[i].IsEmpty)
                continue;

            if (_isOnClick_RareBox)
                return;

            _isOnClick_RareBox = true;

            // 여분의 슬롯에 상자 채우기.
            Res_Chestbox_Assign resAssign = NetModule.Chestbox_Assign((byte)i, _rareChestboxID);

            _isOnClick_RareBox = false;

            if (null == resAssign)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }

            if (0 != resAssign.mResult)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resAssign.mResult);
                return;
            }

            // The slot becomes type 2, using the server's timer and cost, and one rare box is
            // taken off the count.
            _chestBoxItems[i].Init(this, 2, (byte)i, resAssign.mChestboxInfo.mRemainTime, resAssign.mChestboxInfo.mOpenUsingRuby);
            _rearChestboxCount--;
            _lblRareBoxCount.text = "x " + _rearChestboxCount;

            // 가이드 메세지.
            onUpdateGuideMsg();
            
            return;
        }
    }

    /// <summary>
    /// The guide stays empty unless at least one slot is empty. It shows 112204 while boxes remain
    /// to be placed and 112209 when none are left. Slots also call this through SendMessage after
    /// they empty.
    /// </summary>
    private void onUpdateGuideMsg()
    {
        _lblGuide.text = string.Empty;

        for (int i = 0; i < _chestBoxItems.Length; i++)
        {
            if (_chestBoxItems[i].IsEmpty)
            {
                if (0 < _normalChestboxCount + _rearChestboxCount)
                    _lblGuide.text = Singleton<DataMgr>.Inst.GetStringNameData(112204);
                else
                    _lblGuide.text = Singleton<DataMgr>.Inst.GetStringNameData(112209);

                break;
            }
        }
    }

    private void onStartOpeningBox()
    {
        // Reached by SendMessage from a slot just before its open effect starts.
        _isOpeningBox++;
    }

    private void onCompleteOpeningBox()
    {
        // Reached by SendMessage from a slot after its reward has been shown; it must pair with
        // onStartOpeningBox.
        _isOpeningBox--;
    }

    /// <summary>
    /// Called by a slot when its open effect ends. boxType 1 selects title 112207, and any other
    /// value selects 112208. Ruby and gold are set to the server's totals rather than added to.
    /// </summary>
    public void ShowRewardPanel(int boxType, Res_Chestbox_Open res)
    {
        _goRewardPanel.SetActive(true);
        _lblRewardTitle.text = (1 == boxType) ? Singleton<DataMgr>.Inst.GetStringNameData(112207) : Singleton<DataMgr>.Inst.GetStringNameData(112208);

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;

        GlobalFunction.ShowRewardItemList(GlobalFunction.RewardItemlistType.CHESTBOX
                        , _gridParentRewardItem.transform
                        , ref _listRewardItem
                        , res.mItemVersion
                        , res.mListAddItem_Equip
                        , res.mListAddItem
                        , res.mNewMask
                        , res.mAddGold
                        , res.mAddRuby);
        
        // Lays out the newly created icons in the grid.
        _gridParentRewardItem.Reposition();
    }

    public void OnClick_ConfirmReward()
    {
        // Only hides the panel; the slot was already emptied before the panel opened.
        _goRewardPanel.SetActive(false);
    }
}
