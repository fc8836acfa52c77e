/*
 * Shows a star upgrade popup for one equipment item, previewing the item it becomes, the meteor
 * powder needed and the gold cost. OnClick_Upgrade checks enhance level, gold and powder, then
 * asks for YES/NO confirmation, and onConfirmUpgrade sends the request and starts an effect. When
 * the effect ends, the item takes the server's new info and the powder is consumed. The popup then
 * closes the inventory's child popups, refreshes the inventory, and opens the simple info and
 * success popups.
 */
using UnityEngine;
using System;

public class UIPopupEquipItemUpgrade : UIPopupInventoryModifyItemBase
{
	// Editor	----------------------------------------------
	[SerializeField]	UIMaterialInfo			_materialInfo;

	[SerializeField]	UIAnimEffContainer		_upgradeEff;

	[SerializeField]	float					_showEquipInfoDelayTime = 1.0f;

	// Data		----------------------------------------------
	int									_cost;
	int									_meteorPowderCnt;
	EquipItem_Client					_equipItemClient;

	masquerade_netmodule.Res_Equip_UpgradeStar	_res_Item_UpgradeStarEquip;

	// Implement	------------------------------------------
	public override bool Init(params object[] paramList)
	{
		try
		{
			_equipItemClient = (EquipItem_Client)paramList[0];

			_upgradeEff.Init();

			// Init fails when no upgraded item data exists for this item.
			if(refreshUI() == false)
				return false;
		
			return true;
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
			return false;
		}
	}
	
	void OnDestroy()
	{
		destroy();

		_materialInfo			= null;
		_upgradeEff				= null;
		_equipItemClient		= null;
	}

	//private	------------------------------------------	
	bool refreshUI()
	{
		try
		{
			EquipItemData			resultItemData				= null;
			// The upgraded item's data ID is the current ID plus 1000, e.g. 3105 becomes 4105. If
			// that row is missing, refreshUI returns false.
			int						resultItemID				= _equipItemClient.ItemID + 1000;
			
			resultItemData										= Singleton<DataMgr>.Inst.GetEquipItemData(resultItemID);

			if(resultItemData == null)
				return false;

			_equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx);
			_resultItemIconInfo.InitByDataID(resultItemData.Index);

			// Also writes the matching powder item into _materialItemIdx, which the upgrade
			// request sends.
			_meteorPowderCnt		= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemCountBy(ITEMTYPE.METEORPOWDER, _equipItemClient.ItemData.MeteorPowderIndex, ref _materialItemIdx);
			_materialInfo.Init(_equipItemClient.ItemData.MeteorPowderIndex, _equipItemClient.ItemData.NeedMeteorPowder, _meteorPowderCnt);

			// The cost depends on the star grade of the resulting item, not the current one.
			_cost										= getUpgradeCost(resultItemData.StarGrade);
			SetCost(ITEMTYPE.GOLD, _cost);
	
			initActivatedTab(InventoryTabType.Consumable);
			refreshMaterialList(ITEMTYPE.METEORPOWDER, 1, 7);
			changeMaterialItemList(InventoryTabType.Consumable);

			return true;
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}

		return false;
	}

	/// <summary>
	/// Left empty: the powder is picked in refreshUI, so tapping list entries changes nothing.
	/// </summary>
	protected override void onDelegateMaterialItemClick (long itemIdx, int itemID)
	{
	}


	public override void OnClick_Exit()
	{
		if(_isProgressing == true)			return;

		base.OnClick_Exit();
	}

	public void OnClick_Upgrade()
	{
		if(_isProgressing == true)
			return;

		// Set before the checks so repeat clicks are ignored. Each failed check clears it again.
		_isProgressing = true;

		if(_equipItemClient.EnhanceLevel < Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLESTARUP_ENHANCELVMIN))
		{
			_isProgressing = false;
			return;
		}

		if(_cost > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
			_isProgressing = false;
			return ;
		}
		
		if(_equipItemClient.ItemData.NeedMeteorPowder > _meteorPowderCnt)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxMaterial(108090, _equipItemClient.ItemData.MeteorPowderIndex, _meteorPowderCnt, _equipItemClient.ItemData.NeedMeteorPowder
																					, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold, _cost);
			_isProgressing = false;
			return ;
		}

		// The confirmation formats the current star level and the item name into a localized
		// template.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(108074), _equipItemClient.StarLevel, _equipItemClient.Name), 
																	  MODAL_TYPE.YESNO, onConfirmUpgrade);
	}

	/// <summary>
	/// Only YES sends the request. Declining clears _isProgressing.
	/// </summary>
	void onConfirmUpgrade(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			_res_Item_UpgradeStarEquip = NetModule.Equip_UpgradeStar(_equipItemClient.ItemIdx, _materialItemIdx, (short)_equipItemClient.ItemData.NeedMeteorPowder, _cost);
				
			if(_res_Item_UpgradeStarEquip == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				_isProgressing = false;
				return ;
			}
			
			if(_res_Item_UpgradeStarEquip.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Item_UpgradeStarEquip.mResult);
				_isProgressing = false;
				return ;
			}

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Item_UpgradeStarEquip.mRemainGameMoney;

			_upgradeEff.Play("eauip_upgrade", onResultUpgradeEffect);
		}
		else
			_isProgressing = false;
	}
	
	void onResultUpgradeEffect()
	{
		_equipItemClient.ItemInfo = _res_Item_UpgradeStarEquip.mEquipInfo;
		_equipItemClient.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(_res_Item_UpgradeStarEquip.mEquipInfo.mID);

		Singleton<UIBadgeMgr>.Inst.AddNewItemIdx(_equipItemClient.ItemIdx);

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Item_UpgradeStarEquip.mMaterialInfo.mIdx, _res_Item_UpgradeStarEquip.mMaterialInfo.mCnt, true);
		// The response is cleared and the guard released before OnClick_Exit, which would
		// otherwise return early.
		_res_Item_UpgradeStarEquip = null;
		_isProgressing = false;

		OnClick_Exit();
		// After this popup exits, the inventory closes its child popups and redraws, and then the
		// info and success popups open on top.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "CloseChildPopupAll", null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI", null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemSimpleInfo", _equipItemClient);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemSuccess", 108121);
	}

	/// <summary>
	/// Maps the resulting star grade, 2 to 7, to its cost formula. Any other grade falls back to
	/// the grade 2 cost.
	/// </summary>
	int getUpgradeCost(int starGrade)
	{
		switch(starGrade)
		{
		case 2:	return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_2);
		case 3:	return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_3);
		case 4:	return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_4);
		case 5:	return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_5);
		case 6:	return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_6);
		case 7:	return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_7);

		default:
			return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.STARUP_COST_FOREQUIP_2);	// 에러
		}
	}
}
