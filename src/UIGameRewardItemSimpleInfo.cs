using UnityEngine;

/// <summary>
/// List row of a reward: the item's icon, name and amount; a click tells the screen the row's
/// index (onClickRewardItemSimpleInfo).
/// </summary>
public class UIGameRewardItemSimpleInfo : UIScrollListBase
{
	[SerializeField] private UISprite _sprItemIcon = null;
	[SerializeField] private UISprite _sprStarGrade = null;
	[SerializeField] private UILabel _lblItemName = null;
	[SerializeField] private UILabel _lblCount = null;
	[SerializeField] private GameObject _goBadge = null;

	private GameObject _parentUI = null;

	/// <summary>
	/// False for an item that the data does not know.
	/// </summary>
	public bool InitByDataID(GameObject parentUI, int itemID, int count, bool showBadge)
	{
		ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(itemID);
		if (itemData == null)
			return false;

		_parentUI = parentUI;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(itemData.AtlasName, itemData.ResourceName, ref _sprItemIcon);
		if (_sprStarGrade != null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(itemData.ItemType, itemData.StarLevel, ref _sprStarGrade, false);
		if (_lblItemName != null)
			_lblItemName.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(itemData.ItemType, itemData.StarLevel),
				Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex), "[-]");
		if (_lblCount != null)
			_lblCount.text = Text.Str("× ", count);
		if (_goBadge != null)
			_goBadge.SetActive(showBadge);
		return true;
	}

	/// <summary>
	/// An owned item; false when the player does not have it.
	/// </summary>
	public bool InitByIID(GameObject parentUI, long itemIdx, int count, bool showBadge)
	{
		BaseItem_Client itemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
		if (itemClient == null)
			return false;

		return InitByDataID(parentUI, itemClient.ItemID, count, showBadge);
	}

	public void OnClick_RewardItem()
	{
		UIListItem item = ListItem;
		if (_parentUI == null || item == null)
			return;

		_parentUI.SendMessage("onClickRewardItemSimpleInfo", item.Index, SendMessageOptions.DontRequireReceiver);
	}
}
