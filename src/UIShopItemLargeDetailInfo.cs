/*
 * Shows one shop product in a large detail view and runs its purchase. Init fills the name, image,
 * description and price from the ShopItem_Client, then chooses between a paid panel, a free panel
 * and a countdown to free; Update ticks that countdown and flips to the free panel when it reaches
 * zero. The button handlers send a purchase down one of three paths: random box draws go to the
 * gacha request, in-game currency buys pass a confirmation box first, and cash buys go through the
 * in-app store callback and then a server receipt check. Successful server responses overwrite the
 * player's balances on UserInfo. Random box results are handed to the ShopRandomBoxOpen popup,
 * which gets a callback for further draws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIShopItemLargeDetailInfo : UIScrollListBase
{
    #region UI

    [SerializeField] private UILabel _lblProductName;
    [SerializeField] private UISprite _sprProductBackImg;
    [SerializeField] private UISprite _sprProductImg;
    [SerializeField] private UILabel _lblProductDesc;

    [SerializeField] private GameObject _goCost;
    [SerializeField] private UILabel _lblTime;
    [SerializeField] private GameObject _goBtnBuy;
    [SerializeField] private UISprite _sprPriceType;
    [SerializeField] private UILabel _lblPrice;
    [SerializeField] private GameObject _goBtnCash;
    [SerializeField] private UILabel _lblCashPrice;
    [SerializeField] private GameObject _goShowInfo;

    [SerializeField] private GameObject _goFree;
    [SerializeField] private UILabel _lblFressMsg;

    [SerializeField] private GameObject _goHotBadge;

    [SerializeField] private GameObject _goEvent;
    [SerializeField] private UISprite _sprEvent;
    [SerializeField] private UILabel _lblEvent;

    #endregion // UI

    #region member Variables

    /// <summary>
    /// Seconds left until the free draw unlocks; Update only counts down while this is above zero,
    /// so zero means no countdown is active.
    /// </summary>
    private float _remainTime = 0f;

    #endregion // member Variables

    private ShopCategory _shopCategory;
    private ShopItem_Client _shopItemClient;
    /// <summary>
    /// Receives the "refreshPoint" message after point-currency purchases; SendMessage uses
    /// DontRequireReceiver, so a parent without that method is ignored.
    /// </summary>
    private GameObject _parentUI;

    /// <summary>
    /// Re-entry guards, one per purchase path; each is set on entry and cleared on every early
    /// return the handler itself takes.
    /// </summary>
    private bool _isOnClick_Free_BuyItem = false;
    private bool _isConfirmBuyItemMoney = false;
    private bool _isOnConfirmBuyItem = false;


    /// <summary>
    /// Last gacha response, written by buyGachaItem and read later by processBuyGachaItem,
    /// requestBuyGachaItem and onResultBuyGachaItem, so it must come from a successful request
    /// before those read it.
    /// </summary>
    private masquerade_netmodule.Res_Shop_BuyGachaItem _res_Shop_BuyGachaItem;


    private void OnDestroy()
    {
        _lblProductName = null;
        _sprProductImg = null;
        _lblProductDesc = null;

        _goCost = null;
        _lblTime = null;
        _sprPriceType = null;
        _lblPrice = null;
        _goShowInfo = null;

        _goFree = null;

        _goHotBadge = null;

        _goEvent = null;
        _sprEvent = null;
        _lblEvent = null;

        _shopItemClient = null;
    }

    #region Button Action
	/// <summary>
	/// Must run before any click handler, since those read _shopItemClient and _parentUI. Returns
	/// false if any step throws, leaving the UI in whatever state it had reached.
	/// </summary>
	public bool Init(GameObject parentUI, ShopItem_Client shopItemClient, ShopCategory shopCategory)
    {
        try
        {
            _parentUI	= parentUI;
            _shopItemClient	= shopItemClient;
            _shopCategory	= shopCategory;

            //기본 세팅.
            _lblProductName.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopItemClient.Data.StringIndex);
            refreshProductImage();
            _lblProductDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(_shopItemClient.Data.StringIndex);

            //가격
            switch ((Currency)_shopItemClient.Data.Currency) {
                // Cash items show a store price string looked up by PriceValue and no currency
                // icon; currencies not listed here leave the price labels unchanged.
                case Currency.Cash:
                    _sprPriceType.spriteName = string.Empty;
                    _lblCashPrice.text = Singleton<DataMgr>.Inst.GetCashData(_shopItemClient.Data.PriceValue);
                    break;
                case Currency.Ruby:
                    _sprPriceType.spriteName = "icon_ruby";
                    // "#,0" prints whole numbers with group separators, e.g. RealPrice 12500 shows
                    // as "12,500" under a culture that groups with commas.
                    _lblPrice.text = _shopItemClient.RealPrice.ToString("#,0");
                    break;
                case Currency.Gold:
                    _sprPriceType.spriteName = "icon_gold";
                    _lblPrice.text = _shopItemClient.RealPrice.ToString("#,0");
                    break;
                case Currency.ArenaPoint:
                    _sprPriceType.spriteName = "icon_arena_point";
                    _lblPrice.text = _shopItemClient.RealPrice.ToString("#,0");
                    break;
                
                case Currency.GuildPoint:
                    _sprPriceType.spriteName = "icon_guild_point";
                    _lblPrice.text = _shopItemClient.RealPrice.ToString("#,0");
                    break;

                case Currency.FriendShipPoint:
                    _sprPriceType.spriteName = "icon_fp";
                    _lblPrice.text = _shopItemClient.RealPrice.ToString("#,0");
                    break;
            }
            

            //그룹
            //30000001 : offerwall
            if (_shopItemClient.Data.Index == 30000001) {
                // The offerwall item never shows a price; it gets the free panel without the free
                // message, and clicking it opens the offerwall instead of buying.
                _goCost.SetActive(false);
                _goFree.SetActive(true);
                _lblFressMsg.gameObject.SetActive(false);
            }
            else {
                //30000001 이 아닐 때
                if (_shopItemClient.Data.SellingType == SELLINGTYPE.RANDOMBOX) {
                    // RemainFreeTime -1 means no free draw, so the normal price and the buy or
                    // cash button show; 0 means a free draw is available now; any positive value
                    // starts the countdown.
                    if (_shopItemClient.RemainFreeTime == -1) {
                        _goCost.SetActive(true);
                        _lblTime.gameObject.SetActive(false);
                        _goFree.SetActive(false);
                        _goBtnBuy.SetActive(_shopItemClient.Data.Currency != CURRENCY.CASH);
                        _goBtnCash.SetActive(_shopItemClient.Data.Currency == CURRENCY.CASH);
                    }
                    else {
                        // Free now: the cost panel is replaced by the free panel with its message.
                        if (_shopItemClient.RemainFreeTime == 0) {
                            _goCost.SetActive(false);
                            _goFree.SetActive(true);
                            _lblFressMsg.gameObject.SetActive(true);
                        }
                        else {
                            // Countdown case, e.g. RemainFreeTime 90 copies into _remainTime, and
                            // Update shows the time left until about 90 seconds later it switches
                            // to the free panel.
                            _goCost.SetActive(true);
                            _lblTime.gameObject.SetActive(true);
                            _goFree.SetActive(false);
                            _remainTime = _shopItemClient.RemainFreeTime;
                        }
                    }
                }
                else {
                    // Items other than random boxes always show a price, with the cash button for
                    // CASH and the ordinary buy button for every other currency.
                    _goCost.SetActive(true);
                    _lblTime.gameObject.SetActive(false);
                    _goFree.SetActive(false);
                    _goBtnBuy.SetActive(_shopItemClient.Data.Currency != CURRENCY.CASH);
                    _goBtnCash.SetActive(_shopItemClient.Data.Currency == CURRENCY.CASH);
                }
            }

            // Badges, event banner and info button are hidden for every item.
            _goHotBadge.SetActive(false);
            _goEvent.SetActive(false);
            _goShowInfo.SetActive(false);

            return true;
        }
        catch(Exception e)
        {
            // Any exception in setup, such as missing data or an unassigned serialized field, is
            // logged as handled and reported through the false return.
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    /// <summary>
    /// Picks the product sprite for the active character class: Phaedra and Reaper have their own
    /// resources and any other class falls back to Product_Resource_Lbst.
    /// </summary>
    private void refreshProductImage()
    {
        string resourceName = _shopItemClient.Data.Product_Resource_Lbst;
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Phaedra) {
            resourceName = _shopItemClient.Data.Product_Resource_Pdra;
        }
        else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Reaper) {
            resourceName = _shopItemClient.Data.Product_Resource_Rper;
        }
        _sprProductImg.spriteName = resourceName;
        _sprProductBackImg.spriteName = _shopItemClient.Data.BackImg;
    }

    /// <summary>
    /// Once per frame while a countdown runs, it subtracts elapsed time and redraws the label; when
    /// the value crosses zero it switches to the free panel, and the check at the top then stops
    /// further updates.
    /// </summary>
    private void Update()
    {
        if (_remainTime > 0) {
            _remainTime -= RealTime.deltaTime;
            _lblTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(_remainTime);
            // Same panel state that Init sets when RemainFreeTime is 0.
            if (_remainTime <= 0) {
                _goCost.SetActive(false);
                _goFree.SetActive(true);
                _lblFressMsg.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Free 일 경우 or HOT일 경우
    /// </summary>
    public void OnClick_Free_BuyItem()
    {
        // Blocks a second click while one is still being handled.
        if (_isOnClick_Free_BuyItem)
                return;
        _isOnClick_Free_BuyItem = true;

        // Matches the offerwall check in Init but compares ItemID rather than Data.Index.
        if (_shopItemClient.ItemID == 30000001)
        {//Offerwall
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_Show_Offerwall();

            _isOnClick_Free_BuyItem = false;
            return;
        }

        //RandomBox
        if (_shopItemClient.Data.SellingType != SELLINGTYPE.RANDOMBOX)
        {//예외처리
            _isOnClick_Free_BuyItem = false;
            return;
        }
        
        // A free draw requests one item at price 0 with the item's money type.
        processBuyGachaItem(_shopItemClient.ItemID, 1,
                            _shopItemClient.MoneyType, 0);

        // Cleared after the gacha request and popup call return, whether or not the request
        // succeeded.
        _isOnClick_Free_BuyItem = false;
    }

    /// <summary>
    /// 가격이 있을 경우 or NEW일 경우
    /// </summary>
    public void OnClick_Cost_BuyItem()
    {
        if (_shopItemClient.Data.SellingType == SELLINGTYPE.RANDOMBOX)
        {
            // Random box purchases stop without any message when the inventory is full; other item
            // types skip this check.
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() == true)
            {//인벤토리 Full일 경우...
                    return;
            }
        }

        if (_shopItemClient.Data.Currency == CURRENCY.CASH)
        {
            // Cash prices map to a store product id through PriceValue; with no id, nothing
            // happens.
            string productId = Singleton<DataMgr>.Inst.GetProductID(_shopItemClient.Data.PriceValue);

            if (String.IsNullOrEmpty(productId))
            {
                return;
            }

            // The store result arrives later in onInappPurchaseCallback.
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase(productId, 1, onInappPurchaseCallback);
        }
        else
        {
            // In-game currency purchases first ask the player to confirm; the answer goes to
            // onConfirmBuyItem.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItem(_shopItemClient.Data.Currency, _lblProductName.text, _shopItemClient.RealPrice, onConfirmBuyItem);
        }
    }
    #endregion // Button Action

    #region Hive Callback Relate
    /// <summary>
    /// Handles the store's answer: any error code other than NONE, or a reply without "pid", closes
    /// the store transaction as failed.
    /// </summary>
    private void onInappPurchaseCallback(VelraRia.Parameter arg, VelraRia.Error err)
    {
        Debug.Log("##[info] Inapp.Purchase - callback");

        if (err != null && err.code != VelraRia.Error.Code.NONE)
        {
            Debug.Log("##[info] Failed to purchase shop item !!! : errcode : " + err.code.ToString());

            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(isSuccess: false);

            return;
        }

        if (arg != null && arg.ContainsKey("pid"))
        {
            // Writes the receipt into the shared static InAppProductList.Proudctreceipt, which
            // onConfirmBuyItemMoney then sends to the server.
            InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
            // Quantity arrives as a string and is parsed to an int; a value that is not a number
            // makes Convert throw here.
            InAppProductList.Proudctreceipt.Quantity = Convert.ToInt32(arg["quantity"] as string);

            Dictionary<string, System.Object> dic = arg["receipt"] as Dictionary<string, System.Object>;
            
            InAppProductList.Proudctreceipt.ReceiptData = (string)dic["GOOGLEPLAY_RECEIPT"];
            InAppProductList.Proudctreceipt.Signature = (string)dic["GOOGLEPLAY_SIGNATURE"];

            Debug.Log("##[info] InAppProductList.Proudctreceipt.PID : " + InAppProductList.Proudctreceipt.PID);
            Debug.Log("##[info] InAppProductList.Proudctreceipt.Quantity : " + InAppProductList.Proudctreceipt.Quantity);

            // Calls the confirm handler directly with YES, so no confirmation box is shown for a
            // completed store purchase.
            onConfirmBuyItemMoney(MSGBOX_RESULT.YES);
        }
        else
        {
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(isSuccess: false);
        }
    }
    
    /// <summary>
    /// Sends the store receipt to the server and closes the store transaction with the result; the
    /// store success flag is only passed after the server accepts the purchase.
    /// </summary>
    private void onConfirmBuyItemMoney(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.NO)
        {
            return;
        }

        // If a confirmation is already running, this returns before calling Inapp_Finish.
        if (_isConfirmBuyItemMoney == true)
        {
            return;
        }
        _isConfirmBuyItemMoney = true;

        // Random box and monthly package items close the store transaction as failed without
        // contacting the server.
        if (_shopItemClient.Data.SellingType == SELLINGTYPE.RANDOMBOX)
        {
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(isSuccess: false);
        }
        else if (_shopItemClient.Data.SellingType == SELLINGTYPE.MONTHLYPACKAGE)
        {//monthlyPackage는 영수증 처리 과정 없으니 여길 들어올 수 없다
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(isSuccess: false);
        }
        else
        {
            string price_Currency = String.Empty;
            float priceRealValue = 0f;
            // Looks up the currency code and numeric price for the purchased product id so the
            // server receives them alongside the receipt.
            InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref price_Currency, ref priceRealValue);

            // The call returns its response directly; the receipt object and its signature both
            // come from the static receipt filled in the callback.
            masquerade_netmodule.Res_Shop_BuyPackageItem_Money res_Shop_BuyPackageItem_Money
                = NetModule.Shop_BuyPackageItem_Money(_shopItemClient.Data.Index, InAppProductList.Proudctreceipt,
                            InAppProductList.Proudctreceipt.Signature, price_Currency, priceRealValue);

            // A null response is treated as a lost connection.
            if (res_Shop_BuyPackageItem_Money == null)
            {
                ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(isSuccess: false);

                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
                _isConfirmBuyItemMoney = false;
                return;
            }

            // Any nonzero mResult is a server-side error and is shown with its code.
            if (res_Shop_BuyPackageItem_Money.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(isSuccess: false);

                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Shop_BuyPackageItem_Money.mResult, null, false, false);
                _isConfirmBuyItemMoney = false;
                return;
            }

            // Reached only when the server accepted the receipt.
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(isSuccess: true);

            // String entry 102317 is used as a format string, with the product name as its
            // argument.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), _lblProductName.text));

            // The server reports how many mail entries it added; e.g. 3 unread plus mAddPostCount
            // 2 gives 5, which is pushed to the city top menu's mail badge.
            LobbyInfo.General_CityInfo.mNonReadPostCnt += res_Shop_BuyPackageItem_Money.mAddPostCount;
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BASE_PAGE.CityTopMenu, "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
        }

        _isConfirmBuyItemMoney = false;
    }

    #endregion // Hive Callback Relate

    #region DataReq/Rslt
    /// <summary>
    /// Runs after the confirmation box for in-game currency; NO or a repeated call does nothing.
    /// </summary>
    private void onConfirmBuyItem(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.NO)
        {
            return;
        }

        if (_isOnConfirmBuyItem == true)
        {
            return;
        }
        _isOnConfirmBuyItem = true;


        // When CheckGoodsInSufficient returns false the purchase stops here and the guard is
        // released.
        if (!GlobalFunction.CheckGoodsInSufficient(_shopItemClient.Data.Currency, _shopItemClient.RealPrice))
        {
            _isOnConfirmBuyItem = false;

            return;
        }

        if (_shopItemClient.Data.SellingType != SELLINGTYPE.RANDOMBOX)
        {
            // Non-random-box items are bought with the item's money type and its RealPrice.
            masquerade_netmodule.Res_Shop_BuyPackageItem res_Shop_BuyPackageItem
                            = NetModule.Shop_BuyPackageItem(_shopItemClient.Data.Index, _shopItemClient.MoneyType, _shopItemClient.RealPrice);

            if (res_Shop_BuyPackageItem == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
                _isOnConfirmBuyItem = false;
                return;
            }

            if (res_Shop_BuyPackageItem.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Shop_BuyPackageItem.mResult);
                _isOnConfirmBuyItem = false;
                return;
            }

            // Balances are replaced with the server's remaining values rather than adjusted
            // locally.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res_Shop_BuyPackageItem.mRemainRuby;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res_Shop_BuyPackageItem.mRemainGold;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = res_Shop_BuyPackageItem.mRemainFP;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ArenaPoint = res_Shop_BuyPackageItem.mRemainArenaPoint;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = res_Shop_BuyPackageItem.mRemainStamina;

            // The item version is set first, then the granted equipment, jewels and other items
            // are added under that version.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = res_Shop_BuyPackageItem.mItemVersion;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(res_Shop_BuyPackageItem.mItemVersion, res_Shop_BuyPackageItem.mListAddItem_Equip, res_Shop_BuyPackageItem.mListAddItem_Jewel, res_Shop_BuyPackageItem.mListAddItem);
        }
        else
        {
            // Random box items use the table BuyCount and RealPrice, unlike the free draw, which
            // uses one item at price 0.
            processBuyGachaItem(_shopItemClient.ItemID,
                            (short)_shopItemClient.Data.BuyCount,
                            _shopItemClient.MoneyType, _shopItemClient.RealPrice);
        }
        
        //상점 갱신
        if ((Currency)_shopItemClient.Data.Currency == Currency.FriendShipPoint || (Currency)_shopItemClient.Data.Currency == Currency.ArenaPoint)
        {
            // Only friendship and arena point purchases ask the parent to refresh its point
            // display; in the random box branch this runs whether or not the draw succeeded.
            _parentUI.SendMessage("refreshPoint", SendMessageOptions.DontRequireReceiver);
        }

        _isOnConfirmBuyItem = false;
    }

    /// <summary>
    /// Runs a gacha request and, on success, opens the random box popup with the response, price
    /// and money type, then hands the popup requestBuyGachaItem so it can draw again without
    /// returning here.
    /// </summary>
    private void processBuyGachaItem(int mBuyItemID, short mBuyCount, byte mMoneyType, int mPrice)
    {
        if (buyGachaItem(mBuyItemID, mBuyCount, mMoneyType, mPrice) == false)
        {
            return;
        }

        //연출...
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.ShopRandomBoxOpen,
                                true, _res_Shop_BuyGachaItem, mPrice, mMoneyType, false,
                                gameObject);
        // The popup is fetched again after opening because OpenUIPopup does not return it; if the
        // lookup gives null, no repeat-draw callback is set.
        UIPopupShopRandomBoxOpen popup = (UIPopupShopRandomBoxOpen)MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy(BASE_POPUP.ShopRandomBoxOpen);
        if (popup != null)
        {
            popup.CallbackRequestBuyItem = requestBuyGachaItem;
        }
    }

    /// <summary>
    /// Repeat draw requested by the popup at the price it passes in; returns null on failure or the
    /// new response on success.
    /// </summary>
    private masquerade_netmodule.Res_Shop_BuyGachaItem requestBuyGachaItem(int dcPrice)
    {
        //reaquest...
        if (buyGachaItem(_shopItemClient.ItemID, (short)_shopItemClient.Data.BuyCount,
                            _shopItemClient.MoneyType, dcPrice) == false)
        {
            return null;
        }

        // Same point refresh as onConfirmBuyItem, applied after each repeat draw.
        if ((Currency)_shopItemClient.Data.Currency == Currency.FriendShipPoint || (Currency)_shopItemClient.Data.Currency == Currency.ArenaPoint)
        {
            _parentUI.SendMessage("refreshPoint", SendMessageOptions.DontRequireReceiver);
        }

        return _res_Shop_BuyGachaItem;
    }


    /// <summary>
    /// Sends the gacha request and stores the response in _res_Shop_BuyGachaItem; on failure it
    /// shows the matching error box and returns false, and on success it updates currency balances
    /// only.
    /// </summary>
    private bool buyGachaItem(int mBuyItemID, short mBuyCount, byte mMoneyType, int mPrice)
    {
        _res_Shop_BuyGachaItem = NetModule.Shop_BuyGachaItem(mBuyItemID, mBuyCount, mMoneyType, mPrice);
        if (_res_Shop_BuyGachaItem == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
            return false;
        }
        if (_res_Shop_BuyGachaItem.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Shop_BuyGachaItem.mResult);
            return false;
        }
        
        // Granted items are not added here; onResultBuyGachaItem applies them from the same stored
        // response.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = _res_Shop_BuyGachaItem.mRemainRuby;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Shop_BuyGachaItem.mRemainGold;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = _res_Shop_BuyGachaItem.mRemainFP;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ArenaPoint = _res_Shop_BuyGachaItem.mRemainArenaPoint;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = _res_Shop_BuyGachaItem.mRemainStamina;

        return true;
    }

    /// <summary>
    /// Applies the item version and granted items from the stored gacha response, so it depends on
    /// a prior successful buyGachaItem.
    /// </summary>
    private void onResultBuyGachaItem()
    {
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = _res_Shop_BuyGachaItem.mItemVersion;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(_res_Shop_BuyGachaItem.mItemVersion, _res_Shop_BuyGachaItem.mListAddItem_Equip, _res_Shop_BuyGachaItem.mListAddItem_Jewel, _res_Shop_BuyGachaItem.mListAddItem);
    }

    #endregion // DataReq/Rslt
}
