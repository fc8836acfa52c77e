/*
 * Shows the result of a gacha purchase and lets the player open the boxes, buy again or confirm.
 * Init reads the purchase context from paramList. refreshUI then picks the single-box or multi-box
 * layout and collects its UIShopGachaItem children, each child is given one result, and an
 * entrance animation plays. The animation's callback unlocks input. onOpenGachaItem counts the
 * opened boxes down and switches to the after-open group. _isOnClick_Buy, _isOnClick_OpenAll and
 * _isOnClick_Confirm block repeated clicks. Normal gacha rebuys through CallbackRequestBuyItem.
 * Event gacha first receives the current results, then buys again through the network module.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UIPopupShopGachaItemOpen : BasePopup
{
	[SerializeField] private UISprite _sprAniSpecialOne;

	[SerializeField] private GameObject _grpGachaItemOne;
	[SerializeField] private GameObject _grpGachaItemMany;

	[SerializeField] private GameObject _grpGachaItemManyBase;
	[SerializeField] private GameObject _grpGachaItemManyNormal;
	[SerializeField] private GameObject _grpGachaItemManySpecial;

	[SerializeField] private GameObject _grpBefore;

	[SerializeField] private GameObject _goMessage;

	[SerializeField] private GameObject _grpAfter;

	[SerializeField] private GameObject _grpTicket;
	[SerializeField] private UILabel _lblTicketScrapCount;

	[SerializeField] private UISprite _sprMoneyType;
	[SerializeField] private UILabel _lblCostBuyRepeat;
	[SerializeField] private GameObject _goBuyRepeat;

	[SerializeField] private GameObject _goOpenAtOnce;

	[SerializeField] private GameObject _goInventory;

	[SerializeField] private GameObject _goRemainMoney;
	[SerializeField] private UISprite _sprRemainMoneyType;
	[SerializeField] private UILabel _lblRemainMoneyType;
	
	[SerializeField] private UIAnimEffContainer	_animEffContainerOne;
	[SerializeField] private UIAnimEffContainer	_animEffContainerMany;

	/// <summary>
	/// True for normal gacha, false for event gacha, as set from paramList[1].
	/// </summary>
	private bool _normalGacha = true;

	private bool _useGachaTicket;
	private bool _showInventory;
	private bool _isSpecialSet;

	private ShopData _shopData;

	public DelegateRequestBuyItem CallbackRequestBuyItem;

	private GameObject _parentUI;

	private List<UIShopGachaItem> _listGachaItems = new List<UIShopGachaItem>();

	private Res_Shop_BuyGachaItem _res_Shop_BuyGachaItem;
	private Res_Shop_BuyEventGachaItem _res_Shop_BuyEventGachaItem;
	private EventGachaItemInfo _eventGachaItemInfo;

	/// <summary>
	/// Number of boxes still unopened. refreshUI sets it to the result count, and onOpenGachaItem
	/// lowers it.
	/// </summary>
	private int _boxCount;

	/// <summary>
	/// Scraps from items switched to ticket scrap in this popup. The count is not yet saved in
	/// UserInfo, and refreshUI sets it back to 0.
	/// </summary>
	private int _ticketScrapCount;

	private short _buyCount;

	/// <summary>
	/// Holds the price read from paramList[3]. It is shown on the repeat button and sent as an int
	/// with each repeat buy.
	/// </summary>
	private float _buyRepeatDCRate;

	private bool _isOnClick_Buy = false;
	private bool _isOnClick_OpenAll = false;
	private bool _isOnClick_Confirm = false;
	private void OnDestroy()
	{
		_grpGachaItemOne = null;
		_grpGachaItemMany = null;
		_grpGachaItemManyBase = null;
		_grpGachaItemManyNormal = null;
		_grpGachaItemManySpecial = null;
		_grpBefore = null;
		_goMessage = null;
		_grpAfter = null;
		_grpTicket = null;
		_lblTicketScrapCount = null;
		_sprMoneyType = null;
		_lblCostBuyRepeat = null;
		_goBuyRepeat = null;
		_goInventory = null;
		// Sets the list entries to null before dropping the list, and clears the buy callback
		// along with the serialized references.
		if( _listGachaItems != null )
			for( int i=0; i<_listGachaItems.Count; ++i )
				_listGachaItems[i] = null;
		_listGachaItems = null;
		CallbackRequestBuyItem = null;
		_parentUI = null;
		_res_Shop_BuyGachaItem = null;
		_shopData = null;
		_eventGachaItemInfo = null;
		_res_Shop_BuyEventGachaItem = null;
		_animEffContainerOne = null;
		_animEffContainerMany = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_isFakePage = false;
			_isIgnoreBackKey = true;

			if(_animEffContainerOne != null)
				_animEffContainerOne.Init();
			if(_animEffContainerMany != null)
				_animEffContainerMany.Init();

			// Each cast throws if an entry is missing or has another type (paramList[3] must be a
			// boxed int). The catch below logs the exception, and Init then returns false.
			_parentUI = 		(GameObject)paramList[0];	//부모 UI
			_normalGacha = 		(bool)paramList[1];			//일반일인지 이벤트인지
			_shopData =	 		(ShopData)paramList[2];		//샵데이터

			if( _normalGacha )
			{
				float		_prePrice = 		(int)paramList[3];						//가격 // 원래 값.

				_res_Shop_BuyGachaItem =		(Res_Shop_BuyGachaItem)paramList[4];

				_useGachaTicket =	(bool)paramList[5];			//일반뽑기에서 티켓을 사용해서 뽑았으면 true
				_showInventory = 	(bool)paramList[6];			//인벤에 보이는것인지 아닌것인지.(티켓보여주기)
				_isSpecialSet = 	(bool)paramList[7];			//스페셜 건가.

				if( _sprAniSpecialOne != null )
				{
					if( _isSpecialSet )
					{
						_sprAniSpecialOne.spriteName = "shop_card_spe";
					}
					else
					{
						_sprAniSpecialOne.spriteName = "shop_card";
					}
				}

				// Saved for repeat buys, which rebuild the layout with this same count, and for
				// choosing the one-box or ten-box animation. Only the normal branch sets it, so on
				// a new instance in event mode it stays 0 and the single animation plays.
				_buyCount =	(short)_res_Shop_BuyGachaItem.mListGacha_Result.Count;

				if( _shopData != null )
					GameUIMgr.Inst.SetIconByCurrency(_shopData.Currency, ref _sprMoneyType);

				_buyRepeatDCRate = _prePrice;
				// A price of 3000 is shown as "x3,000".
				_lblCostBuyRepeat.text = "x" + _buyRepeatDCRate.ToString( "#,0" );

				// The special multi layout is used only when shop data exists and its
				// Usable_FixType is true.
				refreshUI( _res_Shop_BuyGachaItem.mListGacha_Result.Count, _shopData != null ? _shopData.Usable_FixType : false );

				//getItemInfo
				for(int i=0; i<_boxCount; ++i)
				{
					// Result i goes into list slot i. In the multi layout the list holds the base
					// group's items first, then the normal or special group's items.
					_listGachaItems[i].Init(gameObject, (byte)i, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemType, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemID, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemCount, _shopData != null ? _shopData.Currency : CURRENCY.NONE, false, _isSpecialSet );
				}
				_grpTicket.SetActive(false);

				_goMessage.SetActive( false );
				_isOnClick_OpenAll = false;
			}

			refreshRemainCost();

			// 등장 애니메이션
			if(_buyCount <= 1)
			{
				_isOnClick_Buy = true;	// 결과 애니메이션 끝나기 전에 버튼 누르지 못하도록. 여러번 눌러서 버그 생기는 일 방지.
				_animEffContainerOne.Play("shop_gacha_1", onResultAnimOne, true);
			}
			else
			{
				_isOnClick_Buy = true;	// 결과 애니메이션 끝나기 전에 버튼 누르지 못하도록. 여러번 눌러서 버그 생기는 일 방지.
				_animEffContainerMany.Play("shop_gacha_10", onResultAnimMany, false);
			}

			return true;
		}
		catch( Exception ex )
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	public int TicketScrapCount
	{
		get { return _ticketScrapCount; }
	}

	/// <summary>
	/// Resets the per-purchase state (scrap count, box count, item list) and turns on the group
	/// that matches the box count. Call it before giving results to the items, because the list it
	/// builds decides which item receives which result.
	/// </summary>
	void refreshUI(int boxcount, bool isSpecial = false)
	{
		_ticketScrapCount = 0;

		_boxCount = boxcount;

		_listGachaItems.Clear();

		if(_boxCount <= 1)
		{
			_grpGachaItemOne.SetActive(true);
			_grpGachaItemMany.SetActive(false);
			_grpGachaItemManyBase.SetActive(false);
			_grpGachaItemManyNormal.SetActive(false);
			_grpGachaItemManySpecial.SetActive(false);
			// The open-all button stays hidden until onResultAnimMany shows it after the entrance
			// animation.
			_goOpenAtOnce.SetActive(false);

			var item = _grpGachaItemOne.GetComponent<UIShopGachaItem>();
			_listGachaItems.Add(item);
		}
		else
		{
			UIShopGachaItem[]	gachaItems;

			_grpGachaItemOne.SetActive(false);
			_grpGachaItemMany.SetActive(true);
			_grpGachaItemManyBase.SetActive(true);
			_grpGachaItemManyNormal.SetActive(!isSpecial);
			_grpGachaItemManySpecial.SetActive(isSpecial);
			_goOpenAtOnce.SetActive(false);

			if( !isSpecial )
			{
				// Passing true also returns inactive children, so items are collected even if
				// their objects are currently hidden.
				gachaItems = _grpGachaItemManyBase.GetComponentsInChildren<UIShopGachaItem>(true);
				_listGachaItems.AddRange(gachaItems);

				gachaItems = _grpGachaItemManyNormal.GetComponentsInChildren<UIShopGachaItem>(true);
				_listGachaItems.AddRange(gachaItems);
			}
			else
			{
				gachaItems = _grpGachaItemManyBase.GetComponentsInChildren<UIShopGachaItem>(true);
				_listGachaItems.AddRange(gachaItems);

				gachaItems = _grpGachaItemManySpecial.GetComponentsInChildren<UIShopGachaItem>(true);
				_listGachaItems.AddRange(gachaItems);
			}
		}

		_grpBefore.SetActive(true);
		_grpAfter.SetActive(false);

	}

	void refreshRemainCost()
	{
		// Shows the player's balance in the shop's currency. Currencies without a case here, such
		// as NONE, leave the label text unchanged.
		CURRENCY currency = _shopData != null ? _shopData.Currency : CURRENCY.NONE;

		GameUIMgr.Inst.SetIconByCurrency(currency, ref _sprRemainMoneyType);

		switch( currency )
		{
			case CURRENCY.RUBY:
				_lblRemainMoneyType.text = GameMgr.Inst.UserInfo.Ruby.ToString( "#,0" );
				break;
			case CURRENCY.GOLD:
				_lblRemainMoneyType.text = GameMgr.Inst.UserInfo.Gold.ToString( "#,0" );
				break;
			case CURRENCY.FRIENDSHIPPOINT:
				_lblRemainMoneyType.text = GameMgr.Inst.UserInfo.FriendPoint.ToString( "#,0" );
				break;
			case CURRENCY.TOPAZ:
				_lblRemainMoneyType.text = GameMgr.Inst.UserInfo.Topaz.ToString( "#,0" );
				break;
			case CURRENCY.EVENT_MONEY:
				_lblRemainMoneyType.text = GameMgr.Inst.UserInfo.EventMoney.ToString( "#,0" );
				break;			
		}
	}

	void refreshTickScrapCount()
	{
		// Converts saved plus pending scraps into tickets with one decimal. For example, 7 saved,
		// 3 pending and a formula max of 10 give "1.0". The division is in float, so a max of 0
		// gives infinity or NaN, not an exception.
		float count = (float)(GameMgr.Inst.UserInfo.GachaTicketScrapCount + _ticketScrapCount) / (float)Singleton<DataMgr>.Inst.GetFormulaValue( FORMULA.SCRAPOFTICKET_MAX );
		_lblTicketScrapCount.text = count.ToString( "#,0.0" );
	}

	//뽑기 했을때 한개.
	void onResultAnimOne()
	{
		// Returns early unless exactly one item is listed, and in that case _isOnClick_Buy stays
		// set.
		if(_listGachaItems.Count != 1)
			return;

		_listGachaItems[0].SendMessage("onResultOpen", SendMessageOptions.DontRequireReceiver);
		// Marks the item as open right away.
		_listGachaItems[0].OpenState();  // 아이템 열리자마자 바로 분해할 경우를 대비해 상태 바꿔준다.
		_isOnClick_Buy = false;	// 결과 애니메이션 끝나면 다시 버튼 누를 수 있도록. 여러번 눌러서 버그 생기는 일 방지.
	}

	//뽑기 했을때 여러개
	void onResultAnimMany()
	{
		// Lets the player tap the boxes one by one once the ten-box animation has finished.
		for(int i=0; i<_listGachaItems.Count; i++)
		{
			_listGachaItems[i].IgnoreInput(false);
		}

		_goOpenAtOnce.SetActive(true);
		_isOnClick_Buy = false;	// 결과 애니메이션 끝나면 다시 버튼 누를 수 있도록. 여러번 눌러서 버그 생기는 일 방지.
	}

	void onOpenGachaItem(int count)
	{
		// With 10 boxes, nine calls with count 1 leave 1. The tenth call reaches 0 and shows the
		// after-open group.
		_boxCount -= count;

		if(_boxCount <= 0)
		{
			_grpBefore.SetActive(false);
			_grpAfter.SetActive(true);
			// A ticket purchase hides the repeat-buy and remaining-money widgets.
			_goBuyRepeat.SetActive(!_useGachaTicket);
			_goRemainMoney.SetActive(!_useGachaTicket);
			_goInventory.SetActive(_showInventory);

			if(_parentUI != null)
			{
				// DontRequireReceiver means a parent without an onResultBuyGachaItem method is
				// skipped without an error.
				_parentUI.SendMessage("onResultBuyGachaItem", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void onChangeToTicketScrap()
	{
		// Called per item as it switches between ticket scrap and item. The pair keeps the pending
		// count in step, and the label is redrawn each time.
		++_ticketScrapCount;
		refreshTickScrapCount();
	}

	void onChangeToItem()
	{
		--_ticketScrapCount;
		refreshTickScrapCount();
	}

	public void OnClick_OpenAll()
	{
		// Only Init and a successful repeat buy clear this flag, so open-all runs once per set of
		// results.
		if( _isOnClick_OpenAll )
			return;
		_isOnClick_OpenAll = true;

		_goOpenAtOnce.SetActive(false);
		StartCoroutine( processOpenEffect() );
	}

	/// <summary>
	/// Delay between opening consecutive boxes in processOpenEffect.
	/// </summary>
	[SerializeField]
	private float	_effectTerm = 0.5f;
	/// <summary>
	/// Locks input on every item, then opens each unopened box in list order with a wait of
	/// _effectTerm after each. Boxes already open are skipped with no wait. For example, 10 boxes
	/// with 3 already open take 7 opens and 3.5 s at 0.5. After one more frame, input comes back
	/// on.
	/// </summary>
	private IEnumerator processOpenEffect()
	{
		for(int i=0; i<_listGachaItems.Count; i++)
		{
			_listGachaItems[i].IgnoreInput(true);
		}

		for( int i=0; i<_listGachaItems.Count; i++ )
		{
			if( _listGachaItems[i].IsOpen == false )
			{
				_listGachaItems[i].Open( _shopData != null ? _shopData.Currency : CURRENCY.NONE );

				yield return new WaitForSeconds( _effectTerm );
			}
		}

		yield return null;

		for(int i=0; i<_listGachaItems.Count; i++)
		{
			_listGachaItems[i].IgnoreInput(false);
		}
	}

	/// <summary>
	/// Left empty, so the base exit path does not close this popup. Closing goes through
	/// OnClick_Confirm, which calls base.OnClick_Exit directly.
	/// </summary>
	public override void OnClick_Exit()
	{
	}

	public void OnClick_Buy_Repeat()
	{
		if( _isOnClick_Buy )
			return;
		_isOnClick_Buy = true;

		// Checks run in this order: inventory, then currency, and only then the purchase. If
		// CheckGoodsInSufficient returns false, the popup closes instead of buying.
		if( GameMgr.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			_isOnClick_Buy = false;
			return;
		}

		if( GlobalFunction.CheckGoodsInSufficient(_shopData.Currency, (int)_buyRepeatDCRate) == false )
		{
			_isOnClick_Buy = false;
			base.OnClick_Exit();
			return;
		}

		// Resets both animation containers before the results are rebuilt and the entrance
		// animation plays again.
		if(_animEffContainerOne != null)
			_animEffContainerOne.Init();
		if(_animEffContainerMany != null)
			_animEffContainerMany.Init();

		if( _normalGacha )
		{
			if (CallbackRequestBuyItem != null)
			{
				// The callback receives the price and returns the new server result. An mResult
				// other than 0 leaves the popup unchanged.
				_res_Shop_BuyGachaItem = CallbackRequestBuyItem((int)_buyRepeatDCRate);
			}

			if( _res_Shop_BuyGachaItem == null || _res_Shop_BuyGachaItem.mResult != 0 )
			{
				_isOnClick_Buy = false;
				return;
			}

			// Rebuilds with _buyCount from the first purchase, not the count of the new result.
			refreshUI( _buyCount, _shopData.Usable_FixType );
			for(int i=0; i<_boxCount; ++i)
			{
				_listGachaItems[i].Init(gameObject, (byte)i, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemType, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemID, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemCount, _shopData.Currency, false, _isSpecialSet);
			}

			_isOnClick_Buy = false;	// 결과 애니메이션 끝나면 다시 버튼 누를 수 있도록. 여러번 눌러서 버그 생기는 일 방지.
			_isOnClick_OpenAll = false;
		}
		else
		{
			// In event mode the current results are received first, then a new buy is made with
			// the same number of boxes. A failure at either step unlocks the button and stops.
			if(!onConfirmEventGacha()) { 	 _isOnClick_Buy = false; return; }
			if(!buyEventGacha((short)_listGachaItems.Count, _eventGachaItemInfo.mMoneyType, (int)_buyRepeatDCRate)) {  _isOnClick_Buy = false; return; }

			_isOnClick_Buy = false;	// 결과 애니메이션 끝나면 다시 버튼 누를 수 있도록. 여러번 눌러서 버그 생기는 일 방지.
			refreshUI( _res_Shop_BuyEventGachaItem.mListGacha_Result.Count, false );
			for(int i=0; i<_boxCount; ++i)
			{
				// Event results carry their own mItemSlot, so each result goes to the list item
				// the server names, not to index i.
				_listGachaItems[_res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemSlot].Init(gameObject, _res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemSlot, _res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemType, _res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemID, _res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemCount, _shopData.Currency, false, _isSpecialSet);
			}


			refreshTickScrapCount();
			_isOnClick_OpenAll = false;	// 결과 애니메이션 끝나면 다시 버튼 누를 수 있도록. 여러번 눌러서 버그 생기는 일 방지.
		}


		refreshRemainCost();

		// 등장 애니메이션
		if(_buyCount <= 1)
		{
			_animEffContainerOne.Play("shop_gacha_1", onResultAnimOne, true);
		}
		else
		{
			_animEffContainerMany.Play("shop_gacha_10", onResultAnimMany, false);
		}
	}

	public void OnClick_Confirm()
	{
		if( _isOnClick_Confirm )
			return;
		_isOnClick_Confirm = true;

		if( !_normalGacha )
		{
			// The event results are received on the server before the popup closes. The return
			// value is ignored, so the popup closes even if the request fails.
			onConfirmEventGacha();
		}

		base.OnClick_Exit();
		_isOnClick_Confirm = false;

		GameUIMgr.Inst.CheckAutoEquipPopup();
	}

	public void OnClick_Inventory()
	{
		LobbyMgr.Inst.OpenUIPopup("UIPopupInventory");			
	}

	private bool onConfirmEventGacha()
	{
		List<byte> indexList = new List<byte>();
		// Ticket items are left out, so only slots kept as items are listed for the server to
		// deliver.
		for( int i=0; i<_listGachaItems.Count; ++i )
		{
			if( _listGachaItems[i].IsTicket == true )
				continue;

			indexList.Add( _listGachaItems[i].SlotIndex );
		}

		Res_Shop_ReceiveEventGachaItem res = NetModule.Shop_ReceiveEventGachaItem(_eventGachaItemInfo.mGachaID, indexList);
		// A null response is treated as a lost connection, and a non-zero mResult as a server
		// error. Both return false before any local data changes.
		if( res == null )
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		
		if( res.mResult != 0 )
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
			return false;
		}

		// 클라이언트 데이터 갱신
		GameMgr.Inst.UserInfo.GachaTicketScrapCount	= res.mRemainTicketCount;
		// Currencies and stamina are overwritten with the balances the server returns, not
		// adjusted locally.
		GameMgr.Inst.UserInfo.Ruby					= res.mRemainRuby;
		GameMgr.Inst.UserInfo.Gold					= res.mRemainGold;
		GameMgr.Inst.UserInfo.FriendPoint			= res.mRemainFP;
		GameMgr.Inst.UserInfo.Topaz					= res.mRemainTopaz;
		GameMgr.Inst.UserInfo.Stamina				= res.mRemainStamina;
		GameMgr.Inst.UserInfo.EventMoney			= res.mRemainEventMoney;

		// 아이템 버전 갱신.
		GameMgr.Inst.UserInfo.GetItemMgr().ItemVersion = res.mItemVersion;


		// Each modified item is passed to ConsumeMaterial with the index and count the server
		// reports.
		for(int i = 0; i < res.mListModifyItem.Count; i++)
		{
			GameMgr.Inst.UserInfo.GetItemMgr().ConsumeMaterial( res.mListModifyItem[i].mItemIdx, res.mListModifyItem[i].mItemCount, true );
		}

		// The shop random box popup gets the new ticket count by message. The method it receives
		// depends on whether this purchase used a ticket.
		if( !_useGachaTicket )
		{
			LobbyMgr.Inst.SendMessageToPopup("UIPopupShopRandomBox", "simulateTicketCount", res.mRemainTicketCount);
		}
		else
		{
			//티켓으로 구입했으면
			LobbyMgr.Inst.SendMessageToPopup("UIPopupShopRandomBox", "refreshTicketCount", res.mRemainTicketCount);	
		}

		return true;
	}

	private bool buyEventGacha(short mBuyCount, byte mMoneyType, int mPrice)
	{
		// Sends the shop index, box count, money type and price. On success it updates the
		// balances and stores the response, which the caller uses to rebuild the items.
		Res_Shop_BuyEventGachaItem res = NetModule.Shop_BuyEventGachaItem(	(int)_shopData.Index,
																			mBuyCount,
																			mMoneyType,
																			mPrice );
		if( res == null )
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}

		if( res.mResult != 0 )
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
			return false;
		}

		
		GameMgr.Inst.UserInfo.Ruby					= res.mRemainRuby;
		GameMgr.Inst.UserInfo.Gold					= res.mRemainGold;
		GameMgr.Inst.UserInfo.FriendPoint			= res.mRemainFP;
		GameMgr.Inst.UserInfo.Topaz					= res.mRemainTopaz;
		GameMgr.Inst.UserInfo.GachaTicketScrapCount	= res.mRemainGachaTicket;
		GameMgr.Inst.UserInfo.Stamina				= res.mRemainStamina;
		GameMgr.Inst.UserInfo.EventMoney			= res.mRemainEventMoney;

		_res_Shop_BuyEventGachaItem = res;

		return true;
	}
}
