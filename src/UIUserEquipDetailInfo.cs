/*
 * Shows an equipment detail panel: the owning mask's icon, the item name with its enhance level,
 * the item icon, ability rows, jewel sockets and combat power. Init stores the ids and the
 * optional per-user equip info and jewel list, stops if the mask data is missing, then calls
 * refreshUI. refreshUI looks up the equip data and fills the name, abilities and sockets in order,
 * then sums the CP. Without equip info, only static data appears: the main abilities and the base
 * CP. Support and special abilities, socket widgets and jewel CP are skipped in that case. When
 * equip info is given, the jewel list must also be given, because the socket and CP loops iterate
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

using masquerade_netmodule;
using masquerade;

public class UIUserEquipDetailInfo : MonoBehaviour
{
    [SerializeField]
    private UISprite  _sprMask;
    [SerializeField]
    private UILabel   _itemName;
    [SerializeField]
	private UIGameItemIconInfo _itemIconInfo;
    [SerializeField]
    private UILabel   _lblMetaInfo;

    [SerializeField]
    private UISortedList _sortedList;
    [SerializeField]
    private UIGameAbilitySimpleInfo[] _mainAbilityInfos;
    [SerializeField]
    private UIGameAbilitySimpleInfo[] _supportAbilityInfos;
    [SerializeField]
    private UIGameAbilitySimpleInfo _specialAbilityInfos;

    [SerializeField]
    private UIGameJewelHoleIconInfo[] _jewelHoleInfos;

    /// <summary>
    /// Set by Init and read by the refresh methods. A null _equipItemInfo selects the static-only
    /// view.
    /// </summary>
    private int _maskId;
    private int _equipItemId;
    private Equip_UserInfo          _equipItemInfo;
    private List<Jewel_UserInfo>    _listJewel;

    /// <summary>
    /// _listJewel is the list passed to Init, so nulling its entries here also empties that same
    /// list for any other holder of it.
    /// </summary>
    private void OnDestroy()
    {
        _sprMask = null;
        _itemName = null;
        _itemIconInfo = null;
        _lblMetaInfo = null;

        _sortedList = null;
        if (_mainAbilityInfos != null)
        {
            for (int i = 0; i < _mainAbilityInfos.Length; i++)
            {
                _mainAbilityInfos[i] = null;
            }
        }
        _mainAbilityInfos = null;
        if (_supportAbilityInfos != null)
        {
            for (int i = 0; i < _supportAbilityInfos.Length; i++)
            {
                _supportAbilityInfos[i] = null;
            }
        }
        _supportAbilityInfos = null;
        _specialAbilityInfos = null;

        if (_jewelHoleInfos != null)
        {
            for (int i = 0; i < _jewelHoleInfos.Length; i++)
            {
                _jewelHoleInfos[i] = null;
            }
        }
        _jewelHoleInfos = null;
        _equipItemInfo = null;
        if (_listJewel != null)
        {
            for (int i = 0; i < _listJewel.Count; i++)
            {
                _listJewel[i] = null;
            }
        }
        _listJewel = null;
    }

    public void Init(int maskId, int equipItemId, Equip_UserInfo equipItemInfo = null, List<Jewel_UserInfo> listJewel = null)
    {
        _maskId         = maskId;
        _equipItemId    = equipItemId;

        _equipItemInfo  = equipItemInfo;
        _listJewel      = listJewel;

        MaskData maskData = Singleton<DataMgr>.Inst.GetMaskData(maskId);
        // An unknown mask id returns before refreshUI, so the previous content stays on screen.
        if (maskData == null) { return; }

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskData.IconName, ref _sprMask);

        refreshUI();
    }

    void refreshUI()
    {
        var equipData = Singleton<DataMgr>.Inst.GetEquipItemData(_equipItemId);
        // An unknown equip id leaves every section unchanged.
        if (equipData == null) { return; }

        showEquipItem(equipData);
        refreshAbilityUI(equipData);
        refreshJewelHole();

        // Shown combat power is the base equip value plus the JewelCP of each gem in the first
        // mSocketHoleCount list entries. For example 1,200 base plus gems of 150 and 80 shows
        // "1,430".
        int CP = equipData.EquipCP;
        if (_equipItemInfo != null)
        {
			JewelItemData jewelItemData = null;
            int socketHole = 0;
            // socketHole counts list entries visited, not gems matched, so only the first
            // mSocketHoleCount entries are checked. With 2 holes and 3 entries, only entries 0 and
            // 1 are checked. Entries installed in other equipment add nothing.
            for (int i = 0; i < _listJewel.Count; i++)
            {
                if(socketHole++ >= _equipItemInfo.mSocketHoleCount)
                {
                    break;
                }    
                jewelItemData = null;
                if (_listJewel[i].mInstallEquipIdx == _equipItemInfo.mEquipIdx)
                {
					// The gem's CP comes from its own data row, as the sockets below show it.
					jewelItemData = Singleton<DataMgr>.Inst.GetJewelItemData(_listJewel[i].mItemID);
                }
				if(jewelItemData != null)
					CP += jewelItemData.JewelCP;
            }
        }
        _lblMetaInfo.text = CP.ToString("#,0");
    }

    void showEquipItem(EquipItemData equipItemData)
    {
        var maskData = Singleton<DataMgr>.Inst.GetMaskData(_maskId);
        if (maskData == null) { Debug.LogError("##[Error] 소속된 가면이 없다 : " + _maskId); }
        // The mask icon is set again here, after being set in Init.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskData.IconName, ref _sprMask);

        int enhanceLevel = GlobalFunction.GetItemEnhanceLevel(_equipItemId);
        if (enhanceLevel <= 0)
            _itemName.text = Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(maskData.Index), " ", Singleton<DataMgr>.Inst.GetStringNameData(equipItemData.StringIndex));
        else
            _itemName.text = Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(maskData.Index), " ", Singleton<DataMgr>.Inst.GetStringNameData(equipItemData.StringIndex), " + ", enhanceLevel);

		_itemIconInfo.InitByDataID(gameObject, _equipItemId, false, true);
    }

    void refreshAbilityUI(EquipItemData equipItemData)
    {
        // isFront alternates across all shown rows in order: main, then support, then special.
        // Hidden rows are skipped. With two main rows shown, the flag goes true, false, then back
        // to true for the first support row.
        bool isFront = true;

        // Every row is hidden first so rows from a previously shown item do not linger.
        for (int i = 0; i < _mainAbilityInfos.Length; i++)
        {
            _mainAbilityInfos[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < _supportAbilityInfos.Length; i++)
        {
            _supportAbilityInfos[i].gameObject.SetActive(false);
        }
        _specialAbilityInfos.gameObject.SetActive(false);

        // _mainAbilityInfos is indexed by the same i, so it needs at least as many rows as
        // StructMainAbilityGroup.
        for (int i = 0; i < equipItemData.StructMainAbilityGroup.Length; i++)
        {
            if (equipItemData.StructMainAbilityGroup[i].MainAbility_Type != ABILITY.NONE)
            {
                _mainAbilityInfos[i].gameObject.SetActive(true);

                _mainAbilityInfos[i].Init(equipItemData.StructMainAbilityGroup[i].MainAbility_Type,
                    equipItemData.StarGrade,
                    equipItemData.StructMainAbilityGroup[i].MainAbility_Value,
                    false);

                _mainAbilityInfos[i].ShowBackground(isFront);
                isFront = !isFront;
            }
            else
            {
                _mainAbilityInfos[i].gameObject.SetActive(false);
            }
        }  
        if (_equipItemInfo != null)
        {
            // Support rows take their values from the user's instance and their star level from
            // mItemID. A sub-ability id with no data is logged and left activated but without Init
            // and without a background toggle.
            for (int i = 0; i < _equipItemInfo.mSubAbility_List.Count; i++)
            {
                _supportAbilityInfos[i].gameObject.SetActive(true);

                var subAbilityData = Singleton<DataMgr>.Inst.GetSubAbilityData(_equipItemInfo.mSubAbility_List[i].mSubAbilityID);
                if(subAbilityData == null)
                {
                    Debug.LogWarning("## SubAbility is null : " + _equipItemInfo.mSubAbility_List[i].mSubAbilityID);
                    continue;
                }

                _supportAbilityInfos[i].Init(subAbilityData.StructAbilityGroup.Ability_Type,
                    GlobalFunction.GetItemStarLevel(_equipItemInfo.mItemID),
                    _equipItemInfo.mSubAbility_List[i].mValue,
                    true);

                _supportAbilityInfos[i].ShowBackground(isFront);
                isFront = !isFront;
            }
            // Rows beyond the user's sub-ability count are hidden.
            for( int i = _equipItemInfo.mSubAbility_List.Count; i < _supportAbilityInfos.Length; i++)
            {
                _supportAbilityInfos[i].gameObject.SetActive(false);
            }
            if(equipItemData.StructSpecialAbilityGroup.SpecialAbility_Type != ABILITY.NONE)
            {
                _specialAbilityInfos.gameObject.SetActive(true);
                _specialAbilityInfos.Init(equipItemData.StructSpecialAbilityGroup.SpecialAbility_Type,
                    GlobalFunction.GetItemStarLevel(_equipItemInfo.mItemID),
                    equipItemData.StructSpecialAbilityGroup.SpecialAbility_Value,
                    false);

                _specialAbilityInfos.ShowBackground(isFront);
                isFront = !isFront;
            }
        }

        // Called after every row's active state is final.
        _sortedList.Go();
    }

    void refreshJewelHole()
    {
        // Without equip info, the socket widgets are not touched.
        if (_equipItemInfo != null)
        {
            int socketHole = 0;
            // This uses the same entry counting as the CP sum. Socket i shows the gem when entry i
            // is installed in this equipment, and is shown empty otherwise.
            for (int i = 0; i < _listJewel.Count; i++)
            {
                if (socketHole++ >= _equipItemInfo.mSocketHoleCount)
                {
                    break;
                }
                if (_listJewel[i].mInstallEquipIdx == _equipItemInfo.mEquipIdx)
                {
                    _jewelHoleInfos[i].InitByDataID(gameObject, _listJewel[i].mItemID, i);                    
                }
                else
                {
                    _jewelHoleInfos[i].InitEmpty(gameObject, i);
                }
            }
            // Widgets from mSocketHoleCount upward are locked, so 2 holes and 4 widgets lock
            // widgets 2 and 3. If the list is shorter than the hole count, the widgets between the
            // two counts are not reinitialized.
            for( int i = _equipItemInfo.mSocketHoleCount; i < _jewelHoleInfos.Length; i++)
            {
                _jewelHoleInfos[i].InitLock(gameObject, i);
            }
        }
    }
}
