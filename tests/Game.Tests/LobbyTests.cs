using Xunit;

/// <summary>
/// The way into the lobby: a new guest's city shows the server's numbers once the lobby has counted
/// its init steps, the class page plays with the class chosen on it, and the city's characters are
/// chosen back and forth.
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
            Assert.Contains("_lblClassList: 0. Phaedra *\\n1. Lambast\\n2. Reaper", play.Do("click UICityMenu.OnClick_Menu_Class", "screen"));
            Assert.Contains("pages: UICity, UICityMenu, UICityTopMenu\n", play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "screen"));
        }
    }

    // The city shows the character in play in slot 0 and the others after it; a tap asks for the
    // character of its slot, also after a switch and after a new start.
    [Fact]
    public void ACityCharacterIsChosenBackAfterASwitchAndANewStart()
    {
        const string Box = "message box GameUIMgr/_uiMsgBox/_contents: ";
        using (Play play = new Play())
        {
            play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
                "input UITitle._inputNickName Kit", "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
            play.CloseOffers();
            Assert.Contains(Box + "Switch to Reaper?", play.Do("click \"LobbyChar3\" LobbyChar.onSelect", "screen"));
            // yes, and no to the first switch's tutorial question
            play.Do("click UIMsgBox.OnButtonYes", "wait 3", "click UIMsgBox.OnButtonNo", "wait 1");
            Assert.Equal(CharacterClass.Reaper, GameMgr.Inst.UserInfo.ActiveCharacterClass);
            Assert.Contains(Box + "Switch to Lambast?", play.Do("click \"LobbyChar3\" LobbyChar.onSelect", "screen"));

            play.Restart();
            play.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3");
            play.CloseOffers();
            Assert.Contains(Box + "Switch to Phaedra?", play.Do("click \"LobbyChar2\" LobbyChar.onSelect", "screen"));
            Assert.Contains(Box + "Switch to Lambast?", play.Do("click UIMsgBox.OnButtonNo", "click \"LobbyChar3\" LobbyChar.onSelect", "screen"));
            play.Do("click UIMsgBox.OnButtonYes", "wait 3");
            Assert.Equal(CharacterClass.Lambast, GameMgr.Inst.UserInfo.ActiveCharacterClass);
        }
    }
}
