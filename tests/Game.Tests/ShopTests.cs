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

    static Play EnterCity(string name)
    {
        Play play = new Play();
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        return play;
    }

    // Buys the first product of the open shop tab through its buy button and the confirm box.
    static string BuyFirst(Play play)
    {
        return play.Do("click UIShopItemLargeDetailInfo.OnClick_Cost_BuyItem", "click UIMsgBoxBuyItem.OnClick_Yes", "wait 1", "screen");
    }

    // Whether GameUIMgr shows that box of its own.
    static bool Shown(string box)
    {
        object field = typeof(GameUIMgr).GetField(box, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameUIMgr.Inst);
        return ((MonoBehaviour)field).gameObject.activeSelf;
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
            Assert.True(Shown("_uiMsgBoxGoodsInSufficient"));
            Assert.Equal(45, Server().mRuby);
            Assert.Equal(held + 2, items.GetInventoryItemCount());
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
