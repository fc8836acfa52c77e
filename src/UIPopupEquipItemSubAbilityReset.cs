/*
 * Shows an equipment item with its sub abilities, lets the player lock some of them, and rerolls
 * the unlocked ones for a ruby cost through the server. Init looks up the item by the index passed
 * in, clears every lock, then draws the icon, the abilities and the cost. Lock toggles go through
 * lockAbility, which records the ID of each locked slot in _subAbilityOpened. OnClick_Reset
 * collects those IDs and plays a reset effect on each visible unlocked slot. The server request
 * waits in delegateReset, which runs when the first effect ends, writes the results back into the
 * item's list and opens the result popup.
 */
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

public class UIPopupEquipItemSubAbilityReset : BasePopup
{
    /// <summary>
    /// Invoked at the end of a successful Init, after the item, abilities and cost have been drawn.
    /// </summary>
    public DefaultDelegate      DeleOnShow;

    #region Mono
    [SerializeField]
    private UIGameItemIconInfo  _itemIconInfo;
    [SerializeField]
    private UISprite            _sprMask;
    [SerializeField]
    private UILabel             _itemName;
    [SerializeField]
    private UILabel             _lblMetaInfo;
    [SerializeField]
    private UIToggle[]          _lockButtons;
    [SerializeField]
    private UIGameAbilitySimpleInfo[]   _subAbilityInfos;
    [SerializeField]
    private UILabel             _costValue;
    [SerializeField]
    private NSUIEffect[]        _itemResetEff;

    private EquipItem_Client    _equipItemClient;
    /// <summary>
    /// IDs of locked sub abilities sent with the reset request; rebuilt from _subAbilityOpened on
    /// each reset click.
    /// </summary>
    private List<int>           _holdSubAbilityIndies;
    /// <summary>
    /// One entry per slot: the sub ability ID while that slot is locked, 0 while it is unlocked;
    /// delegateReset reads it to put results back in the right slots.
    /// </summary>
    private int[]               _subAbilityOpened;
    private int                 _subAbilityOpenedCount;
    private int                 _needRubyCount;
    /// <summary>
    /// Set while reset effects play so repeated clicks start no second request; cleared in
    /// delegateReset, or at once when no effect plays.
    /// </summary>
    private bool                _isOnClick_Reset;
    private int                 _subAbilityOpenMaxCount = 5;

