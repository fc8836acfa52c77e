/*
 * Fills one item icon from one of three sources and keeps what a later click needs. InitByDataID
 * and InitByIID look up the item in game data or among the player's items and pass the same fields
 * to show. show records the item, clears any mask state and draws the picture, star frame and
 * enhancement label, with the selection cleared; an unknown id falls back to InitEmpty instead.
 * InitByMaskID builds on InitByDataID, then overwrites the frame and level with the mask's own
 * values and stores the callback. OnClick_Item reads only this stored state: an empty icon does
 * nothing, and a stored callback wins over the tooltip.
 */
using UnityEngine;

/// <summary>
/// Icon of one item with its star-grade frame and enhancement level, for an item kind (data id),
/// an owned item (IID) or a mask; a click shows the item's details unless told not to, and a mask
/// icon reports its mask to the screen's callback.
/// </summary>
public class UIGameItemIconInfo : MonoBehaviour
{
	public delegate void DelegateSelectMask(int maskID, int starGrade, int enhanceLevel);

	[SerializeField] private UISprite _sprItemIcon = null;
	[SerializeField] private UISprite _sprStarGrade = null;
	[SerializeField] private UILabel _itemEnhanceLv = null;
	[SerializeField] private GameObject _goBadge = null;
	[SerializeField] private GameObject _goSelected = null;

	/// <summary>
	/// Starts true, so a click before any Init does nothing.
	/// </summary>
	private bool _empty = true;
	private bool _showDetailInfo = true;
	private long _itemIdx = 0;
	private int _itemID = 0;
	private string _itemName = string.Empty;
	private int _maskIconID = 0;
	private int _starGrade = 0;
	private int _enhanceLevel = 0;
	private DelegateSelectMask _onSelectMask = null;

	public bool IsEmpty { get { return _empty; } }

	/// <summary>
	/// The mask shown by InitByMaskID, else 0.
	/// </summary>
	public int MaskIconID { get { return _maskIconID; } }

	public void InitEmpty(GameObject parentUI = null)
	{
		_empty = true;
		_itemIdx = 0;
		_itemID = 0;
		_itemName = string.Empty;
		_maskIconID = 0;
		_onSelectMask = null;

		// Unlike the optional parts, this sprite is used without a null check, so the prefab must
		// assign it.
		_sprItemIcon.spriteName = string.Empty;
		if (_sprStarGrade != null)
			_sprStarGrade.spriteName = string.Empty;
		if (_itemEnhanceLv != null)
			_itemEnhanceLv.gameObject.SetActive(false);
		if (_goBadge != null)
			_goBadge.SetActive(false);
		SetItemSelected(false);
	}

	public void InitByDataID(GameObject parentUI, int itemID, bool showBadge = false, bool showDetailInfo = true)
	{
		ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(itemID);
		if (itemData == null)
		{
			InitEmpty(parentUI);
			return;
		}

		show(parentUI, 0, itemID, itemData.ResourceName, itemData.ItemType, itemData.StarLevel, 0,
			Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex), showDetailInfo);
		// A data-id icon always hides the badge; only InitByIID can show it.
		if (_goBadge != null)
			_goBadge.SetActive(false);
	}

	/// <summary>
	/// An item that the player does not own shows as empty.
	/// </summary>
	public void InitByIID(GameObject parentUI, long itemIdx, bool showDetailInfo = true)
	{
		BaseItem_Client itemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(itemIdx);
		if (itemClient == null)
		{
			InitEmpty(parentUI);
			return;
		}

		show(parentUI, itemIdx, itemClient.ItemID, itemClient.ResourceName, (ITEMTYPE)itemClient.ItemType, itemClient.StarLevel, itemClient.EnhanceLevel,
			itemClient.Name, showDetailInfo);
		if (_goBadge != null)
			_goBadge.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(itemIdx));
	}

	public void InitByMaskID(GameObject parentUI, int maskID, int starGrade, int enhanceLevel, DelegateSelectMask onSelectMask)
	{
		// show clears _maskIconID and _onSelectMask, so the mask fields below must be set after
		// this call, not before it.
		InitByDataID(parentUI, maskID, false, false);
		if (_empty)
			return;

		_maskIconID = maskID;
		_starGrade = starGrade;
		_enhanceLevel = enhanceLevel;
		_onSelectMask = onSelectMask;

		// Replaces the frame drawn from the data's star level with the given starGrade; a mask
		// whose data says 3 but is passed 5 shows the frame for 5.
		if (_sprStarGrade != null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(ITEMTYPE.MASK, starGrade, ref _sprStarGrade, false);
		showEnhanceLevel(enhanceLevel);
	}

	public string GetItemName()
	{
		return _itemName;
	}

	public void SetItemSelected(bool selected)
	{
		if (_goSelected != null)
			_goSelected.SetActive(selected);
	}

	public void OnClick_Item()
	{
		if (_empty)
			return;

		// The callback is checked before _showDetailInfo, although mask icons already have it
		// false.
		if (_onSelectMask != null)
		{
			_onSelectMask(_maskIconID, _starGrade, _enhanceLevel);
			return;
		}

		if (_showDetailInfo)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OpenSimpleEquipItemTooltip(_itemIdx, _itemID);
	}

	private void show(GameObject parentUI, long itemIdx, int itemID, string resourceName, ITEMTYPE itemType, int starGrade, int enhanceLevel, string itemName, bool showDetailInfo)
	{
		_empty = false;
		_itemIdx = itemIdx;
		_itemID = itemID;
		_itemName = itemName;
		_showDetailInfo = showDetailInfo;
		// Without this, an icon that showed a mask and is reused for an ordinary item would still
		// report the old mask on click.
		_maskIconID = 0;
		_onSelectMask = null;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(resourceName, ref _sprItemIcon);
		if (_sprStarGrade != null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(itemType, starGrade, ref _sprStarGrade, false);
		showEnhanceLevel(enhanceLevel);
		SetItemSelected(false);
	}

	private void showEnhanceLevel(int enhanceLevel)
	{
		if (_itemEnhanceLv == null)
			return;

		// A level of 0 or below hides the label, though its text is still set.
		_itemEnhanceLv.gameObject.SetActive(enhanceLevel > 0);
		_itemEnhanceLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextEnhanceLevel(enhanceLevel);
	}
}
