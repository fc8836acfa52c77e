/*
 * Shows a reforge popup for one equipment item. It looks up the current and next reforge rows,
 * shows the level, meteor powder and gold cost, and on request sends a reforge call to the server.
 * Init stores the item passed as the first parameter and fills the view through refreshUI and then
 * refreshMaterial. OnClick_Reforge uses _isProgressing to ignore repeat clicks and checks the
 * requirements. On success it starts an effect whose end callback releases the guard, while a
 * delayed Invoke applies the server's new item state and redraws. Exit and close are ignored while
 * a reforge is running.
 */
using UnityEngine;
using System;

public class UIPopupEquipItemReforge : UIPopupInventoryModifyItemBase
{
	// Editor	----------------------------------------------
	[SerializeField]	UIMaterialInfo			_materialInfo;

	[SerializeField]	UILabel					_curReforgeLabel;
	[SerializeField]	UILabel					_nextReforgeLabel;

	[SerializeField]	UIGameAbilitySimpleInfo	_mainAbilityInfo;
	
	[SerializeField]	UIAnimEffContainer		_animEffContainer;
	
	[SerializeField]	float					_changeEquipInfoDelayTime = 1.0f;

	// Data	--------------------------------------------------
	EquipItem_Client				_equipItemClient;
	/// <summary>
	/// Holds the next reforge row, or the current row when there is no next one. refreshUI sets it,
	/// and OnClick_Reforge reads its powder need and index.
	/// </summary>
	ReforgeData						_reforgeNextData;

	int								_cost;
	int								_meteorPowderCnt;

	/// <summary>
	/// Last server response, kept so the delayed onChangeEquipInfo can read it;
	/// onResultReforgeEffect sets it to null.
	/// </summary>
	masquerade_netmodule.Res_Equip_Reforge _res_Equip_Reforge;

	// Implement	--------------------------------------------
	public override bool Init(params object[] paramList)
	{
		try
		{
			// paramList[0] must be an EquipItem_Client. A bad cast or a missing entry is caught
			// and logged, and Init returns false.
			_equipItemClient = (EquipItem_Client)paramList[0];

			_animEffContainer.Init();

			refreshUI();
			refreshMaterial();
		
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

		_materialInfo		= null;
		_curReforgeLabel	= null;
		_nextReforgeLabel	= null;
		_mainAbilityInfo	= null;
		_animEffContainer	= null;
		
		_equipItemClient	= null;
		_reforgeNextData	= null;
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
		
		// Tells the inventory popup to redraw so it shows the item's changed state.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupInventory", "refreshUI", null);		
	}

	void refreshUI()
	{
		_equipItemIconInfo.InitByIID(_equipItemClient.ItemIdx);
		
		// Uses the item's own reforge ID when it is nonzero, otherwise the item data's
		// ReforgeIndex. The next row is that value plus one, e.g. ID 0 with ReforgeIndex 40 gives
		// rows 40 and 41.
		ReforgeData reforgeCurData		= Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID != 0 ? _equipItemClient.ItemInfo.mReforgeID : _equipItemClient.ItemData.ReforgeIndex);
		_reforgeNextData				= Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID != 0 ? _equipItemClient.ItemInfo.mReforgeID +1 : _equipItemClient.ItemData.ReforgeIndex +1 );
		
		// At the last step there is no next row, so the current row is reused. The Index
		// comparison below then picks the single-value display.
		if(_reforgeNextData == null)
			_reforgeNextData = reforgeCurData;

		// Counts owned powder of the next row's index and also writes the matching material item
		// into _materialItemIdx, which the server call later sends.
		_meteorPowderCnt = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemCountBy(ITEMTYPE.METEORPOWDER, _reforgeNextData.MeteorPowderIndex, ref _materialItemIdx);
		_materialInfo.Init(_reforgeNextData.MeteorPowderIndex, _reforgeNextData.NeedMeteorPowder, _meteorPowderCnt);		
		
		_curReforgeLabel.text		= Text.Str(reforgeCurData.Level, "/", reforgeCurData.Max_Level);
		_nextReforgeLabel.text		= Text.Str(_reforgeNextData.Level, "/", _reforgeNextData.Max_Level);

