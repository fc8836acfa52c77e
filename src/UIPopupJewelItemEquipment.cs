/*
 * Drives a popup that manages the jewel sockets of one equipment item. The user can remove a jewel
 * for ruby, open a new socket with a drilling tool and gold, or pick a jewel from five element
 * tabs and install it. Init must run first: it looks up the equipment and its optional mask, draws
 * the sockets, loads the five per-element jewel lists and resets the tab and sort state. Each
 * change asks the user to confirm and then makes a blocking NetModule call; a null response means
 * the connection dropped and a nonzero mResult means a server error. On success the local item
 * data is overwritten from the response and the sockets, lists and element totals are redrawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UIPopupJewelItemEquipment : BasePopup
{
	public DefaultDelegate	DeleOnShow;

	/// <summary>
	/// Releases every reference the popup holds, clearing array and list entries one by one before
	/// dropping the containers, so the item and UI objects are no longer reachable through this
	/// component.
	/// </summary>
	private void OnDestroy()
	{
		DeleOnShow = null;

		_equipItemIconInfo = null;
		_equipItemName = null;
			
		if (_jewelItemHoles != null)
		{
			for (int i = 0; i < _jewelItemHoles.Length; i++)
			{
				_jewelItemHoles[i] = null;
			}
		}
		_jewelItemHoles = null;
		
		if (_removeJewelButtons != null)
		{
			for (int i = 0; i < _removeJewelButtons.Length; i++)
			{
				_removeJewelButtons[i] = null;
			}
		}
		_removeJewelButtons = null;
		
		if (_addJewelHoleButtons != null)
		{
			for (int i = 0; i < _addJewelHoleButtons.Length; i++)
			{
				_addJewelHoleButtons[i] = null;
			}
		}
		_addJewelHoleButtons = null;
		
		if (_equipEffs != null)
		{
			for (int i = 0; i < _equipEffs.Length; i++)
			{
				_equipEffs[i] = null;
			}
		}
		_equipEffs = null;

		_goElementsInfo = null;
		_sprMask = null;
		_lblMask = null;
		_lblEleAttackPower = null;

		if (_lblEleDefensePower != null)
		{
			for (int i = 0; i < _lblEleDefensePower.Length; i++)
			{
				_lblEleDefensePower[i] = null;
			}
		}
		_lblEleDefensePower = null;
		
		if (_jewelTypeTabs != null)
		{
			for (int i = 0; i < _jewelTypeTabs.Length; i++)
			{
				_jewelTypeTabs[i] = null;
			}
		}
		_jewelTypeTabs = null;
		
		_dragpanel_JewelList = null;

		_sortType = null;
		
		_goArrowGroup = null;
		_tweenArrowGroupAni = null;
		
		if (_goArrows != null)
		{
			for (int i = 0; i < _goArrows.Length; i++)
			{
				_goArrows[i] = null;
			}
		}
		_goArrows = null;
		
		_equipItemClient = null;
		_maskItemClient = null;
		
		if (_listJewel_Red != null)
		{
			for (int i = 0; i < _listJewel_Red.Count; i++)
			{
				_listJewel_Red[i] = null;
			}
		}
		_listJewel_Red = null;
		
		if (_listJewel_Blue != null)
		{
			for (int i = 0; i < _listJewel_Blue.Count; i++)
			{
				_listJewel_Blue[i] = null;
			}
		}
		_listJewel_Blue = null;
			
		if (_listJewel_Green != null)
		{
			for (int i = 0; i < _listJewel_Green.Count; i++)
			{
				_listJewel_Green[i] = null;
			}
		}
		_listJewel_Green = null;
		
		if (_listJewel_White != null)
		{
			for (int i = 0; i < _listJewel_White.Count; i++)
			{
				_listJewel_White[i] = null;
			}
		}
		_listJewel_White = null;
		
		if (_listJewel_Yellow != null)
		{
			for (int i = 0; i < _listJewel_Yellow.Count; i++)
			{
				_listJewel_Yellow[i] = null;
			}
		}
		_listJewel_Yellow = null;
	}

	#region Main

	/// <summary>
	/// Returns false, so the popup is not shown, if the equipment is not found or any step throws.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			// paramList[0] must be a boxed long; any other type throws InvalidCastException, which
			// the catch below logs before returning false.
			long itemIdx = (long)paramList[0];

			_equipItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(itemIdx);
			
			if (_equipItemClient == null)
				return false;

			// Stops every socket effect so none is still playing from an earlier showing;
			// refreshJewelHole plays one again only after an install.
			for (int icnt = 0; icnt < _equipEffs.Length; icnt++)
				_equipEffs[icnt].Stop();

			showEquipItem();
			refreshJewelHole();
			// Count 0 hides the arrow overlay and re-enables every socket collider.
			showArrows(0);
			
			// The element panel appears only when a mask is attached (mMaskID nonzero).
			// _maskItemClient must be set before refreshTotalValueJewelAbilities, which does
			// nothing while it is null.
			_goElementsInfo.SetActive(_equipItemClient.ItemInfo.mMaskID != 0);
			if (_equipItemClient.ItemInfo.mMaskID != 0)
			{
				_maskItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaskItemByID(_equipItemClient.ItemInfo.mMaskID);
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_maskItemClient.Data.IconName, ref _sprMask);
				
				string hexColor = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(ItemType.Mask, _maskItemClient.StarGrade);
				_lblMask.text = Text.Str(hexColor, Singleton<DataMgr>.Inst.GetStringNameData(_maskItemClient.Data.StringIndex), "[-]");
			}
			else
			{
				_maskItemClient = null;
			}
			refreshTotalValueJewelAbilities();
			
			// The lists come from the item manager, one per element, in the same order as the tabs
			// 0 to 4.
			_listJewel_Red		= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Fire);
			_listJewel_Blue		= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Ice);
			_listJewel_Green	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Poison);
			_listJewel_White	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Electricity);
			_listJewel_Yellow	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Light);

			// Starting on tab 0 (Fire) matches the toggles set just below, so OnClick_Red_JewelTab
			// returns early until another tab has been chosen.
			_jewelTabIndex = 0;

			// 보석 탭 설정.
			for (int i = 0; i < _jewelTypeTabs.Length; i++ )
				_jewelTypeTabs[i].Set(_jewelTabIndex == i);
			
			// 정렬
			_sortType.Init(0, changeSortType);
			
			// 데리게이트 호출 
			if (DeleOnShow != null)
				DeleOnShow();

			// DeleOnShow has already run by this point, after all setup succeeded, so listeners
			// see a fully drawn popup.
			return true;
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
			return false;
		}
	}

	#endregion

	#region UI Elements

	/// <summary>
	/// Socket widgets, remove buttons, add-hole buttons and effects are parallel arrays indexed by
	/// socket number 0, 1, 2. The three OnClick_*1/2/3 handlers map onto those indices.
	/// </summary>
	[SerializeField]	private UIGameItemIconInfo		_equipItemIconInfo;
	[SerializeField]	private UILabel					_equipItemName;
						/// <summary>
						/// Tab index 0 to 4 stands for Fire, Ice, Poison, Electricity and Light. It
						/// is -1 before Init and is set to -1 again to force a tab rebuild after an
						/// install.
						/// </summary>
						private int						_jewelTabIndex = -1;
	[SerializeField]	private UIGameJewelHoleSimpleInfo[]	_jewelItemHoles;
	[SerializeField]	private UIButton[]				_removeJewelButtons;
	[SerializeField]	private UIButton[]				_addJewelHoleButtons;
	[SerializeField]	private NSUIEffect[]				_equipEffs;
	
	[SerializeField]	private GameObject				_goElementsInfo;
	[SerializeField]	private UISprite				_sprMask;
	[SerializeField]	private UILabel					_lblMask;
	/// <summary>
	/// Attack and defense labels are indexed 0 to 4 in the same element order as the tabs.
	/// </summary>
	[SerializeField]	private UILabel[]				_lblEleAttackPower;
	[SerializeField]	private UILabel[]				_lblEleDefensePower;
	[SerializeField]	private UIToggle[]				_jewelTypeTabs;
	[SerializeField]	private UIDraggableRecyclePanel	_dragpanel_JewelList;
	[SerializeField]	private GallevioItemSortType		_sortType;
						/// <summary>
						/// Remembered so the same sort can be reapplied after a jewel removal
						/// reloads a list.
						/// </summary>
						private SORT_TYPE				_curSortType;

	[SerializeField]	private GameObject		_goArrowGroup;
	[SerializeField]	private TweenPosition	_tweenArrowGroupAni;
	[SerializeField]	private GameObject[]	_goArrows;

						private EquipItem_Client	_equipItemClient;
						private MaskItem_Client		_maskItemClient;
						/// <summary>
						/// These four fields carry state from the moment a confirmation box opens
						/// until its callback runs: the jewel chosen to install, the socket being
						/// emptied, the drilling tool item found, and the in-progress flag for
						/// installs.
						/// </summary>
						private long				_jewelItemIdexForAdd;
						private int					_removeJewelIndex;
						private long				_drillingToolItemIdx;
						private bool				_isAddJewelToHOle;

						/// <summary>
						/// Each list is replaced by a fresh one from the item manager after a
						/// server change, not edited in place, so the current sort must be applied
						/// again afterwards.
						/// </summary>
						private List<JewelItem_Client>	_listJewel_Red			= new List<JewelItem_Client>();
						private List<JewelItem_Client>	_listJewel_Blue			= new List<JewelItem_Client>();
						private List<JewelItem_Client>	_listJewel_Green		= new List<JewelItem_Client>();
						private List<JewelItem_Client>	_listJewel_White		= new List<JewelItem_Client>();
						private List<JewelItem_Client>	_listJewel_Yellow		= new List<JewelItem_Client>();

						/// <summary>
						/// Position of the highlighted entry in the current tab's list; -1 means
						/// none. It is reset on every tab switch because positions differ between
						/// lists.
						/// </summary>
						private int						_selectedIndex			= -1;
						private int						_selectedJewelHoleIndex	= -1;

	/// <summary>
	/// Draws the equipment icon and its name, coloured by item type and star level; the trailing
	/// "[-]" closes the colour tag.
	/// </summary>
	private void showEquipItem()
	{
		_equipItemIconInfo.InitByIID(gameObject, _equipItemClient.ItemIdx);
		string hexColor = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_equipItemClient.ItemType, _equipItemClient.StarLevel);
		_equipItemName.text = Text.Str(hexColor, _equipItemClient.Name, "[-]");
	}
	
	/// <summary>
	/// Gives each socket one of four states. Filled sockets are the first mlistSocketIdx.Count
	/// entries with a nonzero jewel index. Open but empty sockets run up to mSocketCnt. Locked
	/// sockets run up to NoOfSocket_Max. Hidden sockets are the rest of the array. Example: list
	/// [id, 0], mSocketCnt 2, max 3 and 3 widgets give hole 0 filled, hole 1 empty and hole 2
	/// locked with its add-hole button shown.
	/// </summary>
	private void refreshJewelHole(int addEff = -1)
	{
		for (int i = 0; i < _equipItemClient.ItemInfo.mlistSocketIdx.Count; i++)
		{
			_jewelItemHoles[i].gameObject.SetActive(true);
			
			// A zero entry inside the list marks a socket that is open but has no jewel in it.
			if (_equipItemClient.ItemInfo.mlistSocketIdx[i] != 0)
			{
				_jewelItemHoles[i].InitByIID(gameObject, i, _equipItemClient.ItemInfo.mlistSocketIdx[i]);
				
				_removeJewelButtons[i].gameObject.SetActive(true);
				_addJewelHoleButtons[i].gameObject.SetActive(false);
				
				// addEff is the socket just filled by an install; its effect plays only there. The
				// default -1 plays nothing.
				if (addEff != -1 && addEff == i )
				{
					_equipEffs[i].Play();
				}
			}
			else
			{
				_jewelItemHoles[i].InitEmpty(gameObject, i);
				_removeJewelButtons[i].gameObject.SetActive(false);
				_addJewelHoleButtons[i].gameObject.SetActive(false);
			}
		}
		
		// Sockets that are opened but lie past the end of the jewel list are also drawn empty.
		for (int i = _equipItemClient.ItemInfo.mlistSocketIdx.Count; i < _equipItemClient.ItemInfo.mSocketCnt; i++)
		{
			_jewelItemHoles[i].gameObject.SetActive(true);
			_jewelItemHoles[i].InitEmpty(gameObject, i);
			_removeJewelButtons[i].gameObject.SetActive(false);
			_addJewelHoleButtons[i].gameObject.SetActive(false);
		}
		
		// Only unopened sockets below the item's maximum get a visible add-hole button.
		// onClickJewelHole always opens the next socket, whichever of these buttons is pressed.
		for (int i = _equipItemClient.ItemInfo.mSocketCnt; i < _equipItemClient.ItemData.NoOfSocket_Max; i++)
		{
			_jewelItemHoles[i].gameObject.SetActive(true);
			_jewelItemHoles[i].InitLock(gameObject, i);
			_removeJewelButtons[i].gameObject.SetActive(false);
			_addJewelHoleButtons[i].gameObject.SetActive(true);
		}

		for (int i = _equipItemClient.ItemData.NoOfSocket_Max; i < _jewelItemHoles.Length; i++)
		{
			_jewelItemHoles[i].gameObject.SetActive(false);
			_removeJewelButtons[i].gameObject.SetActive(false);
			_addJewelHoleButtons[i].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Builds a temporary CharacterProperty from the active character's data and the user level,
	/// applies only the mask to it, and shows the final attack and resistance for each element.
	/// "#,0" groups thousands and drops decimals, so 12345.6 shows as "12,346".
	/// </summary>
	private void refreshTotalValueJewelAbilities()
	{
		// Without a mask the labels keep their old text; Init hides the element panel in that
		// case.
		if (_maskItemClient == null)
			return;
		
		CharacterProperty tmpA = new CharacterProperty(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel());
		tmpA.GetAbilityMgr().ApplyMaskItem(_maskItemClient);

		_lblEleAttackPower[0].text = Text.Str(tmpA.GetFinalElementAttPower(ElementType.Fire).ToString("#,0"));
		_lblEleDefensePower[0].text = Text.Str(tmpA.GetFinalElementResistancePower(ElementType.Fire).ToString("#,0"));
		
		_lblEleAttackPower[1].text = Text.Str(tmpA.GetFinalElementAttPower(ElementType.Ice).ToString("#,0"));
		_lblEleDefensePower[1].text = Text.Str(tmpA.GetFinalElementResistancePower(ElementType.Ice).ToString("#,0"));
		
		_lblEleAttackPower[2].text = Text.Str(tmpA.GetFinalElementAttPower(ElementType.Poison).ToString("#,0"));
		_lblEleDefensePower[2].text = Text.Str(tmpA.GetFinalElementResistancePower(ElementType.Poison).ToString("#,0"));
		
		_lblEleAttackPower[3].text = Text.Str(tmpA.GetFinalElementAttPower(ElementType.Electricity).ToString("#,0"));
		_lblEleDefensePower[3].text = Text.Str(tmpA.GetFinalElementResistancePower(ElementType.Electricity).ToString("#,0"));
		
		_lblEleAttackPower[4].text = Text.Str(tmpA.GetFinalElementAttPower(ElementType.Light).ToString("#,0"));
		_lblEleDefensePower[4].text = Text.Str(tmpA.GetFinalElementResistancePower(ElementType.Light).ToString("#,0"));
	}

	#region Drag Panel
	/// <summary>
	/// Rebuilds the recycle panel for the current tab and scrolls back to the first entry. It
	/// reloads all five lists first only when newList is true. A tab index outside 0 to 4, such as
	/// -1, leaves the panel untouched.
	/// </summary>
	private void refreshJewelList(bool newList = false)
	{
		if (newList == true)
		{
			_listJewel_Red		= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Fire);
			_listJewel_Blue		= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Ice);
			_listJewel_Green	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Poison);
			_listJewel_White	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Electricity);
			_listJewel_Yellow	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Light);
		}

		switch (_jewelTabIndex)
		{
			case 0:	// 레드
				_dragpanel_JewelList.Init(_listJewel_Red.Count, delegateRedJewelItem);
				_dragpanel_JewelList.ViewItemByIndex(0);
				break;
			case 1:	// 블루
				_dragpanel_JewelList.Init(_listJewel_Blue.Count, delegateBlueJewelItem);
				_dragpanel_JewelList.ViewItemByIndex(0);
				break;
			case 2:	// 그린
				_dragpanel_JewelList.Init(_listJewel_Green.Count, delegateGreenJewelItem);
				_dragpanel_JewelList.ViewItemByIndex(0);
				break;
			case 3:	// 화이트
				_dragpanel_JewelList.Init(_listJewel_White.Count, delegateWhiteJewelItem);
				_dragpanel_JewelList.ViewItemByIndex(0);
				break;
			case 4:	// 옐로
				_dragpanel_JewelList.Init(_listJewel_Yellow.Count, delegateYellowJewelItem);
				_dragpanel_JewelList.ViewItemByIndex(0);
				break;
		}
	}
	
	/// <summary>
	/// Sorts all five lists, not only the visible one, so changing tabs keeps the chosen order. The
	/// MetaInfo cases compare CP. List.Sort is not stable, so entries with equal keys may swap
	/// places.
	/// </summary>
	private void changeSortType(SORT_TYPE sortType)
	{
		_curSortType = sortType;
		switch (sortType)
		{
			case SORT_TYPE.StarGrade_Ascending:
				_listJewel_Red.Sort((a, b) => a.StarLevel.CompareTo(b.StarLevel));
				_listJewel_Blue.Sort((a, b) => a.StarLevel.CompareTo(b.StarLevel));
				_listJewel_Green.Sort((a, b) => a.StarLevel.CompareTo(b.StarLevel));
				_listJewel_White.Sort((a, b) => a.StarLevel.CompareTo(b.StarLevel));
				_listJewel_Yellow.Sort((a, b) => a.StarLevel.CompareTo(b.StarLevel));
				break;
			case SORT_TYPE.StarGrade_Descending:
				_listJewel_Red.Sort((a, b) => b.StarLevel.CompareTo(a.StarLevel));
				_listJewel_Blue.Sort((a, b) => b.StarLevel.CompareTo(a.StarLevel));
				_listJewel_Green.Sort((a, b) => b.StarLevel.CompareTo(a.StarLevel));
				_listJewel_White.Sort((a, b) => b.StarLevel.CompareTo(a.StarLevel));
				_listJewel_Yellow.Sort((a, b) => b.StarLevel.CompareTo(a.StarLevel));
				break;
			case SORT_TYPE.ItemLevel_Ascending:
				_listJewel_Red.Sort((a, b) => a.EnhanceLevel.CompareTo(b.EnhanceLevel));
				_listJewel_Blue.Sort((a, b) => a.EnhanceLevel.CompareTo(b.EnhanceLevel));
				_listJewel_Green.Sort((a, b) => a.EnhanceLevel.CompareTo(b.EnhanceLevel));
				_listJewel_White.Sort((a, b) => a.EnhanceLevel.CompareTo(b.EnhanceLevel));
				_listJewel_Yellow.Sort((a, b) => a.EnhanceLevel.CompareTo(b.EnhanceLevel));
				break;
			case SORT_TYPE.ItemLevel_Descending:
				_listJewel_Red.Sort((a, b) => b.EnhanceLevel.CompareTo(a.EnhanceLevel));
				_listJewel_Blue.Sort((a, b) => b.EnhanceLevel.CompareTo(a.EnhanceLevel));
				_listJewel_Green.Sort((a, b) => b.EnhanceLevel.CompareTo(a.EnhanceLevel));
				_listJewel_White.Sort((a, b) => b.EnhanceLevel.CompareTo(a.EnhanceLevel));
				_listJewel_Yellow.Sort((a, b) => b.EnhanceLevel.CompareTo(a.EnhanceLevel));
				break;
			case SORT_TYPE.MetaInfo_Ascending:
				_listJewel_Red.Sort((a, b) => a.CP.CompareTo(b.CP));
				_listJewel_Blue.Sort((a, b) => a.CP.CompareTo(b.CP));
				_listJewel_Green.Sort((a, b) => a.CP.CompareTo(b.CP));
				_listJewel_White.Sort((a, b) => a.CP.CompareTo(b.CP));
				_listJewel_Yellow.Sort((a, b) => a.CP.CompareTo(b.CP));
				break;
			case SORT_TYPE.MetaInfo_Descending:
				_listJewel_Red.Sort((a, b) => b.CP.CompareTo(a.CP));
				_listJewel_Blue.Sort((a, b) => b.CP.CompareTo(a.CP));
				_listJewel_Green.Sort((a, b) => b.CP.CompareTo(a.CP));
				_listJewel_White.Sort((a, b) => b.CP.CompareTo(a.CP));
				_listJewel_Yellow.Sort((a, b) => b.CP.CompareTo(a.CP));
				break;
		}

		// The panel must be rebuilt after sorting because its slot delegates read the lists by
		// position.
		refreshJewelList();
	}
	#endregion

	#region Remove Jewel
	public void OnClick_RemoveJewel1()
	{
		removeJewel(0);
	}
	
	public void OnClick_RemoveJewel2()
	{
		removeJewel(1);
	}
	
	public void OnClick_RemoveJewel3()
	{
		removeJewel(2);
	}

	/// <summary>
	/// Stores the socket index for onConfirmRemoveJewel, looks up the jewel in that socket, and
	/// prices its removal by star level from the formula table. Star levels outside 1 to 6 leave
	/// the cost at 0.
	/// </summary>
	private void removeJewel(int index)
	{
		_removeJewelIndex = index;
		JewelItem_Client rowJewelItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemByItemIdx(_equipItemClient.ItemInfo.mlistSocketIdx[_removeJewelIndex]);

		int removeCost = 0;
		switch (rowJewelItemClient.StarLevel)
		{
			case 1 : removeCost = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Cost_JewelRemove_1); break;
			case 2 : removeCost = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Cost_JewelRemove_2); break;
			case 3 : removeCost = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Cost_JewelRemove_3); break;
			case 4 : removeCost = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Cost_JewelRemove_4); break;
			case 5 : removeCost = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Cost_JewelRemove_5); break;
			case 6 : removeCost = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Cost_JewelRemove_6); break;
		}
		// The ruby message box receives the current ruby and the cost, and calls
		// onConfirmRemoveJewel with the user's choice.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRuby(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(108072), rowJewelItemClient.Name), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby, removeCost, onConfirmRemoveJewel);
	}
	
	/// <summary>
	/// Only YES does anything. The server response supplies the remaining ruby, the item version
	/// and the new socket list, which replace local values before the sockets are redrawn.
	/// </summary>
	private void onConfirmRemoveJewel(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			Res_Item_UninstallJewelFromEquip resJewelRemove = NetModule.Item_UninstallJewelFromEquip(_equipItemClient.ItemIdx, _equipItemClient.ItemInfo.mlistSocketIdx[_removeJewelIndex]);
			if(resJewelRemove == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
				return;
			}
			
			if (resJewelRemove.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resJewelRemove.mResult);
				return;
			}
			
			_equipItemClient.CP = -1;
			if (_maskItemClient != null)	_maskItemClient.CP = -1;
			
			// Closes any open arrow overlay, because the socket layout is about to change.
			showArrows(0);
			
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resJewelRemove.mRemainRuby;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = resJewelRemove.mItemVersion;
			_equipItemClient.ItemInfo.mlistSocketIdx = resJewelRemove.mJewelList;
			JewelItem_Client tmpJewelItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemByItemIdx(resJewelRemove.mJewelItemIdx);
			// The removed jewel no longer belongs to any equipment, so only its element's list is
			// reloaded to bring it back into view.
			tmpJewelItemClient.ItemInfo.mInstallEquipIdx = 0;

			refreshJewelHole();
			
			switch (tmpJewelItemClient.ItemData.Element_Type)
			{
				case ElementType.Fire:			_listJewel_Red		= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Fire);		break;
				case ElementType.Ice:			_listJewel_Blue		= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Ice);			break;
				case ElementType.Poison:		_listJewel_Green	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Poison);		break;
				case ElementType.Electricity:	_listJewel_White	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Electricity);	break;
				case ElementType.Light:			_listJewel_Yellow	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Light);			break;
			}
			
			// Reapplies the remembered sort to the reloaded list and rebuilds the panel, then
			// updates the element totals.
			changeSortType(_curSortType);
			refreshTotalValueJewelAbilities();
		}
	}
	#endregion
	
	#region Add Hole
	public void OnClick_AddJewelHole1()
	{
		onClickJewelHole(0);
	}
	
	public void OnClick_AddJewelHole2()
	{
		onClickJewelHole(1);
	}
	
	public void OnClick_AddJewelHole3()
	{
		onClickJewelHole(2);
	}
	
	/// <summary>
	/// The index argument is not used; the socket opened is always the next one, mSocketCnt. The
	/// guard ensures mSocketCnt is below NoOfSocket_Max.
	/// </summary>
	private void onClickJewelHole(int index)
	{
		if (_equipItemClient.ItemInfo.mSocketCnt >= _equipItemClient.ItemData.NoOfSocket_Max)
		{
			Debug.LogWarning("##[Warning] 소켓은 이미 모두 오픈되어 있다.");
			return;
		}

		// This lookup is only checked to log an error; the count below is read either way.
		MaterialItemData rowMetarialItemData = Singleton<DataMgr>.Inst.GetMaterialItemData(602011000); //장비 융해제 지그 ID
		if (rowMetarialItemData == null)
		{
			Debug.LogError("##[Error] 장비 융해제(" + 602011000 + ")가 없다.");
		}
		
		// The count is taken from the inventory, and the ref argument stores the tool's item index
		// for the later MakeJewelHole request.
		int toolSmeltJigCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemCountBy(ItemType.DrillingTool, 602011000, ref _drillingToolItemIdx); //장비 융해제 지그 ID
		// Costs are indexed by the number of sockets already open. With mSocketCnt 1, the tool
		// count and gold come from entry 1 of each array.
		int needSmeltJig = _equipItemClient.ItemData.NeedToolForAddSocket[_equipItemClient.ItemInfo.mSocketCnt];
		int needGold = _equipItemClient.ItemData.NeedGoldForAddSocket[_equipItemClient.ItemInfo.mSocketCnt];
		
		// If there are too few tools, an OK box is shown with no callback. If the gold is short,
		// the OK box's callback then shows the gold-shortage box. Otherwise a YES/NO box leads to
		// onConfirmAddJewelHole.
		if (toolSmeltJigCount < needSmeltJig)
		{
			//warning: 장비 융해제 지그가 부족합니다.(필요 갯수-보유 갯수)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxMaterial(110016, 602011000, toolSmeltJigCount, needSmeltJig, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold, needGold, MODAL_TYPE.OK, null);
			return;
		}
		
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < needGold)
		{
			//warning: 장비 융해제지그 OO개가 소모됩니다. 골드가 부족합니다.(보유골드-필요골드)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxMaterial(110016, 602011000, toolSmeltJigCount, needSmeltJig, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold, needGold, MODAL_TYPE.OK, onConfirmInsufficientGold);
			return;
		}
		
		//Warning :장비 융해제지그 OO개가 소모됩니다. 그래도 강화하시겠습니까?(보유갯수-필요갯수) (보유골드-강화골드)
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxMaterial(110013, 602011000, toolSmeltJigCount, needSmeltJig, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold, needGold, MODAL_TYPE.YESNO, onConfirmAddJewelHole);
	}
	
	/// <summary>
	/// On YES it sends the equipment and tool item indices, then takes gold, item version and
	/// socket count from the response. It removes the consumed material locally before redrawing
	/// the sockets.
	/// </summary>
	private void onConfirmAddJewelHole(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			Res_Item_MakeJewelHole resJewelHole = NetModule.Item_MakeJewelHole(_equipItemClient.ItemIdx, _drillingToolItemIdx);
			
			if (resJewelHole == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
				return;
			}
			
			if (resJewelHole.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resJewelHole.mResult);
				return;
			}
			
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = resJewelHole.mGameMoney;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = resJewelHole.mItemVersion;
			_equipItemClient.ItemInfo.mSocketCnt = resJewelHole.mSocketCnt;

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(resJewelHole.mMeterialIdx, resJewelHole.mMeterialCount);
			refreshJewelHole();
		}
	}
	
	/// <summary>
	/// Runs whatever the result is, so closing the OK box always opens the gold-shortage box.
	/// </summary>
	private void onConfirmInsufficientGold(MSGBOX_RESULT result)
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
	}
	#endregion

	#region Add Jewel
	/// <summary>
	/// The five tab handlers each return early when their tab is already active. Otherwise they
	/// clear the highlight and rebuild the panel. Unlike refreshJewelList, they do not scroll back
	/// to the first entry.
	/// </summary>
	public void OnClick_Red_JewelTab()
	{
		if (_jewelTabIndex == 0)
			return;
		
		_jewelTabIndex = 0;
		_selectedIndex = -1;
		_dragpanel_JewelList.Init(_listJewel_Red.Count, delegateRedJewelItem);
	}
	
	public void OnClick_Blue_JewelTab()
	{
		if (_jewelTabIndex == 1)
			return;
		
		_jewelTabIndex = 1;
		_selectedIndex = -1;
		_dragpanel_JewelList.Init(_listJewel_Blue.Count, delegateBlueJewelItem);
	}
	
	public void OnClick_Green_JewelTab()
	{
		if (_jewelTabIndex == 2)
			return;
		
		_jewelTabIndex = 2;
		_selectedIndex = -1;
		_dragpanel_JewelList.Init(_listJewel_Green.Count, delegateGreenJewelItem);
	}
	
	public void OnClick_White_JewelTab()
	{
		if (_jewelTabIndex == 3)
			return;
		
		_jewelTabIndex = 3;
		_selectedIndex = -1;
		_dragpanel_JewelList.Init(_listJewel_White.Count, delegateWhiteJewelItem);
	}
	
	public void OnClick_Yellow_JewelTab()
	{
		if (_jewelTabIndex == 4)
			return;
		
		_jewelTabIndex = 4;
		_selectedIndex = -1;
		_dragpanel_JewelList.Init(_listJewel_Yellow.Count, delegateYellowJewelItem);
	}
	
	/// <summary>
	/// The five slot delegates first hide the recycled slot so positions past the end of the list
	/// stay blank. Then they fill it from that tab's list, highlighting it when its position equals
	/// _selectedIndex.
	/// </summary>
	private void delegateRedJewelItem(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);
		if (slotIndex < 0 || slotIndex >= _listJewel_Red.Count)
		{
			return;
		}
		
		UIGameJewelItemSimpleInfo uiJewelItemSimpleInfo = item.Target.GetComponent<UIGameJewelItemSimpleInfo>();
		uiJewelItemSimpleInfo.InitByIID(gameObject, _listJewel_Red[slotIndex].ItemIdx, _selectedIndex == slotIndex);
		item.Target.SetActive(true);
	}
	
	private void delegateBlueJewelItem(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);
		if (slotIndex < 0 || slotIndex >= _listJewel_Blue.Count)
		{
			return;
		}
		
		UIGameJewelItemSimpleInfo uiJewelItemSimpleInfo = item.Target.GetComponent<UIGameJewelItemSimpleInfo>();
		uiJewelItemSimpleInfo.InitByIID(gameObject, _listJewel_Blue[slotIndex].ItemIdx, _selectedIndex == slotIndex);
		item.Target.SetActive(true);
	}
	
	private void delegateGreenJewelItem(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);
		if (slotIndex < 0 || slotIndex >= _listJewel_Green.Count)
		{
			return;
		}

		UIGameJewelItemSimpleInfo uiJewelItemSimpleInfo = item.Target.GetComponent<UIGameJewelItemSimpleInfo>();
		uiJewelItemSimpleInfo.InitByIID(gameObject, _listJewel_Green[slotIndex].ItemIdx, _selectedIndex == slotIndex);
		item.Target.SetActive(true);
	}
	
	private void delegateWhiteJewelItem(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);
		if (slotIndex < 0 || slotIndex >= _listJewel_White.Count)
		{
			return;
		}
		
		UIGameJewelItemSimpleInfo uiJewelItemSimpleInfo = item.Target.GetComponent<UIGameJewelItemSimpleInfo>();
		uiJewelItemSimpleInfo.InitByIID(gameObject, _listJewel_White[slotIndex].ItemIdx, _selectedIndex == slotIndex);
		item.Target.SetActive(true);
	}
	
	private void delegateYellowJewelItem(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);
		if (slotIndex < 0 || slotIndex >= _listJewel_Yellow.Count)
		{
			return;
		}
		
		UIGameJewelItemSimpleInfo uiJewelItemSimpleInfo = item.Target.GetComponent<UIGameJewelItemSimpleInfo>();
		uiJewelItemSimpleInfo.InitByIID(gameObject, _listJewel_Yellow[slotIndex].ItemIdx, _selectedIndex == slotIndex);
		item.Target.SetActive(true);
	}

	/// <summary>
	/// Showing arrows needs at least one opened socket; with none, message 110021 appears and no
	/// arrows are shown.
	/// </summary>
	private void showArrowUI(bool show)
	{
		if (show == true)
		{
			if (_equipItemClient.ItemInfo.mSocketCnt <= 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(110021);
				return;
			}
			showArrows(_equipItemClient.ItemInfo.mSocketCnt);
		}
		else
		{
			showArrows(0);
		}
	}
	
	/// <summary>
	/// Shows the first count arrows and turns off the colliders of the sockets under them, leaving
	/// the rest clickable. With count 2 and three arrows, arrows 0 and 1 appear, and hole colliders
	/// 0 and 1 are off while hole 2 stays on. The loop indexes _jewelItemHoles by the arrow count,
	/// so that array must be at least as long.
	/// </summary>
	private void showArrows(int count)
	{
		_goArrowGroup.SetActive(count > 0);
		_tweenArrowGroupAni.gameObject.SetActive(count > 0);
		if (count > 0)
			_tweenArrowGroupAni.ResetToBeginning();
		
		for (int i = 0; i < _goArrows.Length; i++)
		{
			_goArrows[i].SetActive(i < count);
			_jewelItemHoles[i].GetComponent<BoxCollider>().enabled = i >= count;
		}
	}
	
	/// <summary>
	/// Keeps the chosen list position for the highlight and the item index to install, redraws the
	/// panel so the highlight moves, and offers the open sockets' arrows to set it in.
	/// </summary>
	private void onSelectJewelItemSimpleInfo(GameJewelItemSimpleInfoArg arg)
	{
		// arg.Index is a position in the current tab's list and drives the highlight, while
		// arg.ItemIdx is the jewel's item index sent to the server on install.
		_selectedIndex = arg.Index;
		_jewelItemIdexForAdd = arg.ItemIdx;
		_dragpanel_JewelList.Refresh();
		showArrowUI(true);
	}
	#endregion

	/// <summary>
	/// Hides the arrows and leaves the selected jewel in place, so it can be installed later
	/// without choosing it again.
	/// </summary>
	public void OnClick_CloseArrows()
	{
		showArrows(0);
	}
	
	public void OnClick_SelectArrow1()
	{
		addJewelToHOle(0);
	}
	
	public void OnClick_SelectArrow2()
	{
		addJewelToHOle(1);
	}
	
	public void OnClick_SelectArrow3()
	{
		addJewelToHOle(2);
	}
	
	/// <summary>
	/// Only opened sockets (index &lt; mSocketCnt) accept a jewel. The flag blocks a second request
	/// while the replace confirmation is open, and onConfirmAddJewelToHole clears it on every path.
	/// </summary>
	private void addJewelToHOle(int index)
	{
		if (_equipItemClient.ItemInfo.mSocketCnt <= index)
			return;
		
		if (_isAddJewelToHOle == true)
			return;
		
		_isAddJewelToHOle = true;
		_selectedJewelHoleIndex = index;
		
		// An occupied socket needs a confirmation before it is replaced. An empty one goes
		// straight to the install, as if YES had been answered.
		if (_equipItemClient.ItemInfo.mlistSocketIdx.Count > index && _equipItemClient.ItemInfo.mlistSocketIdx[index] != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(110018, MODAL_TYPE.OKCANCEL, onConfirmAddJewelToHole);
		}
		else
		{
			onConfirmAddJewelToHole(MSGBOX_RESULT.YES);
		}
	}
	
	private void onConfirmAddJewelToHole(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			// A value of 0 means the socket is empty; otherwise it is the item index of the jewel
			// being replaced.
			long removeJewelItemIdx = 0;
			
			if (_equipItemClient.ItemInfo.mlistSocketIdx.Count > _selectedJewelHoleIndex && _equipItemClient.ItemInfo.mlistSocketIdx[_selectedJewelHoleIndex] != 0)
			{
				removeJewelItemIdx = _equipItemClient.ItemInfo.mlistSocketIdx[_selectedJewelHoleIndex];
			}

			Res_Item_InstallJewelTOEquip resJewelInstall = NetModule.Item_InstallJewelTOEquip(_equipItemClient.ItemIdx, _jewelItemIdexForAdd, removeJewelItemIdx);
			
			if(resJewelInstall == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
				_isAddJewelToHOle = false;
				return;
			}
			
			if (resJewelInstall.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resJewelInstall.mResult);
				_isAddJewelToHOle = false;
				return;
			}
			
			// These values are set before the UI is refreshed; the rest of the local state comes
			// from the response, including the installed jewel's owning equipment and the new
			// socket list.
			_equipItemClient.CP = -1;
			if (_maskItemClient != null)	_maskItemClient.CP = -1;
			
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = resJewelInstall.mItemVersion;
			
			JewelItem_Client rowJewelItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemByItemIdx(_jewelItemIdexForAdd);
			if (rowJewelItemClient != null)
			{
				rowJewelItemClient.ItemInfo.mInstallEquipIdx = resJewelInstall.mEquipIdx;
			}
			
			_equipItemClient.ItemInfo.mlistSocketIdx = resJewelInstall.mJewelList;
			
			// The response's mRemoveJewelIdx is passed to ConsumeMaterial with a count of 0.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(resJewelInstall.mRemoveJewelIdx, 0);

			showArrows(0);
			// Passing the socket index plays the install effect on that socket only.
			refreshJewelHole(_selectedJewelHoleIndex);
			refreshTotalValueJewelAbilities();
			
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(BASE_POPUP.InvenItemDetailInfo);

			switch (_jewelTabIndex)
			{
				case 0:
					_listJewel_Red	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Fire);
					// Setting the index to -1 gets past the same-tab guard in the handler that
					// follows, so the panel is rebuilt from the reloaded list and the highlight is
					// cleared.
					_jewelTabIndex = -1;
					OnClick_Red_JewelTab();
					break;
				case 1:
					_listJewel_Blue	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Ice);
					_jewelTabIndex = -1;
					OnClick_Blue_JewelTab();
					break;
				case 2:
					_listJewel_Green	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Poison);
					_jewelTabIndex = -1;
					OnClick_Green_JewelTab();
					break;
				case 3:
					_listJewel_White	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Electricity);
					_jewelTabIndex = -1;
					OnClick_White_JewelTab();
					break;
				case 4:
					_listJewel_Yellow	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemList(ElementType.Light);
					_jewelTabIndex = -1;
					OnClick_Yellow_JewelTab();
					break;
			}
		}
		
		// Reached after NO and after success alike, so another install can start.
		_isAddJewelToHOle = false;
	}
	#endregion

	/// <summary>
	/// Tells the inventory and both equipment detail popups to redraw, by method name, so they show
	/// the changed sockets.
	/// </summary>
	public override void OnClosePopup()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Inventory, "refreshUI");
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.EquipItemDetailInfo,		"refreshJewelHole");
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.InvenEquipItemDetailInfo, "refreshJewelHole");
	}
}
