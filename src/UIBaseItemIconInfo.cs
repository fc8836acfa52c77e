using UnityEngine;

/// <summary>
/// Icon of an inventory item: picture, star-grade frame, name and selection mark. Init by data id
/// shows an item kind, Init by IID an owned item; a click hands the item's index and id to
/// OnClickItemIcon. Kinds with more to show (counts, levels) derive from it.
/// </summary>
public class UIBaseItemIconInfo : MonoBehaviour
{
	public delegate void DelegateClickItemIcon(long itemIdx, int itemID);

	[SerializeField] protected UISprite _sprItemIcon;
	[SerializeField] protected UISprite _sprStarGrade;
	[SerializeField] protected UILabel _lblItemName;
	[SerializeField] protected GameObject _goSelected;

	protected bool _empty = true;
	protected string _itemName = string.Empty;
	private long _itemIdx;
	private int _itemID;

	public DelegateClickItemIcon OnClickItemIcon;

	public virtual void InitEmpty()
	{
		_empty = true;
		_itemIdx = 0;
		_itemID = 0;

		SetIconAsEmpty();
		SetItemName(string.Empty);
		SetItemSelected(false);
	}

	public virtual void InitByDataID(int itemID, bool showBadge = false, bool showDetailInfo = true)
	{
		ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(itemID);
		if (itemData == null)
		{
			InitEmpty();
			return;
		}

		_empty = false;
		_itemIdx = 0;
		_itemID = itemID;

		SetIconAsItem(itemData.AtlasName, itemData.ResourceName);
		if (_sprStarGrade != null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(itemData.ItemType, itemData.StarLevel, ref _sprStarGrade, false);
		SetItemName(Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex));
		SetItemSelected(false);
	}

	/// <summary>
	/// An item that the player does not own shows as empty.
	/// </summary>
	public virtual void InitByIID(long itemIdx, bool showBadge = false, bool showDetailInfo = true)
	{
		BaseItem_Client itemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
		if (itemClient == null)
		{
			InitEmpty();
			return;
		}

		InitByDataID(itemClient.ItemID, showBadge, showDetailInfo);
		_itemIdx = itemIdx;
	}

	protected void SetIconAsEmpty()
	{
		_sprItemIcon.spriteName = string.Empty;
		if (_sprStarGrade != null)
			_sprStarGrade.spriteName = string.Empty;
	}

	protected void SetIconAsItem(string atlasName, string spriteName)
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(atlasName, spriteName, ref _sprItemIcon);
	}

	protected void SetItemName(string itemName)
	{
		_itemName = itemName;
		if (_lblItemName != null)
			_lblItemName.text = itemName;
	}

	public void SetItemSelected(bool selected)
	{
		if (_goSelected != null)
			_goSelected.SetActive(selected);
	}

	public void OnClick_ItemIcon()
	{
		if (!_empty && OnClickItemIcon != null)
			OnClickItemIcon(_itemIdx, _itemID);
	}
}
