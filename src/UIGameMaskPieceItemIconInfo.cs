using UnityEngine;

/// <summary>
/// List row of a mask piece: picture, how many the player has, and the selection mark; a click
/// tells the mask screen the row's index (selectedMaskPieceItem).
/// </summary>
public class UIGameMaskPieceItemIconInfo : UIScrollListBase
{
	[SerializeField] private UISprite _sprItemIcon = null;
	[SerializeField] private UILabel _lblCount = null;
	[SerializeField] private GameObject _goSelected = null;

	private GameObject _parentUI = null;

	public bool Init(BasePopup parentPopup, MaterialItem_Client maskPieceClient, bool isSelected)
	{
		if (maskPieceClient == null || maskPieceClient.ItemData == null)
			return false;

		_parentUI = parentPopup.gameObject;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskPieceClient.ItemData.AtlasName, maskPieceClient.ItemData.ResourceName, ref _sprItemIcon);
		if (_lblCount != null)
			_lblCount.text = Text.Str("× ", maskPieceClient.ItemCnt);
		if (_goSelected != null)
			_goSelected.SetActive(isSelected);
		return true;
	}

	public void OnClick_MaskPiece()
	{
		UIListItem item = ListItem;
		if (_parentUI == null || item == null)
			return;

		_parentUI.SendMessage("selectedMaskPieceItem", item.Index, SendMessageOptions.DontRequireReceiver);
	}
}
