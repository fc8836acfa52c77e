/*
 * Drives an inventory popup that shows the active character's equipment slots, attack, armor and
 * life values, and a recycling scroll list of items split into weapon, armor, accessory and
 * consumable tabs. Init resets the tab and sort order and calls refreshUI. refreshUI recomputes
 * character stats, rebuilds the four item lists from the item manager, updates the tab badges and
 * the count label, then reapplies the current sort through changeSortType. The scroll panel calls
 * delegateInvenItemInfo for each visible slot and reads from whichever list matches _activeTab, so
 * a list must be rebuilt or sorted before the panel is re-initialized. Clicking an icon opens a
 * child detail popup, and the equipped and unequipped selections are tracked separately so each
 * popup can compare against the other.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIPopupInventory : BasePopup
{
	/// <summary>
	/// Equipment slot row; refreshUI initializes it with onClick_ItemIcon, the same click handler
	/// the item list uses.
	/// </summary>
	[SerializeField]
	private UIEquipmentSlotList _equipSlotList = null;

	[SerializeField]
	private UILabel _lblCharLvAndClass = null;
	[SerializeField]
	private UILabel _lblOffence = null;
	[SerializeField]
	private UILabel _lblDefence = null;
	[SerializeField]
	private UILabel _lblLife = null;

	/// <summary>
	/// Recycling list whose Init takes the active list's count and calls delegateInvenItemInfo to
	/// fill each visible slot.
	/// </summary>
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelItem = null;
	/// <summary>
	/// changeSortType sets these toggles so the highlighted tab follows _activeTab.
	/// </summary>
	[SerializeField]
	private UIToggle _weaponTab = null;
	[SerializeField]
	private UIToggle _armorTab = null;
	[SerializeField]
	private UIToggle _accessoryTab = null;
	[SerializeField]
	private UIToggle _consumableTab = null;
	/// <summary>
	/// These buttons show the "new" badge state computed by checkTabNewBadge; a null button is
	/// skipped.
	/// </summary>
	[SerializeField]
	private NSUIBadgeButton _tabButtonWeapon = null;
	[SerializeField]
	private NSUIBadgeButton _tabButtonArmor = null;
	[SerializeField]
	private NSUIBadgeButton _tabButtonAccessory = null;
	[SerializeField]
	private NSUIBadgeButton _tabButtonConsumable = null;
	[SerializeField]
	private UILabel _lblIvenItemCount = null;

	[SerializeField]
	private UIButton _btnSortDescending = null;
	[SerializeField]
	private UIButton _btnSortAscending = null;

	/// <summary>
	/// Detail popup positions: left for an equipped item, right for an unequipped equipment item or
	/// any non-equipment item.
	/// </summary>
	[SerializeField]
	private Vector3 _leftDetailInfoPos = Vector3.zero;
	[SerializeField]
	private Vector3 _rightDetailInfoPos = Vector3.zero;

	/// <summary>
	/// Per-tab lists rebuilt by refreshNewItemListUI and sorted in place by sortEquipItemList; they
	/// are null before the first refresh and after OnClosePopup.
	/// </summary>
	private List<EquipItem_Client> _weaponItemList = null;
	private List<EquipItem_Client> _armorItemList = null;
	private List<EquipItem_Client> _accessoryItemList = null;
	private List<BaseItem_Client> _consumableItemList = null;
	
	/// <summary>
	/// Item indices of the equipped and unequipped items whose detail popups were last opened, with
	/// 0 meaning none; onClick_ItemIcon passes one as the comparison target for the other.
	/// </summary>
	private long _openedEquipItemIdx = 0;
	private long _openedInvenItemIdx = 0;

	private InventoryTabType _activeTab = InventoryTabType.Weapon;
	/// <summary>
	/// Sort order is kept across tab switches and is only reset to descending in Init.
	/// </summary>
	private SORT_TYPE _curSortType = SORT_TYPE.MetaInfo_Descending;


	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		// Any exception during setup is reported and makes Init return false instead of
		// propagating.
		try
		{
			_activeTab = InventoryTabType.Weapon;
			_curSortType = SORT_TYPE.MetaInfo_Descending;

			
			ItemMgr.ApplyEquippedItemsToCharProp(null, -1, -1);

			
			refreshUI();

			ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.Character);
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Drops the serialized widget references, then nulls each list entry before dropping the list
	/// itself.
	/// </summary>
	void OnDestroy()
	{
        _equipSlotList = null;

        _lblCharLvAndClass = null;
        _lblOffence = null;
        _lblDefence = null;
        _lblLife = null;

        _dragPanelItem = null;
        _tabButtonWeapon = null;
        _tabButtonArmor = null;
        _tabButtonAccessory = null;
        _tabButtonConsumable = null;
        _lblIvenItemCount = null;

        _btnSortDescending = null;
        _btnSortAscending = null;

        _leftDetailInfoPos = Vector3.zero;
        _rightDetailInfoPos = Vector3.zero;

        _dragPanelItem = null;

		if (_weaponItemList != null)
		{
			for (int i = 0; i < _weaponItemList.Count; i++)
				_weaponItemList[i] = null;
		}
		_weaponItemList = null;

		if (_armorItemList != null)
		{
			for (int i = 0; i < _armorItemList.Count; i++)
				_armorItemList[i] = null;
		}
		_armorItemList = null;

		if (_accessoryItemList != null)
		{
			for (int i = 0; i < _accessoryItemList.Count; i++)
				_accessoryItemList[i] = null;
		}
		_accessoryItemList = null;

		if (_consumableItemList != null)
		{
			for (int i = 0; i < _consumableItemList.Count; i++)
				_consumableItemList[i] = null;
		}
		_consumableItemList = null;
	}

	/// <summary>
	/// Drops the item lists, clears all new-item marks, then tells the city menu and field map
	/// pages to refresh; the marks are cleared first so those pages refresh against the cleared
	/// state.
	/// </summary>
	public override void OnClosePopup()
	{
		_weaponItemList = null;
		_armorItemList = null;
		_accessoryItemList = null;
		_consumableItemList = null;

		// 로비 뱃지 갱신 
		Singleton<UIBadgeMgr>.Inst.ClearNewItemAll();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onRefreshCharacter");
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onRefreshNewBadge");

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ClearTweener();
	}



	public void OnClick_CharDetailInfo()
	{
		// Recomputes equipped stats before opening the character detail popup for the active slot
		// and the user's name.
		ItemMgr.ApplyEquippedItemsToCharProp(null, -1, -1);

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupCharDetailInfo", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
	}

	public void OnClick_AutoEquip()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemAutoChange");
	}

	public void OnClick_AutoSell()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemAutoSell", _activeTab, ITEMTYPE.Max, 0L, null);
	}

	/// <summary>
	/// Each tab handler returns early if its tab is already active; otherwise it sorts the new
	/// tab's list with the current sort type, re-initializes the panel with that list's count and
	/// scrolls to the first entry.
	/// </summary>
	public void OnClick_Weapon()
	{
		if (_activeTab == InventoryTabType.Weapon)
			return;

		_activeTab = InventoryTabType.Weapon;

		sortEquipItemList(_curSortType);

		_dragPanelItem.Init(_weaponItemList.Count, delegateInvenItemInfo);
		_dragPanelItem.ViewItemByIndex(0);
	}

	public void OnClick_Armor()
	{
		if (_activeTab == InventoryTabType.Armor)
			return;

		_activeTab = InventoryTabType.Armor;

		sortEquipItemList(_curSortType);

		_dragPanelItem.Init(_armorItemList.Count, delegateInvenItemInfo);
		_dragPanelItem.ViewItemByIndex(0);
	}

	public void OnClick_Accessory()
	{
		if (_activeTab == InventoryTabType.Accessory)
			return;

		_activeTab = InventoryTabType.Accessory;

		sortEquipItemList(_curSortType);

		_dragPanelItem.Init(_accessoryItemList.Count, delegateInvenItemInfo);
		_dragPanelItem.ViewItemByIndex(0);
	}

	public void OnClick_Consumable()
	{
		if (_activeTab == InventoryTabType.Consumable)
			return;

		_activeTab = InventoryTabType.Consumable;

		// sortEquipItemList has no consumable case, so it returns without sorting and the
		// consumable list keeps the item manager's order.
		sortEquipItemList(_curSortType);


		_dragPanelItem.Init(_consumableItemList.Count, delegateInvenItemInfo);
		_dragPanelItem.ViewItemByIndex(0);
	}

	public void OnClick_SortAscending()
	{
		changeSortType(SORT_TYPE.MetaInfo_Ascending);
	}

	public void OnClick_SortDescending()
	{
		changeSortType(SORT_TYPE.MetaInfo_Descending);
	}


	/// <summary>
	/// Fills one recycled slot from the active tab's list.
	/// </summary>
	private void delegateInvenItemInfo(UIListItem item, int slotIdx)
	{
		// 아이템을 모두 최신으로 갱신 후 출력
		item.Target.SetActive(false);

		// The slot was hidden above, so if it lacks a UIBaseItemIconInfo or its index is out of
		// range it stays hidden; with 3 weapons, slotIdx 3 returns here and leaves the object
		// inactive.
		UIBaseItemIconInfo iconInfo = item.Target.GetComponent<UIBaseItemIconInfo>();
		if (iconInfo == null)
			return;

		switch (_activeTab)
		{
		case InventoryTabType.Weapon:
			if (slotIdx < 0 || slotIdx >= _weaponItemList.Count)
				return;

			iconInfo.InitByIID(_weaponItemList[slotIdx].ItemIdx, true, true);
			break;

		case InventoryTabType.Armor:
			if (slotIdx < 0 || slotIdx >= _armorItemList.Count)
				return;

			iconInfo.InitByIID(_armorItemList[slotIdx].ItemIdx, true, true);
			break;

		case InventoryTabType.Accessory:
			if (slotIdx < 0 || slotIdx >= _accessoryItemList.Count)
				return;

			iconInfo.InitByIID(_accessoryItemList[slotIdx].ItemIdx, true, true);
			break;

		case InventoryTabType.Consumable:
			if (slotIdx < 0 || slotIdx >= _consumableItemList.Count)
				return;

			iconInfo.InitByIID(_consumableItemList[slotIdx].ItemIdx, true, true);
			break;
		}

		// 클릭 함수 연결
		iconInfo.OnClickItemIcon = onClick_ItemIcon;

		// Only slots that were filled get the click handler and are shown again.
		item.Target.SetActive(true);

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SyncTweener();
	}

	/// <summary>
	/// Besides recording the order, this re-sorts the active tab's list, re-initializes the panel
	/// from index 0 and sets the tab toggle; refreshNewItemListUI calls it with the unchanged order
	/// to reapply it to freshly built lists.
	/// </summary>
	private void changeSortType(SORT_TYPE sortType)
	{
		_curSortType = sortType;

		// Only the button whose sort type matches the current order is shown.
		_btnSortAscending.gameObject.SetActive(_curSortType == SORT_TYPE.MetaInfo_Ascending);
		_btnSortDescending.gameObject.SetActive(_curSortType == SORT_TYPE.MetaInfo_Descending);

		switch (_activeTab)
		{
		case InventoryTabType.Weapon:
			sortEquipItemList(_curSortType);

			_dragPanelItem.Init(_weaponItemList.Count, delegateInvenItemInfo);
			_dragPanelItem.ViewItemByIndex(0);

			_weaponTab.Set(true);
			break;

		case InventoryTabType.Armor:
			sortEquipItemList(_curSortType);

			_dragPanelItem.Init(_armorItemList.Count, delegateInvenItemInfo);
			_dragPanelItem.ViewItemByIndex(0);

			_armorTab.Set(true);
			break;

		case InventoryTabType.Accessory:
			sortEquipItemList(_curSortType);

			_dragPanelItem.Init(_accessoryItemList.Count, delegateInvenItemInfo);
			_dragPanelItem.ViewItemByIndex(0);

			_accessoryTab.Set(true);
			break;

		// Consumables skip sorting because sortEquipItemList only handles equipment lists.
		case InventoryTabType.Consumable:
			_dragPanelItem.Init(_consumableItemList.Count, delegateInvenItemInfo);
			_dragPanelItem.ViewItemByIndex(0);

			_consumableTab.Set(true);
			break;
		}
	}

	/// <summary>
	/// Sorts the active equipment list in place; with no list (consumable tab) or fewer than two
	/// items it returns without sorting.
	/// </summary>
	private void sortEquipItemList(SORT_TYPE sortType)
	{
		List<EquipItem_Client> itemList = null;
		switch (_activeTab)
		{
		case InventoryTabType.Weapon:
			itemList = _weaponItemList;
			break;
		case InventoryTabType.Armor:
			itemList = _armorItemList;
			break;
		case InventoryTabType.Accessory:
			itemList = _accessoryItemList;
			break;
		}

		if (itemList == null || itemList.Count < 2)
			return;

		// Items marked new by UIBadgeMgr always come before items that are not, and after that the
		// comparison uses star level and then enhance level. For example, in descending order A
		// (star 5, enhance 2) and B (star 5, enhance 7) tie on star, and the enhance comparison of
		// 7 with 2 gives 1, so B comes first. List.Sort is not stable, so items that compare equal
		// may change order.
		itemList.Sort(
			delegate(EquipItem_Client a, EquipItem_Client b)
			{
				// New 아이템이 무조건 상위에 정렬 되도록 처리
				if (Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(a.ItemIdx) == true &&
					Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(b.ItemIdx) == false) // 비교 대상이 new 아이템일 경우 미리 위로 올리도록 한다.
					return -1;

				if (Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(a.ItemIdx) == false &&
					Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(b.ItemIdx) == true) // 비교 대상이 new 아이템일 경우 미리 아래로 내리도록 한다.
					return 1;

				switch (sortType)
				{
				case SORT_TYPE.MetaInfo_Ascending:
					{
						int order = a.StarLevel.CompareTo(b.StarLevel);
						if (order != 0)
							return order;

						return a.EnhanceLevel.CompareTo(b.EnhanceLevel);
					}

				case SORT_TYPE.MetaInfo_Descending:
					{
						int order = b.StarLevel.CompareTo(a.StarLevel);
						if (order != 0)
							return order;

						return b.EnhanceLevel.CompareTo(a.EnhanceLevel);
					}
				}

				// A sort type other than the two handled makes every pair compare equal.
				return 0;
			});
	}

	private void playEquipEffect(MINORPARTS minorPart)
	{
		_equipSlotList.PlayEquipEffect(minorPart);
	}

	/// <summary>
	/// Shows "count/max", in red once the count reaches the display maximum from the formula table
	/// and in white below it; for example, 100 of 100 is shown in red.
	/// </summary>
	private void refreshInvenItemCount()
	{
		int itemCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetInventoryItemCount();
		int displayItemMax = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DISPLAYINVENTORY_MAX);
		_lblIvenItemCount.text = Text.Str(
			itemCount >= displayItemMax ? "[FF0000]" : "[FFFFFF]",
			itemCount, "/", displayItemMax);
	}

	/// <summary>
	/// Rebuilds the whole popup.
	/// </summary>
	private void refreshUI()
	{
		// 장착 스롯 제어
		_equipSlotList.InitByInven(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, onClick_ItemIcon);

		// 정보 패널 정보 변경
		_lblCharLvAndClass.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.",
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel().ToString(),
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetName());
		
		// Stats are recomputed from equipped items before attack, armor and life are read below,
		// so the labels reflect the current equipment.
		ItemMgr.ApplyEquippedItemsToCharProp(null, -1, -1);

		_lblOffence.text = GlobalFunction.ChangeAbilityToString(
			ABILITY.INC_ATTACK,
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false, false, false));

		_lblDefence.text = GlobalFunction.ChangeAbilityToString(
			ABILITY.INC_ARMOR,
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false, false, false));

		_lblLife.text = GlobalFunction.ChangeAbilityToString(
			ABILITY.INC_LIFE,
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife());


		// The lists are rebuilt before the open detail popups refresh.
		refreshNewItemListUI();

		refreshItemDetailInfoPopup();
	}

	/// <summary>
	/// Re-renders the visible slots without rebuilding or re-sorting the lists.
	/// </summary>
	private void refreshItemListUI()
	{
		_dragPanelItem.Refresh();
	}

	/// <summary>
	/// The three equipment lists are fetched with the same arguments apart from the part type.
	/// </summary>
	private void refreshNewItemListUI()
	{
		// 아이템 등급, 강화순으로 정렬해서 UI에 반영 
		_weaponItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(
			PartsType.Weapon, false, 0L, 1, 99, 1, 7, 0);
		_armorItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(
			PartsType.Armor, false, 0L, 1, 99, 1, 7, 0);
		_accessoryItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(
			PartsType.Accessory, false, 0L, 1, 99, 1, 7, 0);
		_consumableItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetConsumableItemList();

		// Badges are computed from the new lists, and then changeSortType sorts the active list
		// and re-initializes the panel with it.
		checkTabNewBadge();

		changeSortType(_curSortType);

		refreshInvenItemCount();

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SyncTweener();
	}

	/// <summary>
	/// Sends each active equipped-item detail popup the current unequipped item index through
	/// changeOtherItemInfo, so its comparison target follows the selection; the index is 0 after
	/// closeItemInfoPopup. Popups that lack that method ignore the message because
	/// DontRequireReceiver is passed.
	/// </summary>
	private void changeOpenedItemInfo()
	{
		UIPopupEquipItemDetailInfo popup = null;
		for (int i = 0; i < _childInnerPopupList.Count; i++)
		{
			popup = _childInnerPopupList[i] as UIPopupEquipItemDetailInfo;
			if (popup != null && popup.IsEquipped == true && popup.gameObject.activeInHierarchy == true)
			{
				// 인벤토리 아이템 능력치 정보를 표시중인 팝업이 있으면 타겟 아이템키를 변경 해준다.
				_childInnerPopupList[i].SendMessage("changeOtherItemInfo", _openedInvenItemIdx, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Clears whichever opened index matches the item's equipped state; an index the item manager
	/// cannot resolve returns without changing anything. Clearing the unequipped index also updates
	/// the equipped popups.
	/// </summary>
	private void closeItemInfoPopup(long itemIdx)
	{
		EquipItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(itemIdx);
		if (item == null)
			return;

		if (item.IsEquipped == true)
			_openedEquipItemIdx = 0;
		else
		{
			_openedInvenItemIdx = 0;
			changeOpenedItemInfo();
		}
	}

	/// <summary>
	/// Asks every active child popup to run its own refreshUI; popups without one ignore the
	/// message.
	/// </summary>
	private void refreshItemDetailInfoPopup()
	{
		for (int i = 0; i < _childInnerPopupList.Count; i++)
		{
			if (_childInnerPopupList[i] != null && _childInnerPopupList[i].gameObject.activeInHierarchy == true)
			{
				_childInnerPopupList[i].SendMessage("refreshUI", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// An equipped item opens on the left and is compared with the last unequipped selection. An
	/// unequipped equipment item opens on the right and is compared with the last equipped
	/// selection, and the open equipped popups are then pointed at it. Any other item type opens
	/// the plain detail popup on the right and is recorded as the unequipped selection.
	/// </summary>
	private void onClick_ItemIcon(long itemIdx, int itemID)
	{
		BaseItem_Client item = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
		if (item == null)
			return;

		if (item.ItemType == ItemType.Equipment)
		{
			EquipItem_Client equipItem = item as EquipItem_Client;
			if (equipItem.IsEquipped == true)
			{
				_openedEquipItemIdx = equipItem.ItemIdx;
				EquipItem_Client targetItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(_openedInvenItemIdx);
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupEquipItemDetailInfo", _leftDetailInfoPos, equipItem, targetItem);
			}
			else
			{
				_openedInvenItemIdx = equipItem.ItemIdx;
				EquipItem_Client targetItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(_openedEquipItemIdx);
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupEquipItemDetailInfo", _rightDetailInfoPos, equipItem, targetItem);

				changeOpenedItemInfo();
			}
		}
		else
		{
			_openedInvenItemIdx = item.ItemIdx;
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupItemDetailInfo", _rightDetailInfoPos, item);
		}
	}
	
	/// <summary>
	/// A tab's badge is on if any item in its list is marked new; a null list leaves the badge off,
	/// and each scan stops at its first new item.
	/// </summary>
	private void checkTabNewBadge()
	{
		bool showWeaponBadge = false;
		bool showArmorBadge = false;
		bool showAccessoryBadge = false;
		bool showConsumableBadge = false;

		// 무기 New 확인
		if (_weaponItemList != null)
		{
			for (int i = 0; i < _weaponItemList.Count; i++)
			{
				if (Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(_weaponItemList[i].ItemIdx) == true)
				{
					showWeaponBadge = true;
					break;
				}
			}
		}

		// 갑옷 New 확인
		if (_armorItemList != null)
		{
			for (int i = 0; i < _armorItemList.Count; i++)
			{
				if (Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(_armorItemList[i].ItemIdx) == true)
				{
					showArmorBadge = true;
					break;
				}
			}
		}

		// 악세사리 New 확인
		if (_accessoryItemList != null)
		{
			for (int i = 0; i < _accessoryItemList.Count; i++)
			{
				if (Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(_accessoryItemList[i].ItemIdx) == true)
				{
					showAccessoryBadge = true;
					break;
				}
			}
		}

		// 소비 아이템 New 확인
		if (_consumableItemList != null)
		{
			for (int i = 0; i < _consumableItemList.Count; i++)
			{
				if (Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(_consumableItemList[i].ItemIdx) == true)
				{
					showConsumableBadge = true;
					break;
				}
			}
		}

		// 무기
		if (_tabButtonWeapon)
		{
			_tabButtonWeapon.ShowBadegeNew(showWeaponBadge);
		}

		// 갑옷
		if (_tabButtonArmor)
		{
			_tabButtonArmor.ShowBadegeNew(showArmorBadge);
		}

		// 악세사리
		if (_tabButtonAccessory)
		{
			_tabButtonAccessory.ShowBadegeNew(showAccessoryBadge);
		}

		// 소비 아이템
		if (_tabButtonConsumable)
		{
			_tabButtonConsumable.ShowBadegeNew(showConsumableBadge);
		}
	}
}
