/*
 * Drives new guests through the challenge screens with scripted Play.Do commands. Each test checks
 * the text the "screen" command dumps, and values read back through NetModule or the game
 * singletons. Every test starts from EnterCity, which signs a guest in under a nickname and lands
 * in the city. Passing another Play puts the new guest on that player's server, so rankings and
 * friend lists hold both. The steps of each test run in order against one live session, so every
 * assertion depends on what the earlier clicks spent: tickets, stamina, gold and rubies are
 * counted down from step to step.
 */
using masquerade_netmodule;
using Xunit;

/// <summary>
/// The challenge modes as a new guest plays them from the city: the challenge hub, a corps battle
/// summoned, fought to its boss and rewarded, the infinite tower's gold chest and floors, the daily
/// dungeon of the day and the arena. A stage started from a mode clears in its first frame on the
/// blank art (README "A battle").
/// </summary>
public class ChallengeTests
{
    /// <summary>
    /// Prefix of the line the screen dump writes for the open message box; appending the expected
    /// text checks both that the box is up and what it says.
    /// </summary>
    const string Box = "message box GameUIMgr/_uiMsgBox/_contents: ";

    /// <summary>
    /// Creates a fresh Play, or one bound to onServerOf.Server when given, so two guests in one
    /// test share a server. The script waits for the title, takes the guest login and confirms its
    /// dialog, types the name as nickname, confirms it and starts the game. CloseOffers then runs,
    /// after which the city shows no popup, as CityMenuTests checks.
    /// </summary>
    static Play EnterCity(string name, Play onServerOf = null)
    {
        Play play = onServerOf == null ? new Play() : new Play(onServerOf.Server);
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        play.CloseOffers();
        return play;
    }

    [Fact]
    public void TheChallengeHubOpensEachModeOverIt()
    {
        using (Play play = EnterCity("Hub"))
        {
            // The exact popups line with its newline rules out any popup beyond the hub itself.
            Assert.Contains("popups: UIPopupChallenge\n", play.Do("click UICityMenu.OnClickChallenge", "wait 1", "screen"));
            Assert.Contains("popups: UIPopupChallenge, UICorpsBattle\n", play.Do("click UIPopupChallenge.OnClick_CorpsBattle", "wait 1", "screen"));
            // closing the corps battle tells the hub to check its badge again
            Assert.Contains("popups: UIPopupChallenge\n", play.Do("click UICorpsBattle.OnClick_Exit", "wait 1", "screen"));
            Assert.Contains("popups: UIPopupChallenge, UIInfiniteTower\n", play.Do("click UIPopupChallenge.OnClick_InfiniteTower", "wait 1", "screen"));
            // Exits only the topmost popup, leaving the hub open for the next mode's button.
            play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            Assert.Contains("popups: UIPopupChallenge, UIArenaSingle\n", play.Do("click UIPopupChallenge.OnClick_Arena", "wait 1", "screen"));
            play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            // the world boss has no screen in this code
            Assert.Contains("popups: UIPopupChallenge\n", play.Do("click UIPopupChallenge.OnClick_WorldBoss", "wait 1", "screen"));
        }
    }

