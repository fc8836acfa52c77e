/*
 * Runs the popup that enhances one jewel item by using up to six other jewels as materials. Init
 * takes the jewel's item index, stops every effect and calls updateJewelInfo, which loads the
 * jewel, shows its current and next level and main ability, empties the six material slots and
 * fetches a sortable list of candidate jewels. Picking a list entry fills the first empty slot and
 * adds that material's rate to the success rate, and tapping a slot clears it; both recompute the
 * rate and cost. OnClick_Enhancement sends the request and gets the response back directly, then
 * plays the start effect, then the success or fail effect, and finally onResultEnhance writes the
 * response into user data and rebuilds the UI. _isOnClick_Enhancement stays set from the request
 * until onResultEnhance and blocks closing, sorting and slot edits in between.
 */
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

public class UIPopupJewelItemEnhance : BasePopup
{
	#region UI

	[SerializeField]
	private UIGameJewelItemIconInfo			_jewelItemIconInfo			= null;
	[SerializeField]
	private UILabel							_jewelItemName				= null;
	[SerializeField]
	private UIGameJewelItemIconInfo[]		_materialJewelItemIconInfos = null;
	[SerializeField]
	private NSUIEffect[]					_materialEffs				= null;
	[SerializeField]
	private NSUIEffect[]					_materialEffsSel			= null;
	[SerializeField]
	private NSUIEffect						_enhanceResultStartEff		= null;
	[SerializeField]
	private NSUIEffect						_enhanceResultSuccessEff	= null;
	[SerializeField]
	private NSUIEffect						_enhanceResultFailEff		= null;

	[SerializeField]
	private UILabel							_curLv						= null;
	[SerializeField]
	private UILabel							_nextLv						= null;
	[SerializeField]
	private UIGameAbilitySimpleInfo			_mainAbility				= null;
	[SerializeField]
	private UILabel							_mainNextAbilValue			= null;

	[SerializeField]
	private UILabel							_probSuccess				= null;
	[SerializeField]
	private UILabel							_probBonus					= null;	
	[SerializeField]
	private UILabel							_costValue					= null;

	[SerializeField]
	private GallevioItemSortType				_sortType                   = null;
	[SerializeField]
	private UIDraggableRecyclePanel		    _dragpanel_JewelList        = null;

	#endregion

	#region DATA

	private JewelItem_Client					_jewelItemClient			= null;
	private JewelItemData						_jewelItemDataNext			= null;

	/// <summary>
	/// Candidate materials from the item manager, matching the jewel's element type and star level.
	/// changeSortType reorders it in place, and the recycle panel's slot indexes point into it.
	/// </summary>
	private List<JewelItem_Client>				_listJewelItems				= null;

	/// <summary>
	/// Reused list that holds only the non-empty slot entries, sent to the server as the materials.
	/// </summary>
	private List<long>							_argMaterialItem			= null;
	/// <summary>
	/// Item index held in each material slot, where 0L marks an empty slot. It runs parallel to
	/// _allocMaterialItemRate, and loops index both together with the icon and effect arrays, so
	/// all of them need at least as many entries as _materialJewelItemIconInfos.
	/// </summary>
	private long[]								_allocMaterialItem			= null;
	private float[]								_allocMaterialItemRate		= null;

	private bool								_isMaxLevel					= false;

	private long								_jewelItemIdx				= 0L;
	/// <summary>
	/// Sum of the slot rates, capped at 1. At 1 or more, onSelectItemCountSimpleInfo refuses to add
	/// materials.
	/// </summary>
	private float								_successRate				= 0f;
	/// <summary>
	/// Base cost for the jewel's star level multiplied by the number of filled slots.
	/// OnClick_Enhancement compares it with the user's gold.
	/// </summary>
	private int									_cost						= 0;

	/// <summary>
	/// Response from the last enhancement request, kept so the effect callbacks can read it after
	/// the effects finish.
	/// </summary>
	private Res_Item_Intensify_Jewel			_res_Item_Intensify_Jewel	= null;

	/// <summary>
	/// Set while an enhancement request and its effects are running. Exit, close, sort and slot
	/// handlers all return early while it is true.
	/// </summary>
	private bool								_isOnClick_Enhancement		= false;

	#endregion

	#region MONO & OVERRIDE FUNC

