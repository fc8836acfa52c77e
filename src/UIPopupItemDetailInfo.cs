using UnityEngine;

/// <summary>
/// Detail popup of an item that is no equipment (a material stack, a jewel), opened over the
/// inventory with the item (paramList[0]). paramList[1], when given, tells whether the item's own
/// actions (sale, jewel enhancement) are offered: a loose jewel offers them, one set in a socket
/// does not. Closing it tells the parent popup which item it showed (closeItemInfoPopup).
/// </summary>
public class UIPopupItemDetailInfo : BasePopup
{
	[SerializeField] private UILabel _lblName = null;
	[SerializeField] private UILabel _lblLevel = null;
	[SerializeField] private UILabel _lblCount = null;
	[SerializeField] private GameObject _btnSell = null;
	[SerializeField] private GameObject _btnJewelEnhance = null;

	protected BaseItem_Client _baseItemClient = null;
	private bool _showActions = true;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		_baseItemClient = paramList.Length > 0 ? paramList[0] as BaseItem_Client : null;
		if (_baseItemClient == null)
			return false;

		_showActions = paramList.Length < 2 || (bool)paramList[1];
		refreshUI();
		return true;
	}

	/// <summary>
	/// Shows the item's name, its enhance level (jewels) and the count held.
	/// </summary>
	void refreshUI()
	{
		if (_baseItemClient == null)
			return;

		_lblName.text = _baseItemClient.Name;
		_lblLevel.text = _baseItemClient.EnhanceLevel > 0 ? Text.Str("+", _baseItemClient.EnhanceLevel) : string.Empty;
		_lblCount.text = _baseItemClient.ItemCnt.ToString("#,0");
		_btnSell.SetActive(_showActions && _baseItemClient.IsSell);
		_btnJewelEnhance.SetActive(_showActions && _baseItemClient.ItemType == ItemType.Jewel);
	}

	/// <summary>
	/// The sale popup takes the item. This popup closes first, as the sale leaves nothing for it to
	/// show (and closing a stacked popup later would close the sale popup above it).
	/// </summary>
	public void OnClick_Sell()
	{
		BaseItem_Client item = _baseItemClient;
		OnClick_Exit();
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.ItemSales, item);
	}

	public void OnClick_JewelEnhance()
	{
		if (_baseItemClient.ItemType == ItemType.Jewel)
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.JewelItemEnhance, _baseItemClient.ItemIdx);
	}

	public override void OnClick_Exit()
	{
		if (_parentPopup != null && _baseItemClient != null)
			_parentPopup.SendMessage("closeItemInfoPopup", _baseItemClient.ItemIdx, SendMessageOptions.DontRequireReceiver);

		base.OnClick_Exit();
	}
}