    [Fact]
    public void ACorpsBattleIsSummonedFoughtToItsBossEndedAndItsRewardTaken()
    {
        using (Play play = EnterCity("Corps"))
        {
            string summoned = play.Do("click UICityMenu.OnClickChallenge", "wait 1", "click UIPopupChallenge.OnClick_CorpsBattle", "wait 1",
                "click UIScrollCorpsBattleSummon.OnClick_Summon", "wait 1", "screen");
            Assert.Contains(Box + "The Ogre Chief of the Bronze corps has been summoned.", summoned);
            Assert.Contains("_dragPanel_CorpsBattlePlaying/_itemPrefab_0/_lblProgressText: 30/30", summoned);
            // One summon took one ticket; 4 left means the guest began with 5, the same five the
            // refusal test uses up.
            Assert.Equal(4, NetModule.CorpsBattle_GetList().mCorpsBattleTicket);

            string start = play.Do("click UIScrollCorpsBattlePlaying.OnClick_FreeClear", "wait 1", "screen");
            Assert.Contains("UICorpsBattleStart/_lblPartyUserInfo: Corps found this corps.", start);
            // the corps stage; the art's thirty soldiers fall before the stage clears
            play.Do("click UICorpsBattleStart.OnClick_GameStart");
            // Set after the stage starts and before its first frame, so the clear counts all
            // thirty kills; the boss start later lists them as 30 kills (100%).
            StageMgr.Inst.TotalMonsterKillCount = 30;
            string boss = play.Do("frames 1", "wait 3", "screen");
            Assert.Contains("popups: UIPopupChallenge, UICorpsBattle\n", boss);
            Assert.Contains("_dragPanel_CorpsBattlePlaying/_itemPrefab_0/_lblBtnText: Fight the boss", boss);

            // The same row button now opens the boss stage; the detail tab is opened so the kill
            // list appears in the dump.
            string bossStart = play.Do("click UIScrollCorpsBattlePlaying.OnClick_FreeClear", "wait 1", "click UICorpsBattleStart.OnClick_PartyUserDetailInfo", "screen");
            Assert.Contains("UICorpsBattleStart/_lblTabClearReward_1st: Boss reward", bossStart);
            Assert.Contains("UICorpsBattleStart/_dragPanelCharList/_itemPrefab_0/KillText: 30 kills (100%)", bossStart);
            // Taken before the boss clear, so the comparison after the reward proves that the
            // reward step raised the item version.
            long itemVersion = NetModule.GetItemList().mItemVersion;
            string cleared = play.Do("click UICorpsBattleStart.OnClick_GameStart", "frames 1", "wait 3", "screen");
            Assert.Contains("_dragPanel_CorpsBattlePlaying/_itemPrefab_0/_lblBtnText: Reward", cleared);
            // each stage spent the stamina its start showed: 5 of the guest's 30, then 6
            Assert.Equal(19, NetModule.Stage_GetStamina().mStamnia);

            // With the boss down the row's button reads Reward, and the same click now opens the
            // reward popup instead of a stage.
            string reward = play.Do("click UIScrollCorpsBattlePlaying.OnClick_FreeClear", "wait 1", "screen");
            Assert.Contains("UICorpsBattleReward/_lblCorpsMsg: Your party defeated the Ogre Chief.", reward);
            Assert.Contains("UICorpsBattleReward/_dragPanelCharList/_itemPrefab_0/CharNickName: Corps", reward);
            Assert.Contains("UICorpsBattleReward/_gridParentRewardItem/UIGameItemSimpleIconInfo/_lblItemName: ", reward);
            Assert.True(NetModule.GetItemList().mItemVersion > itemVersion);

            // back to the corps battles: the rewarded one is gone
            string after = play.Do("click UICorpsBattleReward.OnClick_Exit", "wait 1", "screen");
            Assert.Contains("popups: UICorpsBattle\n", after);
            // No label under row 0 means the list is empty, as this guest summoned only one
            // battle.
            Assert.DoesNotContain("_dragPanel_CorpsBattlePlaying/_itemPrefab_0/_lblCorpsName", after);
        }
    }

    [Fact]
    public void ASummonWithoutATicketShowsTheServersRefusal()
    {
        using (Play play = EnterCity("NoTicket"))
        {
            play.Do("click UICityMenu.OnClickChallenge", "wait 1", "click UIPopupChallenge.OnClick_CorpsBattle", "wait 1");
            // Five summons use up the guest's five tickets, each adding one battle to the list.
            for (int i = 0; i < 5; i++)
            {
                play.Do("click UICorpsBattle.OnClick_TabCorpsBattleSummon", "click UIScrollCorpsBattleSummon.OnClick_Summon", "wait 1");
            }
            string refused = play.Do("click UICorpsBattle.OnClick_TabCorpsBattleSummon", "click UIScrollCorpsBattleSummon.OnClick_Summon", "wait 1", "screen");
            Assert.Contains(Box + "You have no tickets left.", refused);
            // The refused sixth summon added nothing: the list still holds five battles.
            Assert.Equal(5, NetModule.CorpsBattle_GetList().mListCorpBattleInfo.Count);

            // the next daily reset brings the tickets back up to the bar's five
            play.Server.Calls.ClockShift = System.TimeSpan.FromDays(1);
            Assert.Equal(5, NetModule.CorpsBattle_GetList().mCorpsBattleTicket);
        }
    }

