using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// Detail popup of a piece of equipment, opened over the inventory with the item (paramList[0])
/// and the item it is compared with (paramList[1], or null); IsEquipped tells whether the item
/// shown is worn. It shows the name, level, combat power, abilities and jewel sockets, equips or
/// takes off the item, and opens the sale and the upgrade and jewel popups for it. Closing it tells
/// the parent popup which item it showed (closeItemInfoPopup).
/// </summary>
public class UIPopupEquipItemDetailInfo : BasePopup
{
	[SerializeField] private UILabel _lblName = null;
	[SerializeField] private UILabel _lblLevel = null;
	[SerializeField] private UILabel _lblCP = null;
	[SerializeField] private UILabel _lblEquipped = null;
	[SerializeField] private UIGameAbilitySimpleInfo _mainAbilityInfo = null;
	[SerializeField] private UIGameAbilitySimpleInfo[] _subAbilityInfos = null;
	[SerializeField] private UIGameJewelHoleIconInfo[] _jewelHoleInfos = null;

	protected EquipItem_Client _equipItemClient = null;
	private EquipItem_Client _compareEquipItemClient = null;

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

		_compareEquipItemClient = paramList.Length > 1 ? paramList[1] as EquipItem_Client : null;
		refreshUI();
		return true;
	}

	void refreshUI()
	{
		if (_equipItemClient == null)
			return;

		_lblName.text = _equipItemClient.Name;
		_lblLevel.text = Text.Str("+", _equipItemClient.EnhanceLevel);
		_lblEquipped.text = IsEquipped ? Singleton<DataMgr>.Inst.GetStringNameData(109014) : string.Empty;
		refreshAbilityUI();
		refreshJewelHole();
	}

	/// <summary>
	/// The main ability, beside the compared item's when there is one, and the sub abilities.
	/// </summary>
	void refreshAbilityUI()
	{
		if (_equipItemClient == null)
			return;

		if (_compareEquipItemClient == null)
			_mainAbilityInfo.Init(_equipItemClient.MainAbilityType, _equipItemClient.StarLevel, _equipItemClient.MainAbilityValueWithoutReforge);
		else
			_mainAbilityInfo.InitWithComparison(_equipItemClient.MainAbilityType, _equipItemClient.StarLevel, _equipItemClient.MainAbilityValueWithoutReforge, _compareEquipItemClient.MainAbilityValueWithoutReforge);

		for (int i = 0; i < _subAbilityInfos.Length; i++)
		{
			bool show = i < _equipItemClient.ItemInfo.mlistSubAbility.Count;
			_subAbilityInfos[i].gameObject.SetActive(show);
			if (!show)
				continue;

			SubAbilityData subAbilityData = Singleton<DataMgr>.Inst.GetSubAbilityData(_equipItemClient.ItemInfo.mlistSubAbility[i].subAbilityID);
			if (subAbilityData != null)
				_subAbilityInfos[i].Init(subAbilityData.StructAbilityGroup.Ability_Type, _equipItemClient.StarLevel, _equipItemClient.ItemInfo.mlistSubAbility[i].ability_value, true);
		}
	}

	/// <summary>
	/// The sockets (a jewel, open, or not yet made) and the combat power, which counts the jewels.
	/// </summary>
	void refreshJewelHole()
	{
		if (_equipItemClient == null)
			return;

		for (int i = 0; i < _jewelHoleInfos.Length; i++)
		{
			if (i < _equipItemClient.ItemInfo.mlistSocketIdx.Count && _equipItemClient.ItemInfo.mlistSocketIdx[i] != 0)
				_jewelHoleInfos[i].InitByIID(gameObject, _equipItemClient.ItemInfo.mlistSocketIdx[i], i);
			else if (i < _equipItemClient.ItemInfo.mSocketCnt)
				_jewelHoleInfos[i].InitEmpty(gameObject, i);
			else
				_jewelHoleInfos[i].InitLock(gameObject, i);
		}

		_equipItemClient.CP = -1;
		_lblCP.text = _equipItemClient.CP.ToString("#,0");
	}

	/// <summary>
	/// The inventory item the worn one is compared with changed (0: none).
	/// </summary>
	void changeOtherItemInfo(long itemIdx)
	{
		_compareEquipItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(itemIdx);
		refreshAbilityUI();
	}

	/// <summary>
	/// Puts the item on, in its part's slot of the active mask, or takes it off when it is worn; the
	/// server answers what went into the slot (0 when it was emptied). The inventory then shows the
	/// new stats.
	/// </summary>
	public void OnClick_EquipItem()
	{
		Res_Equip_Install res = NetModule.Equip_Install(_equipItemClient.ItemIdx);
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return;
		}
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null, false, false);
			return;
		}

		ItemMgr itemMgr = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr();
		MINORPARTS parts = _equipItemClient.ItemData.MinorParts;
		itemMgr.GetMaskItemByID(itemMgr.ActiveMaskID).Info.mEquipIdx[(int)parts] = res.mInstallEquipIdx;

		if (res.mInstallEquipIdx != 0)
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Inventory, "playEquipEffect", parts);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Inventory, "refreshUI");
	}

	/// <summary>
	/// The sale popup takes the item. This popup closes first, as the sale leaves nothing for it to
	/// show.
	/// </summary>
	public void OnClick_Sell()
	{
		EquipItem_Client item = _equipItemClient;
		OnClick_Exit();
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.ItemSales, item);
	}

	public void OnClick_Enhancement()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.EquipItemEnhancement, false, _equipItemClient.ItemIdx);
	}

	public void OnClick_OverEnhancement()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.EquipItemEnhancement, true, _equipItemClient.ItemIdx);
	}

	public void OnClick_Upgrade()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.EquipItemUpgrade, _equipItemClient);
	}

	public void OnClick_Reforge()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemReforge", _equipItemClient);
	}

	public void OnClick_Reinforce()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemReinforce", _equipItemClient);
	}

	public void OnClick_SubAbilityReset()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.EquipItemSubAbilityReset, _equipItemClient.ItemIdx);
	}

	public void OnClick_JewelEquipment()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.JewelItemEquipment, _equipItemClient.ItemIdx);
	}

	public override void OnClick_Exit()
	{
		if (_parentPopup != null && _equipItemClient != null)
			_parentPopup.SendMessage("closeItemInfoPopup", _equipItemClient.ItemIdx, SendMessageOptions.DontRequireReceiver);

		base.OnClick_Exit();
	}
}