	void OnDestroy()
	{
		_jewelItemIconInfo			= null;
		_jewelItemName				= null;

		if ( _materialJewelItemIconInfos != null )
		{
			for ( int i = 0; i < _materialJewelItemIconInfos.Length; i++ )
				_materialJewelItemIconInfos[i] = null;
		}
		_materialJewelItemIconInfos = null;

	    if ( _materialEffs != null )
	    {
	         for ( int i = 0; i < _materialEffs.Length; i++ )
	             _materialEffs[i] = null;
	    }
	    _materialEffs = null;
		if ( _materialEffsSel != null )
		{
			for ( int i = 0; i < _materialEffsSel.Length; i++ )
				_materialEffsSel[i] = null;
		}
		_materialEffsSel			= null;
		_enhanceResultStartEff		= null;
		_enhanceResultSuccessEff	= null;
		_enhanceResultFailEff		= null;

		_curLv						= null;
		_nextLv						= null;
		_mainAbility				= null;
		_mainNextAbilValue			= null;

		_probSuccess				= null;
		_probBonus					= null;	
		_costValue					= null;

		_sortType					= null;
		_dragpanel_JewelList        = null;

		_jewelItemClient			= null;
		_jewelItemDataNext			= null;

		if ( _listJewelItems != null )
		{
			for ( int i = 0; i < _listJewelItems.Count; i++ )
				_listJewelItems[i] = null;
		}
		_listJewelItems				= null;   
	}

	/// <summary>
	/// paramList[0] must be a boxed long. Any other boxed type throws an InvalidCastException,
	/// which is caught, logged and returns false, as does any null array here. On success the
	/// result is whatever updateJewelInfo returns.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init( paramList );

		try 
		{
			_jewelItemIdx		= (long)paramList[0];

			for ( int i = 0; i < _materialEffs.Length; i++ )
				_materialEffs[i].Stop();

			for ( int i = 0; i < _materialEffsSel.Length; i++ )
				_materialEffsSel[i].Stop();

			if ( _enhanceResultStartEff != null )
				_enhanceResultStartEff.Stop();

			if ( _enhanceResultSuccessEff != null )
				_enhanceResultSuccessEff.Stop();

			if ( _enhanceResultFailEff != null )
				_enhanceResultFailEff.Stop();

			return updateJewelInfo();
		}
		catch ( Exception e )
		{
			CrashReportToolWrapper.LogHandledException( e );            
			return false;
		}		
	}
	#endregion

	#region VIRTUAL FUNC

	/// <summary>
	/// Ignored while enhancing, so the popup can't close in the middle of the effect chain.
	/// </summary>
	public override void	OnClick_Exit()
	{
		if ( _isOnClick_Enhancement == true )
		 	return;

		base.OnClick_Exit();
	}

	/// <summary>
	/// Tells the equipment, detail and inventory popups to refresh, then drops the cached data.
	/// Because _allocMaterialItem becomes null, the next updateJewelInfo allocates a fresh array.
	/// </summary>
	public override void	OnClosePopup()
	{
		if ( _isOnClick_Enhancement == true )
			return;
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup( BASE_POPUP.JewelItemEquipment, "refreshJewelHole", -1 );
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup( BASE_POPUP.JewelItemEquipment, "refreshJewelList", true );
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup( BASE_POPUP.ItemDetailInfo, "refreshUI", null );
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup( BASE_POPUP.InvenItemDetailInfo, "refreshUI", null );
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup( BASE_POPUP.Inventory, "refreshUI", null );

		_jewelItemClient	= null;
		_jewelItemDataNext	= null;

		_listJewelItems		    = null;

		_argMaterialItem	        = null;
		_allocMaterialItem			= null;
		_allocMaterialItemRate	    = null;

	}
