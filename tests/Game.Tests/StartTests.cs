/*
 * Drives the game through the Play harness from the launcher to the title and checks the text of
 * each screen dump for labels, buttons and message boxes. Each test makes its own Play and
 * disposes it at the end. Commands run in order, and the waits give scenes and server replies time
 * to finish. One test signs a guest in and out, then restarts with a written settings file and
 * checks the server stored in PlayerPrefs. The others sign in with an id and password and check
 * what is refused.
 */
using System.IO;
using Xunit;

/// <summary>
/// The start as a player goes through it: the launcher's version check, the patch, the title's
/// sign-in buttons, guest sign-in, sign-out and the account id rule.
/// </summary>
public class StartTests
{
    [Fact]
    public void TheLauncherReachesTheTitleWhereAGuestSignsInAndOut()
    {
        using (Play play = new Play())
        {
            string title = play.Do("wait 3", "screen");
            Assert.Contains("scene: Title", title);
            Assert.Contains("label UI Root/UITitle/_lblVersion: Ver:1.0.0(1)(SEA)", title);
            Assert.Contains("button UI Root/UITitle/_goHiveGuestButton", title);
            // The launcher's patch has to place the game data under the play's data path before
            // the title shows.
            Assert.True(File.Exists(Path.Combine(play.DataPath, "assetbundles/assets/resources/gamedata/GameData.bytes")));

            Assert.Contains("Play as a guest?", play.Do("click UITitle.OnClick_HiveGuestLogin", "screen"));
            // Yes on the two-button confirm completes the guest sign-in, so the start button takes
            // the guest button's place.
            string signedIn = play.Do("press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1", "screen");
            Assert.Contains("button UI Root/UITitle/_goGameStartButton", signedIn);
            Assert.DoesNotContain("_goHiveGuestButton", signedIn);

            string signedOut = play.Do("click UITitle.OnClick_HiveLogout", "screen");
            Assert.Contains("button UI Root/UITitle/_goHiveGuestButton", signedOut);
            Assert.DoesNotContain("_goGameStartButton", signedOut);

            // the region's server is kept for later starts, not the one the version entry names for this start
            File.WriteAllLines(Path.Combine(play.DataPath, "start.settings"), new[] { "GameServer_IP=localhost", "GameServer_Port=1", "CDNServer_URL=127.0.0.1:" + play.Server.HttpPort,
                "CDNServer_Certificate=" + Path.Combine(play.DataPath, "server.cer") });
            // The restart runs the launcher again, and this time it reads the start.settings file
            // written above.
            play.Restart();
            Assert.Contains("scene: Title", play.Do("wait 3", "screen"));
            Assert.Equal("localhost", UnityEngine.PlayerPrefs.GetString("GameServer_IP"));
            Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("GameServer_Port"));
        }
    }

    [Fact]
    public void AfterASignOutAWrongPasswordIsRefusedAndTheRightOneSignsIn()
    {
        using (Play play = new Play())
        {
            // Signing in as keeper with secret and then out leaves an account with that password
            // for the later attempts.
            play.Do("wait 3", "click UITitle.OnClick_HiveLogin", "input UITitle._inputAccountLoginID keeper", "input UITitle._inputAccountPassword secret",
                "click UITitle.OnClick_OK_Login", "wait 1", "click UITitle.OnClick_HiveLogout");
            string refused = play.Do("click UITitle.OnClick_HiveLogin", "input UITitle._inputAccountLoginID keeper", "input UITitle._inputAccountPassword wrong",
                "click UITitle.OnClick_OK_Login", "wait 1", "screen");
            // The doubled backslash makes the expected text hold a literal backslash and n, not a
            // line break.
            Assert.Contains("message box UISimpleMsgBox(Clone)/lbl_text: Auth_InvalidAccount\\nThe account id or the password is wrong.", refused);
            Assert.DoesNotContain("_goGameStartButton", refused);

            // After the error box, only the password is typed again, because the id stays in its
            // field.
            string signedIn = play.Do("press UISimpleMsgBox(Clone)/grp_btn_one/btn_ok", "input UITitle._inputAccountPassword secret", "click UITitle.OnClick_OK_Login", "wait 1", "screen");
            Assert.Contains("button UI Root/UITitle/_goGameStartButton", signedIn);
        }
    }

    [Fact]
    public void AnAccountIdThatBreaksTheNicknameRuleGetsTheCodesMessage()
    {
        using (Play play = new Play())
        {
            // No password is typed, since the id alone is refused.
            string screen = play.Do("wait 3", "click UITitle.OnClick_HiveLogin", "input UITitle._inputAccountLoginID x!", "click UITitle.OnClick_OK_Login", "screen");
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: \"x!\" cannot be used.", screen);
            Assert.DoesNotContain("_goGameStartButton", screen);
        }
    }
}
