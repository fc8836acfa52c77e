/*
 * Drives the game client through scripted UI steps to check the social features from end to end,
 * asserting on the screen text that a Do call returns when its last step is "screen". NewPlayer
 * creates an account on a device, Again restarts a device that already has one, and Friends links
 * two accounts before a scenario starts. Several Play objects share one server by passing
 * alice.Server, so one account sees another's actions only after its device restarts through
 * Again. Rules that depend on time are checked by setting the server's ClockShift, which the steps
 * that follow then see.
 */
using Xunit;

/// <summary>
/// Friends, mail, missions, achievements and the quest list, with two accounts on one server (a
/// second device is a second Play on the same server; a device starts again to play its account).
/// </summary>
public class SocialTests
{
    /// <summary>
    /// Creates a new guest account: it logs in, confirms the two-button box, sets the nickname and
    /// starts the game, then closes the offers before taking the screen. The screen text is
    /// returned so callers can assert on the first view after sign-up.
    /// </summary>
    static string NewPlayer(Play play, string name)
    {
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        play.CloseOffers();
        return play.Do("screen");
    }

    /// <summary>
    /// Only game start is pressed after the restart, because the account and its nickname already
    /// exist on this device. This restart is how a device picks up what other accounts did on the
    /// shared server.
    /// </summary>
    static string Again(Play play)
    {
        play.Restart();
        play.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3");
        play.CloseOffers();
        return play.Do("screen");
    }

