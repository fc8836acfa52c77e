/*
 * Shows a popup that moves reinforcement onto an equipment item by using up another equipment item
 * picked from a list of the same part type. Tapping a list entry selects or deselects the
 * material, which redraws the icons, the current and extended max level, and the gold cost.
 * OnClick_Reinforce requires a selection and may ask for confirmation. onConfirmReinforce checks
 * the star and enhance level and the gold, calls the server, applies the returned item index and
 * reinforce level, and plays an effect. When the effect ends, the popup exits and opens the simple
 * info popup for the updated item.
 */
using UnityEngine;
using System;

public class UIPopupEquipItemReinforce : UIPopupInventoryModifyItemBase
{
	// Editor	----------------------------------------------
	[SerializeField]	UIMaterialInfo			_materialInfo;

	[SerializeField]	UILabel					_lblCurLevel;

	[SerializeField]	UILabel					_lblNextLevel;

	[SerializeField]	UIAnimEffContainer		_animEffContainer;

	[SerializeField]	NSUIEffect				_insertMaterialEff;

	// Data	--------------------------------------------------
	EquipItem_Client				_equipItemClient;

	int								_cost;

	masquerade_netmodule.Res_Equip_TransReinforce _res_Equip_TransReinforce;

	// implement ------------------------------------------
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			// Starts with no material selected, so the cost is 0 and the material slot shows
			// empty.
			_materialItemIdx			= 0L;
			_equipItemClient			= (EquipItem_Client)paramList[0];

			_insertMaterialEff.Stop();
			_animEffContainer.Init();
			refreshUI();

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

		_materialInfo		 = null;
		_lblCurLevel		 = null;

		_lblNextLevel		 = null;

		_animEffContainer	 = null;

		_equipItemClient	 = null;
	}

	public override void OnClick_Exit()
	{
		if(_isProgressing == true)
			return;
		
		base.OnClick_Exit();
	}

	public override void OnClosePopup()
	{
		if(_isProgressing == true)
			return;
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI", null);		
	}

	void refreshUI()
	{
		_equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx);

		if(_materialItemIdx == 0L)
			_materialItemIconInfo.InitEmpty();
		else
			_materialItemIconInfo.InitByIID(_materialItemIdx);
		
		_lblCurLevel.text		= ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextReinforceLevel(_equipItemClient.EnhanceMaxLevel);

		// The next level is the current max enhance level plus the EXTENSION_LV formula value,
		// e.g. 15 plus 5 shows 20.
		_lblNextLevel.text		= ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextReinforceLevel(_equipItemClient.EnhanceMaxLevel + (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXTENSION_LV));

		refreshReinforceCost();

		refreshEquipMaterialList(_equipItemClient.ItemData.MajorParts, _equipItemClient.ItemIdx, 1, 99, _equipItemClient.StarLevel, _equipItemClient.StarLevel, _equipItemClient.ItemID);		
																															  
		// Opens the inventory tab matching the item's part. Other part types leave the tab
		// unchanged.
		switch(_equipItemClient.ItemData.MajorParts)
		{
		case PartsType.Weapon:
			{
				initActivatedTab(InventoryTabType.Weapon);
				changeMaterialItemList(InventoryTabType.Weapon);
			}
			break;
		case PartsType.Armor:
			{
				initActivatedTab(InventoryTabType.Armor);
				changeMaterialItemList(InventoryTabType.Armor);
			}
			break;
		case PartsType.Accessory:
			{
				initActivatedTab(InventoryTabType.Accessory);
				changeMaterialItemList(InventoryTabType.Accessory);
			}
			break;
		}
	}

	void refreshReinforceCost()
	{
		// Gold is charged only when a material is selected; with none, the cost shows 0.
		_cost					= _materialItemIdx == 0L ? 0 : (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXTENSIONCOST_GOLD);

		SetCost(ITEMTYPE.GOLD, _cost);
	}

	protected override void onDelegateMaterialItemClick(long itemIdx, int itemID)
	{
		// Tapping the selected material again clears the selection. Tapping another one replaces
		// it and plays the insert effect.
		if(_materialItemIdx == itemIdx)
			_materialItemIdx = 0L;
		else
		{
			_insertMaterialEff.Play();
			_materialItemIdx = itemIdx;
		}

		refreshUI();
	}

	public void OnClick_Reinforce()
	{
		if(_materialItemIdx == 0L)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108118, MODAL_TYPE.OK);
			return;
		}

		BaseItem_Client material			= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_materialItemIdx);
 
		// A material with enhance level 2 or more asks for YES/NO confirmation. Lower levels go
		// ahead as if YES had been chosen.
		if(material.EnhanceLevel >= 2)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108117, MODAL_TYPE.YESNO, onConfirmReinforce);
		else
			onConfirmReinforce(MSGBOX_RESULT.YES);
	}

	void onConfirmReinforce(MSGBOX_RESULT result)
	{
		if(result == MSGBOX_RESULT.NO)
			return;
		
		// This check comes after the dialog, so a second confirmation while a request runs is
		// ignored.
		if(_isProgressing == true)
			return;

		_isProgressing			= true;

		// Only an item at star level 7 whose enhance level equals its max level can be extended.
		// Otherwise nothing happens.
		if(_equipItemClient.StarLevel != 7 || _equipItemClient.EnhanceLevel != _equipItemClient.EnhanceMaxLevel)
		{
			_isProgressing		= false;
			return ;
		}
		
		if(_cost > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
			_isProgressing		= false;
			return;
		}

		_res_Equip_TransReinforce = NetModule.Equip_TransReinforce(_equipItemClient.ItemIdx, _materialItemIdx, _cost);
		
		if(_res_Equip_TransReinforce == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			_isProgressing		= false;
			return;
		}
		
		if(_res_Equip_TransReinforce.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Equip_TransReinforce.mResult);
			_isProgressing		= false;
			return;
		}
		
		// The server returns the resulting item index, so the local item is pointed at it along
		// with the new added reinforce level.
		_equipItemClient.ItemIdx								= _res_Equip_TransReinforce.mTransItemIdx;
		_equipItemClient.ItemInfo.mAddReinforce					= _res_Equip_TransReinforce.mTransReinforceLv;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold	= _res_Equip_TransReinforce.mRemainGamemoney;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Equip_TransReinforce.mDelItemIdx, 0, true);

		_animEffContainer.Play("eauip_expansion", onResultReinforceEffect);
	}

	void onResultReinforceEffect()
	{
		_isProgressing				= false;
		refreshUI();
		_res_Equip_TransReinforce	= null;
		
		// _isProgressing was cleared first so this exit is not blocked. The updated item is then
		// shown in the simple info popup.
		OnClick_Exit();
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEquipItemSimpleInfo", _equipItemClient);
	}
}
