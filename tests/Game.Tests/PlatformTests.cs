/*
 * Exercises the platform-facing code. Most tests start a Play host, drive it to the lobby with the
 * ToLobby commands, and then read the printed screen, the captured error log, or objects found in
 * the scene. Other tests call the protection types and Nativefunction directly. Log captures
 * Console.Error around a run so log lines can be asserted. Set writes a private instance field by
 * reflection so a bare component can be wired by hand. Tests that change static settings put them
 * back in finally blocks, because those statics outlive the test.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using VelraRia;
using VelraRia.Protection;
using Xunit;

/// <summary>
/// The platform glue and the SDK library: the SDK's start with the tracker settings, the secure
/// values, the device functions, the deep-link coupon, the platform game-service buttons, the
/// survey, the app's quick actions, the push settings, the attendance event and the narration.
/// </summary>
public class PlatformTests
{
    /// <summary>
    /// Guest sign-in, confirming the dialog, naming the new account "Platform", and starting the
    /// game. Each Play has a fresh data folder, so the nickname panel appears every time. The waits
    /// give the host time for its frames.
    /// </summary>
    static readonly string[] ToLobby =
    {
        "wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
        "input UITitle._inputNickName Platform", "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3",
    };

    // What the game writes to the log while the commands run.
    static string Log(Func<string> run)
    {
        // Only Console.Error is captured. Whatever run returns is discarded.
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            run();
        }
        finally
        {
            // Restored in finally so that a failing run does not leave the error stream redirected
            // for later tests.
            Console.SetError(error);
        }
        return log.ToString();
    }

    static void Set(object target, string field, object value)
    {
        // Looks up only non-public instance fields on the target's runtime type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void TheSdkStartsWithTheTrackerSettingsOfItsResource()
    {
        using (Play play = new Play())
        {
            // the shipped settings name no tracker, so the SDK starts without one
            Assert.Contains("HiveMgr: SDK start {}", Log(() => play.Do("wait 3")));

            // AndroidSetting is changed in place, so the next start reads these values.
            VelraRiaTrackerSetting.Settings android = VelraRiaTrackerSetting.AndroidSetting;
            android.advertiserID = "test-advertiser";
            android.conversionKey = "test-key";
            try
            {
                // The SDK start is logged only while the host starts, so the program must start
                // again to pick up the new settings.
                play.Restart();
                Assert.Contains("HiveMgr: SDK start {\"Tracking\":{\"debugMode\":false,\"MAT\":{\"advertiserID\":\"test-advertiser\",\"conversionKey\":\"test-key\","
                    + "\"Matching\":{\"Purchase\":\"Purchase\",\"TutorialComplete\":\"Tutorial Complete\"}}}}", Log(() => play.Do("wait 3")));
            }
            finally
            {
                // Emptied again so that later starts see settings with no tracker.
                android.advertiserID = string.Empty;
                android.conversionKey = string.Empty;
            }
        }
    }

    [Fact]
    public void SecureValuesKeepTheirValueBehindTheirHandle()
    {
        SecureInt32 gold = new SecureInt32(1500);
        // Built from another secure value, the copy keeps both the value and the hash.
        SecureInt32 copy = new SecureInt32(gold);
        Assert.Equal(1500, (int)copy);
        Assert.Equal(gold.GetHashCode(), copy.GetHashCode());
        Assert.True(gold.CompareTo(1000) > 0);
        Assert.Equal(-2L, (long)new SecureInt64(-2L));
        Assert.Equal((short)-7, (short)new SecureInt16((short)-7));
        Assert.Equal((byte)200, (byte)new SecureByte((byte)200));
    }

    [Fact]
    public void DeviceFunctionsAnswerThroughTheNativePlugin()
    {
        long total = Nativefunction.GetTotalMemorySize_MB();
        Assert.True(total > 0);
        Assert.InRange(Nativefunction.GetBusyMemorySize_MB(), 0, total);
        // Busy memory is read a second time here, so this equality holds only while busy memory
        // does not change between the two calls.
        Assert.Equal(total - Nativefunction.GetBusyMemorySize_MB(), Nativefunction.GetFreeMemorySize_MB());
        Assert.False(Nativefunction.IsHackingPhone());
    }

    [Fact]
    public void ThePatchRegistersTheListedBundlesAndArtOutsideThemComesFromResources()
    {
        using (Play play = new Play())
        {
            play.Do(ToLobby);
            AssetBundleMgr bundles = Singleton<AssetBundleMgr>.Inst;
            // ConvertAll keeps the list order, so the two registered paths must appear in exactly
            // this order.
            Assert.Equal(new[] { "assets/resources/gamedata/GameData.bytes", "assets/resources/gamedata/StringData.bytes" }, bundles.ListABInfo.ConvertAll(b => b.Path));
            Assert.NotNull(bundles.LoadAssetBundle("assets/resources/gamedata/GameData.bytes"));
            Assert.True(bundles.ListLoadedABInfo.ContainsKey("assets/resources/gamedata/GameData.bytes"));
            bundles.UnloadAll();
            Assert.Empty(bundles.ListLoadedABInfo);
            // After UnloadAll, a path that is not in the list gives no bundle. LoadAsset still
            // finds the prefab by its resource path.
            Assert.Null(bundles.LoadAssetBundle("assets/resources/ui/lobby/uipopupbackground"));
            Assert.Equal("UIPopupBackground", AssetBundleMgr.LoadAsset<GameObject>("assets/resources/ui/lobby/uipopupbackground", "UI/Lobby/UIPopupBackground").name);
        }
    }

    [Fact]
    public void ACouponLinkIsRedeemedAtLobbyEntryAndAFailureShowsItsCode()
    {
        // These static switches make the platform plugin hand a coupon link to the game and answer
        // the redemption with code 301. They are reset in finally for the other tests.
        AndroidPlugins.Activity.DeepLinkCoupon = true;
        AndroidPlugins.Activity.CouponResult = 301;
        try
        {
            using (Play play = new Play())
            {
                string lobby = play.Do(ToLobby);
                // A second "screen" command shows the state after the lobby entry, including the
                // coupon failure box.
                lobby = play.Do("screen");
                Assert.Contains("[code:301]", lobby);
                // The request carries the language, the account's VID and DID, then a JSON body
                // that starts with the server field.
                Assert.StartsWith("en " + HiveMgr.UserInfo.VID + " " + HiveMgr.UserInfo.DID + " {\"server\":\"", AndroidPlugins.Activity.LastCouponRequest);
            }
        }
        finally
        {
            AndroidPlugins.Activity.DeepLinkCoupon = false;
            AndroidPlugins.Activity.CouponResult = 0;
        }
    }

    [Fact]
    public void TheGameServiceButtonsReachThePlatformServices()
    {
        using (Play play = new Play())
        {
            play.Do(ToLobby);
            // The player is not signed in to the platform service, so the board is not shown and
            // recording does not start.
            Assert.Contains("game service: board 2  not shown, not signed in", Log(() => play.Do("click UICityMenu.OnClick_GPGS")));
            Assert.Contains("game service: video recording not started", Log(() => play.Do("click UICityMenu.OnClick_GPGS_Record")));
            // The two extra frames let the authentication callback arrive and be logged.
            Assert.Contains("handleAuthenticated = False", Log(() => play.Do("click UICityMenu.OnClick_GameCenter", "frames 2")));
        }
    }

    [Fact]
    public void TheSurveyClosesOnceTheServerHasTheAnswer()
    {
        using (Play play = new Play())
        {
            play.Do(ToLobby);
            GameObject panel = new GameObject("UISurvey");
            // The panel is built bare, with only the component attached.
            panel.AddComponent<UISurvey>();

            play.Do("click UISurvey.OnClick_OK");
            // OK with no answer chosen leaves the panel open.
            Assert.True(panel.activeSelf);

            play.Do("click UISurvey.OnClick_Long_Answer2", "click UISurvey.OnClick_OK");
            Assert.False(panel.activeSelf);
        }
    }

    [Fact]
    public void QuickActionsOpenTheFieldMapTheInventoryAndTheMasks()
    {
        using (Play play = new Play())
        {
            play.Do(ToLobby);
            // The offers are closed first, so the popups line lists only what the quick actions
            // open. The trailing newline in each expected string rules out any further popup.
            play.CloseOffers();
            Assert.Contains("popups: UIPopupInventory\n", play.Do("click GameMgr.GotoFromQuickAction 2", "wait 1", "screen"));
            Assert.Contains("popups: UIPopupInventory, UIPopupMask\n", play.Do("click GameMgr.GotoFromQuickAction 3", "wait 1", "screen"));
            // All popups are closed before quick action 1, because the field map opens as a page
            // rather than as a popup.
            Assert.Matches("pages: .*UIFieldMapMenu", play.Do("click LobbyMgr.CloseAllPopup", "click GameMgr.GotoFromQuickAction 1", "wait 2", "screen"));
        }
    }

    // The frame the city shows around the player's face.
    static string CityFrame()
    {
        // GameObject.Find only finds an active UICity, so this works only while the city is
        // showing.
        UICity city = GameObject.Find("UICity").GetComponent<UICity>();
        return ((UISprite)city.GetType().GetField("_sprFrame", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(city)).spriteName;
    }

    [Fact]
    public void AFrameThatTheVIPLevelOpensIsChosenAndKeptOverANewStart()
    {
        using (Play play = new Play())
        {
            play.Do(ToLobby);
            play.CloseOffers();
            // frame_0 is the frame before any choice. Picking a frame closes its popup, which is
            // why the popups line is empty.
            Assert.Equal("frame_0", CityFrame());
            // a new account's VIP level 0 opens the first frame of the list
            Assert.Contains("popups: \n", play.Do("click UICity.OnClick_ChangeFrame", "wait 1", "click UIGameFrameSimpleInfo.OnClick_Frame", "wait 1", "screen"));
            Assert.Equal("frame_1", CityFrame());

            // After restarting on the same data folder the account already has a name, so
            // GameStart follows the wait directly, and the chosen frame comes back from the
            // server.
            play.Restart();
            play.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3");
            Assert.Equal("frame_1", CityFrame());
        }
    }

    [Fact]
    public void ANewPlayerGetsTheCheckInPushAndTheLobbyHandsTheServersPushSettingsToTheSdk()
    {
        using (Play play = new Play())
        {
            // The whole walk to the lobby is captured, because push registration and the push
            // options are logged during it.
            string log = Log(() => play.Do(ToLobby));
            Assert.Contains("push 2 registered: Your daily check-in is ready (+86400s)", log);
            Assert.Contains("push option usePush: on", log);
            Assert.Contains("push option useNight: off", log);
        }
    }

    [Fact]
    public void TheAttendanceButtonAsksForTheServersEvent()
    {
        using (Play play = new Play())
        {
            // Clicking attendance reaches the server's event, but the popup has no class here, so
            // nothing opens.
            play.Do(ToLobby);
            // the event's popup has no class in this code, so nothing opens
            Assert.Contains("no popup class for UIPopupEventAttend", Log(() => play.Do("click UICityMenu.OnClick_Sub_Attendance", "wait 1")));
        }
    }

    [Fact]
    public void NarrationRevealsItsLineAndFadesOut()
    {
        using (Play play = new Play())
        {
            play.Do(ToLobby);
            GameObject go = new GameObject("UINarration");
            UINarration narration = go.AddComponent<UINarration>();
            // UINarration has no prefab here, so its private fields are filled by hand.
            UILabel[] lines = { new GameObject("line0").AddComponent<UILabel>(), new GameObject("line1").AddComponent<UILabel>() };
            Set(narration, "_sprBG", new GameObject("bg").AddComponent<UISprite>());
            Set(narration, "_tweenAlphaBG", new GameObject("bgAlpha").AddComponent<TweenAlpha>());
            Set(narration, "_lblLines", lines);
            Set(narration, "_tweenAlphaLines", new[] { lines[0].gameObject.AddComponent<TweenAlpha>(), lines[1].gameObject.AddComponent<TweenAlpha>() });
            // A linear curve from 0 to 1 over one second.
            Set(narration, "_gallevioAniCurve", new GallevioAnimationCurve { AniCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)) });

            play.Do("click UINarration.OnRun Welcome", "wait 1");
            Assert.Equal("Welcome", lines[0].text);
            Assert.True(go.activeSelf);
            // The six extra seconds cover the reveal and the fade. After that the object
            // deactivates itself.
            play.Do("wait 6");
            Assert.False(go.activeSelf);
        }
    }
}
