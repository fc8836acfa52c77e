using masquerade_netmodule;
using UnityEngine;
using Xunit;

/// <summary>
/// The adventure as a new guest plays it: the hub, the field map, spot 1-1's start popup, the stage
/// (on the blank art it clears in its first frame), the result the server's end of the stage gives,
/// the ways back through the lobby's pending page and popup, the next stage of a running quest, the
/// repeat battle, the gamble hammer, the field map's zones and tiers and the item navigation.
/// </summary>
public class AdventureTests
{
    const int Spot11 = 1301010000, Spot12 = 1301020000, Spot13 = 1301030000, Stage11 = 1201010001, PowerStone = 601011000;
    const string FieldMapMenu = "UI Root/LobbyMgr/_wndRoot/UIFieldMapMenu/";

    static Play EnterCity(string name)
    {
        Play play = new Play();
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        play.CloseOffers();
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

    [Fact]
    public void StartingWithoutTheStaminaShowsTheCodesBoxAndTheServerRefusesAStartItCannotPay()
    {
        using (Play play = EnterCity("Tired"))
        {
            play.Do("click UICityMenu.OnClickAdventure", "wait 1", "click UIPopupAdventure.OnClick_FieldMap", "wait 1",
                "click UISpotMgr.OnClick_Spot " + Spot11, "wait 1");
            GameMgr.Inst.UserInfo.Stamina = 4;
            Assert.Null(UnityEngine.Object.FindObjectOfType<UIMsgBoxGoodsInSufficient>());
            string box = play.Do("click UIPopupStartStage.OnGameStart", "wait 1", "screen");
            Assert.Contains("_uiMsgBoxGoodsInSufficient/_msg: Not enough stamina.", box);
            Assert.Contains("popups: UIPopupStartStage\n", box);
            Assert.Equal(30, NetModule.Stage_GetStamina().mStamnia);

            // each start spends the try's 2 until a try and a clear (5) are no longer covered
            int starts = 0;
            Res_Stage_StartGame res;
            while ((res = NetModule.Stage_StartGame(Spot11, Stage11, 0)).mResult == 0) starts++;
            Assert.Equal(13, starts);
            Assert.Equal(GameServer.GameCalls.ErrNotEnoughStamina, res.mResult);
            Assert.Equal(4, NetModule.Stage_GetStamina().mStamnia);
        }
    }

    [Fact]
    public void RetryAndNextStageReturnToTheFieldMapsStartPopupAndTheFieldMapGoesBackToTheCity()
    {
        using (Play play = EnterCity("Again"))
        {
            ClearStage11(play);
            string retry = play.Do("click UIResultNormalStageClear.OnClick_RetryGame", "wait 3", "screen");
            Assert.Contains("scene: FieldMapUI", retry);
            Assert.Contains("UIPopupStartStage/_lblStageName: [1-1] Road to the Old Gate", retry);
            Assert.Equal(Stage11, GameMgr.Inst.UserInfo.GetCurrSpot().StageID);

            // the field-map scene's way back to the city
            string city = play.Do("click UISceneFieldMap.OnClick_GoCity", "wait 3", "screen");
            Assert.Contains("scene: Lobby", city);
            Assert.Contains("pages: UICity, UICityMenu, UICityTopMenu\n", city);
            // a second clear shows the experience it gained, not the new total
            Assert.Contains("_uiResultNormalStageClear/_gainExp: 120", ClearStage11(play));
        }
    }

    [Fact]
    public void TheGambleHammerTradesTheDropsForItemsOnceForAFreeTry()
    {
        using (Play play = EnterCity("Hammer"))
        {
            ClearStage11(play);
            string hammer = play.Do("click UIResultNormalStageClear.OnClick_GambleHammer", "wait 1", "screen");
            Assert.Contains("popups: UIGambleHammer", hammer);
            int pieces = int.Parse(System.Text.RegularExpressions.Regex.Match(hammer, "_lblGambleItemCount: (\\d+)").Groups[1].Value);
            Assert.Equal(3, NetModule.GambleHammer_GetInfo().mRemainGambleCnt);
            long version = NetModule.GetItemList().mItemVersion;

            string rolled = play.Do("click UIGambleHammer.OnClick_GambleHammer", "wait 2", "screen");
            Assert.Equal(2, NetModule.GambleHammer_GetInfo().mRemainGambleCnt);
            Assert.True(NetModule.GetItemList().mItemVersion > version);
            int back = int.Parse(System.Text.RegularExpressions.Regex.Match(rolled, "_lblGambleItemCount: (\\d+)").Groups[1].Value);
            Assert.InRange(back, pieces / 3, (int)(pieces / 1.5f));

            // the free tries are of the day: the next daily reset renews them
            play.Server.Calls.ClockShift = System.TimeSpan.FromDays(1);
            Assert.Equal(3, NetModule.GambleHammer_GetInfo().mRemainGambleCnt);
        }
    }

    [Fact]
    public void TheRepeatBattleStartsAThreeStarStageAgainUntilItIsStopped()
    {
        using (Play play = EnterCity("Repeat"))
        {
            ClearStage11(play);
            play.Do("click UIResultNormalStageClear.OnClick_RetryGame", "wait 3");
            // cleared with three stars: the start popup offers the repeat battle
            play.Do("click UIPopupStartStage.OnClick_RepeatBattle", "wait 4", "frames 2");
            Assert.True(GameMgr.Inst.IsRepeatBattle);
            Assert.Equal(20, NetModule.Stage_GetStamina().mStamnia);
            // the result of the second clear starts the next round: back to the start popup, and on
            play.Do("wait 4", "frames 2", "wait 4", "frames 2");
            Assert.True(NetModule.Stage_GetStamina().mStamnia < 20);
            play.Do("click GameUIMgr.OnClick_StopRepeatBattle");
            Assert.False(GameMgr.Inst.IsRepeatBattle);
        }
    }

    // A mark of an area tier's button (the blank art keeps each component in a group of its own).
    static bool TierShows(string button, string mark)
    {
        return GameObject.Find(FieldMapMenu + "_uiMapLevel/_uiMapLevel/" + button + "/" + button + "/" + mark) != null;
    }

    [Fact]
    public void TheFieldMapPagesToTheNextZoneAndBackAndShowsTheTiersNotYetOpenLocked()
    {
        using (Play play = EnterCity("Pages"))
        {
            string zone1 = play.Do("click UICityMenu.OnClickAdventure", "wait 1", "click UIPopupAdventure.OnClick_FieldMap", "wait 1", "screen");
            Assert.Contains("button " + FieldMapMenu + "_nextMapButton\n", zone1);
            Assert.DoesNotContain("_prevMapButton", zone1);
            // the lowest tier is the current one, the middle and high tiers are not open yet
            Assert.True(TierShows("_lowLevelButton", "_now") && TierShows("_midLevelButton", "_lock") && TierShows("_highLevelButton", "_lock"));

            // the next zone (Northern Lerad) is the last in the table
            string zone2 = play.Do("click UIFieldMapMenu.GotoNextMap", "wait 1", "screen");
            Assert.Equal(Theme.NorthernLerad, UnityEngine.Object.FindObjectOfType<UIMap>().Theme);
            Assert.Contains("button " + FieldMapMenu + "_prevMapButton\n", zone2);
            Assert.DoesNotContain("_nextMapButton", zone2);

            Assert.Contains("_nextMapButton", play.Do("click UIFieldMapMenu.GotoPrevMap", "wait 1", "screen"));
            Assert.Equal(Theme.EasternLerad, UnityEngine.Object.FindObjectOfType<UIMap>().Theme);
        }
    }

    [Fact]
    public void TheNextStageOfARunningQuestStartsTheNextSpotsStage()
    {
        using (Play play = EnterCity("Onward"))
        {
            // quest 1 has spot 1-1 alone: no next stage
            ClearStage11(play);
            Assert.Null(GameObject.Find("_goNextStage"));
            play.Do("click UIResultNormalStageClear.OnClick_ToFieldmap", "wait 3", "click UISpotMgr.OnClick_Spot " + Spot12, "wait 1");
            // quest 2 goes on from spot 1-2 to spot 1-3
            string result = play.Do("click UIPopupStartStage.OnGameStart", "wait 1", "frames 2", "wait 3", "screen");
            Assert.DoesNotContain("message box", result);
            Assert.NotNull(GameObject.Find("_goNextStage"));

            string next = play.Do("click UIResultNormalStageClear.OnClick_NextStage", "wait 3", "screen");
            Assert.Contains("UIPopupStartStage/_lblStageName: [1-3] Ogre Camp", next);
            Assert.Contains("scene: Stage_EasternLerad", play.Do("click UIPopupStartStage.OnGameStart", "wait 1", "frames 2", "wait 3", "screen"));
            Assert.Equal(3, NetModule.GetSpotList().mListSpot.Find(s => s.mSpotID == Spot13).mClearLevel);
        }
    }

    [Fact]
    public void TheItemNavigationTakesThePlayerToTheStartPopupOfASpotWhereTheItemIsFound()
    {
        using (Play play = EnterCity("Seeker"))
        {
            ClearStage11(play);
            play.Do("click UIResultNormalStageClear.OnClick_ToFieldmap", "wait 3");
            // nothing in the code opens it: by its id, with the item and no album button, as the art's button would
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.ItemNavi, PowerStone, false);
            string navi = play.Do("wait 1", "screen");
            Assert.Contains("UIPopupItemNavi/_itemNameLabel: Power Stone", navi);
            Assert.Contains("UIPopupItemNavi/_dragLocatioinList/_itemPrefab_0/_nameLabel: Burnt Farm Burnt Farm", navi);

            string start = play.Do("click UIItemNaviSimpleInfo.OnClick_Location", "wait 1", "screen");
            Assert.Contains("popups: UIPopupItemNavi, UIPopupStartStage\n", start);
            Assert.Contains("UIPopupStartStage/_lblStageName: [1-2] Burnt Farm", start);
            Assert.Equal(Spot12, GameMgr.Inst.UserInfo.GetCurrSpot().Data.Index);
        }
    }
}
