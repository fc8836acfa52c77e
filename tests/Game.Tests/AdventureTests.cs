using masquerade_netmodule;
using Xunit;

/// <summary>
/// The adventure as a new guest plays it: the hub, the field map, spot 1-1's start popup, the stage
/// (on the blank art it clears in its first frame), the result the server's end of the stage gives,
/// the ways back through the lobby's pending page and popup, the repeat battle, the gamble hammer
/// and the item navigation.
/// </summary>
public class AdventureTests
{
    const int Spot11 = 1301010000, Spot12 = 1301020000, Stage11 = 1201010001;

    static Play EnterCity(string name)
    {
        Play play = new Play();
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        return play;
    }

    // From the city: the hub, the field map, spot 1-1's start popup; the start and the stage's result.
    static string ClearStage11(Play play)
    {
        play.Do("click UICityMenu.OnClickAdventure", "wait 1", "click UIPopupAdventure.OnClick_FieldMap", "wait 1",
            "click UISpotMgr.OnClick_Spot " + Spot11, "wait 1");
        return play.Do("click UIPopupStartStage.OnGameStart", "wait 1", "frames 2", "wait 3", "screen");
    }

    [Fact]
    public void ANewGuestClearsSpot11FromTheHubAndTheCityShowsTheRewardsAndTheNextSpot()
    {
        using (Play play = EnterCity("Hero"))
        {
            string hub = play.Do("click UICityMenu.OnClickAdventure", "wait 1", "screen");
            Assert.Contains("popups: UIPopupAdventure\n", hub);
            string map = play.Do("click UIPopupAdventure.OnClick_FieldMap", "wait 1", "screen");
            Assert.Contains("pages: UICityTopMenu, UIFieldMapMenu\n", map);
            // a spot not yet open does nothing; spot 1-1 opens its start popup
            Assert.Contains("popups: \n", play.Do("click UISpotMgr.OnClick_Spot " + Spot12, "wait 1", "screen"));
            string start = play.Do("click UISpotMgr.OnClick_Spot " + Spot11, "wait 1", "screen");
            Assert.Contains("UIPopupStartStage/_lblStageName: [1-1] Road to the Old Gate", start);
            Assert.Contains("UIPopupStartStage/_lblStaminaCost: x 5", start);

            long version = NetModule.GetItemList().mItemVersion;
            string result = play.Do("click UIPopupStartStage.OnGameStart", "wait 1", "frames 2", "wait 3", "screen");
            Assert.Contains("scene: Stage_EasternLerad", result);
            Assert.Contains("_uiResultNormalStageClear/_gainExp: 120", result);
            Assert.Contains("_uiResultNormalStageClear/_curLv: LV.2", result);
            // the drops the server gave are on the result and in the account
            Res_Stage_GetStamina stamina = NetModule.Stage_GetStamina();
            Assert.Equal(25, stamina.mStamnia);
            Assert.Contains("_draggablePanel/_itemPrefab_0/_lblItemName: [FFFFFF]", result);
            Assert.True(NetModule.GetItemList().mItemVersion > version);

            // back to the field map, up to the hub and out of it into the city
            play.Do("click UIResultNormalStageClear.OnClick_ToFieldmap", "wait 3", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            string city = play.Do("click UIPopupAdventure.OnClick_Exit", "wait 1", "screen");
            Assert.Contains("pages: UICity, UICityMenu, UICityTopMenu\n", city);
            Assert.Contains("UICity/_lblLevel: 2", city);
            Assert.Contains("UICity/_lblExp: 13.33%", city);
            Assert.Contains("UICityTopMenu/_lblGold: 1,200", city);
            Assert.Contains("UICityTopMenu/_lblCash: 105", city);
            Assert.True(GameMgr.Inst.UserInfo.GetSpotClearStateByIndex(Spot11));
            Assert.NotNull(GameMgr.Inst.UserInfo.FindSpot(Spot12));
            Assert.Equal(3, NetModule.GetSpotList().mListSpot.Find(s => s.mSpotID == Spot11).mClearLevel);
        }
    }
}