    [Fact]
    public void TheTowersGoldChestAndAFloorPlayedLeadToTheNextFloorUntilTheTicketsRunOut()
    {
        using (Play play = EnterCity("Tower"))
        {
            string tower = play.Do("click UICityMenu.OnClickChallenge", "wait 1", "click UIPopupChallenge.OnClick_InfiniteTower", "wait 1", "screen");
            Assert.Contains("UIInfiniteTower/_floorLabel: Floor 1", tower);
            Assert.Contains("UIInfiniteTower/_ticketCountLabel: Tickets 5/5", tower);

            // The chest asks for confirmation; yes spends one ticket and pays 500 gold, so 1500
            // here means the guest held 1000 before.
            string chest = play.Do("click UIInfiniteTower.OnClick_GoldChest", "click UIMsgBox.OnButtonYes", "wait 2", "screen");
            Assert.Contains("UIInfiniteTowerGoldBoxDetailInfo/_goldLabel: 500", chest);
            Assert.Contains("UIInfiniteTower/_ticketCountLabel: Tickets 4/5", chest);
            Assert.Equal(1500, NetModule.General_GetUserInfo().mGold);

            // floor 1 won: its 500 gold, and the tower opens again on floor 2
            string next = play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UIInfiniteTower.OnClick_Start", "frames 1", "wait 3", "screen");
            Assert.Contains("popups: UIInfiniteTower\n", next);
            Assert.Contains("UIInfiniteTower/_floorLabel: Floor 2", next);
            Assert.Contains("UIInfiniteTower/_ticketCountLabel: Tickets 3/5", next);
            // 1500 after the chest plus the floor's 500 gives 2,000, shown with a thousands
            // separator.
            Assert.Contains("UICityTopMenu/_lblGold: 2,000", next);

            // floor 2 costs one ticket: with the chest's, none is left and the code refuses
            play.Do("click UIInfiniteTower.OnClick_GoldChest", "click UIMsgBox.OnButtonYes", "wait 2", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            play.Do("click UIInfiniteTower.OnClick_GoldChest", "click UIMsgBox.OnButtonYes", "wait 2", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            play.Do("click UIInfiniteTower.OnClick_GoldChest", "click UIMsgBox.OnButtonYes", "wait 2", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            // After floor 1 the label read 3/5; the three chests above spend those three, so Start
            // meets zero tickets and shows the box.
            Assert.Contains(Box + "Not enough tickets.", play.Do("click UIInfiniteTower.OnClick_Start", "screen"));
        }
    }

    [Fact]
    public void AFriendShowsOnTheTowerFloorItReached()
    {
        using (Play alice = EnterCity("Alice"))
        {
            // The second guest joins the first guest's server and taps add on the suggested
            // player.
            Play bob = EnterCity("Bob", alice);
            bob.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "click UIPromoteFriendSimpleInfo.OnClick_Add", "wait 1");
            // After Restart the script only starts the game, with no second login, then accepts
            // the request from the request list and closes the friend popup.
            alice.Restart();
            alice.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3", "click UICityMenu.OnClick_Menu_Friend", "wait 1",
                "click UIReqFriendSimpleInfo.OnClick_Add", "wait 1", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            string floors = alice.Do("click UICityMenu.OnClickChallenge", "wait 1", "click UIPopupChallenge.OnClick_InfiniteTower", "wait 1", "screen");
            Assert.Contains("UIInfiniteTower/_dragPanelFloorList/_itemPrefab_1/FloorLabel: Floor 1", floors);
            // the friend icons of floor 1's row (the rows list the top floor first)
            foreach (UIInfiniteTowerFloorSimpleInfo row in UnityEngine.GameObject.Find("UIInfiniteTower").GetComponentsInChildren<UIInfiniteTowerFloorSimpleInfo>())
            {
                // The row is picked by its label text rather than by its place in the list, and
                // its handler is called directly.
                if (row.FloorLabel.text == "Floor 1") row.OnClick_FriendIcons();
            }
            // One frame lets the friend list fill before the dump.
            string friends = alice.Do("frames 1", "screen");
            Assert.Contains("UIInfiniteTower/_dragPanelFriendList/_itemPrefab_0/NicknameLabel: Lv 1 Bob", friends);
        }
    }

    [Fact]
    public void TheDailyDungeonOfTheDayIsPlayedForItsTicketsAndShowsItsResult()
    {
        using (Play play = EnterCity("Dungeon"))
        {
            // from the city's adventure hub
            Assert.Contains("UIPopupDailyDungeon/_ticketCountLabel: Tickets 3/3",
                play.Do("click UICityMenu.OnClickAdventure", "wait 1", "click UIPopupAdventure.OnClick_DailyDungeon", "wait 1", "screen"));

            // another day's dungeon is only shown
            DayType other = (DayType)(((int)System.DateTime.UtcNow.DayOfWeek + 7) % 7);
            play.Do("click UIPopupDailyDungeon.OnClick_" + (other == DayType.Mon ? "Monday" : other == DayType.Tue ? "Tuesday" : other == DayType.Wed ? "Wednesday"
                : other == DayType.Thu ? "Thursday" : other == DayType.Fri ? "Friday" : other == DayType.Sat ? "Saturday" : "Sunday"));
            Assert.Contains(Box + "Only today's dungeon is open.", play.Do("click UIPopupDailyDungeon.OnClick_Start", "screen"));

            // today's dungeon again from the hub
            play.Do("click UIMsgBox.OnButtonConfirm", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UIPopupAdventure.OnClick_DailyDungeon", "wait 1");
            // tickets is the count left after the run in that pass, so three runs take the label
            // from 2/3 down to 0/3.
            for (int tickets = 2; tickets >= 0; tickets--)
            {
                string result = play.Do("click UIPopupDailyDungeon.OnClick_Start", "frames 1", "wait 1", "screen");
                Assert.Contains("scene: Dungeon_Gold", result);
                // Each run pays 3000 gold at Normal grade; three runs add 9000, so the 10000
                // checked after the loop means the guest began with 1000.
                Assert.Contains("UIResultDailyDungeon/_rewardItem/_lblCount: × 3000", result);
                Assert.Contains("UIResultDailyDungeon/_lblDailyDungeonGrade: Normal", result);
                string back = play.Do("click UIResultDailyDungeon.OnClick_Exit", "wait 3", "screen");
                Assert.Contains("popups: UIPopupAdventure, UIPopupDailyDungeon\n", back);
                // At zero the label switches to its other wording with the count in parentheses,
                // reading "No tickets left (0/3".
                Assert.Contains("UIPopupDailyDungeon/_ticketCountLabel: " + (tickets > 0 ? "Tickets " : "No tickets left (") + tickets + "/3", back);
            }
            Assert.Equal(10000, NetModule.General_GetUserInfo().mGold);
            Assert.Contains(Box + "No dungeon tickets left today.", play.Do("click UIPopupDailyDungeon.OnClick_Start", "screen"));
        }
    }

    [Fact]
    public void TheArenaListsTheRankingAndChargesItsSearchingPointsForRubies()
    {
        using (Play first = EnterCity("First"))
        {
            // The second guest joins the first guest's server, so the ranking lists both, the
            // earlier guest in row 0.
            Play play = EnterCity("Second", first);
            string arena = play.Do("click UICityMenu.OnClickChallenge", "wait 1", "click UIPopupChallenge.OnClick_Arena", "wait 1", "screen");
            Assert.Contains("UIArenaSingle/_dragPanelRankerList/_itemPrefab_0/CharNameLabel: First", arena);
            Assert.Contains("UIArenaSingle/_dragPanelRankerList/_itemPrefab_1/CharNameLabel: Second", arena);
            Assert.Contains("UIArenaSingle/_lblSearchingPoint: 5/5", arena);
            Assert.Contains("popups: UIPopupChallenge, UIArenaSingle, UIPopupUserDetailInfo\n", play.Do("click UIArenaRankerSimpleInfo.OnClick_DetailInfo", "wait 1", "screen"));
            Assert.Contains("UIArenaSeasonReward/_dragPanelRewardList/_itemPrefab_2/RankLabel: 3%~10%",
                play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UIArenaSingle.OnClick_SeasonReward", "wait 1", "screen"));

            string charge = play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UIArenaSingle.OnClick_ChargeSearchingPoint", "wait 1", "screen");
            // The charge popup offers 3 charges at 50 rubies each.
            Assert.Contains("UIArenaChargeSearchingPoint/ChargeCountLabel: 3", charge);
            Assert.Contains("UIArenaChargeSearchingPoint/ChargeRubyPriceLabel: 50", charge);
            string charged = play.Do("click UIArenaChargeSearchingPoint.OnClick_Charge", "wait 1", "screen");
            Assert.Contains("popups: UIPopupChallenge, UIArenaSingle\n", charged);
            // 50 rubies left after paying 50 means the guest began with 100; the charges left drop
            // from 3 to 2.
            Assert.Contains("UICityTopMenu/_lblCash: 50", charged);
            Assert.Equal(2, GameMgr.Inst.UserInfo.ArenaRemainResetTicketcount);

            // the second charge spends the last rubies; the third lacks them and the code's box says so
            play.Do("click UIArenaSingle.OnClick_ChargeSearchingPoint", "wait 1", "click UIArenaChargeSearchingPoint.OnClick_Charge", "wait 1");
            Assert.Equal(0, NetModule.General_GetUserInfo().mRuby);
            string lacking = play.Do("click UIArenaSingle.OnClick_ChargeSearchingPoint", "wait 1", "click UIArenaChargeSearchingPoint.OnClick_Charge", "wait 1", "screen");
            // Lacking rubies, the charge popup stays open over the arena, and the charge count
            // stays at 1 because nothing was spent.
            Assert.Contains("popups: UIPopupChallenge, UIArenaSingle, UIArenaChargeSearchingPoint\n", lacking);
            Assert.Equal(1, GameMgr.Inst.UserInfo.ArenaRemainResetTicketcount);
        }
    }
}
