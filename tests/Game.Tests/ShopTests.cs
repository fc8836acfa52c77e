using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop as a new guest uses it from the city: products for gold and rubies, random boxes and
/// their reveal, the event random box, the cash offers through the store stand-in (unpaid unless a
/// test pays) and the wander merchant, against the server stand-in's account.
/// </summary>
public class ShopTests
{
    const string Box = "message box GameUIMgr/_uiMsgBox/_contents: ";

    // A new guest's first entry into the city: the screen, with the offers that it opens.
    static string Arrive(Play play, string name)
    {
        return play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3", "screen");
    }

    static Play EnterCity(string name)
    {
        Play play = new Play();
        Arrive(play, name);
        play.CloseOffers();
        return play;
    }

    // Buys the first product of the open shop tab through its buy button and the confirm box.
    static string BuyFirst(Play play)
    {
        return play.Do("click UIShopItemLargeDetailInfo.OnClick_Cost_BuyItem", "click UIMsgBoxBuyItem.OnClick_Yes", "wait 1", "screen");
    }

    static masquerade_netmodule.Res_General_GetUserInfo Server()
    {
        return NetModule.General_GetUserInfo();
    }

    [Fact]
    public void AProductForGoldSpendsTheGoldAddsItsItemAndStopsAtItsLimit()
    {
        using (Play play = EnterCity("Gold"))
        {
            play.Do("click UICityMenu.OnClickShop", "wait 1", "click UIPopupShop.OnClick_Functional");
            string bought = BuyFirst(play);
            Assert.Contains("UICityTopMenu/_lblGold: 800", bought);
            Assert.DoesNotContain(Box, bought);
            Assert.Contains("UICityTopMenu/_lblGold: 600", BuyFirst(play));

            // the drilling tool is bought twice at most: the third purchase ends in the server's refusal
            string refused = BuyFirst(play);
            Assert.Contains(Box + "This product cannot be bought any more.", refused);
            Assert.Contains("UICityTopMenu/_lblGold: 600", refused);
            Assert.Equal(600, Server().mGold);

            // the seeded five drilling tools and the two bought
            string inventory = play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UICityMenu.OnClick_Sub_Inventory", "wait 1",
                "click UIPopupInventory.OnClick_Consumable", "screen");
            Assert.Contains("Drilling Tool", inventory);
            Assert.Equal(7, GameMgr.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MATERIAL, 602011000));
        }
    }

    [Fact]
    public void ATabsSecondProductIsBoughtThroughItsOwnRow()
    {
        using (Play play = EnterCity("Row"))
        {
            // the functional tab's second row: the stamina potion, for 20 rubies
            play.Do("click UICityMenu.OnClickShop", "wait 1", "click UIPopupShop.OnClick_Functional");
            string bought = play.Do("click \"UI Root/LobbyMgr/_wndRoot/UIPopupShop/_dragPanelProductList/_itemPrefab_1\" UIShopItemLargeDetailInfo.OnClick_Cost_BuyItem",
                "click UIMsgBoxBuyItem.OnClick_Yes", "wait 1", "screen");
            Assert.Contains("UICityTopMenu/_lblCash: 80", bought);
            Assert.Contains("UICityTopMenu/_lblGold: 1,000", bought);
            Assert.Contains("UICityTopMenu/_lblStamina: [00FF00]60[-]/60", bought);
            Assert.Equal(80, Server().mRuby);
        }
    }

    [Fact]
    public void ARandomBoxDrawsFromItsPocketRevealsTheItemKeepsItAndSellsAgainAtTheOneMorePrice()
    {
        using (Play play = EnterCity("Box"))
        {
            ItemMgr items = GameMgr.Inst.UserInfo.GetItemMgr();
            int held = items.GetInventoryItemCount();
            // the hot offers open on the equipment box: 50 rubies of the guest's 100
            play.Do("click UICityMenu.OnClickShop", "wait 1");
            string drawn = BuyFirst(play);
            Assert.Contains("popups: UIPopupShop, UIPopupShopRandomBoxOpen\n", drawn);
            Assert.Contains("UICityTopMenu/_lblCash: 50", drawn);
            string name = Regex.Match(drawn, "_randomBoxItemOne/_lblName: (.*)\n").Groups[1].Value;
            Assert.Contains(name, new[] { "Iron Sword", "Copper Necklace" });
            // the item is added once the box is opened
            Assert.Equal(held, items.GetInventoryItemCount());
            play.Do("click UIShopRandomBoxItem.OnClick", "wait 2");
            Assert.Equal(held + 1, items.GetInventoryItemCount());

            // buying again costs the one-more price (OneMore_DiscountRate_Ruby of 50)
            string again = play.Do("click UIPopupShopRandomBoxOpen.OnClick_Buy_Repeat", "click UIPopupShopRandomBoxOpen.OnClick_OpenAll", "wait 2", "screen");
            Assert.Contains("UICityTopMenu/_lblCash: 45", again);
            Assert.Equal(held + 2, items.GetInventoryItemCount());
            Assert.Equal(45, Server().mRuby);

            // the player keeps what was drawn, and a box the rubies no longer pay for is refused
            string lacking = play.Do("click UIPopupShopRandomBoxOpen.OnClick_Confirm", "click UIShopItemLargeDetailInfo.OnClick_Cost_BuyItem",
                "click UIMsgBoxBuyItem.OnClick_Yes", "wait 1", "screen");
            Assert.Contains("popups: UIPopupShop\n", lacking);
            Assert.Contains("_uiMsgBoxGoodsInSufficient/_msg: Not enough rubies.", lacking);
            Assert.Equal(45, Server().mRuby);
            Assert.Equal(held + 2, items.GetInventoryItemCount());
        }
    }

    [Fact]
    public void BoxesCostTheirTablePricesForTheirCountAndTheBuyAgainPriceOnlyDrawnAgain()
    {
        using (Play play = EnterCity("Prices"))
        {
            // before a draw: a box at the buy-again price, an event box for nothing
            Assert.Equal(GameServer.GameCalls.ErrBadRequest, NetModule.Shop_BuyGachaItem(30400001, 1, 1, 5).mResult);
            Assert.Equal(GameServer.GameCalls.ErrBadRequest, NetModule.Shop_BuyEventGachaItem(30400001, 1, 1, 0).mResult);
            // ten event boxes cost ten prices, more than the guest's 100 rubies
            Assert.Equal(GameServer.GameCalls.ErrBadRequest, NetModule.Shop_BuyEventGachaItem(30400001, 10, 1, 50).mResult);
            Assert.Equal(GameServer.GameCalls.ErrNotEnoughRuby, NetModule.Shop_BuyEventGachaItem(30400001, 10, 1, 500).mResult);

            // the shop's box drawn (one a purchase): not ten of it at the buy-again price
            play.Do("click UICityMenu.OnClickShop", "wait 1");
            Assert.Contains("UICityTopMenu/_lblCash: 50", BuyFirst(play));
            Assert.Equal(GameServer.GameCalls.ErrBadRequest, NetModule.Shop_BuyGachaItem(30400001, 10, 1, 5).mResult);
            Assert.Equal(50, Server().mRuby);
        }
    }

    [Fact]
    public void TheWanderMerchantSellsItsStockUntilItLeavesAndRestocksOnceForRubies()
    {
        using (Play play = EnterCity("Wander"))
        {
            string stock = play.Do("click UICityTopMenu.OnClick_OpenWanderShop", "wait 1", "screen");
            Assert.Contains("_itemPrefab_0/ItemName: Power Stone", stock);
            Assert.Contains("_itemPrefab_0/ItemCount: 3", stock);
            Assert.Contains("_itemPrefab_0/CostGold: 100", stock);
            Assert.Matches("UIWanderMerchant/RemainTime: [0-9]+ (min|s) left", stock);

            string bought = play.Do("click UIWanderShopItemInfo.OnClick_Item", "click UIMsgBoxBuyItem.OnClick_Yes", "wait 1", "screen");
            Assert.Contains("UICityTopMenu/_lblGold: 900", bought);
            Assert.Contains("_itemPrefab_0/ItemCount: 2", bought);
            // the three power stones of a new account and the one bought
            Assert.Equal(4, GameMgr.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MATERIAL, 601011000));

            // a refresh restocks for 20 rubies, once
            string refreshed = play.Do("click UIWanderMerchant.OnClick_Refresh", "click UIMsgBoxBuyItem.OnClick_Yes", "wait 1", "screen");
            Assert.Contains("UICityTopMenu/_lblCash: 80", refreshed);
            Assert.Contains("_itemPrefab_0/ItemCount: 3", refreshed);
            Assert.DoesNotContain("UIWanderMerchant/CostCount", refreshed);
            Assert.Equal(GameServer.GameCalls.ErrPurchaseLimit, NetModule.WanderShop_RefreshItemList().mResult);
            Assert.Equal(80, Server().mRuby);
        }
    }

    // Runs the commands with the store stand-in paying, as only a test may set it.
    static string Paying(Play play, params string[] commands)
    {
        VelraRiaNative.Store.PaidForTests = true;
        try
        {
            return play.Do(commands);
        }
        finally
        {
            VelraRiaNative.Store.PaidForTests = false;
        }
    }

    [Fact]
    public void ACashProductEndsUnpaidWithNothingGrantedAndOnlyAPaidStoreGrantsIt()
    {
        using (Play play = EnterCity("Cash"))
        {
            // the ruby tab opens on 100 rubies for cash
            play.Do("click UICityMenu.OnClickShop", "wait 1", "click UIPopupShop.OnClick_Ruby");
            string unpaid = play.Do("click UIShopItemLargeDetailInfo.OnClick_Cost_BuyItem", "wait 1", "screen");
            Assert.Contains("UICityTopMenu/_lblCash: 100", unpaid);
            Assert.DoesNotContain(" was bought.", unpaid);
            Assert.Equal(100, Server().mRuby);

            string paid = Paying(play, "click UIShopItemLargeDetailInfo.OnClick_Cost_BuyItem", "screen");
            Assert.Contains("100 Rubies was bought.", paid);
            Assert.Equal(200, Server().mRuby);

            // a receipt that the store did not pay for this product is refused
            ReceiptInfo forged = new ReceiptInfo { PID = "ruby_550", ReceiptData = "receipt" };
            Assert.Equal(GameServer.GameCalls.ErrNotPaid, NetModule.Shop_BuyPackageItem_Money(30100001, forged, "", "USD", 0.99f).mResult);
        }
    }

    [Fact]
    public void TheSpecialPackageAndTheDailyRubyOfferGrantOnlyWhenPaidOnceEach()
    {
        using (Play play = EnterCity("Special"))
        {
            LobbyMgr lobby = MonoBehaviourSingleton<LobbyMgr>.Inst;
            lobby.OpenUIPopup("UIPopupShopSpecialPopup", 30500001);
            Assert.Contains("UIPopupShopSpecialPopup/_lblName: Beginner Pack", play.Do("screen"));
            play.Do("click UIPopupShopSpecialPopup.OnClick_BuyItem", "wait 1");
            Assert.Equal(100, Server().mRuby);

            // the package's rubies, gold, power stones and stamina; a second one is past its limit
            Assert.Contains("Beginner Pack was bought.", Paying(play, "click UIPopupShopSpecialPopup.OnClick_BuyItem", "screen"));
            masquerade_netmodule.Res_General_GetUserInfo user = Server();
            Assert.Equal(new[] { 400, 6000, 60 }, new[] { user.mRuby, user.mGold, (int)user.mStamina });
            play.Do("wait 2");
            lobby.OpenUIPopup("UIPopupShopSpecialPopup", 30500001);
            Assert.Contains(Box + "This product cannot be bought any more.", Paying(play, "click UIPopupShopSpecialPopup.OnClick_BuyItem", "screen"));

            // the daily rubies: the first day's at once, the next claim opens the next day
            ShopItem_Client daily = new ShopItem_Client { Data = Singleton<DataMgr>.Inst.GetShopData(39999971) };
            lobby.CloseAllPopup();
            lobby.OpenUIPopup(BASE_POPUP.ShopAwesomeItemDetailInfo, lobby.gameObject, daily);
            Paying(play, "click UIPopupShopAwesomeItemDetailInfo.OnClick_BuyItem", "wait 2");
            Assert.Equal(500, GameMgr.Inst.UserInfo.Ruby);
            Assert.True(LobbyInfo.General_CityInfo.mMonthlyRemainTime > 0);
            lobby.OpenUIPopup("UIPopupShopMonthlyPackage", 39999971);
            Assert.Contains(Box + "The next claim is not open yet.", play.Do("click UIPopupShopMonthlyPackage.OnClick_Exit", "screen"));
            Assert.Equal(500, Server().mRuby);
        }
    }

    [Fact]
    public void APaidPurchaseLeftUnfinishedIsRestoredAtLobbyEntryAsTheFirstPurchase()
    {
        using (Play play = new Play())
        {
            play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
                "input UITitle._inputNickName Restore", "click UITitle.OnClick_OK_CreateNickName");
            // the store was paid, and the game closed before the server heard of it
            VelraRiaNative.Store.PaidForTests = true;
            try
            {
                HiveMgr.Inst.Inapp_Purchase("beginner_pack", 1, (arg, err) => { });
            }
            finally
            {
                VelraRiaNative.Store.PaidForTests = false;
            }

            string city = play.Do("click UITitle.OnClick_GameStart", "wait 3", "screen");
            Assert.Contains(Box + "Beginner Pack was bought. The items were sent to your mailbox.", city);
            Assert.Equal(400, Server().mRuby);
            Assert.Equal((byte)1, typeof(LobbyMgr).GetField("_firstInAppPurchase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MonoBehaviourSingleton<LobbyMgr>.Inst));
        }
    }

    [Fact]
    public void TheBeginnerOfferShowsAtLobbyEntryAndOnlyAPaidStoreGrantsItAndEndsIt()
    {
        using (Play play = new Play())
        {
            string city = Arrive(play, "Growth");
            Assert.Contains("UIPopupShopBeginner/_lblName: Beginner Pack", city);
            // the package's 300 rubies, and the growth pack's rubies at level 10
            Assert.Contains("UIPopupShopBeginner/_lblGetValue0: 300", city);
            Assert.Contains("UIPopupShopBeginner/_lblGetValue1: 100", city);
            play.Do("click UIPopupShopBeginner.OnClick_BuyItem", "wait 1");
            Assert.Equal(100, Server().mRuby);

            Assert.Contains(Box + "Beginner Pack was bought.", Paying(play, "click UIPopupShopBeginner.OnClick_BuyItem", "screen"));
            Assert.Equal(400, Server().mRuby);
            // the next start offers the growth pack alone (the hourly offers count as shown this hour)
            PlayerPrefs.SetInt("UIPopupShopLimitedMonthly", System.DateTime.Now.Hour);
            PlayerPrefs.SetInt("UIPopupShopMasker", System.DateTime.Now.Hour);
            play.Restart();
            Assert.Contains("popups: UIPopupShopBeginner2\n", play.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3", "screen"));
        }
    }

    [Fact]
    public void TheMonthlyBundleShowsAtLobbyEntryAndOnlyAPaidStoreGrantsItAndEndsIt()
    {
        using (Play play = new Play())
        {
            // the device last showed it an hour ago
            PlayerPrefs.SetInt("UIPopupShopLimitedMonthly", (System.DateTime.Now.Hour + 23) % 24);
            string city = Arrive(play, "Monthly");
            Assert.Contains("UIPopupShopLimitedMonthly/_lblNames1: 30,000 gold", city);
            play.Do("click UIPopupShopLimitedMonthly.OnClick_BuyItem", "wait 1");
            Assert.Equal(1000, Server().mGold);

            Assert.Contains(" Bundle was bought.", Paying(play, "click UIPopupShopLimitedMonthly.OnClick_BuyItem", "screen"));
            Assert.Equal(31000, Server().mGold);
            play.Restart();
            play.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3");
            // October sells November's
            Assert.DoesNotContain(30700000 + (System.DateTime.Now.Month == 10 ? 11 : System.DateTime.Now.Month), LobbyInfo.General_CityInfo.mListShopID);
        }
    }

    [Fact]
    public void APackagesContentsPopupListsWhatItGivesAndAnEmptyTabSaysSo()
    {
        using (Play play = EnterCity("Contents"))
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopPackItemInfo", 40001);
            string contents = play.Do("screen");
            Assert.Contains("_itemPrefab_0/_lblName: Ruby 300", contents);
            Assert.Contains("_itemPrefab_1/_lblName: Gold 5,000", contents);
            Assert.Contains("_itemPrefab_2/_lblName: Power Stone 5", contents);
            Assert.Contains("_itemPrefab_3/_lblName: Stamina 30", contents);

            play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "click UICityMenu.OnClickShop", "wait 1", "click UIPopupShop.OnClick_Equipment");
            UIPopupShop shop = (UIPopupShop)MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShop");
            Assert.True(shop.transform.Find("_lblEmptyProductMsg").gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheEventRandomBoxDrawsForRubiesListsItsDrawersAndTurnsUnreceivedSlotsIntoTicketScraps()
    {
        using (Play play = EnterCity("Event"))
        {
            LobbyMgr lobby = MonoBehaviourSingleton<LobbyMgr>.Inst;
            lobby.OpenUIPopup(BASE_POPUP.ShopRandomBox);
            string box = play.Do("screen");
            Assert.Contains("UIPopupShopRandomBox/_lblRandomBoxName: Equipment Box", box);
            Assert.Contains("UIPopupShopRandomBox/_lblBuyOne: 50", box);
            Assert.Contains("UIPopupShopRandomBox/_lblTicketScrapCount: x0", box);

            play.Do("click UIPopupShopRandomBox.OnClick_OpenOneBox", "click UIMsgBoxBuyItem.OnClick_Yes");
            Assert.Equal(50, GameMgr.Inst.UserInfo.Ruby);
            // a ticket takes ten scraps, which the guest lacks
            Assert.Contains(Box + "Not enough materials.", play.Do("click UIPopupShopRandomBox.OnClick_OpenBoxByTicket", "screen"));

            // the drawn slot not received becomes a scrap and its item leaves the account
            masquerade_netmodule.Res_Shop_ReceiveEventGachaItem received = NetModule.Shop_ReceiveEventGachaItem(30400001, new System.Collections.Generic.List<byte>());
            Assert.Equal(1, received.mRemainTicketCount);
            Assert.Equal(0, received.mListModifyItem[0].mItemCount);

            lobby.CloseAllPopup();
            lobby.OpenUIPopup(BASE_POPUP.ShopRandomBox);
            Assert.Contains("_dragpanelWinUserList/_itemPrefab_0/_lblUserName: Event", play.Do("screen"));
        }
    }

    [Fact]
    public void TheGachaRevealShowsTheDrawOpensItAndLeadsToTheInventory()
    {
        using (Play play = EnterCity("Reveal"))
        {
            ShopData box = Singleton<DataMgr>.Inst.GetShopData(30400001);
            masquerade_netmodule.Res_Shop_BuyGachaItem draw = NetModule.Shop_BuyGachaItem(box.Index, 1, 1, box.PriceValue);
            Assert.Equal(0, draw.mResult);
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopGachaItemOpen", MonoBehaviourSingleton<LobbyMgr>.Inst.gameObject, true, box, 0, draw, false, true, false);
            string name = Singleton<DataMgr>.Inst.GetStringNameData(Singleton<DataMgr>.Inst.GetItemData(draw.mListGacha_Result[0].mItemID).StringIndex);
            Assert.Contains("_grpGachaItemOne/_lblName: " + name, play.Do("screen"));

            // the reveal animation opens the single box; then the inventory is one tap away
            play.Do("wait 2");
            UIPopupShopGachaItemOpen popup = (UIPopupShopGachaItemOpen)MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShopGachaItemOpen");
            Assert.True(popup.transform.Find("_grpAfter").gameObject.activeSelf);
            Assert.Contains("popups: UIPopupShopGachaItemOpen, UIPopupInventory\n", play.Do("click UIPopupShopGachaItemOpen.OnClick_Inventory", "wait 1", "screen"));
        }
    }
}
