/*
 * Shows the boxes won from a random-box purchase, lets the player open them one by one or all at
 * once, and offers to buy the same batch again. Init accepts one of two parameter layouts, a
 * normal draw or an event draw, and sets the currency and repeat cost from it. refreshUI then
 * picks the one-box or many-box layout, and each box is initialised from the server result. Boxes
 * report openings through onOpenRandomBox, which counts down _boxCount and switches to the
 * after-opening group once it reaches zero. In event draws, opened results are confirmed with the
 * server before a repeat purchase or on close, and pending scrap conversions are tracked in
 * _ticketScrapCount.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIPopupShopRandomBoxOpen : BasePopup
{
	[SerializeField] private GameObject _randomBoxItemOne = null; //---------- 상자 프리팹 (1개 구매 기본)
	[SerializeField] private GameObject _randomBoxItemMany = null; //---------- 상자 프리팹 (10개 구매 경품 따로 선택 숨겨진 글로벌 기능 )
	[SerializeField] private GameObject _grpBefore = null; //---------- 오픈 연출 전
	[SerializeField] private GameObject _goMessage = null; //---------- '백화점 뽑기권이 10장 이상일 경우 조각으로 뽑기 가능' 메시지
	[SerializeField] private GameObject _grpAfter = null; //---------- 오픈 연출 후
	[SerializeField] private GameObject _grpTicket = null;
	[SerializeField] private UILabel _lblTicketScrapCount = null;
	[SerializeField] private UISprite _sprMoneyType = null; //---------- 가격 타입
	[SerializeField] private UILabel _lblCostBuyRepeat = null;
	[SerializeField] private GameObject _goBuyRepeat = null; //---------- '구매정보를 등록합니다'(선택 확인전 보여짐)
	[SerializeField] private GameObject _goOpenAtOnce = null; //---------- 한번에 열기 버튼( 1개 구매시 보여질 필요 없음 )
	[SerializeField] private GameObject _goRemainMoney = null; //---------- 소지 보석,소지 골드
	[SerializeField] private UISprite _sprRemainMoneyType = null; //---------- 소지 보석,소지 금화 sprite
	[SerializeField] private UILabel _lblRemainMoneyType = null; //---------- 소지 보석,소지 금화 label
	/// <summary>
	/// Delay in seconds between box openings in processOpenEffect; with the default 0.5 and 10
	/// unopened boxes, the sequence takes about 5 seconds.
	/// </summary>
	[SerializeField] private float _effectTerm = 0.5f;

	public DelegateRequestBuyItem CallbackRequestBuyItem;

	private GameObject _parentUI = null;
	private List<UIShopRandomBoxItem> _listRandomBoxItems = new List<UIShopRandomBoxItem>();

	/// <summary>
	/// Server result of a normal draw; it is replaced by the result of CallbackRequestBuyItem on
	/// each repeat purchase.
	/// </summary>
	private Res_Shop_BuyGachaItem _res_Shop_BuyGachaItem;
	private Currency _curCurrency;
	/// <summary>
	/// Chooses which Init parameter layout, repeat purchase path and close behaviour apply: true
	/// for a normal draw, false for an event draw.
	/// </summary>
	private bool _normalGacha = true;

	private ShopData _shopData;
	private EventGachaItemInfo _eventGachaItemInfo;
	/// <summary>
	/// Result of the latest event draw; its mItemSlot values index _listRandomBoxItems, and
	/// buyRandomBox overwrites it on each repeat purchase.
	/// </summary>
	private Res_Shop_BuyEventGachaItem _res_Shop_BuyEventGachaItem;

	/// <summary>
	/// Number of boxes still unopened; refreshUI sets it and onOpenRandomBox decrements it.
	/// </summary>
	private int _boxCount;
	/// <summary>
	/// Boxes the player has switched to ticket scraps that are not yet confirmed with the server;
	/// refreshUI resets it to zero.
	/// </summary>
	private int _ticketScrapCount;
	private bool _useGachaTicket;
	/// <summary>
	/// Boxes per purchase; a repeat purchase buys the same count again, and the open-all button is
	/// shown only when this is above 1.
	/// </summary>
	private short _buyCount;
	/// <summary>
	/// Currency code used by this popup and passed to each box: 1 ruby, 2 gold, 3 friendship
	/// points, 4 arena points.
	/// </summary>
	private byte _moneyType = 1;
	/// <summary>
	/// Amount charged for a repeat purchase, shown on the repeat button and passed as the price; it
	/// holds an amount, not a fraction.
	/// </summary>
	private float _buyRepeatDCRate;

	public int TicketScrapCount { get { return _ticketScrapCount; } }

	/// <summary>
	/// Re-entry guards for the three buttons; each is set when its handler starts, so repeated taps
	/// are ignored until it is cleared again.
	/// </summary>
	private bool _isOnClick_OpenAll;
	private bool _isOnClick_Buy_Repeat;
	private bool _isOnClick_Confirm;

	private void OnDestroy()
	{
		_randomBoxItemOne = null;
		_randomBoxItemMany = null;
		_grpBefore = null;
		_goMessage = null;
		_grpAfter = null;
		_grpTicket = null;
		_lblTicketScrapCount = null;
		_sprMoneyType = null;
		_lblCostBuyRepeat = null;
		_goBuyRepeat = null;
		if (_listRandomBoxItems != null)
		{
			for (int i = 0; i < _listRandomBoxItems.Count; i++)
			{
				_listRandomBoxItems[i] = null;
			}
		}
		_listRandomBoxItems = null;
		CallbackRequestBuyItem = null;
		_parentUI = null;
		_res_Shop_BuyGachaItem = null;
		_shopData = null;
		_eventGachaItemInfo = null;
		_res_Shop_BuyEventGachaItem = null;
	}

	/// <summary>
	/// paramList[0] chooses the layout. Normal draws pass (result, price difference, money type,
	/// ticket flag, parent UI); event draws pass (event info, shop data, result, ticket flag, buy
	/// count).
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_isFakePage = false;
			_isIgnoreBackKey = true;

			_normalGacha = (bool)paramList[0];
			if (_normalGacha == true)
			{
				_res_Shop_BuyGachaItem = (Res_Shop_BuyGachaItem)paramList[1];
				int diffPrice = (int)paramList[2];
				_moneyType = (byte)paramList[3];
				_useGachaTicket = (bool)paramList[4];
				_parentUI = (GameObject)paramList[5];
				// In a normal draw the number of boxes equals the number of results returned.
				_buyCount = (short)_res_Shop_BuyGachaItem.mListGacha_Result.Count;


				switch (_moneyType)
				{
					case 1: //----- Ruby
						_curCurrency = Currency.Ruby;
						// The repeat cost scales the price difference by a table rate per
						// currency; for example, a difference of 1000 with a rate of 0.9 gives
						// 900.
						_buyRepeatDCRate = diffPrice * Singleton<DataMgr>.Inst.GetFormulaValue(Formula.OneMore_DiscountRate_Ruby); // 국내는 공식 테이블에 value
						_sprMoneyType.spriteName = "icon_ruby";

						break;
					case 2: //----- Gold
						_curCurrency = Currency.Gold;
						_buyRepeatDCRate = diffPrice * Singleton<DataMgr>.Inst.GetFormulaValue(Formula.OneMore_DiscountRate_Gold); // 국내는 공식 테이블에 value
						_sprMoneyType.spriteName = "icon_gold";
						break;
					case 3: //----- FriendShipPoint
						_curCurrency = Currency.FriendShipPoint;
						// Friendship-point repeats cost the plain price difference, and ticket use
						// is forced off, so the repeat and remaining-money controls appear after
						// opening.
						_buyRepeatDCRate = diffPrice;
						_sprMoneyType.spriteName = "icon_fp";
						_useGachaTicket = false;
						break;
					case 4: //----- Tournament
						// Arena-point draws compute no repeat cost here and force ticket use on,
						// which keeps the repeat button and remaining money hidden after all boxes
						// open.
						_curCurrency = Currency.ArenaPoint;
						_sprMoneyType.spriteName = "icon_arena_point";
						_useGachaTicket = true;
						break;
				}

				//-----1개씩 구매시는 안보임 : OnClick_Buy_Repeat
				_lblCostBuyRepeat.text = Text.Str("x", _buyRepeatDCRate.ToString("#,0")); // 상자 : [OnClick_Buy_Repeat]

				// refreshUI must run before the loop, because it rebuilds _listRandomBoxItems and
				// sets _boxCount, which the loop reads.
				refreshUI(_res_Shop_BuyGachaItem.mListGacha_Result.Count);

				for (int i = 0; i < _boxCount; i++)
				{
					// Normal results are placed in box order, result i to box i, so the list needs
					// at least as many boxes as there are results.
					_listRandomBoxItems[i].Init(this.gameObject, (byte)i, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemType, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemID, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemCount, _moneyType, false);
				}

				// The scrap counter and scrap message are event-only, so they stay hidden for
				// normal draws.
				_grpTicket.SetActive(false);
				_goMessage.SetActive(false);

				_isOnClick_OpenAll = false;
			}
			else
			{
				_eventGachaItemInfo = (EventGachaItemInfo)paramList[1];
				_shopData = (ShopData)paramList[2];
				_res_Shop_BuyEventGachaItem = (Res_Shop_BuyEventGachaItem)paramList[3];
				_useGachaTicket = (bool)paramList[4];
				_buyCount = (short)paramList[5];

				// The event currency comes from the shop data and is mapped back to the same 1 to
				// 4 money codes that normal draws use.
				_curCurrency = (Currency)_shopData.Currency;

				switch (_curCurrency)
				{
					case Currency.Ruby:
						_sprMoneyType.spriteName = "icon_ruby";
						_moneyType = 1;
						break;
					case Currency.Gold:
						_sprMoneyType.spriteName = "icon_gold";
						_moneyType = 2;
						break;
					case Currency.FriendShipPoint:
						_sprMoneyType.spriteName = "icon_fp";
						_moneyType = 3;
						break;
					case Currency.ArenaPoint:
						_sprMoneyType.spriteName = "icon_arena_point";
						_moneyType = 4;
						break;
				}


				// The repeat cost is unit price times count times a table rate; for example, 100
				// per box, 10 boxes and a rate of 0.9 give 900.
				_buyRepeatDCRate = _eventGachaItemInfo.mRealPrice * _buyCount * Singleton<DataMgr>.Inst.GetFormulaValue(Formula.RandomBox_OneMore_DiscountRate);
				_lblCostBuyRepeat.text = Text.Str("x",
							    _buyRepeatDCRate.ToString("#,0")); // 버튼 : [OnClick_Buy_Repeat]

				refreshUI(_res_Shop_BuyEventGachaItem.mListGacha_Result.Count);

				for (int i = 0; i < _boxCount; i++)
				{
					// Event results are placed by their own slot number rather than by loop order,
					// so every mItemSlot must be a valid index into the box list.
					_listRandomBoxItems[_res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemSlot].Init(this.gameObject, _res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemSlot,
						_res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemType, _res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemID, _res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemCount, _moneyType, true);
				}

				_grpTicket.SetActive(true);
				_goMessage.SetActive(true);

				refreshTickScrapCount();

				_isOnClick_OpenAll = false;
			}

			_goOpenAtOnce.SetActive(_buyCount > 1);

			refreshRemainCost();

			return true;
		}
		catch (Exception exp)
		{
			CrashReportToolWrapper.LogHandledException(exp);
			return false;
		}
	}

	/// <summary>
	/// Resets the batch state for boxcount boxes: zero pending scraps, the unopened count, a fresh
	/// box list and the before-opening group.
	/// </summary>
	private void refreshUI(int boxcount)
	{
		_ticketScrapCount = 0;
		_boxCount = boxcount;
		_listRandomBoxItems.Clear();

		//-----상자 여러개 오픈, 전체 프레임 위치 다름 : 재화 뽑기, 뽑기권만
		if (_boxCount <= 1)//-----상자 1개 오픈
		{
			_randomBoxItemOne.SetActive(true);
			_randomBoxItemMany.SetActive(false);
			var randombox = _randomBoxItemOne.GetComponent<UIShopRandomBoxItem>();

			_listRandomBoxItems.Add(randombox);
		}
		else//-----상자 여러개 오픈
		{
			_randomBoxItemOne.SetActive(false);
			_randomBoxItemMany.SetActive(true);
			// Passing true includes inactive children, so every box item under the many-box frame
			// is collected whatever its active state.
			var randombox = _randomBoxItemMany.GetComponentsInChildren<UIShopRandomBoxItem>(true);
			_listRandomBoxItems.AddRange(randombox);
		}

		_grpBefore.SetActive(true);
		_grpAfter.SetActive(false);
	}

	/// <summary>
	/// Shows the player's current balance for _moneyType; any other code leaves the icon and label
	/// unchanged.
	/// </summary>
	private void refreshRemainCost()
	{
		switch (_moneyType)
		{
			case 1: //----- Ruby
				_sprRemainMoneyType.spriteName = "icon_ruby";
				_lblRemainMoneyType.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby.ToString("#,0");
				break;
			case 2: //----- Gold
				_sprRemainMoneyType.spriteName = "icon_gold";
				_lblRemainMoneyType.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold.ToString("#,0");
				break;
			case 3: //----- FriendShipPoint
				_sprRemainMoneyType.spriteName = "icon_fp";
				_lblRemainMoneyType.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint.ToString("#,0");
				break;
			case 4: //----- Tournament
				_sprRemainMoneyType.spriteName = "icon_arena_point";
				_lblRemainMoneyType.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ArenaPoint.ToString("#,0");
				break;
		}
	}

	private void refreshTickScrapCount()
	{
		// The shown value is owned scraps plus pending conversions, divided by the table's
		// scraps-per-ticket; for example, 25 owned plus 5 pending at 10 per ticket displays 3.0.
		float cnt = (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount + _ticketScrapCount) / Singleton<DataMgr>.Inst.GetFormulaValue(Formula.ScrapofTicket_Max);
		_lblTicketScrapCount.text = cnt.ToString("#,0.0");
	}

	/// <summary>
	/// Called with the number of boxes just opened; once none remain, the popup switches to its
	/// after-opening state.
	/// </summary>
	private void onOpenRandomBox(int count)
	{
		_boxCount -= count;

		// Uses <= so that a count overshooting the remainder still finishes the batch.
		if (_boxCount <= 0)
		{
			//-----모두 오픈시 휴식 버튼 비활성
			_grpBefore.SetActive(false);
			_grpAfter.SetActive(true);
			// A repeat purchase is offered only when the draw was not paid with a ticket.
			_goBuyRepeat.SetActive(!_useGachaTicket);

			//-----뽑기권이 아니라면 돈 적용, 뽑기권은 false
			_goRemainMoney.SetActive(!_useGachaTicket);

			if (_parentUI != null)
			{
				// The parent, which only normal draws set, is told the batch is fully opened;
				// DontRequireReceiver avoids an error if it has no such handler.
				_parentUI.SendMessage("onResultBuyGachaItem", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Each box switched to scrap adds one pending scrap, and onChangeToItem takes one back; both
	/// redraw the counter.
	/// </summary>
	private void onChangeToTicketScrap()
	{
		_ticketScrapCount += 1;
		refreshTickScrapCount();
	}

	private void onChangeToItem()
	{
		_ticketScrapCount -= 1;
		refreshTickScrapCount();
	}

	public void OnClick_OpenAll() //---------- 한번에 열기(버튼)
	{
		if (_isOnClick_OpenAll == true)
		{
			return;
		}
		_isOnClick_OpenAll = true;
		_goOpenAtOnce.SetActive(false);
		StartCoroutine(processOpenEffect());
	}

	/// <summary>
	/// Blocks input on every box, opens each still-closed box with _effectTerm seconds between
	/// them, waits one more frame, then restores input.
	/// </summary>
	private IEnumerator processOpenEffect()
	{
		//-----Input 재약
		for(int i = 0; i < _listRandomBoxItems.Count; ++i)
		{
			_listRandomBoxItems[i].IgnoreInput(true);
		}
		for(int i = 0; i < _listRandomBoxItems.Count; ++i)
		{
			if(_listRandomBoxItems[i].IsOpen == false)
			{
				_listRandomBoxItems[i].Open(_moneyType);
				// The wait follows each opening only, so boxes that are already open add no delay.
				yield return new WaitForSeconds(_effectTerm);
			}
		}
		yield return null;
		//-----Input 재약해제
		for (int i = 0; i < _listRandomBoxItems.Count; ++i)
		{
			_listRandomBoxItems[i].IgnoreInput(false);
		}
	}

	public override void OnClick_Exit() //---------- 휴식하기(버튼)
	{
	}

	public void OnClick_Buy_Repeat() //----------구매가격 얼마
	{
		// A full inventory aborts before any cost check or request.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() == true)
		{
			return;
		}

		// When this check fails for the repeat cost, the popup closes instead of purchasing.
		if(!GlobalFunction.CheckGoodsInSufficient((CURRENCY)_curCurrency, (int)_buyRepeatDCRate))
		{
			_isOnClick_Buy_Repeat = false;
			//-----사는 버튼을 눌렀을 때 키고, 해결되지 못했을 때 꺼야 한다.
			//-----이런 식으로 빠져나가면 꺼지지 않는다.
			//-----이 함수는 정상적인 경로로 실행되었을 때만 딱 한 번 꺼지므로 그때마다 꺼주어야 한다.
			base.OnClick_Exit();
			return;
		}

		if (_isOnClick_Buy_Repeat == true)
		{
			return;
		}
		_isOnClick_Buy_Repeat = true;

		//-----더사기를 눌렀을 때 호출된다.
		if (_normalGacha == true)
		{
			// The normal repeat purchase is delegated to the owner through CallbackRequestBuyItem,
			// which receives the repeat cost.
			if (CallbackRequestBuyItem != null)
			{
				_res_Shop_BuyGachaItem = CallbackRequestBuyItem((int)(_buyRepeatDCRate));
			}

			// A missing or failed result leaves the current boxes in place and re-enables the
			// button.
			if (_res_Shop_BuyGachaItem == null || _res_Shop_BuyGachaItem.mResult != 0)
			{
				_isOnClick_Buy_Repeat = false;
				return;
			}
			// The new batch reuses the original count, so the new result must hold at least
			// _buyCount entries.
			refreshUI(_buyCount);

			for (int i = 0; i < _boxCount; i++)
			{
				_listRandomBoxItems[i].Init(this.gameObject, (byte)i, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemType, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemID, _res_Shop_BuyGachaItem.mListGacha_Result[i].mItemCount, _moneyType, false);
			}

			_isOnClick_Buy_Repeat = false;
			_isOnClick_OpenAll = false;
		}
		else
		{
			//---------- 일단 열린 아이템은 무조건 확정 들어간다.
			if (onConfirmRandomBox() == false)
			{
				_isOnClick_Buy_Repeat = false;
				return;
			}

			// Buys as many boxes as are currently shown, using the event's money type and the
			// repeat cost; on success buyRandomBox stores the new result that the rebuild below
			// reads.
			if (buyRandomBox((short)_listRandomBoxItems.Count, _eventGachaItemInfo.mMoneyType, (int)_buyRepeatDCRate) == false)
			{
				_isOnClick_Buy_Repeat = false;
				return;
			}
			_isOnClick_Buy_Repeat = false;

			refreshUI(_res_Shop_BuyEventGachaItem.mListGacha_Result.Count);

			for (int i = 0; i < _boxCount; i++)
			{
				_listRandomBoxItems[_res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemSlot].Init(
					this.gameObject,
					_res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemSlot,
					_res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemType,
					_res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemID,
					_res_Shop_BuyEventGachaItem.mListGacha_Result[i].mItemCount,
					_moneyType, true);
			}

			refreshTickScrapCount();

			_isOnClick_OpenAll = false;
		}

		refreshRemainCost();

		_goOpenAtOnce.SetActive(_buyCount > 1);
	}

	/// <summary>
	/// Normal draws just close; event draws first confirm the opened boxes with the server, then
	/// close whether or not that succeeded.
	/// </summary>
	public void OnClick_Confirm() //---------- 상자를 오픈하지 않고 리셋 할았을 때 : 사라져야 한다
	{
		if (_isOnClick_Confirm == true)
		{
			//-----연속으로 리셋 중복요청 방지
			return;
		}
		_isOnClick_Confirm = true;

		if (_normalGacha == true)
		{
			base.OnClick_Exit();

			_isOnClick_Confirm = false;
			return;
		}

		onConfirmRandomBox();

		_isOnClick_Confirm = false;
		base.OnClick_Exit();
	}

	private bool onConfirmRandomBox()
	{
		// Only boxes still holding items have their slots confirmed; boxes switched to tickets are
		// left out of the list.
		List<byte> listSlotIndex = new List<byte>();

		for (int i = 0; i < _listRandomBoxItems.Count; i++)
		{
			if(_listRandomBoxItems[i].IsTicket == true)
			{
				//-----확정시 뽑기권이던건 보상 부여 안함
				continue;
			}

			listSlotIndex.Add(_listRandomBoxItems[i].SlotIndex);
		}
		// A null reply means no connection and a nonzero result is a server error; both are
		// reported and return false.
		Res_Shop_ReceiveEventGachaItem cRet = NetModule.Shop_ReceiveEventGachaItem(_eventGachaItemInfo.mGachaID, listSlotIndex);
		if (cRet == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return false;
		}
		else if (cRet.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(cRet.mResult, null);
			return false;
		}

		// Local balances, the ticket scrap count and the item version are overwritten with the
		// server's values.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount = cRet.mRemainTicketCount;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = cRet.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = cRet.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = cRet.mRemainFP;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ArenaPoint = cRet.mRemainArenaPoint;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = cRet.mRemainStamina;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = cRet.mItemVersion;

		for (int i = 0; i < cRet.mListModifyItem.Count; ++i)
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(cRet.mListModifyItem[i].mItemIdx, cRet.mListModifyItem[i].mItemCount);

		// The random-box shop popup is told the new ticket count, through a different handler
		// depending on whether this draw used tickets.
		if(_useGachaTicket == false)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.ShopRandomBox, "simulateTicketCount", cRet.mRemainTicketCount);
		}
		else
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.ShopRandomBox, "refreshTicketCount", cRet.mRemainTicketCount);
		}

		return true;
	}

	/// <summary>
	/// Sends an event purchase for mBuyCount boxes at mPrice in currency mMoneyType; on success it
	/// syncs balances, adds the granted items and keeps the response for the caller to display.
	/// </summary>
	private bool buyRandomBox(short mBuyCount, byte mMoneyType, int mPrice)
	{
		Res_Shop_BuyEventGachaItem cRet = NetModule.Shop_BuyEventGachaItem(_shopData.Index, mBuyCount, mMoneyType, mPrice);

		if (cRet == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return false;
		}
		else if (cRet.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(cRet.mResult, null);
			return false;
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = cRet.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = cRet.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = cRet.mRemainFP;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ArenaPoint = cRet.mRemainArenaPoint;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount = cRet.mRemainGachaTicket;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = cRet.mRemainStamina;

		//---------- 아이템 추가
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(cRet.mItemVersion, cRet.mListAddItem_Equip, cRet.mListAddItem_Jewel, cRet.mListAddItem);
		_res_Shop_BuyEventGachaItem = cRet;

		return true;
	}
}
