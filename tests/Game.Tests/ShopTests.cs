using System;
using System.Text.RegularExpressions;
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
}