		if(reforgeCurData.Index != _reforgeNextData.Index)
		{
			_mainAbilityInfo.InitWithComparison(_equipItemClient.MainAbilityType, _equipItemClient.MainAbilityValueWithoutReforge + reforgeCurData.Reforge_Growth
												, _equipItemClient.MainAbilityValueWithoutReforge + _reforgeNextData.Reforge_Growth, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil
												, _equipItemClient.IsGoodMainAbility ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodMainAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil, Color.green);
		}
		else
		{
			_mainAbilityInfo.Init(_equipItemClient.MainAbilityType, _equipItemClient.MainAbilityValueWithoutReforge + reforgeCurData.Reforge_Growth, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil
								, _equipItemClient.IsGoodMainAbility ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorGoodMainAbil : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorMainAbil);
		}

		// Gold cost comes from the next row, so it is the price of the step about to be bought.
		_cost						= _reforgeNextData.Reforge_Cost;
	}

	void refreshMaterial()
	{
		SetCost(ITEMTYPE.GOLD, _cost);
		initActivatedTab(InventoryTabType.Consumable);
		refreshMaterialList(ITEMTYPE.METEORPOWDER, 1, 7);
		changeMaterialItemList(InventoryTabType.Consumable);
	}

	public  void OnClick_Reforge()
	{
		if(_isProgressing == true)
			return;

		_isProgressing = true;

		// Reforging needs an enhance level at or above the formula minimum and a star level of at
		// least 6. Otherwise the click does nothing and shows no message.
		if(_equipItemClient.EnhanceLevel < Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLEREFORGE_ENHANCELVMIN)
			|| _equipItemClient.StarLevel < 6)
		{
			_isProgressing = false;
			return ;
		}

		if(_cost > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
			_isProgressing = false;
			return ;
		}
		
		// The dialog takes powder index and amount from the next reforge row used for the check.
		if(_reforgeNextData == null || _reforgeNextData.NeedMeteorPowder > _meteorPowderCnt)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxMaterial(108136, _reforgeNextData != null ? _reforgeNextData.MeteorPowderIndex : _equipItemClient.ItemData.MeteorPowderIndex, _meteorPowderCnt, _reforgeNextData != null ? _reforgeNextData.NeedMeteorPowder : _equipItemClient.ItemData.NeedMeteorPowder
																				, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold, _cost);
			_isProgressing = false;
			return ;
		}
		
		// The powder amount is narrowed to short for the request.
		_res_Equip_Reforge = NetModule.Equip_Reforge(_equipItemClient.ItemIdx, _materialItemIdx, (short)_reforgeNextData.NeedMeteorPowder, _cost);
		
		if(_res_Equip_Reforge == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			_isProgressing = false;
			return ;
		}
		
		if(_res_Equip_Reforge.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Equip_Reforge.mResult);
			_isProgressing = false;
			return ;
		}

		// The server's remaining gold replaces the local value instead of subtracting locally.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Equip_Reforge.mRemainGameMoney;
		_animEffContainer.Play("eauip_reforge", onResultReforgeEffect);
		// Fires after _changeEquipInfoDelayTime seconds, apart from the effect callback.
		Invoke("onChangeEquipInfo", _changeEquipInfoDelayTime);
	}

	void onChangeEquipInfo()
	{
		_equipItemClient.ItemInfo	= _res_Equip_Reforge.mEquipInfo;
		_equipItemClient.ItemData	= Singleton<DataMgr>.Inst.GetEquipItemData(_res_Equip_Reforge.mEquipInfo.mID);
		// Removes the used powder from the local inventory using the index and count the server
		// reports. refreshUI then recomputes the rows and powder count from the new item info.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Equip_Reforge.mMaterialInfo.mIdx, _res_Equip_Reforge.mMaterialInfo.mCnt, true);
		refreshUI();
	}

	void onResultReforgeEffect()
	{
		_isProgressing			= false;
		refreshMaterial();
		_res_Equip_Reforge		= null;

		// Recomputes the current row from the item's updated reforge ID and closes the popup once
		// its level reaches the max level. _isProgressing was cleared above, so this OnClick_Exit
		// is not blocked.
		ReforgeData reforgeCurData	= Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID != 0 ? _equipItemClient.ItemInfo.mReforgeID : _equipItemClient.ItemData.ReforgeIndex);

		if(reforgeCurData.Level >= _reforgeNextData.Max_Level)
			OnClick_Exit();
	}
}