#endregion

	#region REFRESH UI

	/// <summary>
	/// Returns false only when the item index no longer resolves to a jewel. Otherwise it rebuilds
	/// the whole view, and it is called again after every enhancement result.
	/// </summary>
	private bool updateJewelInfo()
	{	
		_jewelItemClient	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemByItemIdx( _jewelItemIdx );
		if ( _jewelItemClient == null )
			return false;

		_isMaxLevel	= (_jewelItemClient.EnhanceLevel == _jewelItemClient.EnhanceMaxLevel) ? true : false;

		_jewelItemIconInfo.InitByIID( gameObject, _jewelItemIdx );
		string color			= ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy( _jewelItemClient.ItemType, _jewelItemClient.StarLevel );
		_jewelItemName.text		= Text.Str( color, _jewelItemClient.Name, "[-]" );


		_jewelItemDataNext	= null;
		if ( _isMaxLevel == false )
		{
			// The next level's data is looked up by ItemID + 1, so an enhanced jewel is expected
			// to have the ID one higher.
			_jewelItemDataNext	= Singleton<DataMgr>.Inst.GetJewelItemData( _jewelItemClient.ItemID + 1 );
			if ( _jewelItemDataNext == null )
				Debug.LogError( "##[Error] jewel items is not exist !!!" );
		}

		// Allocated once with six entries, then zeroed below on every refresh.
		if ( _allocMaterialItem == null )
			_allocMaterialItem = new long[6];

		if ( _allocMaterialItemRate == null )
			_allocMaterialItemRate = new float[6];

		for ( int i = 0; i < _materialJewelItemIconInfos.Length; i++ )
		{
			_materialJewelItemIconInfos[i].InitEmpty( null );
			_allocMaterialItem[i]		= 0L;
			_allocMaterialItemRate[i]	= 0f;
		}
		

		if ( _isMaxLevel == false )
		{
			// The level shown is the ID's last two decimal digits. For example, ID 10307 shows 7
			// and its next ID, 10308, shows 8.
			_curLv.text = Text.Str( _jewelItemClient.ItemID % 100 );
			_nextLv.text = Text.Str( _jewelItemDataNext.Index % 100 );
		}
		else
		{
			_curLv.text = Text.Str( _jewelItemClient.ItemID % 100 );
			_nextLv.text = "-";			
		}

		_mainAbility.Init( _jewelItemClient.ItemData.StructMainAbilityGroup.MainAbility_Type, 
						   _jewelItemClient.ItemData.StarGrade, 
						   _jewelItemClient.ItemData.StructMainAbilityGroup.MainAbility_Value, 
						   false );

		_mainNextAbilValue.text	= (_isMaxLevel == false) 
								? GlobalFunction.ChangeAbilityToString( (ABILITY)_jewelItemDataNext.StructMainAbilityGroup.MainAbility_Type,_jewelItemDataNext.StructMainAbilityGroup.MainAbility_Value ) 
								: "-";

		// Runs after the slots are cleared, so the rate shows 0 % and the cost shows 0 until
		// materials are added.
		refreshSuccessRate();
		refreshEnhanceCost();

		// Fetched again on every refresh, so materials consumed by the last enhancement drop out.
		// changeSortType sorts this list and binds it to the panel.
		_listJewelItems	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemListBy( _jewelItemClient.ItemData.Element_Type, _jewelItemClient.StarLevel, true, _jewelItemIdx );				
		_sortType.Init( 0, changeSortType );

		return true;
	}

	/// <summary>
	/// Sums the six slot rates and caps the result at 1. For example, rates of 0.4, 0.4 and 0.3 add
	/// up to 1.1, which is capped and shown as "100 %". The bonus label shows the jewel's stored
	/// mForceBonus with thousands separators.
	/// </summary>
	private void refreshSuccessRate()
	{
		_successRate	= 0f;
		for ( int i = 0; i < _allocMaterialItemRate.Length; i++ )
		{
			_successRate += _allocMaterialItemRate[i];
		}	

		if ( _successRate >= 1f )
			_successRate = 1f;

		_probSuccess.text	= Text.Str( ( 100f * _successRate ), " %" );
		_probBonus.text		= Text.Str( _jewelItemClient.ItemInfo.mForceBonus.ToString( "#,0" ), " %" );
	}

	/// <summary>
	/// Counts filled slots from the icons' IsEmpty state, not from _allocMaterialItem. For example,
	/// a base cost of 500 with three filled slots gives 1,500, and no materials gives 0.
	/// </summary>
	private void refreshEnhanceCost()
	{
		_cost			= getStartCostPerItem( _jewelItemClient.ItemData.Index );
		int useCount	= 0;
		for ( int i = 0; i < _materialJewelItemIconInfos.Length; i++ )
		{
			if ( _materialJewelItemIconInfos[i].IsEmpty == false )
				useCount ++;
		}
		_cost			*= useCount;
		_costValue.text	= _cost.ToString( "#,0" );
	}

	/// <summary>
	/// Recycle-panel row callback. The row is hidden first, so an out-of-range index, a missing
	/// component or a failed Init all leave it hidden. selectedCount is the number of slots that
	/// hold this item's index.
	/// </summary>
	private void delegateJewelItem( UIListItem item, int slotIndex )
	{
		item.Target.SetActive(false);

		if (slotIndex < 0 || slotIndex >= _listJewelItems.Count)
			return;

		var itemCountSimpleInfo = item.Target.GetComponent<UIGameItemCountSimpleInfo>();
		if (itemCountSimpleInfo == null)
			return;

		int selectedCount = 0;
		for ( int k = 0; k < _allocMaterialItem.Length; k++ )
		{
			if ( _allocMaterialItem[k] == _listJewelItems[slotIndex].ItemIdx )
				selectedCount++;
		}

		if (!itemCountSimpleInfo.Init(gameObject, _listJewelItems[slotIndex], selectedCount))
			return;

		item.Target.SetActive(true);
	}


	////////////////////////////////////////////////////////////////////////////////
	// COMBO BOX 
	////////////////////////////////////////////////////////////////////////////////
	private void changeSortType( SORT_TYPE sortType )
	{
		// Ignored while enhancing. Every comparator sorts Equipment-type items after all others
		// and then orders by star level, enhance level or CP. A sort type not listed leaves the
		// order as it was but still rebinds the panel.
		if ( _isOnClick_Enhancement == true )
			return;

		switch ( sortType )
		{
		case SORT_TYPE.StarGrade_Ascending:
			_listJewelItems.Sort(
				( JewelItem_Client a, JewelItem_Client b ) =>
				{
					if ( a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment )
						return 1;
					else if ( a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment )
						return -1;
					return a.StarLevel.CompareTo( b.StarLevel );
				}
			);
			break;
		case SORT_TYPE.StarGrade_Descending:
			_listJewelItems.Sort(
				( JewelItem_Client a, JewelItem_Client b ) =>
				{
					if ( a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment )
						return 1;
					else if ( a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment )
						return -1;
					return b.StarLevel.CompareTo( a.StarLevel );
				}
			);
			break;

		case SORT_TYPE.ItemLevel_Ascending:
			_listJewelItems.Sort(
				( JewelItem_Client a, JewelItem_Client b ) =>
				{
					if ( a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment )
						return 1;
					else if ( a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment )
						return -1;
					return a.EnhanceLevel.CompareTo( b.EnhanceLevel );
				}
			);
			break;
		case SORT_TYPE.ItemLevel_Descending:
			_listJewelItems.Sort(
				( JewelItem_Client a, JewelItem_Client b ) =>
				{
					if ( a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment )
						return 1;
					else if ( a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment )
						return -1;
					return b.EnhanceLevel.CompareTo( a.EnhanceLevel );
				}
			);
			break;

		case SORT_TYPE.MetaInfo_Ascending:
			_listJewelItems.Sort(
				( JewelItem_Client a, JewelItem_Client b ) =>
				{
					if ( a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment )
						return 1;
					else if ( a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment )
						return -1;
					return a.CP.CompareTo( b.CP );
				}
			);
			break;

		case SORT_TYPE.MetaInfo_Descending:
			_listJewelItems.Sort(
				( JewelItem_Client a, JewelItem_Client b ) =>
				{
					if ( a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment )
						return 1;
					else if ( a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment )
						return -1;
					return b.CP.CompareTo( a.CP );
				}
			);
			break;
		}

		// Rebinds the panel to the current count, so every row is redrawn in the new order.
		_dragpanel_JewelList.Init( _listJewelItems.Count, delegateJewelItem );
	}
	#endregion
	
	#region OnClick & Handler

	/// <summary>
	/// The six slot buttons map to slot indexes 0 to 5.
	/// </summary>
	public void	OnClick_MaterialItem1()
	{
		removeMaterialItem( 0 );
	}

	public void	OnClick_MaterialItem2()
	{
		removeMaterialItem( 1 );
	}

	public void	OnClick_MaterialItem3()
	{
		removeMaterialItem( 2 );
	}

	public void	OnClick_MaterialItem4()
	{
		removeMaterialItem( 3 );
	}

	public void	OnClick_MaterialItem5()
	{
		removeMaterialItem( 4 );
	}

	public void	OnClick_MaterialItem6()
	{
		removeMaterialItem( 5 );
	}

	/// <summary>
	/// Does nothing if the slot is already empty. The panel refresh redraws the selected counts in
	/// the list rows.
	/// </summary>
	private void removeMaterialItem( int index )
	{
		if ( _isOnClick_Enhancement == true )
			return;

		if ( _allocMaterialItem[index] == 0L )
			return;

		_allocMaterialItem[index] = 0L;
		_materialJewelItemIconInfos[index].InitEmpty( null );

		_allocMaterialItemRate[index] = 0f;

		refreshSuccessRate();
		refreshEnhanceCost();
		_dragpanel_JewelList.Refresh();
	}

	/// <summary>
	/// Places the item in the first empty slot only. If all six slots are full, only the panel
	/// refresh runs. The 100 % check runs only after an empty slot is found, and a material's rate
	/// comes from the star gap between the jewel and that material.
	/// </summary>
	private void onSelectItemCountSimpleInfo( GameItemCountSimpleInfoArg arg )
	{
		if ( _isOnClick_Enhancement == true )
			return;

		if ( _isMaxLevel == true )
			return;

		for ( int i = 0; i < _allocMaterialItem.Length; i++ )
		{
			if ( _allocMaterialItem[i] == 0L )
			{
				if ( _successRate >= 1f )
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox( 108091, MODAL_TYPE.OK , null);
					return;
				}

				_allocMaterialItem[i] = arg.ItemIdx;
				_materialJewelItemIconInfos[i].InitByIID( gameObject, arg.ItemIdx );
				_allocMaterialItemRate[i] = getEnhanceRatePerItem( _jewelItemClient.ItemID, arg.ItemDataID );

				refreshSuccessRate();
				refreshEnhanceCost();

				_materialEffsSel[i].Play();
				break;
			}
		}

		_dragpanel_JewelList.Refresh();
	}

	/// <summary>
	/// The gap is the jewel's star level minus the material's. For example, a 4-star jewel with a
	/// 2-star material reads the StarGap_2 formula. A negative gap or one above 5 returns 0, which
	/// adds nothing to the success rate.
	/// </summary>
	private float getEnhanceRatePerItem( int jewelItemID, int materialItemID )
	{
		int jewelStarLevel		= GlobalFunction.GetItemStarLevel( jewelItemID );		
		int materialStarLevel	= GlobalFunction.GetItemStarLevel( materialItemID );
		switch ( jewelStarLevel - materialStarLevel )
		{
		case 0: return Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_Rate_StarGap_0_Jw );
		case 1: return Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_Rate_StarGap_1_Jw );
		case 2: return Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_Rate_StarGap_2_Jw );
		case 3: return Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_Rate_StarGap_3_Jw );
		case 4: return Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_Rate_StarGap_4_Jw );
		case 5: return Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_Rate_StarGap_5_Jw );
		}
		return 0f;
	}

	/// <summary>
	/// Maps star levels 1 to 6 to their base cost formulas. Any other star level costs 0.
	/// </summary>
	private int getStartCostPerItem( int jewelItemID )
	{
		int jewelStarLevel	= GlobalFunction.GetItemStarLevel( jewelItemID );		
		switch ( jewelStarLevel )
		{
		case 1: return  ( int ) Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_BaseCost_ForJewel_1 );
		case 2: return  ( int ) Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_BaseCost_ForJewel_2 );
		case 3: return  ( int ) Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_BaseCost_ForJewel_3 );
		case 4: return  ( int ) Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_BaseCost_ForJewel_4 );
		case 5: return  ( int ) Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_BaseCost_ForJewel_5 );
		case 6: return  ( int ) Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Upgrade_BaseCost_ForJewel_6 );
		}
		return 0;
	}


	/// <summary>
	/// The flag is set before any check so repeated taps can't send a second request, and every
	/// early return clears it again. The top menu is disabled before the request and re-enabled on
	/// each failure path, or in onResultEnhance.
	/// </summary>
	public void	OnClick_Enhancement()
	{
		if ( _isOnClick_Enhancement == true )
			return;

		_isOnClick_Enhancement = true;

		if ( _isMaxLevel == true )
		{			
			_isOnClick_Enhancement = false;
			return;
		}

		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < _cost )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
			_isOnClick_Enhancement = false;
			return;
		}

		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( BASE_PAGE.CityTopMenu, "disableMenu", null );

		if ( _argMaterialItem == null )
			_argMaterialItem = new List<long>();

		_argMaterialItem.Clear();
		for ( int i = 0; i < _allocMaterialItem.Length; i++ )
		{
			if ( _allocMaterialItem[i] != 0L )
				_argMaterialItem.Add( _allocMaterialItem[i] );
		}

		_res_Item_Intensify_Jewel = NetModule.Item_Intensify_Jewel( _jewelItemClient.ItemIdx, _argMaterialItem );
		if ( _res_Item_Intensify_Jewel == null )
		{
			// A null response is treated as a lost connection.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			_isOnClick_Enhancement = false;
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( BASE_PAGE.CityTopMenu, "enableMenu", null );
			return;
		}

		if ( _res_Item_Intensify_Jewel.mResult != (int) RESULT_CODE.SUCCESS )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( _res_Item_Intensify_Jewel.mResult );
			_isOnClick_Enhancement = false;
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( BASE_PAGE.CityTopMenu, "enableMenu", null );
			return;
		}

		// ## PLAY EFFECT
		for ( int i = 0; i < _materialEffs.Length; i++ )
		{
			// Plays the consume effect only for filled slots. This must run before the clear
			// below, which empties the slots.
			if ( _allocMaterialItem[i] != 0L )
				_materialEffs[i].Play();
		}

		// The rest of the flow continues only from this effect's completion callback.
		if ( _enhanceResultStartEff != null )
			_enhanceResultStartEff.Play( onResultEnhanceEffect );

		// ## CLEAR

		for ( int i = 0; i < _materialJewelItemIconInfos.Length; i++ )
		{
			// The slots are emptied right away, while the user data is only updated once the
			// effects finish, in onResultEnhance.
			_materialJewelItemIconInfos[i].InitEmpty( null );
			_allocMaterialItem[i] = 0L;
			_allocMaterialItemRate[i] = 0f;
		}

		_successRate = 0f;
	}

	/// <summary>
	/// An mIsSuccess of 0 means the enhancement failed. Either way, the chosen effect calls
	/// onResultEnhance when it completes.
	/// </summary>
	private void onResultEnhanceEffect()
	{
		if ( _res_Item_Intensify_Jewel.mIsSuccess == 0 )
		{
			if ( _enhanceResultFailEff != null )
				_enhanceResultFailEff.Play( onResultEnhance );
		}
		else
		{
			if ( _enhanceResultSuccessEff != null )
				_enhanceResultSuccessEff.Play( onResultEnhance );
		}
	}

	/// <summary>
	/// Shows the result message, then takes gold and item version from the server values rather
	/// than subtracting the cost locally. It consumes each material listed in the response. On
	/// failure it stores the new bonus; on success it moves the jewel to the new ID and data and
	/// resets the bonus to 0.
	/// </summary>
	private void onResultEnhance()
	{
		if ( _res_Item_Intensify_Jewel.mIsSuccess == 0 )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage( Singleton<DataMgr>.Inst.GetStringNameData( 108052 ) );
		}
		else
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage( Singleton<DataMgr>.Inst.GetStringNameData( 108051 ) );
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold					= _res_Item_Intensify_Jewel.mGameMoney;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion	= _res_Item_Intensify_Jewel.mItemVersion;

		for (int i = 0; i < _res_Item_Intensify_Jewel.mMeterialInfo.Count; ++i)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Item_Intensify_Jewel.mMeterialInfo[i].mItemIdx, _res_Item_Intensify_Jewel.mMeterialInfo[i].mCnt);
		}

		if ( _res_Item_Intensify_Jewel.mIsSuccess == 0 )
		{
			_jewelItemClient.ItemInfo.mForceBonus	= _res_Item_Intensify_Jewel.mItemBonus;
		}
		else
		{
			_jewelItemClient.ItemID						= _res_Item_Intensify_Jewel.mItemID;
			_jewelItemClient.ItemData					= Singleton<DataMgr>.Inst.GetJewelItemData( _res_Item_Intensify_Jewel.mItemID );
			_jewelItemClient.ItemInfo.mForceBonus		= 0;
			_jewelItemClient.ItemInfo.mID				= _res_Item_Intensify_Jewel.mItemID;
			_jewelItemClient.ItemInfo.mIdx				= _res_Item_Intensify_Jewel.mItemIdx;
		}

		// Cleared before updateJewelInfo and OnClick_Exit. While it is set, OnClick_Exit returns
		// without closing.
		_isOnClick_Enhancement = false;
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( BASE_PAGE.CityTopMenu, "enableMenu", null );
				
		updateJewelInfo();

		// Closes the popup once the jewel reaches its max level, since there is nothing left to
		// enhance.
		if ( _jewelItemClient.EnhanceLevel >= _jewelItemClient.EnhanceMaxLevel )
		OnClick_Exit();
	}


	#endregion
}
