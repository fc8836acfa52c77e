/*
 * Shows a character profile: name and level, a posed model, the mask, attack, armor and life, and
 * equipped items. Init picks the path from the first parameter. A preset shows another user; a
 * missing or null entry shows the player's active character. Both paths fill the same labels. The
 * other-user path keeps its built equip list, so item clicks, mask clicks and compare work from
 * that preset instead of the player's inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIPopupUserDetailInfo : BasePopup
{
	//Start - NGUI
	[SerializeField] private GameObject _renderTextureCharDisplay;
	[SerializeField] private ManneguinChar _skinPreviewChar;
	[SerializeField] private UIGameMaskItemIconInfo _maskIconInfo;
	[SerializeField] private UILabel _labelNameAndLevel;
	[SerializeField] private UILabel _labelAP;
	[SerializeField] private UILabel _labelDP;
	[SerializeField] private UILabel _labelHP;
	[SerializeField] private UIEquipmentSlotList _equipSlotList;	//System List より、UIEquipmentSlotListを参照させる。
	[SerializeField] private UIButton _btnCompare;
	//End - NGUI

	private masquerade_netmodule.OtherUserPresetInfo _otherUserPresetInfo;
	private List<EquipItem_Client> _otherUserEquipItemClientList;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			// A missing or null first entry selects the own view. An entry of another type throws,
			// and Init returns false.
			_otherUserPresetInfo = (paramList.Length >= 1) ? (masquerade_netmodule.OtherUserPresetInfo)paramList[0] : null;
			_isFakePage = false;

			// The render display is turned on before either path loads the model.
			_renderTextureCharDisplay.SetActive(true);

			if (_otherUserPresetInfo != null)
			{
				initAsOtherChar();	//他者の場合
			}
			else
			{
				initAsMyChar();		//自分の場合
			}
			
			return true;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}		
	}
	
	private void OnDestroy()
	{

		_renderTextureCharDisplay	= null;
		_skinPreviewChar			= null;
		_maskIconInfo				= null;
		_labelNameAndLevel			= null;
		_labelAP					= null;
		_labelDP					= null;
		_labelHP					= null;
		_equipSlotList				= null;
		_btnCompare					= null;
		_otherUserPresetInfo		= null;
		_otherUserEquipItemClientList= null;
	}	

	/// <summary>
	/// The own view reads everything from the active slot and inventory, and calls SetState(false)
	/// on the compare button. Compare from this view would send a null preset, which
	/// UIPopupUserCompare.Init rejects.
	/// </summary>
	private void initAsMyChar()
	{
		//NickName + Level
		_labelNameAndLevel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel().ToString(),ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetName());		
		
		
		//CharacterInfo
		CharacterSlot charSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;
		// The model uses the slot's mask, while the mask icon reads the preset in use.
		refreshMannequinChar(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, charSlot.Info.mUseMaskID, charSlot.Data.AssetBundleName, charSlot.Data.DefaultSkinName);	//モデルの動的ロード

		//Mask
		_maskIconInfo.InitByMaskID(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID);
		
		//CharacterProperty status
		_labelAP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK		,ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false, false, false));
		_labelDP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR		,ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false, false, false));
		_labelHP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE		,ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife());
		
		//Equipment
		_equipSlotList.InitByInven(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, onClick_ItemIcon);

		//Compareボタン非表示設定
		_btnCompare.SetState(false);
	}
	
	private void initAsOtherChar()
	{
		// Guard for direct calls; Init calls this only with a preset.
		if (_otherUserPresetInfo == null)
		{
			return;
		}
		
		//NickName
		_labelNameAndLevel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv. ", _otherUserPresetInfo.mLevel.ToString(), _otherUserPresetInfo.mUserName);
		
		
		//CharacterModel
		PCData data = Singleton<DataMgr>.Inst.GetPCData(_otherUserPresetInfo.mCharID);
		// The costume model is used only when the preset marks it visible (1) and its costume data
		// exists; otherwise the model is built from the mask.
		if(_otherUserPresetInfo.mCostumeVisable == 1)
		{
			CostumeData costumeData = Singleton<DataMgr>.Inst.GetCostumeData(_otherUserPresetInfo.mCostumeID);
			if(costumeData != null)
			{
				refreshMannequinCharByCostum(data.CharacterClass, costumeData, data.AssetBundleName, data.DefaultSkinName);
			}
			else
			{
				refreshMannequinChar(data.CharacterClass, _otherUserPresetInfo.mMaskID, data.AssetBundleName, data.DefaultSkinName);
			}
		}
		else
		{
			refreshMannequinChar(data.CharacterClass, _otherUserPresetInfo.mMaskID, data.AssetBundleName, data.DefaultSkinName);
		}		

		//Mask
		_maskIconInfo.InitByMaskID(_otherUserPresetInfo.mMaskID);

		//equip - List
		_otherUserEquipItemClientList = new List<EquipItem_Client>();
		// Kept in a field because item clicks look items up in it; equips without item data are
		// left out.
		for (int i = 0; i < _otherUserPresetInfo.mListEquip.Count; i++)
		{
			EquipItemData itemData = Singleton<DataMgr>.Inst.GetEquipItemData(_otherUserPresetInfo.mListEquip[i].mID);
			if (itemData != null)
			{
				_otherUserEquipItemClientList.Add(new EquipItem_Client {ItemInfo = _otherUserPresetInfo.mListEquip[i] , ItemData = itemData});
			}
		}

		//Other Status
		CharacterProperty charProp = new CharacterProperty(data ,(int)_otherUserPresetInfo.mLevel); 
		// Stats come from a fresh property at the preset's level with the mask, costume, equips
		// and skills applied, so the player's character is not involved.
		ItemMgr.ApplyEquippedItemsToCharProp(charProp, _otherUserPresetInfo.mMaskID, _otherUserPresetInfo.mCostumeID, _otherUserEquipItemClientList, _otherUserPresetInfo.mListSkill);
		
		_labelAP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK,	charProp.GetAttackPower(false, false, false));
		_labelDP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR,		charProp.GetBaseArmorPower(false, false, false));
		_labelHP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE,		charProp.GetLife());
		
		//Equipment
		_equipSlotList.Init(_otherUserEquipItemClientList, data.CharacterClass, onClick_ItemIcon);

		//Compareボタンは表示設定
		_btnCompare.gameObject.SetActive(true);
	}


	//キャラクターを取得
	private void refreshMannequinChar(CharacterClass charClass, int maskID, string assetBundleName = "", string defaultSkinName = "")
	{
		// Builds the model from the class, mask and default skin, then shows it and starts the
		// idle animation; the costume variant does the same from costume data.
		_skinPreviewChar.InitDataByMask(charClass, maskID, defaultSkinName);
		
		_skinPreviewChar.Show(true);
		_skinPreviewChar.PlayIdleAnim();
		
	}
	
	private void refreshMannequinCharByCostum(CharacterClass charClass, CostumeData costumData, string assetBundleName = "", string defaultSkinName = "")
	{
		_skinPreviewChar.InitDataByCostum(charClass, costumData, defaultSkinName, false); 
		
		_skinPreviewChar.Show(true);
		_skinPreviewChar.PlayIdleAnim();
	}

	


	/// <summary>
	/// Opens the simple item popup. For another user the item comes from the stored list, where
	/// Find yields null when no ItemIdx matches; otherwise it comes from the player's item manager
	/// by index.
	/// </summary>
	private void onClick_ItemIcon(long itemIdx, int itemID)
	{
		if (_otherUserPresetInfo != null) //他者からきたPopupの場合には他者のデータから閲覧させる
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupEquipItemSimpleInfo", 1, 5, 0, new object[] { _otherUserEquipItemClientList.Find(item => item.ItemIdx == itemIdx) });				
		}
		else
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupEquipItemSimpleInfo", 1, 5, 0
			                                                         , new object[] { ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(itemIdx) }
			);
		}
	}
	
	/// <summary>
	/// For another user a MaskItem_Client is built with piece count -1 and two false flags, and an
	/// unknown mask ID opens nothing. The own view passes the owned mask that matches the preset in
	/// use, with two true flags.
	/// </summary>
	public void OnClick_Mask()
	{
		if (_otherUserPresetInfo != null)
		{	
			MaskItemData maskData = Singleton<DataMgr>.Inst.GetMaskItemData(_otherUserPresetInfo.mMaskID);
			if (maskData == null)
			{
				return;
			}
			MaskItem_Client item = new MaskItem_Client();
			item.ItemData = maskData;
			item.MaskID = _otherUserPresetInfo.mMaskID;
			item.MaskPieceCount = -1;

			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupMaskItemInfo", -1, 0, 0, new object[] { item, false, false});
		}
		else
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupMaskItemInfo", -1, 0, 0
			                                                         , new object[] { ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaskItemList().Find(data => data.MaskID == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID), true, true});
		}
	}

	/// <summary>
	/// Opens the compare popup with the stored preset, which is null in the own view.
	/// </summary>
	public void OnClick_Compare()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserCompare", new object[]{_otherUserPresetInfo});
	}
}
