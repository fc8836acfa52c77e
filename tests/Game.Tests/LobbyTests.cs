using Xunit;

/// <summary>
/// The way into the lobby: a new guest's city shows the server's numbers once the lobby has counted
/// its init steps, and the class page plays with the class chosen on it.
/// </summary>
public class LobbyTests
{
    [Fact]
    public void ANewGuestReachesTheCityWithTheServersNumbersAndChoosesItsClass()
    {
        using (Play play = new Play())
        {
            string city = play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
                "input UITitle._inputNickName Dana", "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3", "screen");
            // the first entry offers the growth and beginner packs (and, once an hour, the monthly
            // bundle and the daily rubies: a new device counts as shown in the midnight hour)
            Assert.Matches("scene: Lobby\npages: UICity, UICityMenu, UICityTopMenu\npopups: (UIPopupShopLimitedMonthly, )?UIPopupShopBeginner2, UIPopupShopBeginner(, UIPopupShopMasker)?\n", city);
            Assert.Contains("UICity/_lblNickName: Dana", city);
            Assert.Contains("UICity/_lblLevel: 1", city);
            Assert.Contains("UICityTopMenu/_lblGold: 1,000", city);
            Assert.Contains("UICityTopMenu/_lblCash: 100", city);
            Assert.True(MonoBehaviourSingleton<LobbyMgr>.Inst.IsComplete);
            play.CloseOffers();

            Assert.Contains("_lblClassList: 0. Lambast *\\n1. Phaedra\\n2. Reaper", play.Do("click UICityMenu.OnClick_Menu_Class", "screen"));
            play.Do("click UIPageSelectClass.OnClick_SelectClass 1", "wait 3");
            Assert.Equal(CharacterClass.Phaedra, GameMgr.Inst.UserInfo.ActiveCharacterClass);
            Assert.Contains("1. Phaedra *", play.Do("click UICityMenu.OnClick_Menu_Class", "screen"));
            Assert.Contains("pages: UICity, UICityMenu, UICityTopMenu\n", play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "screen"));
        }
    }
}
