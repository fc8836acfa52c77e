/*
 * Plays the search hub end to end with Play hosts that share one server. NewPlayer signs in a
 * fresh guest with a nickname and clears the lobby offers. Friends has Bob send a request and
 * restarts Alice so she can accept it. OpenSearch and OpenSearchMap walk from the city menu to the
 * hub and to the Eastern Lerad map. Tests click through dispatches, confirmations, mines, plunder
 * and chest boxes. Instead of waiting, they move the server's clock with Calls.ClockShift, which
 * is set to an offset rather than added to. They check both the printed screen and direct
 * NetModule calls.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The search hub's screens, opened from the city's adventure hub: the search map (a friend sent
/// out, the result confirmed, finished at once, a friend lost in a bar looked for), the chest box
/// and the mines (dig with a friend defending, its progress and collection, a plunder by another
/// account and its result).
/// </summary>
public class SearchMineTests
{
    /// <summary>
    /// Passing another player puts the new host on that player's server, which is what lets the two
    /// accounts meet.
    /// </summary>
    static Play NewPlayer(string name, Play other = null)
    {
        Play play = new Play(other != null ? other.Server : null);
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        // The offers opened at lobby entry would otherwise sit over the city and its menu buttons.
        play.CloseOffers();
        return play;
    }

    static string OpenSearch(Play play)
    {
        return play.Do("click UICityMenu.OnClickAdventure", "wait 1", "click UIPopupAdventure.OnClick_Search", "wait 1", "screen");
    }

    // Alice and Bob are friends (Bob asked, Alice accepted), and Alice plays.
    static Play Friends(out Play bob)
    {
        Play alice = NewPlayer("Alice");
        bob = NewPlayer("Bob", alice);
        // Bob's click on the suggested-friend row sends the request.
        bob.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "click UIPromoteFriendSimpleInfo.OnClick_Add", "wait 1");
        // Alice starts again so her new sign-in and lobby load pick up the pending request.
        alice.Restart();
        alice.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3");
        alice.CloseOffers();
        // After accepting, the back key closes the friend popup so the city menu can be used.
        alice.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1",
            "click UIReqFriendSimpleInfo.OnClick_Add", "wait 1", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
        return alice;
    }

    // The search map, Eastern Lerad chosen.
    static string OpenSearchMap(Play play)
    {
        // The search map is reached only through the hub popup, so the hub is opened first.
        OpenSearch(play);
        return play.Do("click UIPopupSearch.OnClick_Search", "wait 1", "click UISearchMap.OnClick_SelectSearchMap EasternLerad", "screen");
    }

    /// <summary>
    /// Selects the first friend row on the map. Bob is Alice's only friend.
    /// </summary>
    const string SendBob = "click UISearchMapUserSimpleInfo.OnClick_Select";

    [Fact]
    public void AFriendIsSentOnASearchAndTheResultIsConfirmedIntoTheAccount()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            string map = OpenSearchMap(alice);
            Assert.Contains("UISearchMap/_lblRegionName: Eastern Lerad", map);
            Assert.Contains("_detailInfo1: Lv 1 Bob", map);
            string sent = alice.Do(SendBob, "click UISearchMap.OnClick_Dispatch", "wait 1", "screen");
            // Sending costs gold: the new account's 1,000 drops to 900.
            Assert.Contains("UICityTopMenu/_lblGold: 900", sent);
            Assert.Contains("_lblStatus: Out on a job", sent);
            // Confirming before the search has run its time is refused by the server.
            Assert.Equal(GameServer.GameCalls.ErrNotReady, NetModule.SearchMap_ConfirmResult(new System.Collections.Generic.List<long> { 1 }).mResult);

            // An hour on the server clock is enough for the search to finish.
            alice.Server.Calls.ClockShift = TimeSpan.FromHours(1);
            string confirmed = alice.Do("click UISearchMap.OnClick_ConfirmResult", "wait 1", "screen");
            // The 500 gold reward brings 900 up to 1,400, which the top bar formats with a
            // separator.
            Assert.Contains("_lblResult: 500", confirmed);
            Assert.Contains("UICityTopMenu/_lblGold: 1,400", confirmed);
            Assert.Contains("_lblStatus: Resting", confirmed);
            Assert.Equal(1400, NetModule.General_GetUserInfo().mGold);
        }
    }

    [Fact]
    public void ASearchSentBeforeANewStartIsConfirmedAfterIt()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            OpenSearchMap(alice);
            alice.Do(SendBob, "click UISearchMap.OnClick_Dispatch", "wait 1");
            // The dispatch is kept on the server, so it survives the restart and can be confirmed
            // afterwards.
            alice.Restart();
            alice.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3");
            alice.CloseOffers();
            alice.Server.Calls.ClockShift = TimeSpan.FromHours(1);
            OpenSearchMap(alice);
            string confirmed = alice.Do("click UISearchMap.OnClick_ConfirmResult", "wait 1", "screen");
            Assert.Contains("_lblResult: 500", confirmed);
            Assert.Contains("_lblStatus: Resting", confirmed);

            // a day later Bob is free again: he may defend a vein, and the region takes him on a new search
            alice.Server.Calls.ClockShift = TimeSpan.FromDays(1);
            alice.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UIPopupSearch.OnClick_Mine", "wait 1");
            MineRow(0).OnClick_MineInfo();
            Assert.Contains("UIPopupMineDefense/_lblDefenseUserName: Bob", alice.Do("wait 1", "click UIScrollMineUserInfo.OnClick_Select", "wait 1", "screen"));
            // Two back keys close the defense and mine popups and return to the hub.
            alice.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1",
                "click UIPopupSearch.OnClick_Search", "wait 1", "click UISearchMap.OnClick_SelectSearchMap EasternLerad");
            Assert.Contains("_lblStatus: Out on a job", alice.Do(SendBob, "click UISearchMap.OnClick_Dispatch", "wait 1", "screen"));
        }
    }

    [Fact]
    public void ASearchIsFinishedAtOnceForRubiesAndTheRubiesThatDoNotPayShowTheBox()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            OpenSearchMap(alice);
            // The immediate finish takes rubies: the new account's 100 drop to 20.
            string finished = alice.Do(SendBob, "click UISearchMap.OnClick_Dispatch", "click UISearchMap.OnClick_CompleteImmediately", "wait 1",
                "click UISearchMap.OnClick_ConfirmResult", "wait 1", "screen");
            Assert.Contains("UICityTopMenu/_lblCash: 20", finished);
            Assert.Contains("_lblResult: 500", finished);

            // Bob woken and sent again: 20 rubies do not finish it
            string refused = alice.Do("click UISearchMap.OnClick_WakeupRestUser", SendBob, "click UISearchMap.OnClick_Dispatch",
                "click UISearchMap.OnClick_CompleteImmediately", "wait 1", "screen");
            Assert.Contains("Not enough rubies", refused);
            Assert.Equal(20, NetModule.General_GetUserInfo().mRuby);
        }
    }

    [Fact]
    public void AFriendLostInABarIsLookedForThere()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            OpenSearchMap(alice);
            // The first run is finished and confirmed at once. The second is only dispatched, and
            // it is the one confirmed an hour later.
            alice.Do(SendBob, "click UISearchMap.OnClick_Dispatch", "click UISearchMap.OnClick_CompleteImmediately", "click UISearchMap.OnClick_ConfirmResult",
                "click UISearchMap.OnClick_WakeupRestUser", SendBob, "click UISearchMap.OnClick_Dispatch", "wait 1");
            alice.Server.Calls.ClockShift = TimeSpan.FromHours(1);
            Assert.Contains("_lblResult: Went missing", alice.Do("click UISearchMap.OnClick_ConfirmResult", "wait 1", "screen"));

            string found = alice.Do("click UIMissingUserButton.OnClick_DetectMissingPerson", "wait 1", "screen");
            Assert.Contains("UIMissingHunterInfo/CharNickName: Bob", found);
            int gold = NetModule.General_GetUserInfo().mGold;
            // The gold after the search varies, so any of the three totals is accepted. The top
            // bar has to show the same total with separators.
            Assert.Contains(gold, new[] { 1100, 1300, 1500 });
            Assert.Contains("UICityTopMenu/_lblGold: " + gold.ToString("#,0"), alice.Do("click UIMissingHunterInfo.OnClick_Exit", "wait 1", "screen"));
            // The missing-user button is gone once the lost friend has been found.
            Assert.Null(UnityEngine.Object.FindObjectOfType<UIMissingUserButton>());
        }
    }

    // The mine list's row of that place (the list puts a vein being dug after a plunder chance).
    static UIScrollMineInfo MineRow(int place)
    {
        // Rows are matched by name, so this returns null when no row has that place.
        return Array.Find(UnityEngine.Object.FindObjectOfType<UIPopupMine>().GetComponentsInChildren<UIScrollMineInfo>(), row => row.name == "_itemPrefab_" + place);
    }

    [Fact]
    public void AMineIsDugWithAFriendDefendingAndCollected()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            OpenSearch(alice);
            // Row 0 is the unused vein. After the dig starts, the vein being dug shows as row 1.
            Assert.Contains("UIPopupMine/_dragPanelMineList/_itemPrefab_0/StatusText: An untouched vein", alice.Do("click UIPopupSearch.OnClick_Mine", "wait 1", "screen"));
            MineRow(0).OnClick_MineInfo();
            string defense = alice.Do("wait 1", "click UIScrollMineUserInfo.OnClick_Select", "wait 1", "screen");
            Assert.Contains("UIPopupMineDefense/_lblMineName: Vein of Eastern Lerad", defense);
            Assert.Contains("UIPopupMineDefense/_lblDefenseUserName: Bob", defense);

            string digging = alice.Do("click UIPopupMineDefense.OnClick_OK", "wait 1", "screen");
            Assert.Contains("popups: UIPopupAdventure, UIPopupSearch, UIPopupMine\n", digging);
            // A dig runs 12 hours.
            Assert.Contains("_itemPrefab_1/RemainTimeText: 12 hours left", digging);

            // half the dig later: half its gold, and the friend cannot be sent elsewhere
            alice.Server.Calls.ClockShift = TimeSpan.FromHours(6);
            MineRow(1).OnClick_MineInfo();
            string progress = alice.Do("wait 1", "screen");
            // Six hours in, half of the 6,000 gold has been dug.
            Assert.Contains("UIMineProgress/_lblGold: Gold: 3,000 / 6,000", progress);
            Assert.Contains("UIMineProgress/_lblConsumeTime: 6 hours left", progress);
            // While Bob defends the mine he is listed as unavailable, with status 2.
            Assert.Equal(2, NetModule.SearchMap_GetListUnableFriend().mlistUnableUsingFriend[0].mStatus);

            alice.Do("click UIMineProgress.OnClick_OK", "wait 1");
            // A 12-hour offset means the dig is over.
            alice.Server.Calls.ClockShift = TimeSpan.FromHours(12);
            MineRow(1).OnClick_MineInfo();
            Assert.Contains("UIMineProgress/_lblStatus: Digging is done.", alice.Do("wait 1", "screen"));
            string collected = alice.Do("click UIMineProgress.OnClick_OK", "wait 1", "screen");
            // Collecting the 6,000 adds to the starting 1,000, and the row for the dug vein
            // disappears.
            Assert.Contains("UICityTopMenu/_lblGold: 7,000", collected);
            Assert.Contains("popups: UIPopupAdventure, UIPopupSearch, UIPopupMine\n", collected);
            Assert.DoesNotContain("_itemPrefab_1/StatusText", collected);
            Assert.Equal(7000, NetModule.General_GetUserInfo().mGold);
        }
    }

    [Fact]
    public void AFriendIsListedWithTheFiguresOfHisLeadingCharacter()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            // the combat power of his leading preset, as his preset screen counts it
            Assert.Contains("_dragPnl_FriendList/_itemPrefab_0/_lblMata: 195", alice.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "screen"));
            // his attack and armour, as the plunder screens work them out
            alice.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            OpenSearch(alice);
            alice.Do("click UIPopupSearch.OnClick_Mine", "wait 1");
            MineRow(0).OnClick_MineInfo();
            // Attack / armour, as shown on the mine defense screen.
            Assert.Contains("UIPopupMineDefense/_dragPanelFriendList/_itemPrefab_0/Info2: 85 / 35", alice.Do("wait 1", "screen"));
            // two days after his last sign-in
            alice.Server.Calls.ClockShift = TimeSpan.FromDays(2);
            // The 60 seconds of slack cover the time the test itself takes after Bob's sign-in.
            Assert.InRange(NetModule.Friend_GetLinkList().mListUserInfo[0].mPassConnectTime, 2 * 86400, 2 * 86400 + 60);
        }
    }

    [Fact]
    public void ASecondAccountPlundersTheFirstsMineAndReachesTheResult()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            OpenSearch(alice);
            alice.Do("click UIPopupSearch.OnClick_Mine", "wait 1");
            MineRow(0).OnClick_MineInfo();
            // Alice starts digging with Bob defending, and six hours pass.
            alice.Do("wait 1", "click UIScrollMineUserInfo.OnClick_Select", "click UIPopupMineDefense.OnClick_OK", "wait 1");
            alice.Server.Calls.ClockShift = TimeSpan.FromHours(6);

            // Bob starts again so his lobby loads with the mine state at the shifted clock.
            bob.Restart();
            bob.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3");
            bob.CloseOffers();
            OpenSearch(bob);
            Assert.Contains("_itemPrefab_1/StatusText: A chance to plunder", bob.Do("click UIPopupSearch.OnClick_Mine", "wait 1", "screen"));
            MineRow(1).OnClick_MineInfo();
            string targets = bob.Do("wait 1", "screen");
            Assert.Contains("UIPopupMinePlunderTarget/PlunderTargetInfos0/OwnerCharName: Alice", targets);
            // 600 gold is up for plunder at this point of the dig.
            Assert.Contains("UIPopupMinePlunderTarget/PlunderTargetInfos0/GoldCount: 600", targets);

            // the countdown, then the fight: the vein's defender stands in the stage with the figures
            // the popup showed, and the stage holds until the defender falls
            string countdown = bob.Do("click UIMinePlunderTargetInfo.OnClick_Plunder", "wait 1", "screen");
            Assert.Contains("UIPopupMinePlunderStart/_lblCountDown: 3", countdown);
            Assert.Contains("UIPopupMinePlunderStart/_lblTargetAttack: 85", countdown);
            // The three-second countdown runs out and the fight scene starts.
            bob.Do("wait 3");
            CommonChar defender = InGameMain.Inst.PVPEnemy;
            Assert.Equal(85, Mathf.RoundToInt(defender.CharProp.GetAttackPower()));
            Assert.False(InGameMain.Inst.IsCleared);
            // The battle does not end on its own, because the stage holds until the defender dies.
            BattleTests.TouchUntilDead(bob, defender);
            string result = bob.Do("frames 1", "screen");
            Assert.Contains("scene: Stage_EasternLerad", result);
            Assert.Contains("UIResultMinePlunder/_lblTitle: Plunder won", result);
            Assert.Contains("UIResultMinePlunder/_lblGoldCount: 600", result);
            // Bob's 1,000 plus the 600 plundered.
            Assert.Equal(1600, NetModule.General_GetUserInfo().mGold);
            Assert.Contains("UICityTopMenu/_lblGold: 1,600", bob.Do("click UIResultMinePlunder.OnButtonToOutgame", "wait 3", "screen"));

            // the owner sees the raider, and keeps what is left
            alice.Restart();
            alice.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3");
            alice.CloseOffers();
            OpenSearch(alice);
            alice.Do("click UIPopupSearch.OnClick_Mine", "wait 1");
            MineRow(1).OnClick_MineInfo();
            string raided = alice.Do("wait 1", "screen");
            Assert.Contains("UIMineProgress/_dragPanelFriendList/_itemPrefab_0/Info1: Lv 1 Bob", raided);
            // The 3,000 dug at six hours, minus the 600 plundered.
            Assert.Contains("UIMineProgress/_lblGold: Gold: 2,400 / 6,000", raided);
        }
    }

    static bool BadgeShown(string button)
    {
        // The hub's button is read from a private field named by the argument. Its badge object is
        // then read from NSUIBadgeButton's private field.
        object badge = typeof(UIPopupSearch).GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UnityEngine.Object.FindObjectOfType<UIPopupSearch>());
        return ((GameObject)typeof(NSUIBadgeButton).GetField("_goBadgeNew", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(badge)).activeSelf;
    }

    [Fact]
    public void TheSearchHubBadgesTheChestBoxWhileABoxCanBeSetOrOpened()
    {
        using (Play play = NewPlayer("Alice"))
        {
            Assert.Contains("popups: UIPopupAdventure, UIPopupSearch\n", OpenSearch(play));
            Assert.True(BadgeShown("_btnChestbox"));
            // A new account has two mines.
            Assert.Equal(2, NetModule.General_GetCityInfo().mMineCount);

            // every box set and counting down: no badge
            play.Do("click UIPopupSearch.OnClick_Chestbox", "wait 1", "click UIChestbox.OnClick_NormalBox", "click UIChestbox.OnClick_NormalBox",
                "click UIChestbox.OnClick_RareBox", "wait 1", "click UIChestbox.OnClick_Exit", "wait 1");
            Assert.False(BadgeShown("_btnChestbox"));
            play.Server.Calls.ClockShift = TimeSpan.FromHours(3);
            // Three hours later one box has finished counting down.
            Assert.Equal(1, NetModule.General_GetCityInfo().mOpenChestCompleteCnt);
        }
    }

    [Fact]
    public void AChestBoxIsAssignedFinishedAtOnceForRubiesAndItsRewardsAreInTheInventory()
    {
        using (Play play = NewPlayer("Alice"))
        {
            OpenSearch(play);
            string box = play.Do("click UIPopupSearch.OnClick_Chestbox", "wait 1", "screen");
            Assert.Contains("UIChestbox/_lblNormalBoxCount: x 2", box);
            string assigned = play.Do("click UIChestbox.OnClick_NormalBox", "wait 1", "screen");
            // A three-hour timer, read about a second after it starts. Finishing it now costs 30
            // rubies.
            Assert.Contains("UIChestbox/_chestBoxItems0/_lblRemainTime: 02:59:59", assigned);
            Assert.Contains("UIChestbox/_chestBoxItems0/_cost: 30", assigned);
            Assert.Contains("UIChestbox/_lblNormalBoxCount: x 1", assigned);

            // Item count held before opening, used to check that the reward added items.
            int held = Held(NetModule.GetItemList());
            string opened = play.Do("click UIChestboxItem.OnClick_Select", "wait 1", "click UIMsgBox.OnButtonYes", "wait 2", "screen");
            Assert.Contains("UIChestbox/_lblRewardTitle: Chest box", opened);
            Assert.Contains("UIChestbox/_gridParentRewardItem/UIGameItemSimpleIconInfo/_lblItemName: ", opened);
            // 100 rubies minus the 30 paid.
            Assert.Contains("UICityTopMenu/_lblCash: 70", opened);
            masquerade_netmodule.ResGetItemList server = NetModule.GetItemList();
            Assert.True(Held(server) > held);
            ItemMgr items = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr();
            // Every stack the server reports must have the same count in the client's ItemMgr.
            foreach (ItemInfo item in server.mItemList) Assert.Equal(item.mCnt, items.GetItemCount(item.mIdx));
        }
    }

    static int Held(masquerade_netmodule.ResGetItemList list)
    {
        // Adds up the counts of all stacks, so a reward that only grows an existing stack still
        // raises the total.
        int count = 0;
        foreach (ItemInfo item in list.mItemList) count += item.mCnt;
        return count;
    }

    [Fact]
    public void ARareChestBoxTheRubiesDoNotPayForShowsTheRubyBox()
    {
        using (Play play = NewPlayer("Alice"))
        {
            OpenSearch(play);
            play.Do("click UIPopupSearch.OnClick_Chestbox", "wait 1", "click UIChestbox.OnClick_RareBox", "wait 1");
            // The ruby box is not open before the select.
            Assert.Null(UnityEngine.Object.FindObjectOfType<UIMsgBoxGoodsInSufficient>());
            string refused = play.Do("click UIChestboxItem.OnClick_Select", "wait 1", "screen");
            Assert.Contains("_uiMsgBoxGoodsInSufficient/_msg: Not enough rubies.", refused);
            // The rare box costs 150, more than the 100 rubies held.
            Assert.Contains("UIChestbox/_chestBoxItems0/_cost: 150", refused);
            // the server refuses it as well
            Assert.Equal(GameServer.GameCalls.ErrNotEnoughRuby, NetModule.Chestbox_CompleteImmediately(0).mResult);
            // The rubies stay at 100 after both refusals.
            Assert.Equal(100, NetModule.General_GetUserInfo().mRuby);
        }
    }
}
