/*
 * Shows a consumable item icon, looked up either by data ID (InitByDataID) or by owned instance
 * index (InitByIID). Both routes fall back to InitEmpty when a lookup fails, and both share
 * applyItemData for the icon and name. Only the instance route shows a stack count and the
 * optional new-item badge. InitByDataID does not use its badge or detail flags. OnClick_Item
 * reports the instance index, or 0 when the icon has none, together with the data ID.
 */
using UnityEngine;


public class UIGameConsumableItemIconInfo : UIBaseItemIconInfo
{
	[SerializeField] private GameObject _goEnhanceLv;
	[SerializeField] private UILabel _itemEnhanceLv;
	[SerializeField] private UILabel _itemCount;
	[SerializeField] private GameObject _goNewBadge;
	[SerializeField] private UIButton _btnRemoveSelectedCount;

	private BaseItem_Client _itemBaseClient;
	private ItemBaseData _itemBaseData;
	private bool _showDetailInfo = true;


	public override void InitEmpty()
	{
		_empty = true;

		_itemBaseData = null;
		_itemBaseClient = null;

		_itemName = string.Empty;

		SetIconAsEmpty();
		SetItemSelected(false);

		if (_itemEnhanceLv != null)
			_itemEnhanceLv.gameObject.SetActive(false);

		if (_goNewBadge != null)
			_goNewBadge.SetActive(false);
	}


	public override void InitByDataID(int itemID, bool showBadge = false, bool showDetailInfo = true)
	{
		_empty = false;
		// Cleared so that a tap on a data-only icon reports instance index 0.
		_itemBaseClient = null;

		_itemBaseData = Singleton<DataMgr>.Inst.GetItemData(itemID);
		if (_itemBaseData == null)
		{
			InitEmpty();
			return;
		}

		applyItemData();
		SetItemSelected(false);
	}


	public override void InitByIID(long itemIdx, bool showBadge = false, bool showDetailInfo = true)
	{
		_empty = false;

		_itemBaseClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
		if (_itemBaseClient == null)
		{
			InitEmpty();
			return;
		}

		_itemBaseData = Singleton<DataMgr>.Inst.GetItemData(_itemBaseClient.ItemID);
		if (_itemBaseData == null)
		{
			InitEmpty();
			return;
		}

		applyItemData();
		SetItemSelected(false);

		// The count label appears only for stacks larger than one, e.g. "× 5".
		_itemCount.gameObject.SetActive(_itemBaseClient.ItemCnt > 1);
		if (_itemBaseClient.ItemCnt > 1)
			_itemCount.text = Text.Str("× ", _itemBaseClient.ItemCnt.ToString());

		if (showBadge)
			showNewBadge(itemIdx);
	}


	private void applyItemData()
	{
		SetIconAsItem(_itemBaseData.AtlasName, _itemBaseData.ResourceName);
		SetItemName(Singleton<DataMgr>.Inst.GetStringNameData(_itemBaseData.StringIndex));
		// These icons never show the enhance-level indicator.
		_goEnhanceLv.gameObject.SetActive(false);
	}


	private void showNewBadge(long itemIdx = 0)
	{
		if (_goNewBadge == null)
			return;

		bool showBadge = false;
		// Index 0 means there is no instance, so the badge stays hidden.
		if (itemIdx != 0)
			showBadge = Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(itemIdx);

		_goNewBadge.SetActive(showBadge);
	}


	public void OnClick_Item()
	{
		// A tap needs item data; without an instance, the reported index is 0.
		if (OnClickItemIcon != null && _itemBaseData != null)
			OnClickItemIcon(_itemBaseClient != null ? _itemBaseClient.ItemIdx : 0, _itemBaseData.Index);
	}
}
