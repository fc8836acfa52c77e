/*
 * Popup for upgrading one mask. Init caches the mask's starting ID and costume, fills labels
 * comparing the current mask data with the data stored at ItemID+1, and lists the owned mask
 * pieces with the required piece first. OnClick_Enhance checks level, gold and piece count locally
 * and sends the upgrade request. After an optional animation, onResultEnhance writes the server's
 * remaining gold, remaining pieces and new mask ID into the shared user data and redraws.
 * _isProcessing blocks further clicks and exit from the start of a request until the success
 * effect ends, and on exit UIPopupMask is told to refresh only if the mask ID changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopupMaskItemEnhance : BasePopup
{
	[SerializeField]
	private UIGameMaskItemIconInfo _maskItemIconInfo;
	[SerializeField]
	private UISprite _sprMaskPiece;
	[SerializeField]
	private UILabel _lblMaskPieceName;
	[SerializeField]
	private UILabel _lblMaskPieceCount;
	[SerializeField]
	private UILabel _lblCurLevel;
	[SerializeField]
	private UILabel _lblNextLevel;
	[SerializeField]
	private UIGameAbilityContainer _abilityContainer;
	[SerializeField]
	private UILabel _lblCost;
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelMaskPieces;
	[SerializeField]
	private UIAnimEffContainer _animEffContainer;
	[SerializeField]
	private GameObject _goSuccess;
	[SerializeField]
	private NSUIEffect _effSuccess;
	/// <summary>
	/// Owned mask pieces backing the recycle panel; panel slot i shows element i.
	/// </summary>
	private List<MaterialItem_Client> _listMaskPieces;
	private MaskItem_Client _maskItemClient;
	/// <summary>
	/// _oldMaskID and _oldCostume are snapshots taken in Init and compared in OnClick_Exit to
	/// decide which UIPopupMask refresh messages to send.
	/// </summary>
	private int _oldMaskID;
	private int _oldCostume;
	/// <summary>
	/// Set at the start of an enhance request; while true, further enhance clicks and exit are
	/// ignored.
	/// </summary>
	private bool _isProcessing;
	/// <summary>
	/// Kept as a field because onResultEnhance may run later, from the animation callback, and
	/// still needs the server's results.
	/// </summary>
	private masquerade_netmodule.Res_Mask_Upgrade _res_Mask_Upgrade;
	public override bool Init(params object[] paramList)
	{
		bool result = base.Init(paramList);
		if (_animEffContainer != null)
		{
			_animEffContainer.Init();
		}
		if (_goSuccess != null)
		{
			_goSuccess.SetActive(false);
		}
		if (_effSuccess != null)
		{
			_effSuccess.Stop();
		}
		// paramList[0] must be a MaskItem_Client, or the cast throws.
		_maskItemClient = (MaskItem_Client)paramList[0];
		_oldMaskID = _maskItemClient.ItemID;
		_oldCostume = _maskItemClient.ItemData.CostumeIndex;
		// Init fails when refreshUI's lookup of the material data or of the ItemID+1 mask data
		// returns null.
		if (!refreshUI())
		{
			return false;
		}
		_listMaskPieces = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.MASKPIECE, 0, 7);
		// The required piece is moved to the front and the rest are sorted by ascending item ID,
		// e.g. IDs [5,9,3] with 9 required become [9,3,5]. If the required piece is not owned, the
		// list keeps GetMaterialItemList's order.
		int neededIndex = _listMaskPieces.FindIndex((MaterialItem_Client mp) => mp.ItemID == _maskItemClient.ItemData.MaterialIndex);
		if (neededIndex != -1)
		{
			MaterialItem_Client item = _listMaskPieces[neededIndex];
			_listMaskPieces.RemoveAt(neededIndex);
			_listMaskPieces.Sort((MaterialItem_Client mp1, MaterialItem_Client mp2) => mp1.ItemID.CompareTo(mp2.ItemID));
			_listMaskPieces.Insert(0, item);
		}
		_dragPanelMaskPieces.Init(_listMaskPieces.Count, callbackMaskPieceInfo);
		return result;
	}

	private void callbackMaskPieceInfo(UIListItem item, int index)
	{
		// The panel may ask for indexes outside the list; those slots are left untouched.
		if (index < 0 || index >= _listMaskPieces.Count)
		{
			return;
		}
		// The slot stays hidden when it has no UIGameMaskPieceItemIconInfo or when that
		// component's Init returns false.
		item.Target.SetActive(false);
		UIGameMaskPieceItemIconInfo component = item.Target.GetComponent<UIGameMaskPieceItemIconInfo>();
		if (!(component == null))
		{
			// The third argument is true only for the piece this mask needs.
			if (!component.Init(this, _listMaskPieces[index], _listMaskPieces[index].ItemID == _maskItemClient.ItemData.MaterialIndex))
			{
				return;
			}
			item.Target.SetActive(true);
		}
	}

	private bool refreshUI()
	{
		_maskItemIconInfo.Init(this, _maskItemClient, null, false, false, true);
		MaterialItemData materialItemData = Singleton<DataMgr>.Inst.GetMaterialItemData(_maskItemClient.ItemData.MaterialIndex);
		if (materialItemData == null)
		{
			return false;
		}
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(materialItemData.AtlasName, materialItemData.ResourceName, ref _sprMaskPiece);
		_lblMaskPieceName.text = Singleton<DataMgr>.Inst.GetStringNameData(materialItemData.StringIndex);
		int itemCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MASKPIECE, _maskItemClient.ItemData.MaterialIndex);
		_lblMaskPieceCount.text = Text.Str(itemCount, "/", _maskItemClient.ItemData.NoOfMaterial);
		// The preview reads the mask data at ItemID+1; a null result makes refreshUI, and so Init,
		// fail.
		MaskItemData maskItemData = Singleton<DataMgr>.Inst.GetMaskItemData(_maskItemClient.ItemID + 1);
		if (maskItemData == null)
		{
			return false;
		}
		_lblCurLevel.text = Text.Str(_maskItemClient.EnhanceLevel, "/", _maskItemClient.EnhanceMaxLevel);
		// The next level shown is Index % 1000, e.g. an index of 12004 shows 4.
		_lblNextLevel.text = Text.Str(maskItemData.Index % 1000, "/", maskItemData.EnhanceLV_Max);
		_abilityContainer.Init();
		// Main abilities are paired by index with the next-level data, so that data's
		// StructMAINABILITYGROUP must be at least as long as the current one.
		for (int i = 0; i < _maskItemClient.ItemData.StructMAINABILITYGROUP.Length; i++)
		{
			_abilityContainer.SetMainAbility(i, _maskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Type, _maskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Value, Color.white, maskItemData.StructMAINABILITYGROUP[i].MainAbility_Value, Color.white);
		}
		_abilityContainer.SetSubAbility(0, _maskItemClient.ItemData.StructSUBABILITYGROUP.SubAbility_Type, _maskItemClient.ItemData.StructSUBABILITYGROUP.SubAbility_Value, Color.white, maskItemData.StructSUBABILITYGROUP.SubAbility_Value, Color.white);
		_abilityContainer.Sort();
		// "[FF0000]" and "[-]" are NGUI color tags that paint the cost red when the player's gold
		// is below it.
		if (_maskItemClient.ItemData.CostOfMaskUp > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold)
		{
			_lblCost.text = Text.Str("[FF0000]", _maskItemClient.ItemData.CostOfMaskUp.ToString("#,0"), "[-]");
		}
		else
		{
			_lblCost.text = _maskItemClient.ItemData.CostOfMaskUp.ToString("#,0");
		}
		return true;
	}

	public void OnClick_Enhance()
	{
		if (!_isProcessing)
		{
			_isProcessing = true;
			// Checks run in this order: max level, gold, piece count, then whether the piece is in
			// the cached list. Each failing check clears _isProcessing before returning, so the
			// button works again.
			if (_maskItemClient.EnhanceLevel == _maskItemClient.EnhanceMaxLevel)
			{
				_isProcessing = false;
				return;
			}
			if (_maskItemClient.ItemData.CostOfMaskUp > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold)
			{
				_isProcessing = false;
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
				return;
			}
			int itemCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MASKPIECE, _maskItemClient.ItemData.MaterialIndex);
			if (itemCount < _maskItemClient.ItemData.NoOfMaterial)
			{
				_isProcessing = false;
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102202, MODAL_TYPE.OK);
				return;
			}
			// The request needs the piece's ItemIdx, which comes from the cached list rather than
			// from the count lookup.
			MaterialItem_Client materialItem_Client = _listMaskPieces.Find((MaterialItem_Client data) => data.ItemID == _maskItemClient.ItemData.MaterialIndex);
			if (materialItem_Client == null)
			{
				_isProcessing = false;
				return;
			}
			// A null response is treated as a disconnect and a nonzero mResult as a server error,
			// and both release the guard. On success the guard stays set until onFinishEffObj
			// runs.
			_res_Mask_Upgrade = NetModule.Mask_Upgrade(_maskItemClient.ItemID, materialItem_Client.ItemIdx, (short)_maskItemClient.ItemData.NoOfMaterial, _maskItemClient.ItemData.CostOfMaskUp);
			if (_res_Mask_Upgrade == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				_isProcessing = false;
			}
			else if (_res_Mask_Upgrade.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Mask_Upgrade.mResult);
				_isProcessing = false;
			}
			else if (_animEffContainer != null)
			{
				// The animation calls onResultEnhance when it finishes; with no container, the
				// result is applied at once.
				_animEffContainer.Play("mask_enhance", onResultEnhance, true);
			}
			else
			{
				onResultEnhance();
			}
		}
	}

	private void onResultEnhance()
	{
		// Local gold and piece counts are overwritten with the server's remaining values rather
		// than being reduced locally.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Mask_Upgrade.mRemainGameMoney;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Mask_Upgrade.mSpriteItemIdx, _res_Mask_Upgrade.mRemainSpriteItemCount, true);
		// If the upgraded mask is the one worn, the character, the preset and the item list all point
		// at the new ID.
		if (_maskItemClient.MaskID == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID = _res_Mask_Upgrade.mNewMaskID;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID = _res_Mask_Upgrade.mNewMaskID;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ActiveMaskID = _res_Mask_Upgrade.mNewMaskID;
		}
		// ChangeEquipMaskID receives the old MaskID, so it has to run before the next line
		// overwrites it.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ChangeEquipMaskID(_maskItemClient.MaskID, _res_Mask_Upgrade.mNewMaskID);
		_maskItemClient.MaskID = _res_Mask_Upgrade.mNewMaskID;
		// ItemData is swapped so that refreshUI below previews the step after the new mask.
		_maskItemClient.ItemData = Singleton<DataMgr>.Inst.GetMaskItemData(_res_Mask_Upgrade.mNewMaskID);
		// The character's stats are applied again, so a worn mask's new abilities replace its old ones.
		ItemMgr.ApplyEquippedItemsToCharProp();
		_maskItemClient.MaskPieceCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MASKPIECE, _maskItemClient.ItemData.MaterialIndex);
		refreshUI();
		// While pieces remain, the panel only redraws its slots. When the last piece is used, the
		// list is fetched again and the panel is rebuilt to the new count.
		if (_res_Mask_Upgrade.mRemainSpriteItemCount > 0)
		{
			_dragPanelMaskPieces.Refresh();
		}
		else
		{
			_listMaskPieces = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.MASKPIECE, 0, 7);
			_dragPanelMaskPieces.Init(_listMaskPieces.Count, callbackMaskPieceInfo);
		}
		if (_goSuccess != null)
		{
			_goSuccess.gameObject.SetActive(true);
			// When the success effect ends, onFinishEffObj hides it and releases the guard.
			_effSuccess.Play(onFinishEffObj);
		}
		else
		{
			onFinishEffObj();
		}
	}

	private void onFinishEffObj()
	{
		if (_goSuccess != null)
		{
			_goSuccess.gameObject.SetActive(false);
		}
		_isProcessing = false;
		// Reaching max level closes the popup, since there is no further step to enhance.
		if (_maskItemClient.EnhanceLevel == _maskItemClient.EnhanceMaxLevel)
		{
			OnClick_Exit();
		}
	}

	public override void OnClick_Exit()
	{
		if (!_isProcessing)
		{
			// Refresh messages go out only when the mask ID changed, and the mannequin refresh is
			// added only when the costume index also differs.
			if (_oldMaskID != _maskItemClient.ItemID)
			{
				if (_oldCostume != _maskItemClient.ItemData.CostumeIndex)
				{
					MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "refreshMaskMannequin");
				}
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "refreshMaskInfoToChild");
			}
			base.OnClick_Exit();
		}
	}
}
