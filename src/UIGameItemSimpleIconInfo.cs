using UnityEngine;

/// <summary>
/// Small icon of a reward: an item (by id, or an owned item by IID) or goods (gold, ruby, ...),
/// with its amount and name. A click hands the item to OnClickItemIcon, which screens point at
/// the item tooltip.
/// </summary>
public class UIGameItemSimpleIconInfo : MonoBehaviour
{
	[SerializeField] private UISprite _sprItemIcon = null;
	[SerializeField] private UISprite _sprStarGrade = null;
	[SerializeField] private UILabel _lblCount = null;
	[SerializeField] private UILabel _lblItemName = null;
	[SerializeField] private GameObject _goBadge = null;

	private long _itemIdx = 0;
	private int _itemID = 0;
	private string _itemName = string.Empty;
	private bool _showDetailInfo = true;

	public UIBaseItemIconInfo.DelegateClickItemIcon OnClickItemIcon;

	public void InitByRewardType(REWARDTYPE rewardType, int count, long itemIdx = 0, int itemID = 0, bool showBadge = false, bool showDetailInfo = true, bool showCount = true)
	{
		_itemIdx = itemIdx;
		_itemID = itemID;
		_showDetailInfo = showDetailInfo;

		if (rewardType == REWARDTYPE.ITEM)
		{
			ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(itemID);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(itemData != null ? itemData.ResourceName : string.Empty, ref _sprItemIcon);
			setStarGrade(itemData);
			setItemName(itemData != null ? Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex) : string.Empty);
		}
		else
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetGoodsIcon(rewardType, ref _sprItemIcon);
			setStarGrade(null);
			setItemName(GlobalFunction.GetStringByGoods(rewardType));
		}

		setCount(showCount ? count : 0);
		if (_goBadge != null)
			_goBadge.SetActive(showBadge && itemIdx != 0 && Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(itemIdx));
	}

	/// <summary>
	/// An entry of an item table (ItemPocketData); false when it gives nothing to show: no amount,
	/// or an unknown item.
	/// </summary>
	public bool InitByItemType(ITEMTYPE itemType, int itemIndex, int amount)
	{
		if (amount <= 0)
			return false;

		switch (itemType)
		{
		case ITEMTYPE.GOLD:
			InitByRewardType(REWARDTYPE.GOLD, amount);
			return true;
		case ITEMTYPE.EVENT_MONEY:
			InitByRewardType(REWARDTYPE.EVENT_MONEY, amount);
			return true;
		}

		if (Singleton<DataMgr>.Inst.GetItemData(itemIndex) == null)
			return false;

		InitByRewardType(REWARDTYPE.ITEM, amount, 0, itemIndex);
		return true;
	}

	public string GetItemName()
	{
		return _itemName;
	}

	public void OnClick_ItemIcon()
	{
		if (_showDetailInfo && _itemID != 0 && OnClickItemIcon != null)
			OnClickItemIcon(_itemIdx, _itemID);
	}

	private void setStarGrade(ItemBaseData itemData)
	{
		if (_sprStarGrade == null)
			return;

		if (itemData != null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(itemData.ItemType, itemData.StarLevel, ref _sprStarGrade, false);
		else
			_sprStarGrade.spriteName = string.Empty;
	}

	private void setItemName(string itemName)
	{
		_itemName = itemName;
		if (_lblItemName != null)
			_lblItemName.text = itemName;
	}

	private void setCount(int count)
	{
		if (_lblCount == null)
			return;

		_lblCount.gameObject.SetActive(count > 0);
		_lblCount.text = Text.Str("× ", count);
	}
}