    // Alice and Bob are friends (Bob asked, Alice accepted) and Alice plays again.
    static Play Friends(out Play bob)
    {
        Play alice = new Play();
        NewPlayer(alice, "Alice");
        // Bob is made on Alice's server so that both accounts share one server state.
        bob = new Play(alice.Server);
        NewPlayer(bob, "Bob");
        // Bob adds Alice from the promoted list. As the next test shows, Alice is row 0 there, the
        // only other account on the server.
        bob.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "click UIPromoteFriendSimpleInfo.OnClick_Add", "wait 1");
        // Alice must restart before she opens the friend popup, or Bob's request would not be in
        // her request list yet.
        Again(alice);
        // Alice accepts and her friend popup is left open, so callers that go on to another menu
        // first close it through LobbyMgr.OnClick_ExitByFirstPopup.
        alice.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "click UIReqFriendSimpleInfo.OnClick_Add", "wait 1");
        return alice;
    }

    [Fact]
    public void OneAsksTheOtherAsAFriendAndTheOtherAccepts()
    {
        using (Play alice = new Play())
        {
            NewPlayer(alice, "Alice");
            Play bob = new Play(alice.Server);
            NewPlayer(bob, "Bob");
            string asked = bob.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "screen");
            Assert.Contains("UIPopupFriends/_dragPnl_PromoteFriendList/_itemPrefab_0/_lblNickName: Lv 1 Alice", asked);
            // The whole screen is searched for the name, so Alice must be gone from every list on
            // Bob's screen once he has asked her.
            Assert.DoesNotContain("Alice", bob.Do("click UIPromoteFriendSimpleInfo.OnClick_Add", "wait 1", "screen"));

            Again(alice);
            string request = alice.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "screen");
            Assert.Contains("UIPopupFriends/_dragPnl_ReqFriendList/_itemPrefab_0/_lblNickName: Lv 1 Bob", request);
            string accepted = alice.Do("click UIReqFriendSimpleInfo.OnClick_Add", "wait 1", "screen");
            Assert.Contains("UIPopupFriends/_dragPnl_FriendList/_itemPrefab_0/_lblNickName: Lv 1 Bob", accepted);
            // Accepting moves Bob from the request list to the friend list, so the request list
            // has no row 0 left.
            Assert.DoesNotContain("_dragPnl_ReqFriendList/_itemPrefab_0/_lblNickName", accepted);

            // Bob restarts to see the acceptance from his side.
            Again(bob);
            Assert.Contains("UIPopupFriends/_dragPnl_FriendList/_itemPrefab_0/_lblNickName: Lv 1 Alice", bob.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "screen"));
        }
    }

    [Fact]
    public void AFriendsGiftArrivesAsMailAndIsTakenOncePerDay()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            // The first gift goes through without a message box, and the second click on the same
            // day tests the daily limit.
            alice.Do("click UIFriendGameSimpleInfo.OnClick_SendGift", "wait 1");
            // a second gift the same day: the server's refusal in the popup's box
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: You already sent this friend a gift today.",
                alice.Do("click UIFriendGameSimpleInfo.OnClick_SendGift", "wait 1", "screen"));

            Again(bob);
            string mail = bob.Do("click UICityTopMenu.OnClickPost", "wait 1", "screen");
            Assert.Contains("UIPopupPost/_dragPnl_PostList/_itemPrefab_0/_lblTitle: A gift from Alice", mail);
            Assert.Contains("_itemPrefab_0/_uiRewardItem/_lblItemName: Friendship point", mail);
            Assert.Contains("UIPopupPost/_dragPnl_PostList/_itemPrefab_1/_lblTitle: Welcome", mail);
            // The gift waits in the mail as Friendship point, and the point total stays at 0 until
            // the post's reward is taken.
            Assert.Equal(0, NetModule.General_GetUserInfo().mFriendPoint);

            bob.Do("click UIScrollPostContent.OnClick_Reward", "wait 1");
            // Taking the post's reward raises the points from 0 to 20, and a second take on the
            // same post is refused with a message box.
            Assert.Equal(20, NetModule.General_GetUserInfo().mFriendPoint);
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: There is no gift to take in this post.",
                bob.Do("click UIScrollPostContent.OnClick_Reward", "wait 1", "screen"));
        }
    }

    [Fact]
    public void AMissionCompletesAfterItsActionAndItsRewardIsTakenOnce()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            // The friend popup that Friends left open is closed first, then the mission list is
            // read before any gift is sent.
            string before = alice.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UICityMenu.OnClick_Menu_Mission", "wait 1", "screen");
            Assert.Contains("_itemPrefab_0/_lblTitle: Send a gift to a friend", before);
            // The gift mission starts at 0 of 1, under a daily master mission.
            Assert.Contains("_itemPrefab_0/_lblReteGoal: 0/1", before);
            Assert.Contains("UIPopupMission/_lblMasterTitle: Finish the daily missions", before);

            alice.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UICityMenu.OnClick_Menu_Friend", "wait 1",
                "click UIFriendGameSimpleInfo.OnClick_SendGift", "wait 1", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            string done = alice.Do("click UICityMenu.OnClick_Menu_Mission", "wait 1", "screen");
            Assert.Contains("_itemPrefab_0/_lblReteGoal: 1/1", done);
            // The mission is complete at 1/1 but not yet taken, so gold is still 1,000.
            Assert.Contains("_lblGold: 1,000", done);

            string taken = alice.Do("click UIScrollMissionContent.OnClick_RewardButton", "wait 1", "screen");
            // Taking the reward adds 1,000 gold, giving 2,000, and the button then reads Taken.
            Assert.Contains("_lblGold: 2,000", taken);
            Assert.Contains("_itemPrefab_0/_lblRewardBtnPossible: Taken", taken);

            // taken already: the server's refusal in the mission popup's own box
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: This mission is not complete, or its reward was taken.",
                alice.Do("click UIScrollMissionContent.OnClick_RewardButton", "wait 1", "screen"));

            // the reward counts for the daily master mission
            Assert.Contains("UIPopupMission/_lblMasterReteGoal: 1/3", alice.Do("press GameUIMgr/_uiMsgBox/_button_OneCount", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1",
                "click UICityMenu.OnClick_Menu_Mission", "wait 1", "screen"));

            // a day on, on the server's clock: the gift and the mission's reward once more, and the
            // welcome post has a day less
            alice.Server.Calls.ClockShift = System.TimeSpan.FromDays(1);
            // After the shift of one day a second gift goes through and the mission's reward can
            // be taken again, so gold goes from 2,000 to 3,000.
            Assert.Contains("_lblGold: 3,000", alice.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UICityMenu.OnClick_Menu_Friend", "wait 1",
                "click UIFriendGameSimpleInfo.OnClick_SendGift", "wait 1", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1",
                "click UICityMenu.OnClick_Menu_Mission", "wait 1", "click UIScrollMissionContent.OnClick_RewardButton", "wait 1", "screen"));
            // Only the text up to the colon is matched, so the rest of the remaining time doesn't
            // affect the check.
            Assert.Contains("RemainTime: 695:", alice.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UICityTopMenu.OnClickPost", "wait 1", "screen"));
        }
    }

    [Fact]
    public void TheWeeklyMissionOfANewFriendRevealsARandomBoxDraw()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            // The inventory count is read before the reveal, so the test can check that exactly
            // one item is added.
            int held = GameMgr.Inst.UserInfo.GetItemMgr().GetInventoryItemCount();
            string reveal = alice.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1", "click UICityMenu.OnClick_Menu_Mission", "wait 1", "click UIPopupMission.OnClick_TabWeekly",
                "click UIScrollMissionContent.OnClick_RewardButton", "wait 1", "screen");
            // The trailing newline makes sure no other popup is listed after the reveal, which
            // lies above the mission popup.
            Assert.Contains("popups: UIPopupMission, UIPopupShopGachaItemOpen\n", reveal);
            // Either of the two item names passes, because the draw is random.
            Assert.Matches("_grpGachaItemOne/_lblName: (Iron Sword|Copper Necklace)\n", reveal);
            // the drawn item is added once the reveal has opened the box
            alice.Do("wait 2");
            // The item count is checked only after the wait, because the item is added once the
            // reveal has opened the box.
            Assert.Equal(held + 1, GameMgr.Inst.UserInfo.GetItemMgr().GetInventoryItemCount());
        }
    }

    [Fact]
    public void TheAchievementsListTheirProgressByCategory()
    {
        Play bob;
        using (Play alice = Friends(out bob))
        {
            // One gift is sent first, so both Social achievements show progress 1: 1/5 for the
            // first row and 1/10 for Generous.
            string list = alice.Do("click UIFriendGameSimpleInfo.OnClick_SendGift", "wait 1", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1",
                "click UICityMenu.OnClick_Menu_Achievement", "wait 1", "screen");
            Assert.Contains("popups: UIPopupAchievement\n", list);
            Assert.Contains("_dragPnl_CategoryList/_itemPrefab_0/_lblTitle: Social", list);
            Assert.Contains("_dragPnl_CategoryList/_itemPrefab_1/_lblTitle: Normal", list);
            Assert.Contains("_dragPnl_AchievementList/_itemPrefab_0/_lblReteGoal: 1/5", list);
            Assert.Contains("_dragPnl_AchievementList/_itemPrefab_1/_lblTitle: Generous", list);
            Assert.Contains("_dragPnl_AchievementList/_itemPrefab_1/_lblReteGoal: 1/10", list);
        }
    }

    [Fact]
    public void AnotherPlatformAccountOfTheDeviceIsInvitedOnce()
    {
        using (Play play = new Play())
        {
            // One device signs in as alpha, signs out, then signs in as beta and creates the
            // nickname Beta. The friend popup of beta then lists alpha for an invitation.
            string friends = play.Do("wait 3", "click UITitle.OnClick_HiveLogin", "input UITitle._inputAccountLoginID alpha", "input UITitle._inputAccountPassword pw",
                "click UITitle.OnClick_OK_Login", "wait 1", "click UITitle.OnClick_HiveLogout",
                "click UITitle.OnClick_HiveLogin", "input UITitle._inputAccountLoginID beta", "input UITitle._inputAccountPassword pw", "click UITitle.OnClick_OK_Login", "wait 1",
                "input UITitle._inputNickName Beta", "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3",
                "click UICityMenu.OnClick_Menu_Friend", "wait 1", "screen");
            Assert.Contains("UIPopupFriends/_dragPnl_SNSInviteList/_itemPrefab_0/_lblNickName: alpha", friends);

            // Clicking an invite row asks for confirmation with the row's name before anything is
            // sent.
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: Invite alpha to the game?", play.Do("click UIFriendSNSInviteSimpleInfo.OnClick", "screen"));
            // invited: the row takes no second invite, also when the popup opens again
            string again = play.Do("click UIMsgBox.OnButtonYes", "click UIFriendSNSInviteSimpleInfo.OnClick", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1",
                "click UICityMenu.OnClick_Menu_Friend", "wait 1", "click UIFriendSNSInviteSimpleInfo.OnClick", "screen");
            Assert.Contains("_dragPnl_SNSInviteList/_itemPrefab_0/_lblNickName: alpha", again);
            // No message box after the later clicks shows that an invited row takes no second
            // invite, both in the same popup and after it opens again.
            Assert.DoesNotContain("message box", again);
        }
    }

    [Fact]
    public void TheInviteTabListsTheInviteRewards()
    {
        using (Play play = new Play())
        {
            NewPlayer(play, "Alice");
            string tab = play.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "screen");
            // The invite reward tab lists one row for each reward step, each with a count and a
            // content.
            Assert.Contains("UIPopupFriends/_dragPnl_SNSInviteRewardList/_itemPrefab_0/_lblInviteRewardCount: 1 friend invited", tab);
            Assert.Contains("_dragPnl_SNSInviteRewardList/_itemPrefab_0/_lblInviteRewardContent: Friendship point x100", tab);
            Assert.Contains("_dragPnl_SNSInviteRewardList/_itemPrefab_3/_lblInviteRewardContent: Power Stone x5", tab);
        }
    }

    // The sort drop-down's choice orders the lists and names what the rows show: the combat power,
    // or the time since the last sign-in (Alice's three days, Bob's two).
    [Fact]
    public void TheFriendListsAreSortedByTheTimeSinceSignInEachWay()
    {
        using (Play alice = new Play())
        {
            NewPlayer(alice, "Alice");
            // Alice signs up on day 0, Bob on day 1 and Carol on day 3. Seen from day 3, Alice
            // signed in three days ago and Bob two.
            alice.Server.Calls.ClockShift = System.TimeSpan.FromDays(1);
            NewPlayer(new Play(alice.Server), "Bob");
            alice.Server.Calls.ClockShift = System.TimeSpan.FromDays(3);
            Play carol = new Play(alice.Server);
            NewPlayer(carol, "Carol");
            const string Row = "UIPopupFriends/_dragPnl_PromoteFriendList/_itemPrefab_";
            // The default sort shows the combat power label on each row.
            Assert.Contains(Row + "0/_lblMata: ", carol.Do("click UICityMenu.OnClick_Menu_Friend", "wait 1", "screen"));

            // Index 2 puts the longest time since sign-in first: Alice at 3 days, then Bob at 2.
            // The rows show the time instead of the combat power.
            string oldest = carol.Do("click GallevioFriendSortType.set_CurIndex 2", "screen");
            Assert.Contains(Row + "0/_lblNickName: Lv 1 Alice", oldest);
            Assert.Contains(Row + "0/_lblTime: 3 days ago", oldest);
            Assert.Contains(Row + "1/_lblTime: 2 days ago", oldest);
            Assert.DoesNotContain("_lblMata", oldest);
            // Index 3 sorts the other way, so Bob, with the shorter time, comes first.
            Assert.Contains(Row + "0/_lblNickName: Lv 1 Bob", carol.Do("click GallevioFriendSortType.set_CurIndex 3", "screen"));
        }
    }

    [Fact]
    public void TheQuestListShowsTheAccountsQuests()
    {
        using (Play play = new Play())
        {
            NewPlayer(play, "Quester");
            string list = play.Do("click UICityMenu.OnClick_Menu_Quest", "wait 1", "screen");
            Assert.Contains("popups: UIPopupQuestList\n", list);
            // Only the existence of row 0 is checked, and the content of any quest is not.
            Assert.Contains("UIPopupQuestList/_dragPnl_QuestList/_itemPrefab_0/", list);
        }
    }
}
