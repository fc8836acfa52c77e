/*
 * Runs a results popup that feeds leftover item pieces from a stage into a gamble. Init turns each
 * non-empty stack from the stage's item, jewel and equipment lists into a checkable entry in
 * _itemInfoList, and a recycled scroll panel shows that list. Checking or unchecking entries
 * changes the piece total, which gates the gamble button and feeds the yield and rare-chance
 * labels. A gamble sends every checked piece to the server and applies the result to the user's
 * inventory. It then rebuilds the list from only the returned items, tagging rare ones, and
 * refreshes the labels shortly after. _isOnClick_GambleHammer is shared by the gamble, retry,
 * next-stage and field-map handlers, so none of them act while a request or its effect is running.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

#endregion

public class UIGambleHammer : BasePopup
{
    /// <summary>
    /// One row of the scroll list, wrapping an inventory stack with the popup's own selection and
    /// rarity flags.
    /// </summary>
    public class GambleItemInfo
    {
        public ItemInfo ItemInfo;
        /// <summary>
        /// Set only by CreateItemList after at least one gamble, when the item's ID appears in the
        /// character class's rare pocket.
        /// </summary>
        public bool IsRare;
        /// <summary>
        /// Every entry starts checked, so by default all listed pieces go into the next gamble.
        /// </summary>
        public bool IsCheck = true;
    }

    public DefaultDelegate DeleOnShow;

    [SerializeField]
    private UIDraggableRecyclePanel _draggablePanel;

    [SerializeField]
    private UILabel _lblNotice;
    [SerializeField]
    private UILabel _lblGambleItemCountContent;
    [SerializeField]
    private UILabel _lblGambleItemCount;
    [SerializeField]
    private UILabel _lblAfterTakeItemCount;
    [SerializeField]
    private UILabel _lblRareProbability;
    [SerializeField]
    private UILabel _lblGamblingCount;
    [SerializeField]
    private UISprite _sprRubyIcon;
    [SerializeField]
    private UILabel _lblRubyCount;

    [SerializeField]
    private UIGameItemIconInfo[] _desireItems;
    [SerializeField]
    private UIMaskPartsSimpleInfo _maskPartsSimpleInfo;

    [SerializeField]
    private UIButton _btnGambling;
    [SerializeField]
    private NSUIEffect _goEffHammering;
    [SerializeField]
    private UISprite _sprGameButtonDisable;
    [SerializeField]
    private GameObject _goNextStageBtn;
    [SerializeField]
    private GameObject _goRetryStage;

    /// <summary>
    /// Number of gambles started since Init reset it. A non-zero value turns on rare tagging in
    /// CreateItemList and adds 50 per gamble to the displayed bonus.
    /// </summary>
    private int _gambleCount;
    /// <summary>
    /// Backing data for the scroll panel. Slot indices handed to callback_changeSlotItem index
    /// straight into this list.
    /// </summary>
    private List<GambleItemInfo> _itemInfoList = new List<GambleItemInfo>();
    /// <summary>
    /// Holds Init parameters 3 to 5: the spot to move to, a value passed through untouched, and an
    /// int stage argument used by OnClick_NextStage.
    /// </summary>
    private object[] _nextStagePopupInfo;

    /// <summary>
    /// Set when a gamble starts. Cleared only by onFinishEffect or by a failed request.
    /// </summary>
    private bool _isOnClick_GambleHammer;
    
    /// <summary>
    /// Rare bonus per piece, indexed by star level 0 to 5. Equipment and jewels use this table.
    /// </summary>
    int[] jewelRareBonus = {0, 50, 100, 200, 400, 800};
    /// <summary>
    /// Same indexing for material items, with smaller values.
    /// </summary>
    int[] materialRareBonus = {0, 10, 20, 40, 80, 160};
    
    /// <summary>
    /// Expects paramList as: [0] general items, [1] jewels, [2] equipment, then three next-stage
    /// values. Returns false and logs the exception if any step throws.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            // These global NGUI handlers are removed in OnDisable, so each Init must be balanced
            // by a disable or the handlers run twice.
            UICamera.onPress += onPressEvent;
            UICamera.onDrag += onDragEvent;

            var itemInfoList = (List<ItemInfo>) paramList[0];
            var itemJewelList = (List<ItemInfo_Jewel>) paramList[1];
            var itemEquipList = (List<ItemInfo_Equip>) paramList[2];

            _goRetryStage.SetActive(
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(
                    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.SpotType));

            // The next-stage button appears only when both the target spot and the stage argument
            // are non-zero.
            _goNextStageBtn.SetActive(((int) paramList[3] != 0) && ((int) paramList[5] != 0));

            if (paramList.Length >= 4)
            {
                _nextStagePopupInfo = new object[3];
                _nextStagePopupInfo[0] = paramList[3];
                _nextStagePopupInfo[1] = paramList[4];
                _nextStagePopupInfo[2] = paramList[5];
            }

            // The desired-item icons depend only on the current stage and character class, not on
            // the result lists.
            updateUIforDesireItemList();

            // The list must be built before the panel is initialised, because Init takes its row
            // count.
            CreateItemList(itemInfoList, itemJewelList, itemEquipList);

            // Scrollview Init
            _draggablePanel.Init(_itemInfoList.Count, callback_changeSlotItem);

            // 필요정보 갱신
            showBtnGambling();
            showGambleInfo();

            // On a fresh popup this is already zero when CreateItemList runs, so the stage's own
            // drops are never tagged rare. It is reset here so the try bonus starts from nothing.
            _gambleCount = 0;

            // Callers are notified only after the list and labels are ready.
            if (DeleOnShow != null)
                DeleOnShow();

            // The hammer effect is stopped so it does not show before the first gamble.
            if (_goEffHammering != null)
                _goEffHammering.Stop();

            return true;
        }
        catch (Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
    }

    /// <summary>
    /// Unsubscribing here, not in OnDestroy, means a hidden popup stops reacting to global presses
    /// and drags.
    /// </summary>
    private void OnDisable()
    {
        UICamera.onPress -= onPressEvent;
        UICamera.onDrag -= onDragEvent;
    }

    /// <summary>
    /// Forwards a press to the scroll panel only when the pressed object sits somewhere below the
    /// panel. The walk starts at the parent, so pressing the panel object itself is ignored.
    /// </summary>
    private void onPressEvent(GameObject go, bool state)
    {
        var find_parent = false;
        var parent = go.transform.parent;
        while (parent != null)
        {
            if (parent.gameObject.GetInstanceID() == _draggablePanel.gameObject.GetInstanceID())
            {
                find_parent = true;
                break;
            }

            parent = parent.parent;
        }

        if (find_parent)
            _draggablePanel.Press(state);
    }

    /// <summary>
    /// Every drag anywhere on screen is forwarded. The panel is expected to act only while a press
    /// it accepted is active.
    /// </summary>
    private void onDragEvent(GameObject go, Vector2 delta)
    {
        _draggablePanel.Drag();
    }

    /// <summary>
    /// Clears and refills the list: jewels first, then equipment, then general items, so their
    /// order on screen follows that grouping. Stacks with a count of zero or less are skipped.
    /// </summary>
    private void CreateItemList(List<ItemInfo> itemInfoList, List<ItemInfo_Jewel> itemJewelList, List<ItemInfo_Equip> itemEquipList)
    {
        _itemInfoList.Clear();
        for (int i = 0; i < itemJewelList.Count; i++)
        {
            if (itemJewelList[i].mCnt <= 0)
                continue;

            var s = new GambleItemInfo();
            s.ItemInfo = itemJewelList[i];
            s.IsCheck = true;
            _itemInfoList.Add(s);
        }

        for (int i = 0; i < itemEquipList.Count; i++)
        {
            if (itemEquipList[i].mCnt <= 0)
                continue;

            var s = new GambleItemInfo();
            s.ItemInfo = itemEquipList[i];
            s.IsCheck = true;
            _itemInfoList.Add(s);
        }

        for (int i = 0; i < itemInfoList.Count; i++)
        {
            if (itemInfoList[i].mCnt <= 0)
                continue;

            var s = new GambleItemInfo();
            s.ItemInfo = itemInfoList[i];
            s.IsCheck = true;
            _itemInfoList.Add(s);
        }

        // Compare Prefer Item
        var stageData = Singleton<DataMgr>.Inst.GetStageData(
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID);
        var stageDropData = Singleton<DataMgr>.Inst.GetStageDropData(stageData.StageDropData_Index);
        ItemPocketData itemPocketData = null;

        // The rare pocket is chosen by the active character's class. The same choice is made again
        // in showGambleInfo.
        switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass)
        {
            case CharacterClass.Lambast:
                itemPocketData = Singleton<DataMgr>.Inst.GetItemPocketData(stageDropData.GHRare_PocketIndexForLambast);
                break;
            case CharacterClass.Phaedra:
                itemPocketData = Singleton<DataMgr>.Inst.GetItemPocketData(stageDropData.GHRare_PocketIndexForPhaedra);
                break;
            case CharacterClass.Reaper:
                itemPocketData = Singleton<DataMgr>.Inst.GetItemPocketData(stageDropData.GHRare_PocketIndexForReaper);
                break;
        }

        // Rare tagging happens only after a gamble. An item is rare when its data ID matches any
        // item index in the class's rare pocket. Only the first match is needed.
        if (_gambleCount != 0)
        {
            for (int i = 0; i < _itemInfoList.Count; ++i)
            {
                for (int j = 0; j < itemPocketData.StructItemGroup.Length; ++j)
                {
                    if (itemPocketData.StructItemGroup[j].ItemIndex != _itemInfoList[i].ItemInfo.mID)
                        continue;

                    ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(itemPocketData.StructItemGroup[j].ItemIndex);
                    Debug.Log("##[Info] IsRare [" + itemData.Index + ":" + itemData.StringIndex + "]");
                    _itemInfoList[i].IsRare = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Slots are hidden first, so an out-of-range index, a missing component or a failed InitByIID
    /// all leave the slot invisible rather than showing stale data.
    /// </summary>
    private void callback_changeSlotItem(UIListItem item, int index)
    {
        item.Target.SetActive(false);

        if (index < 0 || index >= _itemInfoList.Count)
            return;

        var ui = item.Target.GetComponent<UIGameRewardGambleItemSimpleInfo>();

        if (ui == null)
            return;

        // The row is bound to this popup's GameObject with the stack's instance index, count and
        // flags. The row component uses the instance index, not the data ID.
        if (ui.InitByIID(gameObject, _itemInfoList[index].ItemInfo.mIdx, _itemInfoList[index].ItemInfo.mCnt, _itemInfoList[index].IsCheck, _itemInfoList[index].IsRare) == false)
            return;

        item.Target.gameObject.SetActive(true);
    }

    /// <summary>
    /// A gamble needs a free count or enough ruby, at least two checked pieces, and no gamble
    /// already running.
    /// </summary>
    public void OnClick_GambleHammer()
    {
        // Both conditions must hold to block. With one free gamble left, the ruby balance is not
        // checked at all.
        if ((ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount <= 0)
            && (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby <
                (int) Singleton<DataMgr>.Inst.GetFormulaValue(Formula.GambleHammer_GamblingRuby)))
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112901);
            return;
        }

        // For example, a single checked piece gives a count of 1 and nothing happens. The button
        // is also disabled in that case by showBtnGambling.
        if (GetItemPieceCount() <= 1)
            return;

        if (_isOnClick_GambleHammer == true)
            return;

        // The lock is cleared in onFinishEffect, or when the request fails. If there is no effect
        // object to play, it stays set and this button, retry, next stage and the map button all
        // stop responding.
        _isOnClick_GambleHammer = true;

        // Counted before the request, so the rare tagging and try bonus in the rebuilt list
        // already include this gamble.
        _gambleCount++;

        requestGambleHammer();
    }

    /// <summary>
    /// Toggles one row's selection, then recomputes the piece count, labels and button state, and
    /// redraws the visible rows.
    /// </summary>
    private void onClickCheck(int index)
    {
        _itemInfoList[index].IsCheck = !_itemInfoList[index].IsCheck;

        var itemCount = GetItemPieceCount();

        _lblGambleItemCount.text = itemCount.ToString();

        showGambleInfo();
        showBtnGambling();
        _draggablePanel.Refresh();
    }

    /// <summary>
    /// Equipment tooltips are keyed by instance index, because each piece can differ. Other types
    /// use the shared data ID.
    /// </summary>
    private void onClickItemInfo(int index)
    {
        if (GlobalFunction.GetItemType(_itemInfoList[index].ItemInfo.mID) != ITEMTYPE.EQUIPMENT)
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipItemDetailInfo(
                _itemInfoList[index].ItemInfo.mID);
        else
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipEquipItemDetailInfo(
                _itemInfoList[index].ItemInfo.mIdx);
    }

    // 다시 하기
    public void OnClick_RetryGame()
    {
        // Ignored while a gamble is running, so the scene cannot change under a pending request or
        // effect.
        if (_isOnClick_GambleHammer == true)
            return;

        Debug.Log("##[Info]## 다시하기 버튼 연결");

        // Routes the next lobby load to the field map with the start-stage popup open for the same
        // spot and stage, which replays it.
        LobbyInfo.NextLobbyPage = UIWndMgr.GetPageName(BASE_PAGE.FieldMap);
        LobbyInfo.NextLobbyPopup = UIWndMgr.GetPopupName(BASE_POPUP.StartStage);

        LobbyInfo.NextLobbyPopupParamList = new object[3]
        {
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(),
            null,
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID
        };

        // The scene load is requested before the stage is destroyed.
        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadScene("FieldMapUI");
        ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
    }

    // 다음 스테이지
    public void OnClick_NextStage()
    {
        // Does nothing when Init did not store next-stage values.
        if (_nextStagePopupInfo == null)
            return;

        if (_isOnClick_GambleHammer == true)
            return;

        Debug.Log("##[Info]## 다음 스테이지 버튼 연결");

        LobbyInfo.NextLobbyPage = UIWndMgr.GetPageName(BASE_PAGE.FieldMap);
        LobbyInfo.NextLobbyPopup = UIWndMgr.GetPopupName(BASE_POPUP.StartStage);

        // The current spot must be switched first, so GetCurrSpot below returns the next stage's
        // spot for the popup parameters.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot((int) _nextStagePopupInfo[0]);

        LobbyInfo.NextLobbyPopupParamList = new object[3]
        {
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(), _nextStagePopupInfo[1],
            (int) _nextStagePopupInfo[2]
        };

        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadScene("FieldMapUI");
        ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
    }

    // 스테이지 맵
    public void OnClick_ToFieldMap()
    {
        // Also blocked during a gamble. The stage-failed inspection flag is cleared before
        // leaving.
        if (_isOnClick_GambleHammer == true)
            return;

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsShowInspectByStageFailed = false;

        MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonToFieldMap();
    }

    /// <summary>
    /// Fills up to five desired-reward icons from the stage's table for the active class. Icons
    /// past the table's length are left as they are.
    /// </summary>
    private void updateUIforDesireItemList()
    {
        var spotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
        var stageData = Singleton<DataMgr>.Inst.GetStageData(spotInfo.StageID);

        switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp
            .CharClass)
        {
            case CharacterClass.Lambast:
                for (int i = 0; i < stageData.StructDisplayGHItemLambast.Length && i < 5; i++)
                {
                    // The two star-grade values are passed as star grade and enhance level. The
                    // final false has no effect in setRewardItem.
                    setRewardItem(_desireItems[i],
                        stageData.StructDisplayGHItemLambast[i].Display_GHRewardItemType_4Lambast,
                        stageData.StructDisplayGHItemLambast[i].Display_GHRewardItemIndex_4Lambast,
                        stageData.StructDisplayGHItemLambast[i].Display_GHRewardItemIndex_4Lambast_StarGrade[0],
                        stageData.StructDisplayGHItemLambast[i].Display_GHRewardItemIndex_4Lambast_StarGrade[1],
                        false);
                }
                break;
            case CharacterClass.Phaedra:
                for (int i = 0; i < stageData.StructDisplayGHItemPhaedra.Length && i < 5; i++)
                {
                    setRewardItem(_desireItems[i],
                        stageData.StructDisplayGHItemPhaedra[i].Display_GHRewardItemType_4Phaedra,
                        stageData.StructDisplayGHItemPhaedra[i].Display_GHRewardItemIndex_4Phaedra,
                        stageData.StructDisplayGHItemPhaedra[i].Display_GHRewardItemIndex_4Phaedra_StarGrade[0],
                        stageData.StructDisplayGHItemPhaedra[i].Display_GHRewardItemIndex_4Phaedra_StarGrade[1],
                        false);
                }
                break;
            case CharacterClass.Reaper:
                for (int i = 0; i < stageData.StructDisplayGHItemReaper.Length && i < 5; i++)
                {
                    setRewardItem(_desireItems[i],
                        stageData.StructDisplayGHItemReaper[i].Display_GHRewardItemType_4Reaper,
                        stageData.StructDisplayGHItemReaper[i].Display_GHRewardItemIndex_4Reaper,
                        stageData.StructDisplayGHItemReaper[i].Display_GHRewardItemIndex_4Reaper_StarGrade[0],
                        stageData.StructDisplayGHItemReaper[i].Display_GHRewardItemIndex_4Reaper_StarGrade[1],
                        false);
                }
                break;
        }

        // 장비정보 컨펌클릭으로 사라지게 설정.
        _maskPartsSimpleInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// An item index of zero marks an empty table row and hides the icon. Masks get a click
    /// callback that opens the parts panel; other types show only the item.
    /// </summary>
    private void setRewardItem(UIGameItemIconInfo itemIcon, ItemType itemType, int index, int starGrade,
        int enhanceLevel, bool gambleHammer)
    {
        if (index != 0)
        {
            itemIcon.gameObject.SetActive(true);
            if (itemType == ItemType.Mask)
                itemIcon.InitByMaskID(gameObject, index, starGrade, enhanceLevel,
                    delegateSelectMaskItemIcon);
            else
                itemIcon.InitByDataID(gameObject, index);
        }
        else
        {
            itemIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adapter matching the icon's three-argument callback to onSelectMaskItemIcon.
    /// </summary>
    private void delegateSelectMaskItemIcon(int maskId, int starGrade, int enhanceLevel)
    {
        onSelectMaskItemIcon(maskId, starGrade, enhanceLevel, false);
    }

    /// <summary>
    /// Opens the parts panel for a mask, listing one derived equipment ID per slot. Unknown mask
    /// IDs are ignored.
    /// </summary>
    private void onSelectMaskItemIcon(int maskId, int starGrade, int enhanceLevel, bool gambleHammer)
    {
        var data = Singleton<DataMgr>.Inst.GetMaskData(maskId);

        if (data == null)
            return;

        UIGameItemIconInfo itemIcon = null;

        // Finds the icon that was clicked. If no icon matches, itemIcon stays null and is passed
        // that way.
        for (int i = 0; i < _desireItems.Length; i++)
        {
            if (_desireItems[i].MaskIconID == maskId)
            {
                itemIcon = _desireItems[i];
                break;
            }
        }

        var _showRatePartEquips = new List<int>();

        int _grandPowerTableIdx = 0;
        int _gradeValue = 0;

        // Each slot's ID keeps its ten-thousands block and its last digit. Star grade is added in
        // the thousands and the enhance level is added on top. For example, 123457 with star 3 and
        // enhance 2 gives 120000 + 3000 + 7 + 2 = 123009.
        for (int i = 0; i < data.StructSlotGroup.Length; i++)
        {
            _grandPowerTableIdx = data.StructSlotGroup[i].Slot_EquipmentIndex % 10;                //1의 자리
            _gradeValue = data.StructSlotGroup[i].Slot_EquipmentIndex / 10000 * 10000;             //10000의 자리
            _showRatePartEquips.Add(_gradeValue + (starGrade * 1000) + _grandPowerTableIdx + enhanceLevel);
        }

        _maskPartsSimpleInfo.Show(this.gameObject, data.StringIndex, _showRatePartEquips, itemIcon);
    }

    /// <summary>
    /// Updates the notice text and gamble button from the checked piece count, and shows either the
    /// free-gamble counter or the ruby cost.
    /// </summary>
    private void showBtnGambling()
    {
        bool canGambling = GetItemPieceCount() > 1;
        if (canGambling)
        {
            _lblNotice.text = Singleton<DataMgr>.Inst.GetStringNameData(106009);
        }
        else
        {
            _lblNotice.text = Singleton<DataMgr>.Inst.GetStringNameData(106005);
        }

        _btnGambling.enabled = canGambling;

        // With at least one free gamble, the counter is shown and the ruby icon and cost are
        // hidden. At zero, the reverse happens.
        var canGambleFreeCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount >= 1;
        _lblGamblingCount.enabled = canGambleFreeCount;
        _lblGamblingCount.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(116011),
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount,
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GambleHammer_DailyLimit);

        _sprRubyIcon.enabled = !canGambleFreeCount;
        _lblRubyCount.enabled = !canGambleFreeCount;
        _lblRubyCount.text = Singleton<DataMgr>.Inst.GetFormulaValue(Formula.GambleHammer_GamblingRuby).ToString();
    }

    /// <summary>
    /// Counts checked entries, not pieces. For example, five entries with two unchecked gives 3.
    /// </summary>
    private int GetGamebleMaterialCount()
    {
        var materialCount = _itemInfoList.Count;

        for (int i = 0; i < _itemInfoList.Count; i++)
        {
            if (!_itemInfoList[i].IsCheck)
            {
                materialCount -= 1;
            }
        }

        return materialCount;
    }

    /// <summary>
    /// Sums the stack counts of checked entries. This total drives every gate that requires more
    /// than one piece.
    /// </summary>
    private int GetItemPieceCount()
    {
        var itemPieceCount = 0;

        for (int i = 0; i < _itemInfoList.Count; i++)
        {
            if (_itemInfoList[i].IsCheck)
                itemPieceCount += _itemInfoList[i].ItemInfo.mCnt;
        }

        return itemPieceCount;
    }

    #region 보상정보
    /// <summary>
    /// Computes the displayed yield range and rare chance from the checked piece count, the stage's
    /// rare pocket weights and the bonus tables.
    /// </summary>
    private void showGambleInfo()
    {
        var spotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
        var itemPieceCount = GetItemPieceCount();

        // Red labels and the disabled overlay mark a count of one or fewer, the same threshold
        // used by the gamble gate.
        _lblGambleItemCountContent.color = (itemPieceCount > 1) ? Color.white : Color.red;
        _lblGambleItemCount.color = (itemPieceCount > 1) ? Color.white : Color.red;
        NGUITools.SetActive(_sprGameButtonDisable.gameObject, itemPieceCount <= 1);

        // Integer truncation of the range. For example, 10 pieces give 10 / 3 = 3 and 10 / 1.5 =
        // 6.67, so the range is 3 to 6.
        var minItemCount = (int) (itemPieceCount / 3f);
        var maxItemCount = (int) (itemPieceCount / 1.5f);

        var stageData = Singleton<DataMgr>.Inst.GetStageData(spotInfo.StageID);
        // With no stage data, the colours are already updated but the count, range and chance
        // labels keep their old text.
        if (stageData == null)
        {
            Debug.Log("##[Error] Not Find StageData : " + spotInfo.StageID);
            return;
        }

        var stageDropData = Singleton<DataMgr>.Inst.GetStageDropData(stageData.StageDropData_Index);
        ItemPocketData itemPocketData = null;

        var userCharInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;

        float gambleRareItemRate = 0f;
        
        switch (userCharInfo.Data.CharacterClass)
        {
            case CharacterClass.Lambast:
                itemPocketData = Singleton<DataMgr>.Inst.GetItemPocketData(stageDropData.GHRare_PocketIndexForLambast);
                break;
            case CharacterClass.Phaedra:
                itemPocketData = Singleton<DataMgr>.Inst.GetItemPocketData(stageDropData.GHRare_PocketIndexForPhaedra);
                break;
            case CharacterClass.Reaper:
                itemPocketData = Singleton<DataMgr>.Inst.GetItemPocketData(stageDropData.GHRare_PocketIndexForReaper);
                break;
        }

        // Weights come from Rate_Max, and rows with item index zero are skipped.
        for (int i = 0; i < itemPocketData.StructItemGroup.Length; i++)
        {
            if (itemPocketData.StructItemGroup[i].ItemIndex == 0)
                continue;

            gambleRareItemRate += itemPocketData.StructItemGroup[i].Rate_Max;
        }

        float gambleCommonItemRate = 0f;
        
        // The general pocket's weights form the denominator along with the class pocket's weights.
        itemPocketData = Singleton<DataMgr>.Inst.GetItemPocketData(stageDropData.GHRare_PocketIndex);
        for (int i = 0; i < itemPocketData.StructItemGroup.Length; i++)
        {
            if (itemPocketData.StructItemGroup[i].ItemIndex == 0)
                continue;

            gambleCommonItemRate += itemPocketData.StructItemGroup[i].Rate_Max;
        }

        // Rare share times the average expected yield. For example, rare 20 and common 80 with 10
        // pieces give 20 / 100 * 100 * (3 + 6) / 2 = 90.0%.
        var rareProb = gambleRareItemRate / (gambleRareItemRate + gambleCommonItemRate) * 100f * ((minItemCount + maxItemCount) / 2.0f);

        float ItemRareBonus_ItemPiecePocket = 0f;
        float ItemRareBonus_ItemRank = 0f;
        // The pocket and rank bonuses stay zero here. Only the gamble count and the item grades
        // add to the bonus.
        float ItemRareBonus_TryGambling = _gambleCount * 50;
        
        float addGrade = 0f;
        // Adds each item's grade bonus once per piece across every listed entry. For example, two
        // pieces of a 2-star jewel add 100 + 100.
        for (int i = 0; i < _itemInfoList.Count; i++)
        {
            for (int j = 0; j < _itemInfoList[i].ItemInfo.mCnt; j++)               
            {
                addGrade += GetItemGradeRareBonus(_itemInfoList[i].ItemInfo.mID);
            }
        }

        var totalBonus = ItemRareBonus_ItemPiecePocket + ItemRareBonus_ItemRank + ItemRareBonus_TryGambling + addGrade;
        // Scaled like rareProb. For example, with one gamble (50) plus 200 from grades, and
        // weights 20 and 80 with 10 pieces: 250 / 100 * 100 * 4.5 = 1125, shown as "(+1125%)".
        var bonusProb = totalBonus / (gambleRareItemRate + gambleCommonItemRate) * 100f * ((minItemCount + maxItemCount) / 2.0f);

        _lblGambleItemCount.text = itemPieceCount.ToString();
        _lblAfterTakeItemCount.text = minItemCount + "~" + maxItemCount;

        var probBonus = string.Empty;
        // The bonus suffix is omitted when it truncates to zero.
        if ((int) bonusProb != 0)
            probBonus = "(+" + (int) bonusProb + "%)";
        _lblRareProbability.text = rareProb.ToString("F1") + "%" + probBonus;
    }
    
    /// <summary>
    /// Per-piece rare bonus for an item ID, chosen by the first data table that knows the ID:
    /// equipment or jewel, then material, then junk or goods, then spirit.
    /// </summary>
    private int GetItemGradeRareBonus(int itemID)
    {
        // Non-positive IDs carry no bonus and skip every table lookup.
        if (itemID <= 0)
            return 0;
        
        int starLevel = GlobalFunction.GetItemStarLevel(itemID);
        // Star levels below 6 index the six bonus tables directly. Anything from 6 up gets no bonus.
        if (starLevel >= jewelRareBonus.Length)
        {
            Debug.LogWarning("##[Warning] Item StarGrade > GlobalConst.MaxStarGrade");
            return 0;
        }
        
        // Equipment shares the jewel bonus table. For example, a 3-star piece gives 200, while a
        // 3-star material gives 40.
        EquipItemData equipItemData = Singleton<DataMgr>.Inst.GetEquipItemData(itemID);
        if (equipItemData != null)
            return jewelRareBonus[starLevel];
    
        JewelItemData jewelItemData = Singleton<DataMgr>.Inst.GetJewelItemData(itemID);
        if (jewelItemData != null)
            return jewelRareBonus[starLevel];

        MaterialItemData materialData = Singleton<DataMgr>.Inst.GetMaterialItemData(itemID);
        if (materialData != null)
            return materialRareBonus[starLevel];
        
        JunkItemData junkData = Singleton<DataMgr>.Inst.GetJunkItemData(itemID);
        if (junkData != null)
            return 0;

        GoodsItemData goodsData = Singleton<DataMgr>.Inst.GetGoodsItemData(itemID);
        if (goodsData != null)
            return 0;
        
        // Spirit items get a flat 100 whatever their star level. IDs found in no table give 0.
        SpiritItemData spiritData = Singleton<DataMgr>.Inst.GetSpiritItemData(itemID);
        if (spiritData != null)
            return 100;
        
        return 0;
    }
    #endregion

    #region 갬블 요청
    /// <summary>
    /// Runs one gamble request in full. On success it updates the user's counters and inventory,
    /// rebuilds the list and starts the effect; on failure it clears the click lock.
    /// </summary>
    private void requestGambleHammer()
    {
        var spotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();

        var reqPacket = new Req_GambleHammer_Use();

        reqPacket.mStageID = spotInfo.StageID;
        // One material entry is sent per piece, repeating the stack's instance index. For example,
        // a stack of 3 adds its index three times.
        for (int i = 0; i < _itemInfoList.Count; i++)
        {
            if (_itemInfoList[i].IsCheck == false)
                continue;

            for (int j = 0; j < _itemInfoList[i].ItemInfo.mCnt; j++)
            {
                reqPacket.mlistMaterial.Add(_itemInfoList[i].ItemInfo.mIdx);
            }
        }

        // Runs synchronously here. The whole result is handled in this call.
        var res = NetModule.GambleHammer_Use(reqPacket);
        // A null response means the connection was lost. The stage is torn down, and the click
        // lock is cleared.
        if (res == null)
        {
            _isOnClick_GambleHammer = false;
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
            ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
            return;
        }

        if (res.mResult != 0)
        {
            _isOnClick_GambleHammer = false;
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        // The server's remaining free count and ruby overwrite the local values before any labels
        // are refreshed.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount = res.mRemainGambleCnt;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;

        var itemMgr = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr();

        var itemInfoList = new List<ItemInfo>();

        for (int i = 0; i < res.mListAddItem.Count; i++)
        {
            // 서버동기화 오류로 갯수 보정.
            var itemInfo = new ItemInfo();

            itemInfo.mIdx = res.mListAddItem[i].mIdx;
            itemInfo.mID = res.mListAddItem[i].mID;
            short selectCnt = 0;

            // Finds how many pieces of the same stack were listed in the popup, whether checked or
            // not, for the count correction below.
            UIGambleHammer.GambleItemInfo sameItemList = _itemInfoList.Find(data => data.ItemInfo.mIdx == res.mListAddItem[i].mIdx);
            if (sameItemList != null)
            {
                selectCnt = sameItemList.ItemInfo.mCnt;
            }

            // The shown count is the server total minus the pieces already held outside this list.
            // For example, server 12, held 10, listed 4 gives 12 - (10 - 4) = 6. This must run
            // before the inventory is changed below.
            itemInfo.mCnt = (short)(res.mListAddItem[i].mCnt - (itemMgr.GetItemCount(res.mListAddItem[i].mIdx) - selectCnt));
            itemInfoList.Add(itemInfo);
        }

        // Removals and additions are applied to the inventory only after the display counts above
        // are computed.
        for (int i = 0; i < res.mListRemoveItem.Count; i++)
        {
            itemMgr.ConsumeMaterial(res.mListRemoveItem[i].mIdx, res.mListRemoveItem[i].mCnt);
        }

        itemMgr.AddListItem(res.mItemVersion, res.mListAddItem_Equip, res.mListAddItem_Jewel, res.mListAddItem);

        // The jewel and equipment lists from the response are shown as they are. Only the general
        // items use the corrected counts.
        CreateItemList(itemInfoList, res.mListAddItem_Jewel, res.mListAddItem_Equip);

        if (_goEffHammering != null)
        {
            // Sort behaviours under the effect, including inactive ones, are found and bound to
            // this popup's panel once, then reused on later gambles.
            if (_sortBehaviors == null)
            {
                _sortBehaviors = _goEffHammering.GetComponentsInChildren<UISortBehavior>(true);

                for (int i = 0; i < _sortBehaviors.Length; i++)
                {
                    _sortBehaviors[i].SetTargetWidgetWithPanel(GetComponent<UIPanel>());
                }
            }

            // onFinishEffect, passed here, is the only path that releases the lock after a
            // successful gamble.
            _goEffHammering.Play(onFinishEffect);
        }

        // The list and labels are refreshed after a short delay while the hammer effect is still
        // playing. On success, the click lock is released only by onFinishEffect.
        Invoke("refreshGamblingInfo", 0.3f);
    }
    /// <summary>
    /// Cache filled on the first gamble that has an effect object. It is null until then.
    /// </summary>
    private UISortBehavior[] _sortBehaviors;

    /// <summary>
    /// Completion callback of the hammer effect. It re-enables the gamble and navigation buttons.
    /// </summary>
    void onFinishEffect()
    {
        _isOnClick_GambleHammer = false;
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the delayed refresh. It re-initialises
    /// the scroll panel with the rebuilt list's count before updating the labels.
    /// </summary>
    void refreshGamblingInfo()
    {
        _draggablePanel.Init(_itemInfoList.Count, callback_changeSlotItem);

        showGambleInfo();
        showBtnGambling();
    }

    #endregion

    /// <summary>
    /// Drops every serialized and cached reference, including each array slot, along with the bonus
    /// tables. Event handlers are removed earlier in OnDisable.
    /// </summary>
    private void OnDestroy()
    {
        DeleOnShow = null;

        _draggablePanel = null;

        _lblNotice = null;
        _lblGambleItemCountContent = null;
        _lblGambleItemCount = null;
        _lblAfterTakeItemCount = null;
        _lblRareProbability = null;
        _lblGamblingCount = null;
        _sprRubyIcon = null;
        _lblRubyCount = null;

        if (_desireItems != null)
        {
            for (int i = 0; i < _desireItems.Length; i++)
            {
                _desireItems[i] = null;
            }
        }

        _desireItems = null;
        _maskPartsSimpleInfo = null;
        _btnGambling = null;
        _goEffHammering = null;
        _goNextStageBtn = null;
        _goRetryStage = null;

        if (_sortBehaviors != null)
        {
            for (int i = 0; i < _sortBehaviors.Length; i++)
            {
                _sortBehaviors[i] = null;
            }
        }

        _sortBehaviors = null;
        
        jewelRareBonus = null;
        materialRareBonus = null;
    }
}
