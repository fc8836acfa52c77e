using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the popups that change one piece of equipment by spending a material (star upgrade,
/// reforge, reinforce): the item's icon, the result's icon, the chosen material's icon, the cost,
/// and a material list with the inventory's tabs. A click on a row of the list goes to
/// onDelegateMaterialItemClick, which by default chooses that row's item as the material.
/// _isProgressing is held by the derived popup while its request and effect run.
/// </summary>
public class UIPopupInventoryModifyItemBase : BasePopup
{
	[SerializeField] protected UIBaseItemIconInfo _equipItemIconInfo;
	[SerializeField] protected UIBaseItemIconInfo _resultItemIconInfo;
	[SerializeField] protected UIBaseItemIconInfo _materialItemIconInfo;
	[SerializeField] private UILabel _lblCost;
	[SerializeField] private UIToggle _weaponTab;
	[SerializeField] private UIToggle _armorTab;
	[SerializeField] private UIToggle _accessoryTab;
	[SerializeField] private UIToggle _consumableTab;
	[SerializeField] private UIDraggableRecyclePanel _dragPanelMaterialItem;

	protected long _materialItemIdx;
	protected bool _isProgressing;

	/// <summary>
	/// The material list of each tab, by InventoryTabType; the panel shows _shownMaterialList.
	/// </summary>
	private List<BaseItem_Client>[] _materialItemLists = new List<BaseItem_Client>[4];
	private List<BaseItem_Client> _shownMaterialList = new List<BaseItem_Client>();

	protected void destroy()
	{
		_equipItemIconInfo = null;
		_resultItemIconInfo = null;
		_materialItemIconInfo = null;
		_lblCost = null;
		_weaponTab = null;
		_armorTab = null;
		_accessoryTab = null;
		_consumableTab = null;
		_dragPanelMaterialItem = null;
		_materialItemLists = null;
		_shownMaterialList = null;
	}

	/// <summary>
	/// The cost; a gold cost is red while the player holds less gold.
	/// </summary>
	protected void SetCost(ITEMTYPE itemType, int cost)
	{
		_lblCost.text = cost.ToString("#,0");
		_lblCost.color = itemType == ITEMTYPE.GOLD && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < cost ? Color.red : Color.white;
	}

	protected void initActivatedTab(InventoryTabType tab)
	{
		_weaponTab.Set(tab == InventoryTabType.Weapon);
		_armorTab.Set(tab == InventoryTabType.Armor);
		_accessoryTab.Set(tab == InventoryTabType.Accessory);
		_consumableTab.Set(tab == InventoryTabType.Consumable);
	}

	/// <summary>
	/// The consumable tab's list: the material stacks of that kind from minStar to maxStar.
	/// </summary>
	protected void refreshMaterialList(ITEMTYPE itemType, int minStar, int maxStar)
	{
		_materialItemLists[(int)InventoryTabType.Consumable] = new List<BaseItem_Client>(
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(itemType, minStar, maxStar));
	}

	/// <summary>
	/// The parts' tab list: the spare pieces of those parts, grades and stars that are the same item
	/// as itemID (at any enhance level), other than exceptItemIdx.
	/// </summary>
	protected void refreshEquipMaterialList(PartsType parts, long exceptItemIdx, int minGrade, int maxGrade, int minStar, int maxStar, int itemID)
	{
		List<EquipItem_Client> equipItems = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemList(parts, false, exceptItemIdx, minGrade, maxGrade, minStar, maxStar, 0);
		int baseItemID = GlobalFunction.GetChangedItemEnhanceLevel(itemID, 0);
		_materialItemLists[(int)parts - 1] = new List<BaseItem_Client>(equipItems.FindAll(item => GlobalFunction.GetChangedItemEnhanceLevel(item.ItemID, 0) == baseItemID));
	}

	protected void changeMaterialItemList(InventoryTabType tab)
	{
		_shownMaterialList = _materialItemLists[(int)tab] ?? new List<BaseItem_Client>();
		_dragPanelMaterialItem.Init(_shownMaterialList.Count, delegateMaterialItemInfo);
	}

	private void delegateMaterialItemInfo(UIListItem item, int index)
	{
		item.Target.SetActive(false);
		UIBaseItemIconInfo iconInfo = item.Target.GetComponent<UIBaseItemIconInfo>();
		if (iconInfo == null || index < 0 || index >= _shownMaterialList.Count)
			return;

		iconInfo.InitByIID(_shownMaterialList[index].ItemIdx);
		iconInfo.SetItemSelected(_shownMaterialList[index].ItemIdx == _materialItemIdx);
		iconInfo.OnClickItemIcon = onDelegateMaterialItemClick;
		item.Target.SetActive(true);
	}

	protected virtual void onDelegateMaterialItemClick(long itemIdx, int itemID)
	{
		_materialItemIdx = itemIdx;
		_materialItemIconInfo.InitByIID(itemIdx);
		_dragPanelMaterialItem.Refresh();
	}
}
