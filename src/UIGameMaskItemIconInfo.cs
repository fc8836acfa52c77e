using UnityEngine;

/// <summary>
/// Icon of a mask: picture, star grade, enhancement level and the marks for selected, equipped,
/// new and not owned. As a list row, a click tells the screen the row's index: the preset screens
/// get onClickMaskItem, the mask screens (Init with their popup) selectedMaskItem.
/// </summary>
public class UIGameMaskItemIconInfo : UIScrollListBase
{
	[SerializeField] private UISprite _sprItemIcon = null;
	[SerializeField] private UISprite _sprStarGrade = null;
	[SerializeField] private UILabel _itemEnhanceLv = null;
	[SerializeField] private GameObject _goSelected = null;
	[SerializeField] private GameObject _goEquipped = null;
	[SerializeField] private GameObject _goBadge = null;
	[SerializeField] private GameObject _goLock = null;

	private GameObject _parentUI = null;
	private string _clickMessage = string.Empty;

	public bool Init(GameObject parentUI, MaskItem_Client maskItemClient, bool isSelected, bool isEquipped = false)
	{
		return show(parentUI, "onClickMaskItem", maskItemClient, isSelected, isEquipped, false, true);
	}

	/// <summary>
	/// The form of the mask screens: the mask is marked selected when it is curMaskItemClient.
	/// </summary>
	public bool Init(BasePopup parentPopup, MaskItem_Client maskItemClient, MaskItem_Client curMaskItemClient, bool isEquipped, bool isNew, bool isMine)
	{
		return show(parentPopup.gameObject, "selectedMaskItem", maskItemClient, maskItemClient == curMaskItemClient, isEquipped, isNew, isMine);
	}

	public void InitEmpty()
	{
		_parentUI = null;
		_sprItemIcon.spriteName = string.Empty;
		if (_sprStarGrade != null)
			_sprStarGrade.spriteName = string.Empty;
		setMarks(0, false, false, false, false);
	}

	/// <summary>
	/// A mask shown from its id alone (another player's mask).
	/// </summary>
	public void InitByMaskID(int maskID)
	{
		MaskItemData itemData = Singleton<DataMgr>.Inst.GetMaskItemData(maskID);
		if (itemData == null)
		{
			InitEmpty();
			return;
		}

		_parentUI = null;
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(itemData.AtlasName, itemData.ResourceName, ref _sprItemIcon);
		if (_sprStarGrade != null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(ITEMTYPE.MASK, itemData.StarLevel, ref _sprStarGrade, false);
		setMarks(0, false, false, false, false);
	}

	public void OnClick_MaskItem()
	{
		UIListItem item = ListItem;
		if (_parentUI == null || item == null)
			return;

		_parentUI.SendMessage(_clickMessage, item.Index, SendMessageOptions.DontRequireReceiver);
	}

	private bool show(GameObject parentUI, string clickMessage, MaskItem_Client maskItemClient, bool isSelected, bool isEquipped, bool isNew, bool isMine)
	{
		if (maskItemClient == null || maskItemClient.ItemData == null)
		{
			InitEmpty();
			return false;
		}

		_parentUI = parentUI;
		_clickMessage = clickMessage;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskItemClient.ItemData.AtlasName, maskItemClient.ItemData.ResourceName, ref _sprItemIcon);
		if (_sprStarGrade != null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(ITEMTYPE.MASK, maskItemClient.StarGrade, ref _sprStarGrade, false);
		setMarks(maskItemClient.EnhanceLevel, isSelected, isEquipped, isNew, !isMine);
		return true;
	}

	private void setMarks(int enhanceLevel, bool selected, bool equipped, bool isNew, bool locked)
	{
		if (_itemEnhanceLv != null)
		{
			_itemEnhanceLv.gameObject.SetActive(enhanceLevel > 0);
			_itemEnhanceLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextEnhanceLevel(enhanceLevel);
		}
		if (_goSelected != null)
			_goSelected.SetActive(selected);
		if (_goEquipped != null)
			_goEquipped.SetActive(equipped);
		if (_goBadge != null)
			_goBadge.SetActive(isNew);
		if (_goLock != null)
			_goLock.SetActive(locked);
	}
}
