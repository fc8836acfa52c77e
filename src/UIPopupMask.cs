/*
 * Runs the mask screen of a lobby popup. It shows a preview mannequin, the character's attack,
 * armor and life with per-mask differences, and two recycled scroll panels: owned and locked
 * masks, and mask pieces. Init loads and sorts both lists from the item manager, builds the
 * mannequin from the costume or the equipped mask, fills the equipped-mask badge before the mask
 * panel is built, and opens the mask tab. Selecting a mask fills the comparison labels and runs a
 * two-second preview coroutine. Refreshes after a sale or upgrade go through
 * refreshMaskInfoToChild. The costume button toggles costume visibility through a server call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reads almost everything from the GameMgr user info singleton at call time; only the two item
/// lists, the equipped mask and the two selection indices are cached here.
/// </summary>
public class UIPopupMask : BasePopup
{
	[SerializeField] private GameObject _renderTextureCharDisplay;
	[SerializeField] private ManneguinChar _skinPreviewChar;
	[SerializeField] private UILabel _labelNameAndLevel;
	[SerializeField] private UILabel _labelAP;
	[SerializeField] private UILabel _labelDP;
	[SerializeField] private UILabel _labelHP;
	[SerializeField] private UILabel _labelCompareAP;
	[SerializeField] private UILabel _labelCompareDP;
	[SerializeField] private UILabel _labelCompareHP;
	[SerializeField] private GameObject _goEquipMaskInfo;
	[SerializeField] private UISprite _sprEquipMask;
	[SerializeField] private UILabel _labelEquipMaskLevel;
	[SerializeField] private UISprite _sprEquipMaskLevelUp;
	[SerializeField] private NSUIEffect _goEff;
	[SerializeField] private UIDraggableRecyclePanel _dragPanelMasks;
	[SerializeField] private UIDraggableRecyclePanel _dragPanelMaskPieces;
	[SerializeField] private UILabel _labelMaskCount;
	[SerializeField] private UIToggle _toggleMask;
	[SerializeField] private UIToggle _toggleMaskPiece;
	[SerializeField] private NSUIBadgeButton _tabButtonMaskPiece;
	[SerializeField] private NSUIBadgeButton _tabButtonMask;

	[SerializeField] private GameObject _goBtnSell;

	[SerializeField] private GameObject _goGroupCostume;	
	[SerializeField] private GameObject _goCostumeVisable;
	[SerializeField] private GameObject _goCostumeVisableOn;
	[SerializeField] private GameObject _goCostumeVisableOff;

	/// <summary>
	/// Sorted by Init so unlocked masks come first, then by ItemID; _selectedMaskListIndex and the
	/// panel callbacks index into this sorted order.
	/// </summary>
	private	List<MaskItem_Client>		_listMask			= null;
	private List<MaterialItem_Client>	_listMaskPiece			= null;
	/// <summary>
	/// The entry of _listMask whose data index equals the slot's mUseMaskID, or null when nothing
	/// is equipped or the equipped mask is not in the list.
	/// </summary>
	private MaskItem_Client				_curMaskItemClient		= null;

	/// <summary>
	/// Static, so it outlives this popup and can be read by other classes; selectedMaskItem sets it
	/// to the picked mask, or back to the equipped one when the selection is cleared.
	/// </summary>
	public static MaskItem_Client SelectedMaskItemClient = null;

	/// <summary>
	/// Index into _listMaskPiece, where -1 means no piece is selected; the sell button does nothing
	/// at -1.
	/// </summary>
	private int 						_selectedMaskPieceIndex = -1;
	/// <summary>
	/// Index into _listMask, where -1 means no mask is selected and the stats show no comparison.
	/// </summary>
	private int							_selectedMaskListIndex = -1;

	private bool						_isShowingCinematic = false;

	private int							_oldMaskID = 0;

	public override bool Init (params object[] paramList)
	{
		// Base initialization runs first and its result is returned unchanged, even though the
		// rest of setup still runs.
		bool bSuccess = base.Init(paramList);

		_isShowingCinematic = false;

		// Stops any preview effect left playing, since the effect only plays while a mask is
		// previewed.
		if ( _goEff != null )
			_goEff.Stop();

		_oldMaskID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID;

		_renderTextureCharDisplay.SetActive(true);

		// 마스크 리스트
		_listMask = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaskItemList();
		// Stores each mask's owned piece count, taken from the item manager by the mask's
		// MaterialIndex.
		for ( int i = 0; i < _listMask.Count; ++i )
			_listMask[i].MaskPieceCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount( ITEMTYPE.MASKPIECE, _listMask[i].ItemData.MaterialIndex );

		// Unlocked masks sort before locked ones, and each group is ordered by ascending ItemID;
		// for example, unlocked IDs 5 and 2 with locked ID 1 give the order 2, 5, 1.
		_listMask.Sort( delegate( MaskItem_Client a, MaskItem_Client b )
		               {
						if ( a.IsLock == true && b.IsLock == false )
							return 1;
				   		else if ( a.IsLock == true && b.IsLock == true )
						{
							return a.ItemID.CompareTo( b.ItemID );
						}
						else if ( a.IsLock == false && b.IsLock == true )
							return -1;
						else
							return a.ItemID.CompareTo(b.ItemID);
					} );

		// 마스크 조각 리스트
		_listMaskPiece = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.MASKPIECE, 0, GlobalConst.MaxStarGrade);		
		// Pieces are ordered by their data Index so the panel order stays the same after the list
		// is fetched again.
		_listMaskPiece.Sort( delegate( MaterialItem_Client maskPiece1, MaterialItem_Client maskPiece2 )
		                    {
								return maskPiece1.ItemData.Index.CompareTo(maskPiece2.ItemData.Index);
							} );

		_labelNameAndLevel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel(
			"Lv.", 
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel().ToString(),
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetName() );

		// When the costume is set to show, the mannequin wears the costume; otherwise it is built
		// from the class, the equipped mask and the default skin.
		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeVisable == (int)EEquipVisable.SHOW )
		{
			refreshMannequinCharByCostume();
		}
		else
		{
			refreshMannequinChar( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, 
		                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID, 
		                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName );
		}
		
		// Must run before OnClick_Tab_Mask, because the mask panel callback passes
		// _curMaskItemClient to each icon; the stats start with no comparison.
		refreshCurMaskInfo();
		refreshCurMetaInfo();

		_toggleMask.Set(true);
		// Setting the toggle only marks the tab; the call below actually activates the mask panel
		// and builds its rows.
		OnClick_Tab_Mask();

		refreshMaskCount();

		// The mask tab gets the NEW badge when the badge manager reports at least one new mask.
		_tabButtonMask.ShowBadegeNew( Singleton<UIBadgeMgr>.Inst.GetNewMaskCount() > 0 );

		SetCostumeVisableButton();

		return bSuccess;
	}

	/// <summary>
	/// Builds the mannequin from the slot's costume, and falls back to the mask-based build when no
	/// costume data exists for mCostumeID.
	/// </summary>
	void refreshMannequinCharByCostume()
	{
		int costumeId = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mCostumeID;
		CostumeData costumeData = Singleton<DataMgr>.Inst.GetCostumeData(costumeId);
		if ( costumeData == null )
		{
			refreshMannequinChar( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, 
			                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID, 
			                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName );
			return;
		}
		
		// The costume build is given the default skin name and false as its last argument.
		_skinPreviewChar.InitDataByCostum( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, 
		                                  costumeData, 
		                                  ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName,
		                                  false);

		_skinPreviewChar.Show(true);
		_skinPreviewChar.PlayIdleAnim();
	}

	/// <summary>
	/// Rebuilds the mannequin from a class and mask id, then makes it visible and starts its idle
	/// animation; processShowMask calls this with an empty skin name.
	/// </summary>
	void refreshMannequinChar( CharacterClass charClass, int maskID, string defaultSkinName = "" )
	{
		_skinPreviewChar.InitDataByMask( charClass, maskID, defaultSkinName );
		_skinPreviewChar.Show( true );
		_skinPreviewChar.PlayIdleAnim();
	}

	// 현재 착용중인 마스크 정보
	void refreshCurMaskInfo()
	{
		CharacterSlot activeCharSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;

		// List.Find returns the first mask whose data index matches the equipped id, or null when
		// none matches.
		_curMaskItemClient = _listMask.Find( delegate( MaskItem_Client maskInfo )
		                                    {
									return maskInfo.ItemData.Index == activeCharSlot.Info.mUseMaskID;
								} );

		// An id of 0 means no mask is equipped, and the badge is hidden.
		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID != 0 )
		{
			// 해당 마스크를 가지고 있나
			if ( _curMaskItemClient == null )
			{
				// An equipped id that is not in the list hides the badge instead of showing stale
				// data.
				_goEquipMaskInfo.SetActive(false);
				return;
			}

			_goEquipMaskInfo.SetActive(true);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon( _curMaskItemClient.ItemData.AtlasName, _curMaskItemClient.ItemData.ResourceName, ref _sprEquipMask );

			int enhancedLevel = _curMaskItemClient.EnhanceLevel;
			_labelEquipMaskLevel.text = Text.Str( enhancedLevel );

			// A mask at its max enhance level never shows the level-up mark, so the piece count is
			// not checked.
			if ( enhancedLevel == _curMaskItemClient.EnhanceMaxLevel )
			{
				_sprEquipMaskLevelUp.gameObject.SetActive(false);
				return;
			}

			int itemCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount( 
				ITEMTYPE.MASKPIECE, 
			    _curMaskItemClient.ItemData.MaterialIndex );
		
			// The level-up mark shows when owned pieces reach the cost; with NoOfMaterial 10,
			// owning 12 or 10 shows it and owning 9 hides it.
			if ( itemCount >= _curMaskItemClient.ItemData.NoOfMaterial )
			{
				_sprEquipMaskLevelUp.gameObject.SetActive(true);
			}
			else
			    _sprEquipMaskLevelUp.gameObject.SetActive(false);
		}
		else
		{
			_goEquipMaskInfo.SetActive(false);
		}
	}
	
	// 능력치 변화량
	void refreshCurMetaInfo( MaskItem_Client targetMaskItemClient = null )
	{
		// With no target, all comparison labels are cleared so no earlier preview delta is left on
		// screen.
		if ( targetMaskItemClient == null )
		{
			_labelAP.text = GlobalFunction.ChangeAbilityToString( ABILITY.INC_ATTACK, 
			                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false, false, false) );
			_labelDP.text = GlobalFunction.ChangeAbilityToString( ABILITY.INC_ARMOR, 
			                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false, false, false) );
			_labelHP.text = GlobalFunction.ChangeAbilityToString( ABILITY.INC_LIFE, 
			                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife() );

			_labelCompareAP.text = string.Empty;
			_labelCompareDP.text = string.Empty;
			_labelCompareHP.text = string.Empty;
			return;
		}

		// Cleared up front so a stat with equal values on both masks shows no delta.
		_labelCompareAP.text = string.Empty;
		_labelCompareDP.text = string.Empty;
		_labelCompareHP.text = string.Empty;
		// With no mask equipped, each comparison shows the target's full value as a green gain.
		if ( _curMaskItemClient == null  )
		{
			_labelAP.text = GlobalFunction.ChangeAbilityToString( ABILITY.INC_ATTACK, 
			                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false, false, false) );
			// The text uses NGUI color tags: [00FF00] opens green, [FF0000] opens red, and [-]
			// ends the color.
			_labelCompareAP.text = Text.Str( "[00FF00](▲", GlobalFunction.ChangeAbilityToString( ABILITY.INC_ATTACK, 
			                                                                           targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value ), ")[-]" );

			_labelDP.text = GlobalFunction.ChangeAbilityToString( ABILITY.INC_ARMOR, 
			                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false, false, false) );
			_labelCompareDP.text = Text.Str( "[00FF00](▲", GlobalFunction.ChangeAbilityToString( ABILITY.INC_ARMOR, 
			                                                                           targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value ), ")[-]" );

			_labelHP.text = GlobalFunction.ChangeAbilityToString( ABILITY.INC_LIFE, 
			                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife() );
			_labelCompareHP.text = Text.Str( "[00FF00](▲", GlobalFunction.ChangeAbilityToString( ABILITY.INC_LIFE, 
			                                                                           targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value ), ")[-]" );

			return;
		}
		
		_labelAP.text = GlobalFunction.ChangeAbilityToString( ABILITY.INC_ATTACK, 
		                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false, false, false) );
		// A higher target value shows green ▲ with target minus current; for example current 100
		// and target 130 give (▲30). A lower one shows red ▼ with current minus target, and equal
		// values leave the label empty.
		if ( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value < targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value )
		{
			_labelCompareAP.text = Text.Str( "[00FF00](▲", GlobalFunction.ChangeAbilityToString( ABILITY.INC_ATTACK, 
			                                                                           targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value - 
			                                                                           _curMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value ), ")[-]" );
		}
		else if ( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value > targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value )
		{
			_labelCompareAP.text = Text.Str( "[FF0000](▼", GlobalFunction.ChangeAbilityToString( ABILITY.INC_ATTACK, 
			                                                                           _curMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value - 
			                                                                           targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value ), ")[-]" );
		}
		
		_labelDP.text = GlobalFunction.ChangeAbilityToString( ABILITY.INC_ARMOR, 
		                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false, false, false) );
		if ( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value < targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value )
		{
			_labelCompareDP.text = Text.Str( "[00FF00](▲", GlobalFunction.ChangeAbilityToString( ABILITY.INC_ARMOR, 
			                                                                           targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value - 
			                                                                           _curMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value ), ")[-]" );
		}
		else if ( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value > targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value )
		{
			_labelCompareDP.text = Text.Str( "[FF0000](▼", GlobalFunction.ChangeAbilityToString( ABILITY.INC_ARMOR, 
			                                                                           _curMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value - 
			                                                                           targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value ), ")[-]" );
		}
		
		_labelHP.text = GlobalFunction.ChangeAbilityToString( ABILITY.INC_LIFE, 
		                                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife() );
		if ( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value < targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value )
		{
			_labelCompareHP.text = Text.Str( "[00FF00](▲", GlobalFunction.ChangeAbilityToString( ABILITY.INC_LIFE, 
			                                                                           targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value - 
			                                                                           _curMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value ), ")[-]" );
		}
		else if ( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value > targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value )
		{
			_labelCompareHP.text = Text.Str( "[FF0000](▼", GlobalFunction.ChangeAbilityToString( ABILITY.INC_LIFE, 
			                                                                           _curMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value - 
			                                                                           targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value ), ")[-]" );
		}
	}

	/// <summary>
	/// Counts unlocked masks against the whole list, locked ones included; 3 unlocked out of 10
	/// entries gives "3/10".
	/// </summary>
	void refreshMaskCount()
	{
		int iCountHave = 0;
		for ( int i = 0; i < _listMask.Count; ++i )
		{
			if ( _listMask[i].IsLock == true )
				continue;
			iCountHave++;
		}

		// (*/*)로 표시하자.
		_labelMaskCount.text = Text.Str(iCountHave, "/", _listMask.Count);
	}

	/// <summary>
	/// A costume id of 0 hides the visibility toggle, so OnClick_Costume_Visable's early return is
	/// never reached from the button. Otherwise exactly one of the On/Off objects shows the
	/// preset's current state.
	/// </summary>
	void SetCostumeVisableButton()
	{
		
		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeID == 0 )
		{
			_goCostumeVisable.SetActive(false);
			
		}
		else if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeVisable == (int)EEquipVisable.SHOW )
		{
			_goCostumeVisable.SetActive(true);
			_goCostumeVisableOn.SetActive(true);
			_goCostumeVisableOff.SetActive(false);
		}
		else
		{
			_goCostumeVisable.SetActive(true);
			_goCostumeVisableOn.SetActive(false);
			_goCostumeVisableOff.SetActive(true);
		}
	}


	//=================================================------ 리프래시
	// 모든 정보 리프래시
	void refreshMaskInfoToChild()
	{
		refreshCurMaskInfo();
		refreshMaskList();
		refreshMaskPieceList();
		if ( _selectedMaskListIndex == -1 )
		{
			refreshCurMetaInfo();
		}
		else
		{
			refreshCurMetaInfo( _listMask[_selectedMaskListIndex] );
		}

		SendMessageToChildAll("refreshUI");
	}

	/// <summary>
	/// Shows or hides the costume group object as a whole.
	/// </summary>
	void SetCostumeButton(bool state)
	{
		_goGroupCostume.SetActive(state);
	}

	// 마네킹 정보 리프래시
	void refreshMaskMannequin()
	{
		selectedMaskItem( _selectedMaskListIndex );
	}

	// 마스크 리스트창 정보 리프래시
	void refreshMaskList()
	{ 
		// Redraws the visible mask rows through callbackMaskInfo without changing the row count.
		_dragPanelMasks.Refresh();
	}
	
	// 마스크조각 리스트창 정보 리프래시
	void refreshMaskPieceList()
	{ 
		int oldCount = _listMaskPiece.Count;
		// The list is fetched and sorted again with the same rule as Init, so indices stay
		// comparable before and after.
		_listMaskPiece = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.MASKPIECE, 0, GlobalConst.MaxStarGrade);		
		_listMaskPiece.Sort( delegate( MaterialItem_Client maskPiece1, MaterialItem_Client maskPiece2 )
		                    {
								return maskPiece1.ItemData.Index.CompareTo(maskPiece2.ItemData.Index);
							} );
		// The piece panel is rebuilt because the number of pieces may change after a sale; when a
		// piece type is gone, the selection no longer names its piece and is cleared.
		if ( _listMaskPiece.Count != oldCount )
			_selectedMaskPieceIndex = -1;
		// Init instead of Refresh, because the row count can differ from the previous list.
		_dragPanelMaskPieces.Init( _listMaskPiece.Count, callbackMaskPieceInfo );

		// 마스크 리스트 카운트 정보 갱신
		for ( int i = 0; i < _listMask.Count; ++i )
			_listMask[i].MaskPieceCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount( ITEMTYPE.MASKPIECE, _listMask[i].ItemData.MaterialIndex );
	}

	// 우측 상단 아이콘 클릭
	public void OnClick_CurMask_DetailInfo()
	{
		// Does nothing when no equipped mask was found.
		if ( _curMaskItemClient == null )
			return;

		// Opens the equipped-mask info popup as a child of this popup; a child popup is one of the
		// receivers of the refreshUI message sent by refreshMaskInfoToChild.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild( this, "UIPopupMaskItemInfoEquip", _curMaskItemClient, true, true );
	}

	// 로비 캐릭터 아이콘 클릭
	public void OnClick_Char_DetailInfo()
	{
		// Runs before the detail popup opens, with null and -1 for every argument.
		ItemMgr.ApplyEquippedItemsToCharProp( null, -1, -1, null, null );
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupCharDetailInfo", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName );
	}

	public void OnClick_Costum_Button()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopUpCostume");
	}

	/// <summary>
	/// Rebuilds the mask panel with one row per entry of _listMask, shows the owned count, and
	/// hides the sell button, which only works on pieces.
	/// </summary>
	public void OnClick_Tab_Mask()
	{
		_dragPanelMasks.gameObject.SetActive(true);
		_dragPanelMasks.Init( _listMask.Count, callbackMaskInfo );
		_dragPanelMaskPieces.gameObject.SetActive(false);
		_labelMaskCount.gameObject.SetActive( true );
		_goBtnSell.SetActive(false);
	}

	public void OnClick_Tab_MaskPiece()
	{
		// Switching to the piece tab drops any earlier piece selection, so selling needs a new
		// pick.
		_selectedMaskPieceIndex = -1;

		_dragPanelMasks.gameObject.SetActive(false);
		_dragPanelMaskPieces.gameObject.SetActive(true);
		_dragPanelMaskPieces.Init( _listMaskPiece.Count, callbackMaskPieceInfo );
		_labelMaskCount.gameObject.SetActive( false );
		_goBtnSell.SetActive(true);
	}
	
	/// <summary>
	/// Each row is hidden first and only shown again if the icon component exists and its Init
	/// succeeds, so an out-of-range index, a missing component or a failed Init leaves the row
	/// hidden.
	/// </summary>
	private void callbackMaskInfo( UIListItem item, int index )
	{
		if ( index < 0 || index >= _listMask.Count )
			return;

		item.Target.SetActive(false);
		
		UIGameMaskItemIconInfo iconInfo = item.Target.GetComponent<UIGameMaskItemIconInfo>();
		if ( iconInfo == null )
			return;

		// The icon gets the equipped mask, whether this row is the equipped one, and whether the
		// badge manager marks its id as new.
		if ( iconInfo.Init( this, _listMask[index], _curMaskItemClient, _listMask[index].ItemData.Index == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID, Singleton<UIBadgeMgr>.Inst.CheckNewMaskId(_listMask[index].ItemData.Index), true) == false )
			return;

		item.Target.SetActive(true);
	}

	private void callbackMaskPieceInfo( UIListItem item, int index )
	{
		if ( index < 0 || index >= _listMaskPiece.Count )
			return;

		item.Target.SetActive(false);

		UIGameMaskPieceItemIconInfo iconInfo = item.Target.GetComponent<UIGameMaskPieceItemIconInfo>();
		if ( iconInfo == null )
			return;

		// The row is drawn as selected only when its index equals _selectedMaskPieceIndex.
		if ( iconInfo.Init( this, _listMaskPiece[index], _selectedMaskPieceIndex == index ) == false )
			return;

		item.Target.SetActive(true);
	}

	/// <summary>
	/// Any out-of-range index, -1 included, acts as deselect: the preview stops, the equipped look
	/// returns and the comparison clears. A valid index fills the comparison and starts the preview
	/// coroutine.
	/// </summary>
	private void selectedMaskItem( int index )
	{
		_selectedMaskListIndex = index;

		if ( index < 0 || index >= _listMask.Count )
		{
			if ( _goEff != null )
				_goEff.Stop();
			// Cancels a pending processShowMask so its delayed rebuild cannot overwrite the
			// restored mannequin.
			StopAllCoroutines();
			
			if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeVisable == (int)EEquipVisable.SHOW )
			{
				refreshMannequinCharByCostume();
			}
			else
			{
				refreshMannequinChar( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, 
				                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID, 
				                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName );
			}

			refreshCurMetaInfo();
			SelectedMaskItemClient = _curMaskItemClient;

			return;
		}

		SelectedMaskItemClient = _listMask[_selectedMaskListIndex];
		refreshCurMetaInfo(_listMask[index]);
		StartCoroutine( processShowMask( _listMask[index] ) );
	}

	// 어떤 마스크를 보여줄지 준비
	private IEnumerator processShowMask( MaskItem_Client maskItemClient )
	{
		GameObject goMaskMesh = (MonoBehaviourSingleton<ResourceMgr>.Inst as ResourceMgr).LoadMask( maskItemClient.ItemData.ResourceName );
		
		_skinPreviewChar.PlayMaskChange( maskItemClient.ItemData.Limit_CharacterClass, goMaskMesh );
		if ( _goEff != null )
			_goEff.Play(null);

		// The rebuild waits two seconds so the change animation and the effect can play first.
		yield return new WaitForSeconds(2.0f);

		_skinPreviewChar.RemoveMaskFromFace();
		refreshMannequinChar( maskItemClient.ItemData.Limit_CharacterClass, maskItemClient.IsLock == false ? maskItemClient.MaskID : maskItemClient.ItemData.Index, string.Empty ); 
	}

	/// <summary>
	/// Stores the picked piece, then redraws the piece rows so callbackMaskPieceInfo moves the
	/// selected highlight.
	/// </summary>
	private void selectedMaskPieceItem( int index )
	{
		_selectedMaskPieceIndex = index;
		_dragPanelMaskPieces.Refresh();
	}
	
	public void OnClick_Sell_MaskPiece()
	{
		// The -1 guard keeps the sale popup from indexing the list with no selection.
		if ( _selectedMaskPieceIndex == -1 )
			return;

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemSales", _listMaskPiece[_selectedMaskPieceIndex]);
	}

	public void OnClick_Costume_Visable()
	{
		// With no costume, the visibility cannot change.
		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeID == 0 )
		{
			return;
		}
		else if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeVisable == (int)EEquipVisable.UNSHOW )
		{
			// 의복을 보여준다.
			masquerade_netmodule.Res_Costume_Use res = NetModule.General_Costume_Use( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeID, (int)EEquipVisable.SHOW );
			// A nonzero result shows the server error box and returns before any local state
			// changes, so the client keeps the old visibility.
			if ( res.mResult != 0 )
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( res.mResult, null );
				return;
			}
			
			// Both the preset and the active slot are updated, and before SetCostumeVisableButton,
			// which reads the preset to pick the On/Off object.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeVisable = (int)EEquipVisable.SHOW;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mCostumeVisable = (int)EEquipVisable.SHOW;
			SetCostumeVisableButton();
			refreshMannequinCharByCostume();
		}
		else
		{
			// 의복을 숨긴다.
			masquerade_netmodule.Res_Costume_Use res = NetModule.General_Costume_Use( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeID, (int)EEquipVisable.UNSHOW );
			// The hide path handles errors the same way, then rebuilds the mannequin from the
			// equipped mask instead of the costume.
			if ( res.mResult != 0 )
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( res.mResult, null );
				return;
			}
			
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeVisable = (int)EEquipVisable.UNSHOW;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mCostumeVisable = (int)EEquipVisable.UNSHOW;
			SetCostumeVisableButton();
			refreshMannequinChar( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, 
			                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID, 
			                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName );

		}
	}

	public override void OnClick_Exit()
	{
		// Exit is ignored while _isShowingCinematic is true.
		if ( _isShowingCinematic == true )
			return;

		// The other lobby pages are told to update their character info and badges before
		// base.OnClick_Exit closes the popup.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICity", "updateInfoByCharacter", null );
		// 모든 마스크의 NEW 표시 삭제
		Singleton<UIBadgeMgr>.Inst.ClearNewMaskAll();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( "UICityMenu", "onRefreshCharacter", null );
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( "UIFieldMapMenu", "onRefreshNewBadge", null );

		base.OnClick_Exit();
	}
}
