/*
 * Shows where one item can be obtained, with one tab each for stage, daily dungeon, infinite tower
 * and event. Init reads the item data and fills the name, icon, CP and owned count. It then builds
 * per-tab lists of location indices through makeLocationInfoDic and asks the server which daily
 * dungeon is open, storing that day in _today. Last, it enables the tab buttons and selects the
 * first non-empty tab. Selecting a tab sets _curLocation and rebuilds the recycle panel, which
 * fills each row through delegate_locationData from _locationInfoDic, _curLocation and _today.
 * Those fields must therefore be set before any tab is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists where an item can be obtained, grouped by stage, daily dungeon, infinite tower and event;
/// if none exist it shows the shop-only label.
/// </summary>
public class UIPopupItemNavi : BasePopup
{
    #region Mono
    [SerializeField]
    private UISprite                    _maskIconSprite;
    [SerializeField]
    private UILabel						_itemNameLabel;
    [SerializeField]
    private UIGameItemIconInfo          _itemIcon;
	[SerializeField]
	private UISprite					_cpSprite;
	[SerializeField]
	private UILabel						_cpLabel;
	[SerializeField]
	private UILabel						_countLabel;
	[SerializeField]
	private UILabel						_onlyShopLabel;

	[SerializeField]
	private UIDraggableRecyclePanel		_dragLocatioinList;

	[SerializeField]
	private UIButton					_btnAlbum;
	[SerializeField]
	private UIButton					_btnStage;
	[SerializeField]
	private UIButton					_btnDungeon;
	[SerializeField]
	private UIButton					_btnInfiniteTower;
    [SerializeField]
    private UIButton                    _btnEvent;

	[SerializeField]
	private UISprite					_sprSelectStage;
	[SerializeField]
	private UISprite					_sprSelectDungeon;
	[SerializeField]
	private UISprite					_sprSelectInfiniteTower;
    [SerializeField]
    private UISprite                    _sprSelectEvent;

    /// <summary>
    /// Keyed by the four tab locations, each holding the Location_Index values taken from the
    /// item's location group. The same dictionary is reused and refilled on every Init.
    /// </summary>
    private Dictionary<Location, List<int> >    _locationInfoDic;
    /// <summary>
    /// Set in Init from the server's open dungeon type, and handed to every row so it can show
    /// today's availability.
    /// </summary>
    private DayType                     _today;
    /// <summary>
    /// The tab whose list the panel currently shows. The row callback indexes _locationInfoDic with
    /// it, so it must always be one of the four keys.
    /// </summary>
    private Location                    _curLocation;
    private ItemBaseData                _itemData;

    private void OnDestroy()
	{
        _maskIconSprite         = null;
		_itemNameLabel			= null;
        _itemIcon               = null;
		_cpSprite				= null;
		_cpLabel				= null;
		_countLabel				= null;
		_onlyShopLabel			= null;
		_dragLocatioinList   	= null;
		_btnAlbum            	= null;
		_btnStage				= null;
		_btnDungeon          	= null;
		_btnInfiniteTower    	= null;
        _btnEvent               = null;
        _locationInfoDic        = null;
        _itemData               = null;
	}
	public override bool Init( params object[] paramList )
	{
		base.Init(paramList);
        try
        {
            _isFakePage         = false;
            // paramList is (int item data index, bool whether the album button is shown).
            int itemUniqueIndex = (int)paramList[0];
            bool bCanMoveAlbum  = (bool)paramList[1];

            int invenIndex      = 0;
            NGUITools.SetActive(_btnAlbum.gameObject, bCanMoveAlbum);
            // On a missing item Init returns false before anything else is set, so the labels and
            // tabs keep whatever they showed before.
            _itemData           = Singleton<DataMgr>.Inst.GetItemData(itemUniqueIndex, ref invenIndex);
            if (_itemData == null) {
                return false;
            }

            // Only equipment shows a CP value and a mask icon; other item types hide both CP
            // widgets.
            if ((ItemType)_itemData.ItemType == ItemType.Equipment) {
                EquipItemData equipItemData = (EquipItemData)_itemData;
                // The cast above throws rather than giving null, so this check never fails; the CP
                // label below also uses equipItemData.
                if (equipItemData != null) {
                    MaskData maskData       = Singleton<DataMgr>.Inst.GetMaskData(equipItemData.MaskIndex);
                    // With no mask data the mask sprite is left unchanged rather than cleared.
                    if (maskData != null) {
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskData.IconName, ref _maskIconSprite);
                    }
                }
                NGUITools.SetActive(_cpLabel.gameObject, true);
                NGUITools.SetActive(_cpSprite.gameObject, true);
                // The "#,0" format groups thousands with no decimals; for example, 12345 becomes
                // "12,345" under a culture that uses commas.
                _cpLabel.text   = equipItemData.EquipCP.ToString("#,0");
            }
            else {
                NGUITools.SetActive(_cpLabel.gameObject, false);
                NGUITools.SetActive(_cpSprite.gameObject, false);
            }
            _itemNameLabel.text		= Singleton<DataMgr>.Inst.GetStringNameData(_itemData.StringIndex);
            _itemIcon.InitByDataID(this.gameObject, _itemData.Index, false, true);
		
            int invenItemCount      = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(_itemData.ItemType, itemUniqueIndex);
            // The owned count is inserted into the template read from string table entry 109011.
            _countLabel.text        = Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(109011), invenItemCount);
		
		    // Built before the server call, so if that call fails the dictionary is already
		    // rebuilt while Init still returns false.
		    makeLocationInfoDic(_itemData);
            
            // Asks the server which daily dungeon is open so the list rows can show today's
            // availability.
            masquerade_netmodule.Res_WeekDungeon_GetMyInfo getMyInfoRes = NetModule.WeekDungeon_GetMyInfo();
            // A null response is treated as a lost connection and a nonzero mResult as a server
            // error; either way no tab is selected.
            if (getMyInfoRes == null) {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
                return false;
            }
            if (getMyInfoRes.mResult != 0) {
                this.ShowServerErrorMessageBox(getMyInfoRes.mResult);
                return false;
            }
            // Server values 1 to 7 map to Sunday through Saturday; any other value falls back to
            // Sunday.
            switch(getMyInfoRes.mOpenDungeonType) {
                case 1: _today = DayType.Sun;   break;
                case 2: _today = DayType.Mon;   break;
                case 3: _today = DayType.Tue;   break;
                case 4: _today = DayType.Wed;   break;
                case 5: _today = DayType.Thu;   break;
                case 6: _today = DayType.Fri;   break;
                case 7: _today = DayType.Sat;   break;
                default: _today= DayType.Sun;   break;
            }
            // All four keys always exist, because makeLocationInfoDic adds them before filling.
            bool isEnableStage  = _locationInfoDic[Location.Spot].Count > 0;
            bool isEnableDungeon= _locationInfoDic[Location.Dungeon].Count > 0;
            bool isEnableInfinate = _locationInfoDic[Location.Infinite].Count > 0;
            bool isEnableEvent  = _locationInfoDic[Location.Event].Count > 0;

            // Each tab button is enabled only when its location list has at least one entry.
            _btnStage.SetState(isEnableStage);
            _btnDungeon.SetState(isEnableDungeon);
            _btnInfiniteTower.SetState(isEnableInfinate);
            _btnEvent.SetState(isEnableEvent);

            // Hidden here and shown again only in the branch where every list is empty, so a
            // repeated Init does not leave it visible.
            NGUITools.SetActive(_onlyShopLabel.gameObject, false);
            // The first location that has entries is selected, in the order stage, dungeon, tower,
            // event.
            if (isEnableStage) {
                OnClick_Stage();
            }
            else if (isEnableDungeon) {
                OnClick_DailyDungeon();
            }
            else if (isEnableInfinate) {
                OnClick_InfiniteTower();
            }
            else if (isEnableEvent) {
                OnClick_Event();
            }
            else {
                // With no locations at all, the panel is emptied and no tab is highlighted.
                _dragLocatioinList.RemoveAll();
                NGUITools.SetActive(_onlyShopLabel.gameObject, true);
                NGUITools.SetActive(_sprSelectStage.gameObject, false);
                NGUITools.SetActive(_sprSelectDungeon.gameObject, false);
                NGUITools.SetActive(_sprSelectInfiniteTower.gameObject, false);
                NGUITools.SetActive(_sprSelectEvent.gameObject, false);
            }
            return true;
        } catch(Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
	}
	/// <summary>
	/// Rebuilds the location lists for the item; item types without a case below leave all four
	/// lists empty.
	/// </summary>
	private void makeLocationInfoDic(ItemBaseData itemData) {
        // The dictionary is cleared rather than replaced, and the four keys are added again
        // afterwards. Without the Clear, Add would throw on the duplicate keys during a second
        // Init.
        if (_locationInfoDic == null) {
		    _locationInfoDic = new Dictionary<Location, List<int> >();
        }
        else {
            _locationInfoDic.Clear();
        }
		_locationInfoDic.Add(Location.Spot, new List<int>());
		_locationInfoDic.Add(Location.Dungeon, new List<int>());
        _locationInfoDic.Add(Location.Infinite, new List<int>());
        _locationInfoDic.Add(Location.Event, new List<int>());

		// Each case casts to the data class that matches the item type. A mismatch throws
		// InvalidCastException, which the catch in Init logs before returning false.
		switch((ItemType)itemData.ItemType) {
		case ItemType.Equipment: {
			EquipItemData equData = (EquipItemData)itemData;
			for(int i = 0; i < equData.StructLocationGroup.Length; i++) {
				// The filter keeps the indexer below to the four keys added above; any other
				// location type would throw KeyNotFoundException.
				if (isEnableNaviLocation(equData.StructLocationGroup[i].Location_Type)) {
					// Entries with the same location type are kept in data order, and duplicates
					// are not removed.
					_locationInfoDic[equData.StructLocationGroup[i].Location_Type].Add(equData.StructLocationGroup[i].Location_Index);
				}
			}
                
		} break;
		case ItemType.Jewel: {
			JewelItemData jewelData = (JewelItemData)itemData;
			for(int i = 0; i < jewelData.StructLocationGroup.Length; i++) {
				if (isEnableNaviLocation(jewelData.StructLocationGroup[i].Location_Type)) {
					_locationInfoDic[jewelData.StructLocationGroup[i].Location_Type].Add(jewelData.StructLocationGroup[i].Location_Index);
				}
			}
		} break;
		// The three material types share MaterialItemData and its location group.
		case ItemType.PowerUpMaterial:
		case ItemType.StarUpMaterial:
        case ItemType.DrillingTool:
            MaterialItemData matData = (MaterialItemData)itemData;
			for(int i = 0; i < matData.StructLocationGroup.Length; i++) {
				if (isEnableNaviLocation(matData.StructLocationGroup[i].Location_Type)) {
					_locationInfoDic[matData.StructLocationGroup[i].Location_Type].Add(matData.StructLocationGroup[i].Location_Index);
				}
			}
			break;
        // The Spirit case lists locations the same way as the others; types with no case fall
        // through the switch with all four lists empty.
        case ItemType.Spirit: {
            SpiritItemData spiritData = (SpiritItemData)itemData;

            for (int i = 0; i < spiritData.StructLocationGroup.Length; ++i) {
                if (isEnableNaviLocation(spiritData.StructLocationGroup[i].Location_Type)) {
                    _locationInfoDic[spiritData.StructLocationGroup[i].Location_Type].Add(spiritData.StructLocationGroup[i].Location_Index);
                }
            }
        } break;
		}
	}
	/// <summary>
	/// Only these four locations have a tab; other location types are dropped.
	/// </summary>
	private bool isEnableNaviLocation(Location location) {
		if (location == Location.Spot || location == Location.Dungeon 
            || location == Location.Infinite || location == Location.Event) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Each tab handler moves the highlight first and then reloads the list for that location.
	/// </summary>
	public void OnClick_Stage() {
		changeButtonToggle(Location.Spot);
		RefreshLocationList(Location.Spot);
	}
	public void OnClick_DailyDungeon() {
		changeButtonToggle(Location.Dungeon);
		RefreshLocationList(Location.Dungeon);
	}
	public void OnClick_InfiniteTower() {
		changeButtonToggle(Location.Infinite);
		RefreshLocationList(Location.Infinite);
	}
    public void OnClick_Event() {
        changeButtonToggle(Location.Event);
        RefreshLocationList(Location.Event);
    }

	/// <summary>
	/// The sprite whose location matches is turned on and the other three are turned off. Any other
	/// location value turns all four off.
	/// </summary>
	private void changeButtonToggle(Location location) {
		NGUITools.SetActive(_sprSelectStage.gameObject, location == Location.Spot);
		NGUITools.SetActive(_sprSelectDungeon.gameObject, location == Location.Dungeon);
		NGUITools.SetActive(_sprSelectInfiniteTower.gameObject, location == Location.Infinite);
        NGUITools.SetActive(_sprSelectEvent.gameObject, location == Location.Event);
	}

	public void RefreshLocationList(Location location) {
		// Guards the dictionary lookup below, since only the four tab locations exist as keys.
		if (isEnableNaviLocation(location) == false) {
			return;
		}

		// For example, a Spot list holding three entries makes the panel build three rows with
		// indices 0, 1 and 2.
		_curLocation = location;
		// The recycle panel asks for rows through delegate_locationData, which reads _curLocation,
		// so that field is set first.
		_dragLocatioinList.Init(_locationInfoDic[location].Count, delegate_locationData);
	}

	/// <summary>
	/// Row callback for the recycle panel. The index is a position in the current location's list,
	/// not a location index.
	/// </summary>
	private void delegate_locationData(UIListItem item, int index) {
		UIItemNaviSimpleInfo infoUI = item.Target.GetComponent<UIItemNaviSimpleInfo>();
		// A row without UIItemNaviSimpleInfo is left as it is.
		if (infoUI == null) {
			return;
		}

		infoUI.gameObject.SetActive(true);
		// Each row receives the location kind, the stored Location_Index at this position, and the
		// open day.
		infoUI.Init(_curLocation, _locationInfoDic[_curLocation][index], _today);
	}

	public void OnClick_Album() {
		// Opens the album popup with a single parameter of 0.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.Album, new object[]{0});
	}
	/// <summary>
	/// If the shop is already open it is closed and opened again so it shows the Package category.
	/// </summary>
	public void OnClick_Shop() {
		// The shop counts as closed when it was never created or when its IsClosed flag is set.
		BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy(BASE_POPUP.Shop);
		if (popup == null || popup.IsClosed == true) {
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.Shop, new object[]{ShopCategory.Package});
		}
		else {
			// Closing before reopening makes the shop Init run again with the Package category,
			// instead of staying on the page it already showed.
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(BASE_POPUP.Shop);
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.Shop, new object[]{ShopCategory.Package});
		}
	}
	#endregion
}
