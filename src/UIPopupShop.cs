/*
 * Shows a tabbed shop popup whose product list joins local shop table rows with three server
 * responses that Init fetches once. Init picks the starting tab from its first parameter and loads
 * the cash-package, package and gacha info. Only after all three succeed does it call
 * showShopCategory, which ticks the matching toggle and runs refreshCommonShopItems. That method
 * builds each category's list at most once, caches it in _dicCommonShopItems and hands its count
 * to the recycle panel. The panel then fills each row through delegateDetailShopItem from the
 * current category's cached list, and OnClick_Exit drops the cache and all responses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UIPopupShop : BasePopup
{
	#region INSPECTOR
	/// <summary>
	/// Indexed by tab position: 0 hot event, 1 equipment, 2 ruby, 3 gold, 4 functional, 5 topaz, as
	/// used by showShopCategory and OnEnable, so at least six entries are needed.
	/// </summary>
	[SerializeField] private UIToggle[] _toggleButtons;
	[SerializeField] private UIDraggableRecyclePanel _dragPanelProductList;
	[SerializeField] private UILabel _lblEmptyProductMsg;
	/// <summary>
	/// Optional; refreshCommonShopItems checks it for null before toggling it.
	/// </summary>
	[SerializeField] private GameObject _goWarning;
	#endregion

	/// <summary>
	/// Per-category cache of client items, null until the first refresh and set back to null on
	/// exit. Within one opening a category's list is built only on its first visit.
	/// </summary>
	private Dictionary<SHOPCATEGORY, List<ShopItem_Client>> _dicCommonShopItems;
	private SHOPCATEGORY _curShopCategory;

	/// <summary>
	/// Server responses kept for the popup's life. checkShopItems reads prices and stock from them,
	/// and updateBuyCanCount writes changed stock back into the cash-package list.
	/// </summary>
	private Res_Shop_GetPackageItemInfo_Money _res_Shop_GetPackageItemInfo_Money;
	private Res_Shop_GetPackageItemInfo _res_Shop_GetPackageItemInfo;
	private Res_Shop_GetGachaItemInfo _res_Shop_GetGachaItemInfo;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			// With no parameter the popup opens on the hot event tab; a first parameter that
			// cannot unbox to SHOPCATEGORY throws and is caught below.
			if (paramList.Length > 0)
				_curShopCategory = (SHOPCATEGORY)paramList[0];
			else
				_curShopCategory = SHOPCATEGORY.HOTEVENT;

			_lblEmptyProductMsg.gameObject.SetActive(false);

			// The three requests run in this order, and each must return non-null with mResult 0.
			// A null shows the disconnected box and a nonzero code shows the server error box;
			// both return false before any list is built, since checkShopItems dereferences all
			// three responses.
			_res_Shop_GetPackageItemInfo_Money = NetModule.Shop_GetPackageItemInfo_Money();
			if (_res_Shop_GetPackageItemInfo_Money == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}
			if (_res_Shop_GetPackageItemInfo_Money.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Shop_GetPackageItemInfo_Money.mResult);
				return false;
			}

			_res_Shop_GetPackageItemInfo = NetModule.Shop_GetPackageItemInfo();
			if (_res_Shop_GetPackageItemInfo == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}
			if (_res_Shop_GetPackageItemInfo.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Shop_GetPackageItemInfo.mResult);
				return false;
			}

			_res_Shop_GetGachaItemInfo = NetModule.Shop_GetGachaItemInfo();
			if (_res_Shop_GetGachaItemInfo == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}
			if (_res_Shop_GetGachaItemInfo.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Shop_GetGachaItemInfo.mResult);
				return false;
			}

			showShopCategory(_curShopCategory);

			return true;
		}
		catch (Exception e)
		{
			// Any exception is logged and Init reports failure instead of propagating it.
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	private void refreshUI()
	{
		_dragPanelProductList.Refresh();
	}

	/// <summary>
	/// Selects the tab and loads its list; a category outside the six cases only updates
	/// _curShopCategory and leaves the panel unchanged.
	/// </summary>
	private void showShopCategory(SHOPCATEGORY curShopCategory)
	{
		_curShopCategory = curShopCategory;
		switch (_curShopCategory)
		{
			case SHOPCATEGORY.HOTEVENT:
				toggleButtonEnable(0);
				OnClick_HotEvent();
				break;
			case SHOPCATEGORY.EQUIPMENT:
				toggleButtonEnable(1);
				OnClick_Equipment();
				break;
			case SHOPCATEGORY.RUBY:
				toggleButtonEnable(2);
				OnClick_Ruby();
				break;
			case SHOPCATEGORY.GOLD:
				toggleButtonEnable(3);
				OnClick_Gold();
				break;
			case SHOPCATEGORY.FUNCTIONAL:
				toggleButtonEnable(4);
				OnClick_Functional();
				break;
			case SHOPCATEGORY.TOPAZSHOP:
				toggleButtonEnable(5);
				OnClick_Topaz();
				break;
		}
	}

	/** @brief 닫기 버튼 클릭 처리 함수 
		@remarks UIButtonMessage로 해결할 수 있겠으나, 팝업 UI 결과 처리, 이펙트 제거를 위해 별도 구현 필요. */
	public override void OnClick_Exit()
	{
		base.OnClick_Exit();

		// Clearing the cache and responses makes a reopened popup fetch again in Init and rebuild
		// every list.
		if (_dicCommonShopItems != null)
		{
			_dicCommonShopItems.Clear();
		}
		_dicCommonShopItems = null;
		_res_Shop_GetPackageItemInfo_Money = null;
		_res_Shop_GetPackageItemInfo = null;
		_res_Shop_GetGachaItemInfo = null;

		// Puts the top menu back to its default currency, undoing the showEtcCurrency message each
		// tab sends.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcDefaultCurrency");

		// The free gacha refresh goes to exactly one lobby page, chosen by the current page name.
		if (LobbyInfo.CurrLobbyPage == "UIFieldMapMenu")
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "SetFreeGacha");
		}
		else
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "RefreshFreeGacha");
		}

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
	}

	// 팝업 닫기
	public override void OnClosePopup()
	{
		base.OnClosePopup();

		// Unticks every tab on close; OnEnable ticks the remembered category again.
		for (int i = 0; i < _toggleButtons.Length; i++)
			_toggleButtons[i].value = false;
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onRefreshCharacter");
	}

	/// <summary>
	/// Restores only the toggle for _curShopCategory; the list itself is loaded by Init or a tab
	/// click.
	/// </summary>
	private void OnEnable()
	{
		switch (_curShopCategory)
		{
			case SHOPCATEGORY.HOTEVENT:
				toggleButtonEnable(0);
				break;
			case SHOPCATEGORY.EQUIPMENT:
				toggleButtonEnable(1);
				break;
			case SHOPCATEGORY.RUBY:
				toggleButtonEnable(2);
				break;
			case SHOPCATEGORY.GOLD:
				toggleButtonEnable(3);
				break;
			case SHOPCATEGORY.FUNCTIONAL:
				toggleButtonEnable(4);
				break;
			case SHOPCATEGORY.TOPAZSHOP:
				toggleButtonEnable(5);
				break;
		}
	}

	public void OnClick_Link()
	{
		Application.OpenURL(Singleton<DataMgr>.Inst.GetStringDescData(102318));
	}

	/// <summary>
	/// Exclusive selection: clears every toggle, then sets one. An index at or past the array
	/// length throws.
	/// </summary>
	private void toggleButtonEnable(int index)
	{
		for (int i = 0; i < _toggleButtons.Length; i++)
			_toggleButtons[i].value = false;
		_toggleButtons[index].value = true;
	}

	#region BUTTON_EVENT
	/** @brief 핫 이벤트 버튼 클릭 처리 함수 */
	public void OnClick_HotEvent()
	{
		refreshCommonShopItems(SHOPCATEGORY.HOTEVENT);
	}
	/** @brief 장비 버튼 클릭 처리 함수 */
	public void OnClick_Equipment()
	{
		refreshCommonShopItems(SHOPCATEGORY.EQUIPMENT);
	}
	/** @brief 루비 버튼 클릭 처리 함수 */
	public void OnClick_Ruby()
	{
		refreshCommonShopItems(SHOPCATEGORY.RUBY);
	}
	/** @brief 골드 버튼 클릭 처리 함수 */
	public void OnClick_Gold()
	{
		refreshCommonShopItems(SHOPCATEGORY.GOLD);
	}
	/** @brief 기능 버튼 클릭 처리 함수 */
	public void OnClick_Functional()
	{
		refreshCommonShopItems(SHOPCATEGORY.FUNCTIONAL);
	}
	/** @brief 토파즈 버튼 클릭 처리 함수 */
	public void OnClick_Topaz()
	{
		refreshCommonShopItems(SHOPCATEGORY.TOPAZSHOP);
	}
	#endregion

	/** @brief 팝업에 공통 상점 아이템 리스트 최신 정보를 갱신하는 함수 */
	private void refreshCommonShopItems(SHOPCATEGORY shopCategory)
	{
		_curShopCategory = shopCategory;
		// Created lazily because OnClick_Exit sets the dictionary to null.
		if (_dicCommonShopItems == null)
		{
			_dicCommonShopItems = new Dictionary<SHOPCATEGORY, List<ShopItem_Client>>();
		}

		// Builds on first visit only. For example, opening GOLD, switching to RUBY and then back
		// to GOLD reuses the GOLD list built the first time.
		if (!_dicCommonShopItems.ContainsKey(shopCategory))
		{
			List<ShopData> listShopData = Singleton<DataMgr>.Inst.GetShopDataBy(shopCategory, SELLINGTYPE.NONE);
			List<ShopItem_Client> listShopItem = checkShopItems(listShopData);
			_dicCommonShopItems[shopCategory] = listShopItem;
		}

		List<ShopItem_Client> listShopItems = _dicCommonShopItems[_curShopCategory];
		// The panel receives only the count; rows are filled on demand through
		// delegateDetailShopItem, which reads the same cached list.
		_dragPanelProductList.Init(listShopItems.Count, delegateDetailShopItem);
		_lblEmptyProductMsg.gameObject.SetActive(listShopItems.Count <= 0);
		if (_goWarning != null)
		{
			// Shown only when the language is Korean and at least one item in this category is
			// priced in CASH.
			_goWarning.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean && (listShopItems.FindIndex(shopItem => shopItem.Data.Currency == CURRENCY.CASH) != -1));
		}

		// The top menu shows topaz for the topaz tab and friendship points for every other tab.
		if (shopCategory == SHOPCATEGORY.TOPAZSHOP)
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.TOPAZ);
		else
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.FRIENDSHIPPOINT);
	}

	/** @brief 상점 아이템 리스트의 각 요소별 컨트롤 UI에서 핸들할 정보를 셋팅하는 함수
		@param item 아이템 리스트 요소
		@param index 아이템 리스트 인덱스 */
	private void delegateDetailShopItem(UIListItem item, int index)
	{
		// Rows start hidden and are shown only when the index is in range and the row view
		// initialises; any other case leaves the row hidden.
		item.Target.SetActive(false);
		if (index < 0 || index >= _dicCommonShopItems[_curShopCategory].Count)
			return;

		UIShopAwesomeItemInfo shopItem = item.Target.GetComponent<UIShopAwesomeItemInfo>();
		if (shopItem == null)
			return;
		// The row receives this popup's GameObject and its item; a false return keeps the row
		// hidden.
		if (!shopItem.Init(this.gameObject, _dicCommonShopItems[_curShopCategory][index]))
			return;
		item.Target.SetActive(true);
	}

	/** @brief UIShopAwesomeItemInfo에서 클릭시 호출 되는 함수 */
	private void updateBuyCanCount(ShopItem_Client shopItemClient)
	{
		// Matches by Data.Index across the current category's cached list and copies the new stock
		// counts into every match.
		List<ShopItem_Client> listShopItemClient = _dicCommonShopItems[_curShopCategory];

		for (int i = 0; i < listShopItemClient.Count; i++)
		{
			if (listShopItemClient[i].Data.Index == shopItemClient.Data.Index)
			{
				listShopItemClient[i].mMaxStockCnt = shopItemClient.mMaxStockCnt;
				listShopItemClient[i].mBuyCanCnt = shopItemClient.mBuyCanCnt;

				int index = -1;
				// Mirroring into the cash-package response keeps lists for categories not yet
				// built in step, since checkShopItems reads stock from it; gacha and package
				// responses are not updated here.
				if ((index = _res_Shop_GetPackageItemInfo_Money.mPackageList.FindIndex(pinfo => pinfo.mShopID == listShopItemClient[i].Data.Index)) != -1)
				{
					_res_Shop_GetPackageItemInfo_Money.mPackageList[index].mMaxStockCnt = shopItemClient.mMaxStockCnt;
					_res_Shop_GetPackageItemInfo_Money.mPackageList[index].mBuyCanCnt = shopItemClient.mBuyCanCnt;
				}
			}
		}

		// Redraws the visible rows from the updated cache.
		_dragPanelProductList.Refresh();
	}

	/// <summary>
	/// Keeps a table row only if the matching server list has an entry for it, and takes price and
	/// stock from that entry. Random boxes match the gacha list by mGachaItemID, other CASH rows
	/// match the cash-package list by mShopID, and every remaining row matches the package list by
	/// mShopItemID.
	/// </summary>
	private List<ShopItem_Client> checkShopItems(List<ShopData> listShopData)
	{
		List<ShopItem_Client> listShopItemClient = new List<ShopItem_Client>();

		int index = -1;
		for (int i = 0; i < listShopData.Count; i++)
		{
			ShopData eachShopData = listShopData[i];
			// This one row index is kept only when the offerwall state from HiveMgr equals the
			// checked value; otherwise it is skipped before any lookup.
			if (eachShopData.Index == 30000001)
			{
				if (ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_GetOfferwallState() != -14)
					continue;
			}

			// Selling type is tested before currency, so a random box priced in CASH still takes
			// the gacha branch.
			if (eachShopData.SellingType == SELLINGTYPE.RANDOMBOX || eachShopData.SellingType == SELLINGTYPE.FREERANDOMBOX)
			{
				if ((index = _res_Shop_GetGachaItemInfo.mGachaList.FindIndex(gachaItem => gachaItem.mGachaItemID == eachShopData.Index)) == -1)
					continue;

				ShopItem_Client shopItem = new ShopItem_Client();
				shopItem.Data = eachShopData;
				shopItem.ItemID = _res_Shop_GetGachaItemInfo.mGachaList[index].mGachaItemID;
				shopItem.MoneyType = _res_Shop_GetGachaItemInfo.mGachaList[index].mMoneyType;
				shopItem.OriginalPrice = _res_Shop_GetGachaItemInfo.mGachaList[index].mOriginalPrice;
				shopItem.RealPrice = _res_Shop_GetGachaItemInfo.mGachaList[index].mRealPrice;
				shopItem.RemainFreeTime = _res_Shop_GetGachaItemInfo.mGachaList[index].mRemainFreeTime;
				shopItem.mMaxStockCnt = _res_Shop_GetGachaItemInfo.mGachaList[index].mMaxBuyCount;
				shopItem.mBuyCanCnt = _res_Shop_GetGachaItemInfo.mGachaList[index].mCanBuyCount;
				listShopItemClient.Add(shopItem);
			}
			else if (eachShopData.Currency == CURRENCY.CASH)
			{
				if ((index = _res_Shop_GetPackageItemInfo_Money.mPackageList.FindIndex(pinfo => pinfo.mShopID == eachShopData.Index)) == -1)
					continue;

				ShopItem_Client shopItem = new ShopItem_Client();
				// Cash rows carry only stock counts; ItemID, MoneyType, prices and RemainFreeTime
				// keep their default of zero.
				shopItem.Data = listShopData[i];
				shopItem.mMaxStockCnt = _res_Shop_GetPackageItemInfo_Money.mPackageList[index].mMaxStockCnt;
				shopItem.mBuyCanCnt = _res_Shop_GetPackageItemInfo_Money.mPackageList[index].mBuyCanCnt;
				listShopItemClient.Add(shopItem);
			}
			else
			{
				if ((index = _res_Shop_GetPackageItemInfo.mPackageList.FindIndex(shopiteminfo => shopiteminfo.mShopItemID == eachShopData.Index)) == -1)
					continue;

				ShopItem_Client shopItem = new ShopItem_Client();
				shopItem.Data = listShopData[i];
				shopItem.ItemID = _res_Shop_GetPackageItemInfo.mPackageList[index].mShopItemID;
				shopItem.MoneyType = _res_Shop_GetPackageItemInfo.mPackageList[index].mMoneyType;
				shopItem.OriginalPrice = _res_Shop_GetPackageItemInfo.mPackageList[index].mOriginalPrice;
				shopItem.RealPrice = _res_Shop_GetPackageItemInfo.mPackageList[index].mRealPrice;
				shopItem.mMaxStockCnt = _res_Shop_GetPackageItemInfo.mPackageList[index].mMaxBuyCnt;
				shopItem.mBuyCanCnt = _res_Shop_GetPackageItemInfo.mPackageList[index].mCanBuyCnt;
				// Package items have no free timer, so RemainFreeTime is set to zero.
				shopItem.RemainFreeTime = 0;
				listShopItemClient.Add(shopItem);
			}
		}

		return listShopItemClient;
	}
}

/// <summary>
/// View model joining a ShopData row with server price and stock; after creation, updateBuyCanCount
/// changes only mMaxStockCnt and mBuyCanCnt.
/// </summary>
public class ShopItem_Client
{
	public ShopData Data;
	public int ItemID;
	public byte MoneyType;
	public int OriginalPrice;
	public int RealPrice;
	public int RemainFreeTime;
	public Int16 mMaxStockCnt;
	public Int16 mBuyCanCnt;
}
