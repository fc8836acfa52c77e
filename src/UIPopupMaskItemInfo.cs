/*
 * Popup showing one mask's level and abilities, plus its upgrade-material count when it is the
 * player's own mask, with buttons to enhance or equip it. Init reads the mask from paramList[0]
 * and two optional flags from paramList[1] and [2]: isMine defaults to false and show-equip
 * defaults to true. UIPopupMask's costume button is turned off while this popup is open and back
 * on at exit, where the parent is also sent -1 through selectedMaskItem. Equipping, once the
 * server accepts, swaps the active character's mask abilities and the preset's mask ID.
 */
using UnityEngine;

public class UIPopupMaskItemInfo : BasePopup
{
	[SerializeField]
	private UIGameMaskItemIconInfo _maskItemIconInfo;
	[SerializeField]
	private UILabel _maskLevel;
	[SerializeField]
	private GameObject _goMaterial;
	[SerializeField]
	private UISprite _sprMaskUpMaterial;
	[SerializeField]
	private UILabel _lblMaterialCount;
	[SerializeField]
	private UIGameAbilityContainer _abilityContainer;
	[SerializeField]
	private GameObject _btnEnhance;
	[SerializeField]
	private GameObject _btnEquip;
	[SerializeField]
	private GameObject _goEquipMsg;
	protected MaskItem_Client _maskItemClient;
	private bool _isMine;
	private bool _isProcessing;
	private bool _isShowEquip = true;

	public override bool Init(params object[] paramList)
	{
		bool result = base.Init(paramList);
		_isShowEquip = true;
		_isMine = false;
		_maskItemClient = (MaskItem_Client)paramList[0];
		if (paramList.Length > 1)
		{
			_isMine = (bool)paramList[1];
		}
		if (paramList.Length > 2)
		{
			_isShowEquip = (bool)paramList[2];
		}
		// Paired with the true message sent in OnClick_Exit.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "SetCostumeButton", false);
		subRefreshUI();
		return result;
	}

	private void refreshUI()
	{
		subRefreshUI();
	}

	private void subRefreshUI()
	{
		_maskItemIconInfo.Init(this, _maskItemClient, null, false, false, _isMine);
		// String data 102193 serves as the format string and is filled with "level/max". The level
		// is ItemData.Index % 1000, e.g. an index of 12004 gives "4/max".
		_maskLevel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102193), Text.Str(_maskItemClient.ItemData.Index % 1000, "/", _maskItemClient.EnhanceMaxLevel));
		_goMaterial.gameObject.SetActive(_isMine);
		if (_isMine)
		{
			MaterialItemData materialItemData = Singleton<DataMgr>.Inst.GetMaterialItemData(_maskItemClient.ItemData.MaterialIndex);
			if (materialItemData != null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(materialItemData.AtlasName, materialItemData.ResourceName, ref _sprMaskUpMaterial);
			}
			// At max level the required count is shown as "-".
			if (_maskItemClient.EnhanceLevel < _maskItemClient.EnhanceMaxLevel)
			{
				_lblMaterialCount.text = Text.Str(_maskItemClient.MaskPieceCount, "/", _maskItemClient.ItemData.NoOfMaterial);
			}
			else
			{
				_lblMaterialCount.text = Text.Str(_maskItemClient.MaskPieceCount, "/-");
			}
		}
		_abilityContainer.Init();
		for (int i = 0; i < _maskItemClient.ItemData.StructMAINABILITYGROUP.Length; i++)
		{
			_abilityContainer.SetMainAbility(i, _maskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Type, _maskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Value, false);
		}
		_abilityContainer.SetFixedSubAbility(0, _maskItemClient.ItemData.StructSUBABILITYGROUP.SubAbility_Type, _maskItemClient.ItemData.StructSUBABILITYGROUP.SubAbility_Value, false);
		_abilityContainer.Sort();
		if (_btnEnhance != null)
		{
			// Enhance is offered only for the player's own mask while it is below max level.
			_btnEnhance.SetActive(_isMine && _maskItemClient.EnhanceLevel < _maskItemClient.EnhanceMaxLevel);
		}
		if (_btnEquip != null)
		{
			_btnEquip.SetActive(_isShowEquip);
		}
		if (_goEquipMsg != null)
		{
			_goEquipMsg.SetActive(_isShowEquip);
		}
	}

	public override void OnClick_Exit()
	{
		if (ParentPopup != null)
		{
			// DontRequireReceiver keeps SendMessage from logging an error when the parent has no
			// selectedMaskItem handler.
			ParentPopup.gameObject.SendMessage("selectedMaskItem", -1, SendMessageOptions.DontRequireReceiver);
		}
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "SetCostumeButton", true);
		base.OnClick_Exit();
	}

	public void OnClick_Enhance()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMaskItemEnhance", _maskItemClient);
	}

	public void OnClick_Equip()
	{
		if (!_isProcessing)
		{
			_isProcessing = true;
			masquerade_netmodule.Res_Preset_InstallMask res_Preset_InstallMask = NetModule.Preset_InstallMask(_maskItemClient.ItemID, 0);
			if (res_Preset_InstallMask == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				_isProcessing = false;
			}
			else if (res_Preset_InstallMask.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Preset_InstallMask.mResult);
				_isProcessing = false;
			}
			else
			{
				CharacterSlot activeCharacterSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;
				// AddMaskAbility gets false for the mask being replaced and true for the new one,
				// so it must see the old ID first and the new ID second.
				activeCharacterSlot.CharProp.GetAbilityMgr().AddMaskAbility(activeCharacterSlot.Info.mUseMaskID, false);
				activeCharacterSlot.Info.mUseMaskID = res_Preset_InstallMask.mMaskID;
				activeCharacterSlot.CharProp.GetAbilityMgr().AddMaskAbility(activeCharacterSlot.Info.mUseMaskID, true);
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID = res_Preset_InstallMask.mMaskID;
				_isProcessing = false;
				// This popup exits first; afterwards the parent's mask views are refreshed and all
				// of its child popups are closed.
				OnClick_Exit();
				if (_parentPopup != null)
				{
					_parentPopup.gameObject.SendMessage("refreshCurMaskInfo", SendMessageOptions.DontRequireReceiver);
					_parentPopup.gameObject.SendMessage("refreshMaskList", SendMessageOptions.DontRequireReceiver);
					_parentPopup.CloseChildPopupAll();
				}
			}
		}
	}
}
