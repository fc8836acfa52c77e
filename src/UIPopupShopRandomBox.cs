/*
 * Shows an event gacha box with its winners, ticket scrap progress and prices, and sends box
 * purchases to the server. Init fetches the event gacha info, keeps the first list entry and the
 * scrap count, finds the matching shop data, and fills the labels and the winner panel; any
 * exception there is logged and Init returns false. The one-box and many-box buttons check
 * inventory and currency, ask for confirmation, and call buyRandomBox, which the ticket button
 * also calls directly. buyRandomBox copies each remaining balance into UserInfo and redraws the
 * ticket count; processTicketEffect animates scraps turning into whole tickets.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIPopupShopRandomBox : BasePopup
{
    [SerializeField]
    UILabel _lblBackText;

    [SerializeField]
    UILabel _lblRandomBoxName;

    [SerializeField]
    UITexture _imgRandomBoxImg1;

    [SerializeField]
    UITexture _imgRandomBoxImg2;

    [SerializeField]
    UILabel _lblBestProductMaskName;

    [SerializeField]
    UIDraggableRecyclePanel _dragpanelWinUserList;

    [SerializeField]
    UISlider _sliderTicketScraps;

    [SerializeField]
    UILabel _lblTicketScrapCount;

    [SerializeField]
    UIButton _btnBuyTicket;

    [SerializeField]
    UILabel _lblBuyTicket;

    [SerializeField]
    NSUIEffect _goEffect;

    [SerializeField]
    UISprite _sprHalfTicket1;

    [SerializeField]
    UISprite _sprHalfTicket2;

    [SerializeField]
    UILabel _lblBuyOne;

    [SerializeField]
    UILabel _lblBuyMany;

    ShopData _shopData;
    /// <summary>
    /// First entry of the server's gacha list; the price, money type and winner list come from
    /// here.
    /// </summary>
    masquerade_netmodule.EventGachaItemInfo _eventGachaItemInfo;
    /// <summary>
    /// Serialized, so an inspector value replaces the default of one box per single purchase.
    /// </summary>
    [SerializeField]
    short _buyOne = 1;
    /// <summary>
    /// Many-box count. The price shown and charged is for one box fewer, so the default of 11 costs
    /// the price of 10 boxes.
    /// </summary>
    [SerializeField]
    short _buyMany = 11;
    int _scrapOfTicket;
    /// <summary>
    /// Scraps per whole ticket, taken from the formula table. refreshTicketCount divides by it, so
    /// a zero value throws and makes Init return false.
    /// </summary>
    int _scrapofTicket_Max;
    int _curTicketCount;
    /// <summary>
    /// Set while buyRandomBox waits for the server reply so a second request returns early.
    /// </summary>
    bool _isBuyingProcess;

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            // 내 정보를 요청한다
            masquerade_netmodule.Res_Shop_GetEventGachaItemInfo res = NetModule.Shop_GetEventGachaItemInfo();
            // A null reply means no connection and a nonzero mResult is a server error code; both
            // make Init return false, as does an empty gacha list.
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }
            else if (res.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null);
                return false;
            }
            else if (res.mGachaList.Count <= 0)
                return false;

            // 저장해둔다
            _eventGachaItemInfo = res.mGachaList[0];
            _scrapOfTicket = res.mTicketCount;

            // 뽑기 정보를 찾는다
            _shopData = Singleton<DataMgr>.Inst.GetShopData(_eventGachaItemInfo.mGachaID);

            // 필요한 데이터를 가져온다
            _scrapofTicket_Max = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.SCRAPOFTICKET_MAX);

            // 이팩트를 끈다
            _goEffect.Stop();
            // Half-ticket sprites start hidden; refreshTicketCount turns the first one back on
            // when a partial ticket remains.
            _sprHalfTicket1.gameObject.SetActive(false);
            _sprHalfTicket2.gameObject.SetActive(false);

            // UI에 표시한다
            _lblRandomBoxName.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopData.StringIndex);
            _lblBackText.text = _lblRandomBoxName.text;

            // 뽑기 상세 정보를 갱신한다
            refreshBestProductInfo();

            // 티켓 조각 개수를 갱신한다
            refreshTicketCount(_scrapOfTicket);

            // 가격 표시
            _lblBuyOne.text = (_buyOne * _shopData.PriceValue).ToString("#,0");
            // With PriceValue 100 and the default counts, this shows 100 for one box and 1,000 for
            // many.
            _lblBuyMany.text = ((_buyMany - 1) * _shopData.PriceValue).ToString("#,0");

            return true;
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    void refreshBestProductInfo()
    {
        // 당첨자 목록을 표시한다
        _dragpanelWinUserList.Init(_eventGachaItemInfo.mWinUserList.Count, delegateWinUserInfo);
    }

    /// <summary>
    /// With 23 scraps and a maximum of 10, this shows x2, shows the half ticket for the 3 left
    /// over, and enables the buy-ticket button because at least one ticket exists.
    /// </summary>
    void refreshTicketCount(int tickScrapCount)
    {
        _scrapOfTicket = tickScrapCount;
        _curTicketCount = _scrapOfTicket / _scrapofTicket_Max;

        _lblTicketScrapCount.text = "x" + _curTicketCount.ToString("#,0");
        _sprHalfTicket1.gameObject.SetActive(_scrapOfTicket % _scrapofTicket_Max > 0);
        _sprHalfTicket2.gameObject.SetActive(false);

        _btnBuyTicket.SetState(_curTicketCount > 0);
    }

    /// <summary>
    /// Starts the ticket animation for a new scrap total; the coroutine ends by calling
    /// refreshTicketCount with that total.
    /// </summary>
    void simulateTicketCount(int newTicketScrapCount)
    {
        StartCoroutine(processTicketEffect(newTicketScrapCount));
    }

    IEnumerator processTicketEffect(int newTicketScrapCount)
    {
        // 이펙트 시작 전 대기
        yield return new WaitForSeconds(0.5f);

        float curVelocity = 0f;
        float duration = 0f;
        // Counts the new scraps plus the partial ticket already held, so each pass of the loop is
        // one newly completed ticket. With a maximum of 10, an old count of 23 and a new count of
        // 41, this gives 41 - 23 + 3 = 21, two passes, and the display goes from x2 to x4.
        int totalTicketScrapCount = newTicketScrapCount - _scrapOfTicket + _scrapOfTicket % _scrapofTicket_Max;
        while (totalTicketScrapCount >= _scrapofTicket_Max)
        {
            _sprHalfTicket1.gameObject.SetActive(true);
            _sprHalfTicket2.gameObject.SetActive(true);
            _curTicketCount++;
            _lblTicketScrapCount.text = "x" + _curTicketCount.ToString("#,0");
            duration = _goEffect.Duration;
            _goEffect.Play();

            _sliderTicketScraps.value = 0f;
            _sliderTicketScraps.foregroundWidget.gameObject.SetActive(true);
            // Each frame eases the slider toward full with SmoothDamp and a 0.5 second smoothing
            // time, until the effect's duration has run out.
            while (duration >= 0f)
            {
                _sliderTicketScraps.value = Mathf.SmoothDamp(_sliderTicketScraps.value, 1f, ref curVelocity, 0.5f);
                yield return null;
                duration -= Time.deltaTime;
            }
            _goEffect.Stop();
            _sliderTicketScraps.value = 0f;
            totalTicketScrapCount -= _scrapofTicket_Max;
        }
        _sliderTicketScraps.foregroundWidget.gameObject.SetActive(false);
        // The final redraw from the new total sets the count and the half-ticket sprites, whatever
        // the loop showed.
        refreshTicketCount(newTicketScrapCount);
    }

    void delegateWinUserInfo(UIListItem item, int index)
    {
        item.Target.SetActive(false);
        // The row stays hidden unless the index is in range and the winner component's Init
        // succeeds.
        if (index < 0 || index >= _eventGachaItemInfo.mWinUserList.Count)
            return;

        UIShopRandomBoxWinnerSimpleInfo winnerInfoComp = item.Target.GetComponent<UIShopRandomBoxWinnerSimpleInfo>();
        if (winnerInfoComp == null)
            return;
        if (winnerInfoComp.Init(_eventGachaItemInfo.mWinUserList[index]) == false)
            return;

        item.Target.SetActive(true);
    }

    public void OnClick_OpenBoxByTicket()
    {
        // Buys one box, passing money type 5 and the scrap maximum as the price; no inventory
        // check or confirmation runs first.
        buyRandomBox(_buyOne, 5, _scrapofTicket_Max);
    }

    public void OnClick_OpenOneBox()
    {
        // 인벤토리가 가득차면 구매 할 수 없음
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() == true)
            return;

        // 가격 비교에서 재화가 부족하다면 구매 할 수 없음
        if (GlobalFunction.CheckGoodsInSufficient(_shopData.Currency, _eventGachaItemInfo.mRealPrice) == false)
            return;

        // 구매 확인 메세지 박스
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItem(_shopData.Currency, _lblRandomBoxName.text, _eventGachaItemInfo.mRealPrice, onConfirmBuyItemOne);
    }

    /// <summary>
    /// Any result other than NO sends the request, using the money type and real price from the
    /// event info.
    /// </summary>
    void onConfirmBuyItemOne(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.NO)
            return;

        // 요청
        buyRandomBox(_buyOne, _eventGachaItemInfo.mMoneyType, _eventGachaItemInfo.mRealPrice);
    }

    public void OnClick_OpenManyBox()
    {
        // 인벤토리가 가득차면 구매 할 수 없음
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() == true)
            return;

        // 가격 비교에서 재화가 부족하다면 구매 할 수 없음
        if (GlobalFunction.CheckGoodsInSufficient(_shopData.Currency, _eventGachaItemInfo.mRealPrice * (_buyMany - 1)) == false)
            return;

        // 구매 확인 메세지 박스
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItem(_shopData.Currency, _lblRandomBoxName.text, _eventGachaItemInfo.mRealPrice * (_buyMany - 1), onConfirmBuyItemMany);
    }

    void onConfirmBuyItemMany(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.NO)
            return;

        // 요청
        buyRandomBox(_buyMany, _eventGachaItemInfo.mMoneyType, _eventGachaItemInfo.mRealPrice * (_buyMany - 1));
    }

    /// <summary>
    /// Every buy path ends here; the count, money type and price go unchanged to the server, which
    /// returns the remaining balances.
    /// </summary>
    void buyRandomBox(short mBuyCount, byte mMoneyType, int mPrice)
    {
        // 이미 물품을 구매하고있다면 리턴
        if (_isBuyingProcess)
            return;
        _isBuyingProcess = true;

        // 구매를 요청한다
        masquerade_netmodule.Res_Shop_BuyEventGachaItem res = NetModule.Shop_BuyEventGachaItem(_shopData.Index, mBuyCount, mMoneyType, mPrice);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            // The flag is cleared on each failure path so the buttons work again.
            _isBuyingProcess = false;
            return;
        }
        else if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null);
            _isBuyingProcess = false;
            return;
        }

        // 재화를 설정한다
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = res.mRemainFP;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz = res.mRemainTopaz;
        // The same scrap total is passed to refreshTicketCount below, which redraws at once
        // without the processTicketEffect animation.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount = res.mRemainGachaTicket;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = res.mRemainStamina;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney = res.mRemainEventMoney;

        // 티켓 조각 개수를 갱신한다
        refreshTicketCount(res.mRemainGachaTicket);

        // 메세지 박스를 표시하지 않음
        _isBuyingProcess = false;
    }
}
