/*
 * Runs a popup for editing up to four character presets, each holding a mask, two active skill
 * slots and three passive skill slots, and for marking one preset as the present one. Init loads
 * the present-preset info and the saved presets from NetModule into _lastUseSkillMask, indexed by
 * save type minus one. showMaksAndSkills then copies the chosen preset into _curUseSkillMask, the
 * working copy that mask and skill clicks edit. Each edit calls savePreset, which sends the
 * working copy to the server and, on success, copies it back into the saved array. Skills are
 * assigned in two steps: a list entry is selected into _selectedActiveSkillIndex or
 * _selectedPassiveSkillIndex, then a slot is clicked. On close, the selected mask is pushed as the
 * equipped mask if it differs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPopupCharPreset : BasePopup
{
    [SerializeField] private UIDraggableRecyclePanel _dragpanelMasks;
    [SerializeField] private UIGameMaskItemIconInfo _maskItemInfo;
    [SerializeField] private UILabel _metaInfo;
    /// <summary>
    /// Mask items taken from the item manager and ordered by sortMaskItem; _selectedMaskIndex is a
    /// position in this list, not a mask ID.
    /// </summary>
    private List<MaskItem_Client> _listMaskItems = null;

    /// <summary>
    /// One marker per preset tab. A marker is shown only for the tab whose number (index + 1)
    /// equals the present save type, and only when the present character is the active character.
    /// </summary>
    [SerializeField] private UISprite[] PresentPresetImgs = null;
    [SerializeField] private UIToggle[] _presetToggles = null;
    [SerializeField] private UISprite[] _presetLocks = null;
    [SerializeField] private UIInput _inputPresetName = null;
    [SerializeField] private UILabel _presetName = null;
    [SerializeField] private UIButton _presentButton = null;

    [SerializeField] private UIGameSkillIconInfo[] _activeSkillInfos = null;
    [SerializeField] private UIGameSkillIconInfo[] _passiveSkillInfos = null;
    [SerializeField] private GameObject _activeArrow = null;
    [SerializeField] private GameObject _passiveArrow = null;
    [SerializeField] private ManneguinChar _previewChar = null;

    [SerializeField] private UIToggle _toggleActiveSkill = null;
    [SerializeField] private UIToggle _togglePassiveSkill = null;
    [SerializeField] private UIDraggableRecyclePanel _dragpanelSkills = null;

    [SerializeField] private NSUIBadgeButton _btnPopupInventory;
    [SerializeField] private NSUIBadgeButton _btnPopupSkill;
    [SerializeField] private NSUIBadgeButton _btnPopupCharPreset;
    [SerializeField] private NSUIBadgeButton _btnActivelSkill;
    [SerializeField] private NSUIBadgeButton _btnPassiveSkill;

    /// <summary>
    /// Present-preset reply: mPresentCharID, mSaveType (1-based), mMetaInfo and mPresentPresetName.
    /// onConfirmChangeLeaderChar updates it locally, so it is not fetched again after a change.
    /// </summary>
    private masquerade_netmodule.Res_Preset_GetPresentInfo _res_Preset_GetPresentInfo = null;
    private masquerade_netmodule.Res_Preset_GetList _resBaseLastUseSkillMask = null;
    /// <summary>
    /// Saved presets, four entries indexed by save type minus one. _curUseSkillMask is the working
    /// copy for the shown tab and reaches this array only through
    /// copyCurSkillSetToLastUseSkillMask.
    /// </summary>
    private CharPresetInfo[] _lastUseSkillMask = null;
    private CharPresetInfo _curUseSkillMask = null;

    /// <summary>
    /// Zero-based tab index; the server's save type is this plus one. The selected-index fields use
    /// -1 for no selection.
    /// </summary>
    private short _curPresetIndex = 0;
    private int _selectedMaskIndex = -1;
    private int _selectedActiveSkillIndex = -1;
    private int _selectedPassiveSkillIndex = -1;
    /// <summary>
    /// 0 while the active skill list is shown, 1 for the passive list, -1 before either. The tab
    /// handlers use it to skip rebuilding a list that is already shown.
    /// </summary>
    private int _activeTabListPanel = -1;
    /// <summary>
    /// Mask item of the shown preset, or null when the preset has none; the skill slot handlers
    /// refuse clicks while this is null or has no mask ID.
    /// </summary>
    private MaskItem_Client _maskItemClient = null;

    /// <summary>
    /// Screen that opened the popup, told through SendMessage on close; null when the popup was
    /// opened without a parent.
    /// </summary>
    private GameObject _parentUI = null;

    /// <summary>
    /// Drops the references the popup holds, clearing each array's elements before the array
    /// itself.
    /// </summary>
    void OnDestroy()
    {
        _dragpanelMasks = null;
        _maskItemInfo = null;
        _metaInfo = null;
        if (_listMaskItems != null)
        {
            for (int i = 0; i < _listMaskItems.Count; i++)
            {
                _listMaskItems[i] = null;
            }
        }
        _listMaskItems = null;

        if (PresentPresetImgs != null)
        {
            for (int i = 0; i < PresentPresetImgs.Length; i++)
            {
                PresentPresetImgs[i] = null;
            }
        }
        PresentPresetImgs = null;

        if (_presetToggles != null)
        {
            for (int i = 0; i < _presetToggles.Length; i++)
            {
                _presetToggles[i] = null;
            }
        }
        _presetToggles = null;

        if (_presetLocks != null)
        {
            for (int i = 0; i < _presetLocks.Length; i++)
            {
                _presetLocks[i] = null;
            }
        }
        _presetLocks = null;
        _inputPresetName = null;
        _presetName = null;

        if (_activeSkillInfos != null)
        {
            for (int i = 0; i < _activeSkillInfos.Length; i++)
            {
                _activeSkillInfos[i] = null;
            }
        }
        _activeSkillInfos = null;

        if (_passiveSkillInfos != null)
        {
            for (int i = 0; i < _passiveSkillInfos.Length; i++)
            {
                _passiveSkillInfos[i] = null;
            }
        }
        _passiveSkillInfos = null;
        _activeArrow = null;
        _passiveArrow = null;
        _previewChar = null;
        _toggleActiveSkill = null;
        _togglePassiveSkill = null;
        _dragpanelSkills = null;

        _res_Preset_GetPresentInfo = null;
        _resBaseLastUseSkillMask = null;
        if (_lastUseSkillMask != null)
        {
            for (int i = 0; i < _lastUseSkillMask.Length; i++)
            {
                _lastUseSkillMask[i] = null;
            }
        }
        _lastUseSkillMask = null;

        _curUseSkillMask = null;

        _maskItemClient = null;

        _parentUI = null;

        _btnPopupInventory = null;
        _btnPopupSkill = null;
        _btnPopupCharPreset = null;
        _btnActivelSkill = null;
        _btnPassiveSkill = null;
    }

    /// <summary>
    /// paramList, when not empty, must carry a GameObject or null at 0 and a boxed short at 1; a
    /// single entry or any other boxed type throws, which the catch turns into a false return.
    /// Without parameters the tab comes from the PlayerPrefs key that changeTab writes, defaulting
    /// to 0.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);
        try
        {
            if (paramList.Length > 0)
            {
                _parentUI = paramList[0] == null ? null : (GameObject)paramList[0];

                _curPresetIndex = (short)paramList[1];
            }
            else
            {
                _parentUI = null;

                _curPresetIndex = (short)PlayerPrefs.GetInt("stage_presetindex_" + GameMgr.Inst.UserInfo.ActiveCharacterClass, 0);
            }

            // The UI is reset before the network calls, so a failed return leaves blank fields
            // rather than data from an earlier opening.
            _maskItemInfo.InitEmpty();
            _metaInfo.text = "0";
            _presetName.text = string.Empty;
            _inputPresetName.value = string.Empty;
            _activeArrow.SetActive(false);
            _passiveArrow.SetActive(false);

            // Both network calls follow one pattern: a null reply shows the disconnected box, and
            // a nonzero mResult shows the server error box. Either way Init returns false.
            _res_Preset_GetPresentInfo = NetModule.Preset_GetPresentInfo();
            if (_res_Preset_GetPresentInfo == null)
            {
                GameUIMgr.Inst.ShowDisconnectedMsgbox();
                return false;
            }
            if (_res_Preset_GetPresentInfo.mResult != 0)
            {
                GameUIMgr.Inst.ShowServerErrorMessageBox(_res_Preset_GetPresentInfo.mResult);
                return false;
            }
            // Mask infos are refreshed before the list is read, so the sort and the selected index
            // work on current data.
            GameMgr.Inst.UserInfo.GetItemMgr().RefreshMaskInfos();

            _listMaskItems = GameMgr.Inst.UserInfo.GetItemMgr().GetMaskItemList(); // 서버에서 온 데이터
            sortMaskItem();

            // Setting -1 first forces OnClick_ActiveSkillTab to rebuild the list, since it returns
            // early when the active list is already marked as shown.
            _activeTabListPanel = -1;
            OnClick_ActiveSkillTab();

            // The array survives until OnClosePopup nulls it. Entries kept from an earlier opening
            // are reset to an empty preset with the default name (string 102122 + i), so a slot
            // that the server no longer returns does not show stale data.
            if (_lastUseSkillMask == null)
            {
                _lastUseSkillMask = new CharPresetInfo[4];
            }

            for (int i = 0; i < _lastUseSkillMask.Length; i++)
            {
                if (_lastUseSkillMask[i] != null)
                {
                    _lastUseSkillMask[i].CP = -1;
                    _lastUseSkillMask[i].MaskAndSkills.mSaveType = 0;
                    _lastUseSkillMask[i].MaskAndSkills.mPresetName = Singleton<DataMgr>.Inst.GetStringNameData(102122 + i);
                    _lastUseSkillMask[i].MaskAndSkills.mMaskID = 0;
                    _lastUseSkillMask[i].MaskAndSkills.mActiveSkillID[0] = 0;
                    _lastUseSkillMask[i].MaskAndSkills.mActiveSkillID[1] = 0;
                    _lastUseSkillMask[i].MaskAndSkills.mPassiveSkillID[0] = 0;
                    _lastUseSkillMask[i].MaskAndSkills.mPassiveSkillID[1] = 0;
                    _lastUseSkillMask[i].MaskAndSkills.mPassiveSkillID[2] = 0;
                }
            }

            _resBaseLastUseSkillMask = NetModule.Preset_GetList();
            if (_resBaseLastUseSkillMask == null)
            {
                GameUIMgr.Inst.ShowDisconnectedMsgbox();
                return false;
            }
            if (_resBaseLastUseSkillMask.mResult != 0)
            {
                GameUIMgr.Inst.ShowServerErrorMessageBox(_resBaseLastUseSkillMask.mResult);
                return false;
            }

            // mSaveType is 1-based, so save type 3 fills slot 2. A save type outside 1..4 throws
            // out of range and ends Init through the catch.
            int idx = -1;
            for (int i = 0; i < _resBaseLastUseSkillMask.mListLastUseSkillMask.Count; i++)
            {
                idx = _resBaseLastUseSkillMask.mListLastUseSkillMask[i].mSaveType - 1;
                if (_lastUseSkillMask[idx] == null)
                {
                    _lastUseSkillMask[idx] = new CharPresetInfo();
                }
                // The server's entry object is stored as is. Each stored skill ID is then looked
                // up among the player's skills and replaced by that skill's Data.Index; a skill
                // the player lacks becomes 0, which the slots treat as empty.
                _lastUseSkillMask[idx].MaskAndSkills = _resBaseLastUseSkillMask.mListLastUseSkillMask[i];
                for (int j = 0; j < _lastUseSkillMask[idx].MaskAndSkills.mActiveSkillID.Length; j++)
                {
                    ActiveSkill_Client activeSkill = GameMgr.Inst.UserInfo.GetActiveSkillByID(_lastUseSkillMask[idx].MaskAndSkills.mActiveSkillID[j]);
                    if (activeSkill != null)
                    {
                        _lastUseSkillMask[idx].MaskAndSkills.mActiveSkillID[j] = activeSkill.Data.Index;
                    }
                    else
                    {
                        _lastUseSkillMask[idx].MaskAndSkills.mActiveSkillID[j] = 0;
                    }
                }
                for (int j = 0; j < _lastUseSkillMask[idx].MaskAndSkills.mPassiveSkillID.Length; j++)
                {
                    PassiveSkill_Client passiveSkill = GameMgr.Inst.UserInfo.GetSupportSkillByID(_lastUseSkillMask[idx].MaskAndSkills.mPassiveSkillID[j]);
                    if (passiveSkill != null)
                    {
                        _lastUseSkillMask[idx].MaskAndSkills.mPassiveSkillID[j] = passiveSkill.Data.Index;
                    }
                    else
                    {
                        _lastUseSkillMask[idx].MaskAndSkills.mPassiveSkillID[j] = 0;
                    }
                }
            }

            // The loop assumes the marker, toggle and lock arrays have at least four entries.
            for (int i = 0; i < 4; i++)
            {
                if (_res_Preset_GetPresentInfo.mPresentCharID == GameMgr.Inst.UserInfo.ActiveCharacterID)
                {
                    PresentPresetImgs[i].gameObject.SetActive(_res_Preset_GetPresentInfo.mSaveType == i + 1);
                }
                else
                {
                    PresentPresetImgs[i].gameObject.SetActive(false);
                }

                _presetToggles[i].Set(i == _curPresetIndex);

                // Tab i is locked when Preset_NumberofPreset <= i. With 2 presets, tabs 0 and 1
                // stay open, while tabs 2 and 3 show the lock and lose their collider so they
                // cannot be clicked. Tabs without a lock sprite are never locked.
                if (_presetLocks[i] != null)
                {
                    _presetLocks[i].gameObject.SetActive(GameMgr.Inst.UserInfo.Preset_NumberofPreset <= i);
                    _presetToggles[i].GetComponent<BoxCollider>().enabled = !(GameMgr.Inst.UserInfo.Preset_NumberofPreset <= i);
                }

                // Slots the server did not return get an empty preset, so later code can index any
                // of the four without null checks.
                if (_lastUseSkillMask[i] == null)
                {
                    _lastUseSkillMask[i] = new CharPresetInfo();
                }
            }

            updatePresetPresentButton();
            showMaksAndSkills(_curPresetIndex);

            // -1 when the preset has no mask or its mask is not in the list; in that case no row
            // is highlighted.
            _selectedMaskIndex = _listMaskItems.FindIndex(mask => mask.Data.Index == _lastUseSkillMask[_curPresetIndex].MaskAndSkills.mMaskID);
            _dragpanelMasks.Init(_listMaskItems.Count, delegateMaskInfo);

            checkBadge();

            AudioMgr.Inst.BGMPlay(BGM_TYPE.Character);

            // Selections are cleared after showMaksAndSkills so that no skill list entry starts
            // out selected.
            _selectedActiveSkillIndex = -1;
            _selectedPassiveSkillIndex = -1;

            return true;
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    /// <summary>
    /// Applies the mask selected in this popup as the character's equipped mask, then drops the
    /// per-opening state and notifies the parent and the city menu.
    /// </summary>
    public override void OnClosePopup()
    {
        if (_selectedMaskIndex >= 0 && _selectedMaskIndex < _listMaskItems.Count)
        {
            // 장착한 가면 변경 시
            if (GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID != _listMaskItems[_selectedMaskIndex].Data.Index)
            {
                GameMgr.Inst.UserInfo.GetItemMgr().ActiveMaskID = _listMaskItems[_selectedMaskIndex].Data.Index;
                GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID = _listMaskItems[_selectedMaskIndex].Data.Index;
                GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskLevel = (byte)_listMaskItems[_selectedMaskIndex].StarGrade;

                NetModule.Mask_Use(_listMaskItems[_selectedMaskIndex].Data.Index);
                LobbyMgr.Inst.SendMessageToPage(BASE_PAGE.City, "onUpdateActiveChar", _listMaskItems[_selectedMaskIndex].Data.Index);
            }
            // 장착한 가면은 동일하면 가면 레벨 체크
            else if (GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskLevel != _listMaskItems[_selectedMaskIndex].StarGrade)
            {
                GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskLevel = (byte)_listMaskItems[_selectedMaskIndex].StarGrade;

                LobbyMgr.Inst.SendMessageToPage(BASE_PAGE.City, "onUpdateActiveChar", _listMaskItems[_selectedMaskIndex].Data.Index);
            }
        }

        _res_Preset_GetPresentInfo = null;
        _resBaseLastUseSkillMask = null;
        // Nulling the saved array makes the next Init build a fresh one.
        _lastUseSkillMask = null;
        _curUseSkillMask = null;
        _maskItemClient = null;

        // The screen that opened it (the pre-battle preset) shows the presets again.
        if (_parentUI != null)
        {
            _parentUI.SendMessage("onChangedCharPreset", SendMessageOptions.DontRequireReceiver);
        }
        _parentUI = null;

        LobbyMgr.Inst.SendMessageToPage(BASE_PAGE.CityMenu, "onRefreshCharacter", null);
    }

    /// <summary>
    /// Hides the 3D preview while another popup covers this one; OnTop shows it again.
    /// </summary>
    public override void OnBackFromTop()
    {
        _previewChar.Show(false);
    }

    /// <summary>
    /// Rebuilds the shown tab from the saved preset, which also shows the preview again through
    /// showMaskInfoAndSkin. Working-copy changes that were never saved are replaced here.
    /// </summary>
    public override void OnTop()
    {
        showMaksAndSkills(_curPresetIndex);
    }

    public void OnClick_CharDetailInfo()
    {
        // Abilities are reset before the mask is applied, so the detail view shows only this
        // mask's effect. The mask is applied only when _selectedMaskIndex is a valid list index.
        GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAbilityMgr().ResetAbilityList();

        if (_selectedMaskIndex >= 0 && _selectedMaskIndex < _listMaskItems.Count)
            GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAbilityMgr().ApplyMaskItem(_listMaskItems[_selectedMaskIndex]);

        LobbyMgr.Inst.OpenUIPopup(BASE_POPUP.CharDetailInfo, GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp);
    }

    /// <summary>
    /// The popup closes itself through OnClick_Exit before the inventory opens, so OnClosePopup
    /// runs first and applies the mask.
    /// </summary>
    public void OnClick_PopupInventory()
    {
        OnClick_Exit();
        LobbyMgr.Inst.OpenUIPopup(BASE_POPUP.Inventory);
    }

    public void OnClick_PopupSkill()
    {
        OnClick_Exit();
        LobbyMgr.Inst.OpenUIPopup(BASE_POPUP.Skill);
    }

    public void OnClick_Album()
    {
        LobbyMgr.Inst.OpenUIPopup(BASE_POPUP.Album, 0);
    }

    /// <summary>
    /// Unlocked masks come before locked ones, then ascending Data.Index. For example, locked 5,
    /// unlocked 9 and unlocked 3 sort to 3, 9, 5.
    /// </summary>
    private void sortMaskItem()
    {
        _listMaskItems.Sort(delegate (MaskItem_Client a, MaskItem_Client b)
        {
            if (a.IsLock == true && b.IsLock == false)
            {
                return 1;
            }
            if (a.IsLock == false && b.IsLock == true)
            {
                return -1;
            }

            if (a.Data.Index < b.Data.Index)
            {
                return -1;
            }
            else if (a.Data.Index == b.Data.Index)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        });
    }

    /// <summary>
    /// Recycle-list row callback. The row is hidden first, so an index out of range or a row
    /// without the icon component stays hidden; the row at _selectedMaskIndex is drawn as selected.
    /// </summary>
    private void delegateMaskInfo(UIListItem item, int index)
    {
        item.Target.SetActive(false);

        if (index < 0 || index >= _listMaskItems.Count)
        {
            return;
        }

        UIGameMaskItemIconInfo info = item.Target.GetComponent<UIGameMaskItemIconInfo>();
        if (info == null)
        {
            return;
        }

        info.Init(this.gameObject, _listMaskItems[index], index == _selectedMaskIndex, false);
        item.Target.SetActive(true);
    }

    /// <summary>
    /// Set while a mask message box is pending and cleared by its callback, so further mask clicks
    /// are ignored until the box is answered.
    /// </summary>
    private bool _isOnClickMaskItem = false;

    /// <summary>
    /// Clicking the preset's own mask does nothing, and this check comes before the guard is set. A
    /// mask that cannot be registered opens an inventory prompt. Otherwise the selection moves at
    /// once, and the change is applied directly when the preset has no mask, or after confirmation
    /// when it replaces one.
    /// </summary>
    private void onClickMaskItem(int selectedIndex)
    {
        if (_isOnClickMaskItem) { return; }

        // 두 개의 가면이 같다면 리턴 시킴
        if (_curUseSkillMask.MaskAndSkills.mMaskID == _listMaskItems[selectedIndex].Data.Index) { return; }

        _isOnClickMaskItem = true;

        if (_listMaskItems[selectedIndex].IsEnableRegistPreset == false)
        {
            string message = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112614), Singleton<DataMgr>.Inst.GetStringNameData(_listMaskItems[selectedIndex].Data.StringIndex));
            GameUIMgr.Inst.ShowMessageBox(message, MODAL_TYPE.INVENTORYCANCEL, delegateInventory);
        }
        else
        {
            _selectedMaskIndex = selectedIndex;

            if (_curUseSkillMask.MaskAndSkills.mMaskID <= 0)
            {
                delegateChangeMask(MSGBOX_RESULT.YES);
            }
            else
            {
                string message = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112615),
                                           Singleton<DataMgr>.Inst.GetStringNameData(_curUseSkillMask.MaskAndSkills.mMaskID),
                                           Singleton<DataMgr>.Inst.GetStringNameData(_listMaskItems[selectedIndex].Data.StringIndex));
                GameUIMgr.Inst.ShowMessageBox(message, MODAL_TYPE.OKCANCEL, delegateChangeMask);
            }
        }
    }

    /// <summary>
    /// On YES, the mask goes into the working copy and CP is set to -1, the value the code uses
    /// after any content change. The skill selection is cleared, then the preset is saved and the
    /// CP label and present button are refreshed; skill slots keep their contents. On any other
    /// answer, the highlight returns to the preset's current mask.
    /// </summary>
    private void delegateChangeMask(MSGBOX_RESULT result)
    {
        _isOnClickMaskItem = false;

        if (result == MSGBOX_RESULT.YES)
        {
            GameMgr.Inst.UserInfo.SelectedMaskID = _listMaskItems[_selectedMaskIndex].Data.Index;

            _curUseSkillMask.CP = -1;
            _curUseSkillMask.MaskAndSkills.mMaskID = _listMaskItems[_selectedMaskIndex].Data.Index;
            showMaskInfoAndSkin(_curUseSkillMask.MaskAndSkills.mMaskID);
            _dragpanelMasks.Refresh();

            _selectedActiveSkillIndex = -1;
            _selectedPassiveSkillIndex = -1;
            _dragpanelSkills.Refresh();
            _activeArrow.SetActive(false);
            _passiveArrow.SetActive(false);

            savePreset();
            refreshPresetCP();
            updatePresetPresentButton();
        }
        else
        {
            _selectedMaskIndex = _listMaskItems.FindIndex(mask => mask.Data.Index == _curUseSkillMask.MaskAndSkills.mMaskID);
            _dragpanelMasks.Refresh();
        }
    }

    /// <summary>
    /// Clears the mask-click guard; YES closes this popup and opens the inventory.
    /// </summary>
    private void delegateInventory(MSGBOX_RESULT result)
    {
        _isOnClickMaskItem = false;

        if (result == MSGBOX_RESULT.YES)
        {
            OnClick_PopupInventory();
        }
    }

    /// <summary>
    /// The four tab handlers ignore a click on the tab that is already current, so the name input
    /// and list are not reset for nothing.
    /// </summary>
    public void OnClick_Tab1()
    {
        if (_curPresetIndex == 0)
        {
            return;
        }
        changeTab(0);
    }
    public void OnClick_Tab2()
    {
        if (_curPresetIndex == 1)
        {
            return;
        }
        changeTab(1);
    }
    public void OnClick_Tab3()
    {
        if (_curPresetIndex == 2)
        {
            return;
        }
        changeTab(2);
    }
    public void OnClick_Tab4()
    {
        if (_curPresetIndex == 3)
        {
            return;
        }
        changeTab(3);
    }

    /// <summary>
    /// Switches the shown preset and clears both skill selections. It stores the tab under the
    /// class-keyed PlayerPrefs key, which Init reads the next time it is opened without parameters.
    /// </summary>
    private void changeTab(short presetIndex)
    {
        _curPresetIndex = presetIndex;
        _selectedActiveSkillIndex = -1;
        _selectedPassiveSkillIndex = -1;
        _inputPresetName.value = string.Empty;
        showMaksAndSkills(presetIndex);
        _activeArrow.SetActive(false);
        _passiveArrow.SetActive(false);

        _presetToggles[_curPresetIndex].Set(true);

        // The mask highlight follows the new tab's saved mask; this is -1 when it has none or the
        // mask is not in the list.
        _selectedMaskIndex =
            _listMaskItems.FindIndex(mask => mask.Data.Index == _lastUseSkillMask[presetIndex].MaskAndSkills.mMaskID);
        _dragpanelMasks.Refresh();

        updatePresetPresentButton();

        PlayerPrefs.SetInt("stage_presetindex_" + GameMgr.Inst.UserInfo.ActiveCharacterClass, presetIndex);
    }

    /// <summary>
    /// Guard against re-entry while the synchronous save runs.
    /// </summary>
    private bool _isOnSubmitPresetName = false;

    /// <summary>
    /// Saves the current tab using the text of _presetName; an empty name only restores the default
    /// name and sends nothing.
    /// </summary>
    public void OnSubmitPresetName()
    {
        if (_isOnSubmitPresetName) { return; }

        _isOnSubmitPresetName = true;

        savePreset();

        _isOnSubmitPresetName = false;
    }

    /// <summary>
    /// Requires a preset name and a mask in the working copy. With no present character yet the
    /// change goes straight through. Otherwise a confirmation is shown, built from the current
    /// leader's character name and preset name, the stored mMetaInfo and this preset's CP.
    /// </summary>
    public void OnClick_LeaderChar()
    {
        if (string.IsNullOrEmpty(_presetName.text))
        {
            return;
        }

        if (_curUseSkillMask == null || _curUseSkillMask.MaskAndSkills.mMaskID == 0)
        {
            return;
        }

        if (_res_Preset_GetPresentInfo.mPresentCharID == 0)
        {
            onConfirmChangeLeaderChar(MSGBOX_RESULT.YES);
        }
        else
        {
            string txtLeaderChar = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102118),
                                                Singleton<DataMgr>.Inst.GetStringNameData(_res_Preset_GetPresentInfo.mPresentCharID),
                                                _res_Preset_GetPresentInfo.mPresentPresetName);
            string txtCurLeaderChar = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102119),
                                                _res_Preset_GetPresentInfo.mMetaInfo,
                                                _curUseSkillMask.CP);

            string message = Text.Str(txtLeaderChar, "\n", txtCurLeaderChar, "\n", Singleton<DataMgr>.Inst.GetStringNameData(102120));
            GameUIMgr.Inst.ShowMessageBox(message, MODAL_TYPE.OKCANCEL, onConfirmChangeLeaderChar);
        }
    }

    /// <summary>
    /// Saves the working copy with the present flag set to 1. On success it disables the button,
    /// copies the working copy into the saved slot and updates the local present info, markers and
    /// BaseInfo to match, because the server is not asked again. On failure nothing local changes.
    /// </summary>
    private void onConfirmChangeLeaderChar(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES)
        {
            masquerade_netmodule.ResBase res = NetModule.Preset_SetInfo(
                (short)(_curPresetIndex + 1),
                _presetName.text,
                1,
                _curUseSkillMask.MaskAndSkills.mMaskID,
                _curUseSkillMask.MaskAndSkills.mActiveSkillID,
                _curUseSkillMask.MaskAndSkills.mPassiveSkillID);
            if (res == null)
            {
                GameUIMgr.Inst.ShowDisconnectedMsgbox();
                return;
            }
            if (res.mResult != 0)
            {
                GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
            }

            _presentButton.SetState(false);

            copyCurSkillSetToLastUseSkillMask(_curPresetIndex);

            // mSaveType is stored 1-based here, matching the marker check and
            // updatePresetPresentButton.
            _res_Preset_GetPresentInfo.mPresentCharID = GameMgr.Inst.UserInfo.ActiveCharacterID;
            _res_Preset_GetPresentInfo.mMetaInfo = _curUseSkillMask.CP;
            _res_Preset_GetPresentInfo.mSaveType = (byte)(_curPresetIndex + 1);

            for (int i = 0; i < PresentPresetImgs.Length; i++)
            {
                PresentPresetImgs[i].gameObject.SetActive(_res_Preset_GetPresentInfo.mSaveType == (i + 1));
            }

            GameMgr.Inst.UserInfo.BaseInfo.mPresentCharID = GameMgr.Inst.UserInfo.ActiveCharacterID;

            GameUIMgr.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102121),
                                                Singleton<DataMgr>.Inst.GetStringNameData(_res_Preset_GetPresentInfo.mPresentCharID),
                                                _presetName.text), MODAL_TYPE.OK, null);
        }
    }

    /// <summary>
    /// An empty name resets it to the default and returns without a request. isPresentChar is 1
    /// only when this tab is the present preset of the active character: for example, a matching
    /// character with mSaveType 2 and tab 1 gives 1. Only a successful reply copies the working
    /// copy into the saved slot; on failure the working copy keeps the edit.
    /// </summary>
    private void savePreset()
    {
        if (string.IsNullOrEmpty(_presetName.text))
        {
            _presetName.text = Singleton<DataMgr>.Inst.GetStringNameData(102122 + _curPresetIndex);
            return;
        }

        byte isPresentChar = ((_res_Preset_GetPresentInfo.mPresentCharID == GameMgr.Inst.UserInfo.ActiveCharacterID
                               && (_curPresetIndex + 1) == _res_Preset_GetPresentInfo.mSaveType) ? (byte)1 : (byte)0);

        masquerade_netmodule.ResBase res = NetModule.Preset_SetInfo(
                (short)(_curPresetIndex + 1),
                _presetName.text,
                isPresentChar,
                _curUseSkillMask.MaskAndSkills.mMaskID,
                _curUseSkillMask.MaskAndSkills.mActiveSkillID,
                _curUseSkillMask.MaskAndSkills.mPassiveSkillID);
        if (res == null)
        {
            GameUIMgr.Inst.ShowDisconnectedMsgbox();
            return;
        }
        if (res.mResult != 0)
        {
            GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        _curUseSkillMask.MaskAndSkills.mPresetName = _presetName.text;
        copyCurSkillSetToLastUseSkillMask(_curPresetIndex);
    }

    /// <summary>
    /// Each slot handler has its own re-entry flag, set around the synchronous allocate-and-save
    /// sequence.
    /// </summary>
    private bool _isOnClick_ActiveSkill1 = false;

    /// <summary>
    /// Slot clicks need a shown mask, and message 102175 is shown otherwise. Switching to the
    /// active list also clears the selection, so a click made while the passive list is shown only
    /// changes lists. Clicking a slot that is already on the active list applies any pending
    /// selection to slot 0, and the preset is saved even when nothing changed.
    /// </summary>
    public void OnClick_ActiveSkill1()
    {
        if (_maskItemClient == null || _maskItemClient.Info.mMaskID <= 0)
        {
            GameUIMgr.Inst.ShowMessageBox(102175, MODAL_TYPE.OK, null);
            return;
        }

        if (_isOnClick_ActiveSkill1)
        { return; }

        _isOnClick_ActiveSkill1 = true;

        OnClick_ActiveSkillTab();
        allocActiveSkill(0);
        savePreset();
        refreshPresetCP();

        _isOnClick_ActiveSkill1 = false;
    }

    private bool _isOnClick_ActiveSkill2 = false;

    public void OnClick_ActiveSkill2()
    {
        if (_maskItemClient == null || _maskItemClient.Info.mMaskID <= 0)
        {
            GameUIMgr.Inst.ShowMessageBox(102175, MODAL_TYPE.OK, null);
            return;
        }

        if (_isOnClick_ActiveSkill2) { return; }

        _isOnClick_ActiveSkill2 = true;

        OnClick_ActiveSkillTab();
        allocActiveSkill(1);
        savePreset();
        refreshPresetCP();

        _isOnClick_ActiveSkill2 = false;
    }

    /// <summary>
    /// Puts the selected active skill, a list position, into slot index. A skill already in the
    /// other slot is removed from it first, so one skill fills at most one slot: slots [A, B] with
    /// A selected and slot 1 clicked give [0, A]. The selection and arrow are cleared even when the
    /// lookup finds nothing.
    /// </summary>
    private void allocActiveSkill(int index)
    {
        if (_selectedActiveSkillIndex == -1)
        {
            return;
        }

        ActiveSkill_Client clientItem = GameMgr.Inst.UserInfo.GetActiveSkillByIndex(_selectedActiveSkillIndex);

        if (clientItem != null)
        {
            // Computed once from the slots before this change and passed to both slot redraws.
            bool shouldEquipActiveSkill = GameMgr.Inst.UserInfo.ShouldEquipActiveSkill(_curUseSkillMask.MaskAndSkills.mActiveSkillID);

            for (int i = 0; i < 2; i++)
            {
                if (i != index &&
                    clientItem.Data.Index == _curUseSkillMask.MaskAndSkills.mActiveSkillID[i])
                {
                    _curUseSkillMask.CP = -1;
                    _curUseSkillMask.MaskAndSkills.mActiveSkillID[i] = 0;
                    _activeSkillInfos[i].InitEmpty(null, isNotSelectActiveSkill(), shouldEquipActiveSkill);
                }
            }
            if (clientItem.Data.Index != _curUseSkillMask.MaskAndSkills.mActiveSkillID[index])
            {
                _activeSkillInfos[index].InitActiveSkill(null, clientItem.Data.Index, shouldEquipActiveSkill);
                _curUseSkillMask.CP = -1;
                _curUseSkillMask.MaskAndSkills.mActiveSkillID[index] = clientItem.Data.Index;
            }
        }

        _selectedActiveSkillIndex = -1;
        _activeArrow.gameObject.SetActive(false);

        _dragpanelSkills.Refresh();
    }

    /// <summary>
    /// Same flag pattern as the active slots, with three passive slots.
    /// </summary>
    private bool _isOnClick_PassiveSkill1 = false;

    public void OnClick_PassiveSkill1()
    {
        if (_maskItemClient == null || _maskItemClient.Info.mMaskID <= 0)
        {
            GameUIMgr.Inst.ShowMessageBox(102175, MODAL_TYPE.OK, null);
            return;
        }

        if (_isOnClick_PassiveSkill1)
        { return; }

        _isOnClick_PassiveSkill1 = true;

        OnClick_PassiveSkillTab();
        allocPassiveSkill(0);
        savePreset();
        refreshPresetCP();

        _isOnClick_PassiveSkill1 = false;
    }

    private bool _isOnClick_PassiveSkill2 = false;

    public void OnClick_PassiveSkill2()
    {

        if (_maskItemClient == null || _maskItemClient.Info.mMaskID <= 0)
        {
            GameUIMgr.Inst.ShowMessageBox(102175, MODAL_TYPE.OK, null);
            return;
        }

        if (_isOnClick_PassiveSkill2) { return; }

        _isOnClick_PassiveSkill2 = true;

        OnClick_PassiveSkillTab();
        allocPassiveSkill(1);
        savePreset();
        refreshPresetCP();

        _isOnClick_PassiveSkill2 = false;
    }

    private bool _isOnClick_PassiveSkill3 = false;

    public void OnClick_PassiveSkill3()
    {
        if (_maskItemClient == null || _maskItemClient.Info.mMaskID <= 0)
        {
            GameUIMgr.Inst.ShowMessageBox(102175, MODAL_TYPE.OK, null);
            return;
        }

        if (_isOnClick_PassiveSkill3) { return; }

        _isOnClick_PassiveSkill3 = true;

        OnClick_PassiveSkillTab();
        allocPassiveSkill(2);
        savePreset();
        refreshPresetCP();

        _isOnClick_PassiveSkill3 = false;
    }

    /// <summary>
    /// Passive counterpart of allocActiveSkill over three slots: a duplicate in another slot is
    /// emptied, then the target is filled if different. Slots [A, B, C] with C selected and slot 0
    /// clicked give [C, B, 0].
    /// </summary>
    private void allocPassiveSkill(int index)
    {
        if (_selectedPassiveSkillIndex == -1)
        {
            return;
        }

        PassiveSkill_Client clientItem = GameMgr.Inst.UserInfo.GetSupportSkillByIndex(_selectedPassiveSkillIndex);

        if (clientItem != null)
        {
            bool shouldEquipPassiveSkill = GameMgr.Inst.UserInfo.ShouldEquipPassiveSkill(_curUseSkillMask.MaskAndSkills.mPassiveSkillID);

            for (int i = 0; i < 3; i++)
            {
                if (i != index &&
                    clientItem.Data.Index == _curUseSkillMask.MaskAndSkills.mPassiveSkillID[i])
                {
                    _passiveSkillInfos[i].InitEmpty(null, isNotSelectPassiveSkill(), shouldEquipPassiveSkill);
                    _curUseSkillMask.CP = -1;
                    _curUseSkillMask.MaskAndSkills.mPassiveSkillID[i] = 0;
                }
            }
            if (clientItem.Data.Index != _curUseSkillMask.MaskAndSkills.mPassiveSkillID[index])
            {
                _curUseSkillMask.CP = -1;
                _curUseSkillMask.MaskAndSkills.mPassiveSkillID[index] = clientItem.Data.Index;
                _passiveSkillInfos[index].InitPassiveSkill(null, clientItem.Data.Index, false, shouldEquipPassiveSkill);
            }
        }

        _selectedPassiveSkillIndex = -1;

        _passiveArrow.gameObject.SetActive(false);

        _dragpanelSkills.Refresh();
    }

    /// <summary>
    /// Loads the saved preset into the working copy, then draws the name, mask and slots from the
    /// saved entry. A slot ID that the icon cannot show is reset to 0 in the saved entry. The loops
    /// rely on the icon arrays being no longer than the ID arrays.
    /// </summary>
    private void showMaksAndSkills(short index)
    {
        copyUseSkillSetToCurSkillMask(index);

        if (!string.IsNullOrEmpty(_lastUseSkillMask[index].MaskAndSkills.mPresetName))
        {
            _presetName.text = _lastUseSkillMask[index].MaskAndSkills.mPresetName;
        }
        else
        {
            // Empty saved names fall back to string 102122 plus the tab index, the same default
            // that savePreset and Init use.
            _presetName.text = Singleton<DataMgr>.Inst.GetStringNameData(102122 + index);
        }

        showMaskInfoAndSkin(_lastUseSkillMask[index].MaskAndSkills.mMaskID);

        bool shouldActiveEquipActiveSkill = GameMgr.Inst.UserInfo.ShouldEquipActiveSkill(_lastUseSkillMask[index].MaskAndSkills.mActiveSkillID);
        for (int i = 0; i < _activeSkillInfos.Length; i++)
        {
            if (_lastUseSkillMask[index].MaskAndSkills.mActiveSkillID[i] == 0)
            {
                _activeSkillInfos[i].InitEmpty(null, isNotSelectActiveSkill(), shouldActiveEquipActiveSkill);
                continue;
            }

            if (_activeSkillInfos[i].InitActiveSkill(null, _lastUseSkillMask[index].MaskAndSkills.mActiveSkillID[i]) == false)
            {
                _lastUseSkillMask[index].MaskAndSkills.mActiveSkillID[i] = 0;
            }
        }

        bool shouldActivePassiveEquipPassiveSkill = GameMgr.Inst.UserInfo.ShouldEquipActiveSkill(_lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID);
        for (int i = 0; i < _passiveSkillInfos.Length; i++)
        {
            if (_lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID[i] == 0)
            {
                _passiveSkillInfos[i].InitEmpty(null, isNotSelectPassiveSkill(), shouldActivePassiveEquipPassiveSkill);
                continue;
            }

            if (_passiveSkillInfos[i].InitPassiveSkill(null, _lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID[i]) == false)
            {
                _lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID[i] = 0;
            }
        }

        // The label shows the CP copied from the saved entry, which is -1 once an edit has reset
        // it.
        refreshPresetCP();
    }

    /// <summary>
    /// A mask ID with no item, 0 included, clears the icon and hides the preview. It also leaves
    /// _maskItemClient null, which blocks the skill slot handlers.
    /// </summary>
    private void showMaskInfoAndSkin(int maskID)
    {
        _maskItemClient = GameMgr.Inst.UserInfo.GetItemMgr().GetMaskItemByID(maskID);
        if (_maskItemClient != null)
        {
            _maskItemInfo.Init(this.gameObject, _maskItemClient, false, false);
            _previewChar.InitData(_maskItemClient.Data.Limit_CharacterClass, _maskItemClient.Data.Index, _maskItemClient.StarGrade);
            _previewChar.Show(true);
            _previewChar.PlayIdleAnim();
        }
        else
        {
            _maskItemInfo.InitEmpty();
            _previewChar.Show(false);
        }
    }

    /// <summary>
    /// Copies element by element, so editing the working copy never touches the saved arrays until
    /// a save succeeds. The working copy is created on first use, and its mSaveType receives the
    /// zero-based tab index.
    /// </summary>
    private void copyUseSkillSetToCurSkillMask(short index)
    {
        if (_curUseSkillMask == null)
        {
            _curUseSkillMask = new CharPresetInfo();
        }

        _curUseSkillMask.CP = _lastUseSkillMask[index].CP;
        _curUseSkillMask.MaskAndSkills.mSaveType = index;
        _curUseSkillMask.MaskAndSkills.mMaskID = _lastUseSkillMask[index].MaskAndSkills.mMaskID;
        _curUseSkillMask.MaskAndSkills.mPresetName = _lastUseSkillMask[index].MaskAndSkills.mPresetName;
        _curUseSkillMask.MaskAndSkills.mActiveSkillID[0] = _lastUseSkillMask[index].MaskAndSkills.mActiveSkillID[0];
        _curUseSkillMask.MaskAndSkills.mActiveSkillID[1] = _lastUseSkillMask[index].MaskAndSkills.mActiveSkillID[1];
        _curUseSkillMask.MaskAndSkills.mPassiveSkillID[0] = _lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID[0];
        _curUseSkillMask.MaskAndSkills.mPassiveSkillID[1] = _lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID[1];
        _curUseSkillMask.MaskAndSkills.mPassiveSkillID[2] = _lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID[2];
    }

    /// <summary>
    /// Reverse of copyUseSkillSetToCurSkillMask, also element by element, so the two presets never
    /// share skill arrays.
    /// </summary>
    private void copyCurSkillSetToLastUseSkillMask(short index)
    {
        _lastUseSkillMask[index].CP = _curUseSkillMask.CP;
        _lastUseSkillMask[index].MaskAndSkills.mSaveType = _curUseSkillMask.MaskAndSkills.mSaveType;
        _lastUseSkillMask[index].MaskAndSkills.mMaskID = _curUseSkillMask.MaskAndSkills.mMaskID;
        _lastUseSkillMask[index].MaskAndSkills.mPresetName = _curUseSkillMask.MaskAndSkills.mPresetName;
        _lastUseSkillMask[index].MaskAndSkills.mActiveSkillID[0] = _curUseSkillMask.MaskAndSkills.mActiveSkillID[0];
        _lastUseSkillMask[index].MaskAndSkills.mActiveSkillID[1] = _curUseSkillMask.MaskAndSkills.mActiveSkillID[1];
        _lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID[0] = _curUseSkillMask.MaskAndSkills.mPassiveSkillID[0];
        _lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID[1] = _curUseSkillMask.MaskAndSkills.mPassiveSkillID[1];
        _lastUseSkillMask[index].MaskAndSkills.mPassiveSkillID[2] = _curUseSkillMask.MaskAndSkills.mPassiveSkillID[2];
    }

    /// <summary>
    /// Rebuilds the skill list with the player's active skills and clears both selections and
    /// arrows; it does nothing when the active list is already shown.
    /// </summary>
    public void OnClick_ActiveSkillTab()
    {
        if (_activeTabListPanel == 0)
        {
            return;
        }

        _activeTabListPanel = 0;
        _toggleActiveSkill.value = true;
        _togglePassiveSkill.value = false;
        _selectedActiveSkillIndex = -1;
        _selectedPassiveSkillIndex = -1;
        _dragpanelSkills.Init(GameMgr.Inst.UserInfo.GetActiveSkillCount(), delegateActiveSkillInfo);
        _activeArrow.SetActive(false);
        _passiveArrow.SetActive(false);
    }

    /// <summary>
    /// Passive counterpart of OnClick_ActiveSkillTab, listing the player's support skills.
    /// </summary>
    public void OnClick_PassiveSkillTab()
    {
        if (_activeTabListPanel == 1)
        {
            return;
        }

        _activeTabListPanel = 1;
        _toggleActiveSkill.value = false;
        _togglePassiveSkill.value = true;
        _selectedActiveSkillIndex = -1;
        _selectedPassiveSkillIndex = -1;
        _dragpanelSkills.Init(GameMgr.Inst.UserInfo.GetSupportSkillCount(), delegatePassiveSkillInfo);
        _activeArrow.SetActive(false);
        _passiveArrow.SetActive(false);
    }

    /// <summary>
    /// Row callback for the active list. It hides the row first and shows it only for a valid index
    /// with an existing skill and component, highlighting the row at _selectedActiveSkillIndex.
    /// </summary>
    private void delegateActiveSkillInfo(UIListItem item, int index)
    {
        item.Target.SetActive(false);

        if (index >= GameMgr.Inst.UserInfo.GetActiveSkillCount())
        {
            return;
        }

        ActiveSkill_Client clientItem = GameMgr.Inst.UserInfo.GetActiveSkillByIndex(index);
        if (clientItem == null)
        {
            return;
        }

        UIGameSkillSimpleInfo info = item.Target.GetComponent<UIGameSkillSimpleInfo>();
        if (info == null)
        {
            return;
        }

        info.InitActiveSkill(this.gameObject, clientItem.Data.Index,
                false, index == _selectedActiveSkillIndex);

        item.Target.SetActive(true);
    }

    /// <summary>
    /// Stores the chosen list position, redraws highlights and shows the arrow; the next active
    /// slot click consumes the selection in allocActiveSkill.
    /// </summary>
    private void selectActiveSkillItem(int selectedActiveSkillIndex)
    {
        _selectedActiveSkillIndex = selectedActiveSkillIndex;
        _dragpanelSkills.Refresh();
        _activeArrow.SetActive(true);
    }

    /// <summary>
    /// Row callback for the passive list, built like delegateActiveSkillInfo with the support skill
    /// list.
    /// </summary>
    private void delegatePassiveSkillInfo(UIListItem item, int index)
    {
        item.Target.SetActive(false);

        if (index >= GameMgr.Inst.UserInfo.GetSupportSkillCount())
        {
            return;
        }

        PassiveSkill_Client clientItem = GameMgr.Inst.UserInfo.GetSupportSkillByIndex(index);
        if (clientItem == null)
        { return; }

        UIGameSkillSimpleInfo info = item.Target.GetComponent<UIGameSkillSimpleInfo>();
        if (info == null)
        {
            return;
        }

        info.InitPassiveSkill(this.gameObject, clientItem.Data.Index,
                        false, index == _selectedPassiveSkillIndex);

        item.Target.SetActive(true);
    }

    /// <summary>
    /// Passive counterpart of selectActiveSkillItem, consumed by allocPassiveSkill.
    /// </summary>
    private void selectPassiveSkillItem(int selectedPassiveSkillIndex)
    {
        _selectedPassiveSkillIndex = selectedPassiveSkillIndex;
        _dragpanelSkills.Refresh();
        _passiveArrow.SetActive(true);
    }

    /// <summary>
    /// Group separators with no decimals: 12345 shows as "12,345" and -1 as "-1".
    /// </summary>
    private void refreshPresetCP()
    {
        _metaInfo.text = _curUseSkillMask.CP.ToString("#,0");
    }

    /// <summary>
    /// Enabled only when this tab is not already the present preset of the active character and its
    /// saved preset has a mask. With the active character present on mSaveType 2, tab 1 is
    /// disabled, and tab 0 is enabled if it holds a mask.
    /// </summary>
    private void updatePresetPresentButton()
    {
        if (_res_Preset_GetPresentInfo.mPresentCharID != GameMgr.Inst.UserInfo.ActiveCharacterID
            || _res_Preset_GetPresentInfo.mSaveType != _curPresetIndex + 1)
        {
            if (_lastUseSkillMask[_curPresetIndex].MaskAndSkills.mMaskID != 0)
            {
                _presentButton.SetState(true);
            }
            else
            {
                _presentButton.SetState(false);
            }
        }
        else
        {
            _presentButton.SetState(false);
        }
    }

    private void checkBadge()
    {
        _btnPopupInventory.SetBadgeCount(Singleton<UIBadgeMgr>.Inst.GetNewItemCount());
        _btnPopupSkill.SetBadgeCount(Singleton<UIBadgeMgr>.Inst.GetNewSkilllCount());
        // This popup's own button always shows no badge.
        _btnPopupCharPreset.SetBadgeCount(0);
        _btnActivelSkill.SetBadgeCount(Singleton<UIBadgeMgr>.Inst.GetActiveSkilllCount());
        _btnPassiveSkill.SetBadgeCount(Singleton<UIBadgeMgr>.Inst.GetPassiveSkilllCount());
    }

    /// <summary>
    /// True when skillID sits in a nonzero working active slot; 0 never matches, and a missing
    /// working copy gives false.
    /// </summary>
    private bool isEquipActiveSkillBySkillID(int skillID)
    {
        if (_curUseSkillMask == null)
        {
            return false;
        }

        for (int i = 0; i < _curUseSkillMask.MaskAndSkills.mActiveSkillID.Length; i++)
        {
            if (_curUseSkillMask.MaskAndSkills.mActiveSkillID[i] == 0)
            {
                continue;
            }

            if (_curUseSkillMask.MaskAndSkills.mActiveSkillID[i] == skillID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when at least one owned active skill with a nonzero index is not yet in the working
    /// slots. It is false when all are equipped or none are owned, and the result is passed to the
    /// empty-slot icons.
    /// </summary>
    private bool isNotSelectActiveSkill()
    {
        List<ActiveSkill_Client> allActiveSkillList = GameMgr.Inst.UserInfo.GetActiveSkillList();
        for (int i = 0; i < allActiveSkillList.Count; i++)
        {
            if (allActiveSkillList[i].Data.Index == 0)
            {
                continue;
            }

            if (isEquipActiveSkillBySkillID(allActiveSkillList[i].Data.Index) == true)
            {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Passive counterpart of isEquipActiveSkillBySkillID over the three working passive slots.
    /// </summary>
    private bool isEquipPassiveSkillBySkillID(int skillID)
    {
        if (_curUseSkillMask == null)
        {
            return false;
        }

        for (int i = 0; i < _curUseSkillMask.MaskAndSkills.mPassiveSkillID.Length; i++)
        {
            if (_curUseSkillMask.MaskAndSkills.mPassiveSkillID[i] == 0)
            {
                continue;
            }

            if (_curUseSkillMask.MaskAndSkills.mPassiveSkillID[i] == skillID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when some owned support skill with a nonzero index is still unequipped in the working
    /// passive slots.
    /// </summary>
    private bool isNotSelectPassiveSkill()
    {
        List<PassiveSkill_Client> allPassiveSkillList = GameMgr.Inst.UserInfo.GetSupportSkill();
        for (int i = 0; i < allPassiveSkillList.Count; i++)
        {
            if (allPassiveSkillList[i].Data.Index == 0)
            {
                continue;
            }

            if (isEquipPassiveSkillBySkillID(allPassiveSkillList[i].Data.Index) == true)
            {
                continue;
            }

            return true;
        }

        return false;
    }
}
