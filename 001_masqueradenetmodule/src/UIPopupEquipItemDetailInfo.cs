using UnityEngine;

/// <summary>
/// Detail popup of a piece of equipment, opened over the inventory with the item (paramList[0])
/// and the item it is compared with (paramList[1], or null); IsEquipped tells whether the item
/// shown is worn.
/// </summary>
public class UIPopupEquipItemDetailInfo : BasePopup
{
	[SerializeField] private UILabel _lblName = null;
	[SerializeField] private UILabel _lblLevel = null;

	protected EquipItem_Client _equipItemClient = null;

	public bool IsEquipped
	{
		get { return _equipItemClient != null && _equipItemClient.IsEquipped; }
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		_equipItemClient = paramList.Length > 0 ? paramList[0] as EquipItem_Client : null;
		if (_equipItemClient == null)
			return false;

		_lblName.text = _equipItemClient.Name;
		_lblLevel.text = Text.Str("+", _equipItemClient.EnhanceLevel);
		return true;
	}

	/// <summary>
	/// Opens the jewel sockets of the item shown; they send "refreshJewelHole" back here when they
	/// close.
	/// </summary>
	public void OnClick_JewelEquipment()
	{
		if (_equipItemClient != null)
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.JewelItemEquipment, _equipItemClient.ItemIdx);
	}
}
