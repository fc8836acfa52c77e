/*
 * Decides whether the popup for the shop entry from GetShopDataByDailyRuby may open, fills its
 * labels, and runs a cash in-app purchase for it. Init refuses to open when that entry is missing,
 * when it is absent from the city shop ID list, when it is already in the monthly remain list, or
 * when the popup was already shown in the current clock hour. OnClick_BuyItem asks HiveMgr for a
 * purchase. onInappPurchaseCallback then sends the receipt to the server, records the new monthly
 * entry and finishes the store transaction. After a success, closing runs through an OK box, a
 * one-second Invoke and delayedCloseWindow, which reads the _firstInAppPurchase value saved by the
 * callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPopupShopMasker : BasePopup
{
    [SerializeField]
    private UILabel _lblProductName;

    [SerializeField]
    private UILabel _lblMsg1;

    [SerializeField]
    private UILabel _lblMsg2;

    [SerializeField]
    private GameObject _goWarning;

    /// <summary>
    /// Shop entry chosen in Init; every later method reads it and relies on Init having returned
    /// true.
    /// </summary>
    ShopData _shopData;
    /// <summary>
    /// Blocks a second purchase request while one is pending; it is cleared when the product ID is
    /// empty and when the store reports an error.
    /// </summary>
    bool _isProcessingPurchase;
    /// <summary>
    /// Server flag copied in the purchase callback and read after the delayed close; only the value
    /// 1 opens the first-purchase popup.
    /// </summary>
    byte _firstInAppPurchase;

    public override bool Init(params object[] paramList)
    {
        _shopData = Singleton<DataMgr>.Inst.GetShopDataByDailyRuby();
        if (_shopData == null)
            return false;

        // 상점 목록 체크
        if (LobbyInfo.General_CityInfo.mListShopID.FindIndex(
            delegate(int dataid)
            {
                return dataid == _shopData.Index;
            }) == -1)
            return false;

        // 이미 패키지를 구매했는지 체크
        if (LobbyInfo.ListMonthlyRemainInfo.FindIndex(
            delegate(MonthlyItemRemainInfo data)
            {
                return data.ShopID == _shopData.Index;
            }) >= 0)
            return false;

        // 한시간에 한번만 나타내기
        string playerPrefsKey = typeof(UIPopupShopMasker).Name;
        // The key is the class name and the value is an hour of day, 0 to 23. When it equals the
        // current hour Init returns false, so opening at 14:50 after an open at 14:10 is refused,
        // while 15:00 passes and stores 15.
        int playerPrefsValue = PlayerPrefs.GetInt(playerPrefsKey, 0);
        if (DateTime.Now.Hour == playerPrefsValue)
            return false;
        // Stored before base.Init, so the hour counts as shown only once every earlier check has
        // passed.
        PlayerPrefs.SetInt(playerPrefsKey, DateTime.Now.Hour);

        // 팝업 실행
        base.Init(paramList);
        _isFakePage = false;
        _isShowBackImage = false;

        _lblProductName.text = Singleton<DataMgr>.Inst.GetStringNameData(39999971);
        _lblMsg1.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102340), Singleton<DataMgr>.Inst.GetCashData(_shopData.PriceValue));
        int string_Index = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DAILYRUBY_GACHA);
        _lblMsg2.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102301), Singleton<DataMgr>.Inst.GetStringNameData(string_Index));
        // The warning object is active only when the localize language is Korean.
        _goWarning.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean);

        return true;
    }

    public override void OnClick_Exit()
    {
        // Closing asks for confirmation first; onConfirm calls the base close only on YES.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102404, MODAL_TYPE.YESNO, onConfirm);
    }

    void onConfirm(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES)
            base.OnClick_Exit();
    }

    public void OnClick_Link()
    {
        Application.OpenURL(Singleton<DataMgr>.Inst.GetStringDescData(102318));
    }

    public void OnClick_BuyItem()
    {
        // 캐시가 아니면 구매 할 수 없음.
        if (_shopData.Currency != CURRENCY.CASH)
            return;

        // 요청중이면 구매 할 수 없음
        if (_isProcessingPurchase)
            return;
        // Set before the product lookup so repeated taps return early until the error callback or
        // the empty-ID branch below clears it.
        _isProcessingPurchase = true;

        // 주문
        string productId = Singleton<DataMgr>.Inst.GetProductID(_shopData.PriceValue);
        if (string.IsNullOrEmpty(productId))
        {
            _isProcessingPurchase = false;
            return;
        }
        
        // The throbber stays up until onInappPurchaseCallback hides it, either on error or after
        // the server replies.
        Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase(productId, 1, onInappPurchaseCallback);
    }

    /// <summary>
    /// Receives the store result from HiveMgr. The receipt goes to the server before
    /// Inapp_Finish(true), so the store transaction is finished as successful only after the server
    /// accepted the purchase.
    /// </summary>
    void onInappPurchaseCallback(VelraRia.Parameter arg, VelraRia.Error err)
    {
        // 결제 실패 체크
        if (err != null && err.code != VelraRia.Error.Code.None)
        {
            Singleton<UIThrobber>.Inst.HideThrobber();
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false);
            _isProcessingPurchase = false;
            return;
        }

        // 정상처리
        if (arg != null && arg.ContainsKey("pid") == true)
        {
            // Fills the shared InAppProductList receipt; the direct cast and indexers throw if the
            // receipt dictionary or its keys are absent.
            InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
            InAppProductList.Proudctreceipt.Quantity = 1;
            Dictionary<string, object> receipt = arg["receipt"] as Dictionary<string, object>;
            InAppProductList.Proudctreceipt.ReceiptData = (string)receipt["GOOGLEPLAY_RECEIPT"];
            InAppProductList.Proudctreceipt.Signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];

            string priceString = string.Empty;
            float localPrice = 0f;
            // GetPriceInfo writes the price text and local price through ref; both are then sent
            // with the server request.
            InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref priceString, ref localPrice);

            // 서버에 월간 상품 구매 정보 요청하기
            masquerade_netmodule.Res_Shop_BuyMonthlyItem res = NetModule.Shop_BuyMonthlyItem(_shopData.Index, InAppProductList.Proudctreceipt, InAppProductList.Proudctreceipt.Signature, priceString, localPrice);
            if (res == null)
            {
                Singleton<UIThrobber>.Inst.HideThrobber();
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }
            if (res.mResult != 0)
            {
                Singleton<UIThrobber>.Inst.HideThrobber();
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null);
                return;
            }

            // 첫 결제 여부 저장
            _firstInAppPurchase = res.mFirstInAppPurchase;

            // 현재 내 보석 갱신
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;                

            // 가지고 있는 월간 패키지 정보에 추가
            MonthlyItemRemainInfo monthlyItemRemainInfo = new MonthlyItemRemainInfo();
            monthlyItemRemainInfo.ShopID = _shopData.Index;
            monthlyItemRemainInfo.RemainNextRecvTime = res.mRemainNextRecvTime;
            // Adding this entry makes a later Init find the shop in ListMonthlyRemainInfo and
            // return false.
            LobbyInfo.ListMonthlyRemainInfo.Add(monthlyItemRemainInfo);

            // 메세지 박스
            Singleton<UIThrobber>.Inst.HideThrobber();
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);

            // Pressing OK leads to onConfirmMsgBox, which starts the delayed close.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317),
                            Singleton<DataMgr>.Inst.GetStringNameData(_shopData.StringIndex)), MODAL_TYPE.OK, this.onConfirmMsgBox);

            // 메일도 왔다
            LobbyInfo.General_CityInfo.mNonReadPostCnt += res.mAddPostCount;
            // Passes the new unread count to onSetPostBadge on the UICityTopMenu page so its badge
            // matches.
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
        }
    }
    void onConfirmMsgBox(MSGBOX_RESULT result)
    {
        // Invoke finds the method by name after one second, so renaming delayedCloseWindow without
        // changing this string leaves the window open.
        base.Invoke("delayedCloseWindow", 1.0f);
    }

    void delayedCloseWindow()
    {
        base.OnClick_Exit();

        // Checked after base.OnClick_Exit, using the flag the purchase callback stored.
        if (_firstInAppPurchase == 1)
            MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFirstInAppPurchase();
    }
}