    /// <summary>
    /// Drops every reference so the destroyed popup holds none of its widgets or item data.
    /// </summary>
    private void OnDestroy() {
        this.DeleOnShow     = null;
        _itemIconInfo       = null;
        _sprMask            = null;
        _itemName           = null;
        _lblMetaInfo        = null;
        if (_lockButtons != null) {
            for (int loop = 0; loop < _lockButtons.Length; ++loop) {
                _lockButtons[loop] = null;
            }
        }
        _lockButtons        = null;
        if (_subAbilityInfos != null) {
            for (int loop = 0; loop < _subAbilityInfos.Length; ++loop) {
                _subAbilityInfos[loop] = null;
            }
        }
        _subAbilityInfos    = null;
        _costValue          = null;
        for (int loop = 0; loop < _itemResetEff.Length; ++loop) {
            _itemResetEff[loop] = null;
        }
        _equipItemClient    = null;
        _holdSubAbilityIndies = null;
    }
    public override bool Init( params object[] paramList ) {
        base.Init(paramList);
        try {
            // Stops effects that may still be running from an earlier showing of this popup.
            for (int loop = 0; loop < _itemResetEff.Length; ++loop) {
                _itemResetEff[loop].Stop();
            }
            _isFakePage         = false;
            // paramList[0] must be a boxed long; any other type throws, and the catch logs it and
            // returns false.
            long _curItemIndex  = (long)paramList[0];
            _equipItemClient    = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(_curItemIndex);
            if (_equipItemClient == null)
                return false;
            _subAbilityOpenedCount = 0;
            if (this._subAbilityOpened == null) {
                this._subAbilityOpened = new int[this._subAbilityOpenMaxCount];
            }
            // Every slot starts unlocked on each opening; _lockButtons is indexed over the same
            // five slots, so it needs at least that many entries.
            for (int loop = 0; loop < _subAbilityOpened.Length; ++loop) {
                this._subAbilityOpened[loop] = 0;
                this._lockButtons[loop].value= false;
            }
            showEquipItem();
            updateUISubAbilities();
            updateCost();
            if (this.DeleOnShow != null) {
                this.DeleOnShow();
            }
            return true;
        } catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }
    public override void OnClosePopup() {
        // Tells both detail popups to redraw abilities, since a reset may have changed the item's
        // list.
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.EquipItemDetailInfo, "refreshAbilityUI", null);
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.InvenEquipItemDetailInfo, "refreshAbilityUI", null);

        _equipItemClient = null;
        _holdSubAbilityIndies = null;
        _subAbilityOpened = null;
    }

    private void showEquipItem() {
        if (_itemIconInfo == null)
            return;
        this._itemIconInfo.InitByIID(this.gameObject, _equipItemClient.ItemIdx, false);
        MaskData maskData = Singleton<DataMgr>.Inst.GetMaskData(_equipItemClient.ItemData.MaskIndex);
        if (maskData != null) {
            // The item type and star level pick a hex color, and the name is wrapped in it with
            // "[-]" ending the color in NGUI label markup.
            string strColor = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_equipItemClient.ItemType, _equipItemClient.StarLevel);
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskData.IconName, ref _sprMask);
            _itemName.text  = Text.Str(strColor, _equipItemClient.Name, "[-]");
        } else {
            _sprMask.spriteName = string.Empty;
            _itemName.text      = Text.Str(" " + _equipItemClient.Name);
        }
        // "#,0" groups thousands, so a CP of 12345 shows as "12,345".
        _lblMetaInfo.text   = _equipItemClient.CP.ToString("#,0");
    }
    private void updateUISubAbilities() {
        if (this._equipItemClient == null || this._equipItemClient.ItemInfo == null || this._equipItemClient.ItemData == null)
            return;
        // Slots follow the item's list order; a slot with no widget or no table data is skipped
        // and keeps its previous visibility.
        for (int loop = 0; loop < this._equipItemClient.ItemInfo.mlistSubAbility.Count; ++loop) {
            if (this._subAbilityInfos[loop] == null)
                continue;
            SubAbilityData subAbilityData = Singleton<DataMgr>.Inst.GetSubAbilityData(this._equipItemClient.ItemInfo.mlistSubAbility[loop].subAbilityID);
            if (subAbilityData == null)
                continue;
            this._subAbilityInfos[loop].gameObject.SetActive(true);
            this._subAbilityInfos[loop].Init(subAbilityData.StructAbilityGroup.Ability_Type, this._equipItemClient.ItemData.StarGrade, this._equipItemClient.ItemInfo.mlistSubAbility[loop].ability_value, false);
        }
        // Slots past the item's sub ability count are hidden.
        for (int loop = this._equipItemClient.ItemInfo.mlistSubAbility.Count; loop < this._subAbilityInfos.Length; ++loop) {
            this._subAbilityInfos[loop].gameObject.SetActive(false);
        }
    }
    private void updateCost() {
        // Star levels 2 to 6 each read their own formula entry for the reset price, cast to int.
        switch(_equipItemClient.StarLevel) {
            case 1: break;
            case 2: _needRubyCount  = (int) Singleton<DataMgr>.Inst.GetFormulaValue(Formula.subability_reset_ruby_2); break;
            case 3: _needRubyCount  = (int) Singleton<DataMgr>.Inst.GetFormulaValue(Formula.subability_reset_ruby_3); break;
            case 4: _needRubyCount  = (int) Singleton<DataMgr>.Inst.GetFormulaValue(Formula.subability_reset_ruby_4); break;
            case 5: _needRubyCount  = (int) Singleton<DataMgr>.Inst.GetFormulaValue(Formula.subability_reset_ruby_5); break;
            case 6: _needRubyCount  = (int) Singleton<DataMgr>.Inst.GetFormulaValue(Formula.subability_reset_ruby_6); break;
        }
        _costValue.text = _needRubyCount.ToString("#,0");
    }
    public void OnClick_SubAbility1_Lock() {
        lockAbility(0);
    }
    public void OnClick_SubAbility2_Lock() {
        lockAbility(1);
    }
    public void OnClick_SubAbility3_Lock() {
        lockAbility(2);
    }
    public void OnClick_SubAbility4_Lock() {
        lockAbility(3);
    }
    public void OnClick_SubAbility5_Lock() {
        lockAbility(4);
    }
    /// <summary>
    /// Called after the toggle has flipped, so value already holds the new lock state.
    /// </summary>
    private void lockAbility(int index) {
        if (_lockButtons == null || this._lockButtons.Length <= index)
            return;
        if (this._lockButtons[index].value == true) {
            // Locking beyond _subAbilityOpenMaxCount is refused by flipping the toggle back.
            if (this._subAbilityOpenedCount >= this._subAbilityOpenMaxCount) {
                this._lockButtons[index].value = false;
                return;
            }
            ++this._subAbilityOpenedCount;
            // Stores the slot's current ID; the reset click and the response placement both rely
            // on it being nonzero.
            this._subAbilityOpened[index] = this._equipItemClient.ItemInfo.mlistSubAbility[index].subAbilityID;
        } else {
            // The count is clamped so it never goes below 0.
            if (--this._subAbilityOpenedCount < 0) {
                this._subAbilityOpenedCount = 0;
            }
            this._subAbilityOpened[index] = 0;
        }
    }
    public void OnClick_Reset() {
        // The ruby check comes before the busy check, so a player short of rubies sees the message
        // even during a reset.
        if (this._needRubyCount > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby) {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
            return;
        }
        if (_isOnClick_Reset == true)
            return;
        _isOnClick_Reset        = true;
        if (_holdSubAbilityIndies == null) {
            _holdSubAbilityIndies   = new List<int>();
        }
        _holdSubAbilityIndies.Clear();
        // Each nonzero entry marks a locked slot whose ID the server should keep.
        for (int loop = 0; loop < _subAbilityOpened.Length; ++loop) {
            if (_subAbilityOpened[loop] != 0) {
                _holdSubAbilityIndies.Add(_equipItemClient.ItemInfo.mlistSubAbility[loop].subAbilityID);
            }
        }
        bool effPlaying     = false;
        for (int loop = 0; loop < _itemResetEff.Length; ++loop) {
            // Stops at the shortest of the three arrays so no index runs past any of them.
            if (loop >= _subAbilityOpened.Length || loop >= _subAbilityInfos.Length)
                break;
            if (_subAbilityInfos[loop].gameObject.activeInHierarchy  == true && _subAbilityOpened[loop] == 0) {
                if (effPlaying == false) {
                    // Only the first effect gets the callback, so delegateReset runs once per
                    // click however many slots are rerolled.
                    _itemResetEff[loop].Play(delegateReset);
                    effPlaying  = true;
                }
                else {
                    _itemResetEff[loop].Play();
                }
            }
        }
        // With every visible slot locked nothing plays, so the flag is released and no request is
        // sent.
        if (effPlaying == false) {
            _isOnClick_Reset = false;
        }
    }
    private void delegateReset() {
        // The response comes back directly from this call; null is treated as a lost connection.
        Res_Item_ResetEquipSubAbility res   = NetModule.Item_ResetEquipSubAbility(_equipItemClient.ItemIdx, _holdSubAbilityIndies);
        // Cleared before the result checks so a failed reset can be tried again.
        _isOnClick_Reset                    = false;
        if (res == null) {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
            return;
        }
        if (res.mResult != 0) {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }
        
        // Passes the item's list object and the server list, before the loop below writes new
        // entries into that same list.
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.EquipItemSubAbilityResetResult, new object[] { this._equipItemClient.ItemInfo.mlistSubAbility, res.mListSubAbility });
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRuby;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion  = res.mItemVersion;
        bool fixed_batch    = false;
        int beginSubAbilitySlotIndex    = 0;
        // A returned ID that matches a locked slot goes back to that slot; others fill unlocked
        // slots in order. With locks [0, 7, 0, 0, 0] and results with IDs 3, 7, 9: ID 3 goes to
        // slot 0, ID 7 to slot 1, ID 9 to slot 2.
        for (int loop = 0; loop < res.mListSubAbility.Count; ++loop) {
            fixed_batch = false;
            for (int jloop = 0; jloop < this._subAbilityOpened.Length; ++jloop) {
                if (this._subAbilityOpened[jloop] == res.mListSubAbility[loop].subAbilityID) {
                    this._equipItemClient.ItemInfo.mlistSubAbility[jloop]   = res.mListSubAbility[loop];
                    fixed_batch = true;
                    break;
                }
            }
            if (fixed_batch == false) {
                // Scanning starts after the last filled slot so two results never land in the same
                // unlocked slot.
                for (int jloop = beginSubAbilitySlotIndex; jloop < this._subAbilityOpened.Length; ++jloop) {
                    if (this._subAbilityOpened[jloop] == 0) {
                        this._equipItemClient.ItemInfo.mlistSubAbility[jloop]   = res.mListSubAbility[loop];
                        beginSubAbilitySlotIndex    = jloop + 1;
                        break;
                    }
                }
            }
        }
        updateUISubAbilities();
    }
    #endregion
}
