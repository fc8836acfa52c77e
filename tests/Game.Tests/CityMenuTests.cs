/*
 * Walks one guest through the city's menu buttons. Each call to OpensAndCloses clicks a button,
 * checks that exactly its popup is open with an expected label, and then closes it, so the next
 * button starts from a bare city.
 */
using Xunit;

/// <summary>
/// The city's menus: each button opens its popup over the city with what it lists, and closing it
/// returns to the city.
/// </summary>
public class CityMenuTests
{
    /// <summary>
    /// The popups line when none is open; the newline right after the colon makes it match only an
    /// empty list.
    /// </summary>
    const string NoPopup = "popups: \n";

    /// <summary>
    /// The open screen must list only this popup, dump at least one path under it and contain the
    /// expected text somewhere. Closing exits the first popup and expects no popups, with the city
    /// menu among the pages.
    /// </summary>
    static void OpensAndCloses(Play play, string button, string popup, string shows)
    {
        string open = play.Do("click " + button, "wait 1", "screen");
        Assert.Contains("popups: " + popup + "\n", open);
        Assert.Contains(popup + "/", open);
        Assert.Contains(shows, open);

        string closed = play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "screen");
        Assert.Contains(NoPopup, closed);
        Assert.Matches("pages: .*UICityMenu", closed);
    }

    [Fact]
    public void EachMenuButtonOpensItsPopupAndClosingItReturnsToTheCity()
    {
        using (Play play = new Play())
        {
            // The same guest sign-in as EnterCity in the challenge tests, but the screen is
            // captured before CloseOffers to check that the city page came up.
            string city = play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
                "input UITitle._inputNickName Menu", "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3", "screen");
            Assert.Matches("pages: .*UICityMenu", city);
            play.CloseOffers();
            Assert.Contains(NoPopup, play.Do("screen"));

            OpensAndCloses(play, "UICityMenu.OnClick_Sub_Inventory", "UIPopupInventory", "_lblCharLvAndClass: Lv.1 Menu");
            OpensAndCloses(play, "UICityMenu.OnClick_Sub_Mask", "UIPopupMask", "_labelMaskCount: 3/3");
            // the shop opens on its hot offers; the top menu's "+" buttons open it on their category
            OpensAndCloses(play, "UICityMenu.OnClickShop", "UIPopupShop", "_lblProductName: Beginner Pack");
            // The top menu's plus buttons open the same shop popup; the first product differs with
            // the category each one opens on.
            OpensAndCloses(play, "UICityTopMenu.OnClickShopGoldPlus", "UIPopupShop", "_lblProductName: 10,000 Gold");
            OpensAndCloses(play, "UICityTopMenu.OnClickShopRubyPlus", "UIPopupShop", "_lblProductName: 100 Rubies");
            OpensAndCloses(play, "UICityTopMenu.OnClickShopStaminaPlus", "UIPopupShop", "_lblProductName: Stamina Potion");
            OpensAndCloses(play, "UICityTopMenu.OnClickCropsBattle", "UICorpsBattle", "_lblRankName: Bronze corps");
            OpensAndCloses(play, "UICityMenu.OnClick_Menu_Mission", "UIPopupMission", "UIPopupMission/_lblRemainTime: ");
            OpensAndCloses(play, "UICityTopMenu.OnClick_OpenWanderShop", "UIWanderMerchant", "UIWanderMerchant/CostCount: 20");
            OpensAndCloses(play, "UICity.OnClick_ChangeFrame", "UIPopupChangeFrame", "_lblName: Bronze frame");
            OpensAndCloses(play, "UICity.OnClick_VIPLevel", "UIPopupVIPLevel", "_lblName: VIP 1");

            // a corps battle summoned from the top menu's popup: the code's box names it
            string summoned = play.Do("click UICityTopMenu.OnClickCropsBattle", "wait 1", "click UIScrollCorpsBattleSummon.OnClick_Summon", "screen");
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: The Ogre Chief of the Bronze corps has been summoned.", summoned);
            Assert.Contains("popups: UICorpsBattle\n", summoned);
        }
    }
}
