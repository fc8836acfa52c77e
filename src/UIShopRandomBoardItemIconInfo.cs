/*
 * Sets a random-board prize icon from a reward-type byte. ITEM looks up the item data to get its
 * icon, star grade and name. Any other type uses the goods icon and goods name. GetItemName
 * returns the name kept here, so InitData must run first. The star sprite and the count label are
 * optional and skipped when unset.
 */
using UnityEngine;

/// <summary>
/// Icon of a prize on the shop's random board: an item (kind ITEM of REWARDTYPE) or goods, with
/// its amount.
/// </summary>
public class UIShopRandomBoardItemIconInfo : MonoBehaviour
{
	[SerializeField] private UISprite _sprItemIcon = null;
	[SerializeField] private UISprite _sprStarGrade = null;
	[SerializeField] private UILabel _lblCount = null;

	private string _itemName = string.Empty;

	public void InitData(byte itemType, int itemID, int count)
	{
		REWARDTYPE rewardType = (REWARDTYPE)itemType;
		if (rewardType == REWARDTYPE.ITEM)
		{
			ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(itemID);
			// An unknown item ID still fills the row, with an empty icon name, a blank star sprite
			// and an empty name.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(itemData != null ? itemData.ResourceName : string.Empty, ref _sprItemIcon);
			if (_sprStarGrade != null)
			{
				if (itemData != null)
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(itemData.ItemType, itemData.StarLevel, ref _sprStarGrade, false);
				else
					_sprStarGrade.spriteName = string.Empty;
			}
			_itemName = itemData != null ? Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex) : string.Empty;
		}
		else
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetGoodsIcon(rewardType, ref _sprItemIcon);
			if (_sprStarGrade != null)
				_sprStarGrade.spriteName = string.Empty;
			_itemName = GlobalFunction.GetStringByGoods(rewardType);
		}

		// A count of 3 shows as "× 3".
		if (_lblCount != null)
			_lblCount.text = Text.Str("× ", count);
	}

	public string GetItemName()
	{
		return _itemName;
	}
}
