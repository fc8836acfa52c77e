using System.Collections.Generic;
using UnityEngine;
using VelraRia;

/// <summary>
/// The game's wrapper of the platform SDK: sign-in, purchase, push, promotion and tracking. Sign-in
/// results go to the handlers in HiveMgrCallback; the other calls answer through the handler they
/// are given (a successful call hands no Error).
/// </summary>
public class HiveMgr : ImmortalMonoBehaviourSingleton<HiveMgr>
{
    public enum TRACKER_EVENT
    {
        HiveFirstLogin,
        DailyDungeonComplete,
    }

    /// <summary>
    /// The signed-in account, as the SDK reported it.
    /// </summary>
    public static class UserInfo
    {
        public static string VID = string.Empty;
        public static string UID = string.Empty;
        public static string SessionToken = string.Empty;
        public static string DeviceModel = string.Empty;
        public static string DID = string.Empty;
    }

    public static byte OSType;

    private Parameter _pendingPurchase;

    /// <summary>
    /// Starts the SDK with the tracker settings of this platform (VelraRiaTrackerSetting), then
    /// resumes a session still signed in, else asks for the guest or account sign-in buttons.
    /// </summary>
    public bool Initialize()
    {
        Parameter startArg = new Parameter();
        VelraRiaTrackerSettingUtil.ApplyVelraRiaTrackingSetting(startArg);
        Debug.Log(Text.Str("HiveMgr: SDK start ", MiniJSON.Json.Serialize(startArg)));

        VelraRiaNative.Session session = VelraRiaNative.Auth.Initialize();
        if (session == null)
        {
            if (HiveMgrCallback.Show_Login_Hive_Guest != null)
                HiveMgrCallback.Show_Login_Hive_Guest();
            return true;
        }
        onLogin(session);
        return true;
    }

    /// <summary>
    /// An empty id opens the SDK's login window; otherwise signs in with the id and the typed
    /// password.
    /// </summary>
    public void HiveLogin(string loginID)
    {
        if (string.IsNullOrEmpty(loginID) && VelraRiaNative.Auth.ShowLoginWindow())
            return;

        VelraRiaNative.Session session = VelraRiaNative.Auth.SignIn(loginID, VelraRiaNative.Auth.TypedPassword());
        if (session == null)
        {
            onError(Error.Code.Auth_InvalidAccount, "The account id or the password is wrong.");
            return;
        }
        onLogin(session);
    }

    public void GuestLogin(string deviceUID)
    {
        onLogin(VelraRiaNative.Auth.SignInGuest(deviceUID));
    }

    public void HiveLogout()
    {
        VelraRiaNative.Auth.SignOut();
        setUserInfo(null);
        if (HiveMgrCallback.OnHiveLogoutResult != null)
            HiveMgrCallback.OnHiveLogoutResult();
    }

    /// <summary>
    /// Forgets the signed-in account's copy kept here; the SDK keeps its session.
    /// </summary>
    public void Finished()
    {
        setUserInfo(null);
        _pendingPurchase = null;
    }

    public void Inapp_Purchase(string productID, int quantity, CompletionHandler handler)
    {
        string receipt, signature;
        if (!VelraRiaNative.Store.Purchase(productID, quantity, out receipt, out signature))
        {
            handler(null, new Error(Error.Code.Inapp_NotPurchased, "The purchase was not paid."));
            return;
        }
        Parameter arg = new Parameter();
        arg.Add("pid", productID);
        arg.Add("quantity", quantity);
        Parameter receiptInfo = new Parameter();
        receiptInfo.Add("GOOGLEPLAY_RECEIPT", receipt);
        receiptInfo.Add("GOOGLEPLAY_SIGNATURE", signature);
        arg.Add("receipt", receiptInfo);
        _pendingPurchase = arg;
        handler(arg, null);
    }

    /// <summary>
    /// Hands on a paid purchase that was not finished yet, else an empty result.
    /// </summary>
    public void Inapp_Restore(CompletionHandler handler)
    {
        handler(_pendingPurchase ?? new Parameter(), null);
    }

    public void Inapp_Finish(bool isSuccess)
    {
        _pendingPurchase = null;
    }

    public void Push_Register(int index, string title, string message, string sound, int second, string noticeType, string longMessage, string ticker, string iconName, string active, string broadcastAction, int bucketType, int bucketSize, string bigPicture)
    {
        VelraRiaNative.Push.Register(index, title, second);
    }

    public void Push_UnRegister(int index)
    {
        VelraRiaNative.Push.Unregister(index);
    }

    public void Push_Description(bool usePush, bool sound, bool vibrate, bool operationGCM, bool operationLocal, bool useNotice, bool useNight, CompletionHandler handler)
    {
        Parameter arg = new Parameter();
        arg.Add("usePush", usePush);
        arg.Add("sound", sound);
        arg.Add("vibrate", vibrate);
        arg.Add("operationGCM", operationGCM);
        arg.Add("operationLocal", operationLocal);
        arg.Add("useNotice", useNotice);
        arg.Add("useNight", useNight);
        foreach (var option in arg)
            VelraRiaNative.Push.SetOption(option.Key, (bool)option.Value);
        handler(arg, null);
    }

    public void Sns_Facebook_IsLogin(CompletionHandler handler)
    {
        Parameter arg = new Parameter();
        arg.Add("isAuthorized", false);
        handler(arg, null);
    }

    public void Sns_Facebook_User(CompletionHandler handler)
    {
        handler(null, new Error(Error.Code.Sns_NotLoggedIn, "Not signed in to the social network."));
    }

    public void Sns_Friends_InviteMe_Facebook(int page, CompletionHandler handler)
    {
        handler(null, new Error(Error.Code.Sns_NotLoggedIn, "Not signed in to the social network."));
    }

    /// <summary>
    /// The platform friends: "friends" their HiveFriendInfo, "invited" the nicknames of those
    /// already invited.
    /// </summary>
    public void Sns_Friends_Hive(CompletionHandler handler)
    {
        List<HiveFriendInfo> friends = new List<HiveFriendInfo>();
        List<string> invited = new List<string>();
        foreach (string id in VelraRiaNative.Sns.Friends())
        {
            friends.Add(new HiveFriendInfo { NickName = id, ProfileImageURL = string.Empty });
            if (VelraRiaNative.Sns.IsInvited(id))
                invited.Add(id);
        }
        Parameter arg = new Parameter();
        arg.Add("friends", friends);
        arg.Add("invited", invited);
        handler(arg, null);
    }

    public void Sns_Invite_Hive(HiveFriendInfo friend, CompletionHandler handler)
    {
        if (!VelraRiaNative.Sns.Invite(friend.NickName))
        {
            handler(null, new Error(Error.Code.Sns_NotLoggedIn, "That player is no friend on the platform."));
            return;
        }
        handler(new Parameter(), null);
    }

    public void Promotion_Show_Event(bool isAuto)
    {
        Debug.Log("Promotion_Show_Event: no promotion is offered");
    }

    public void Promotion_Show_FullBanner()
    {
        Debug.Log("Promotion_Show_FullBanner: no promotion is offered");
    }

    public void Promotion_Show_Offerwall()
    {
        Debug.Log("Promotion_Show_Offerwall: no promotion is offered");
    }

    /// <summary>
    /// -14 would mean an offerwall is available; none is offered.
    /// </summary>
    public int Promotion_GetOfferwallState()
    {
        return 0;
    }

    public void Tracker_SendEvent(TRACKER_EVENT trackerEvent)
    {
        Debug.Log(Text.Str("Tracker_SendEvent ", trackerEvent));
    }

    private void onLogin(VelraRiaNative.Session session)
    {
        setUserInfo(session);
        OnLoginResult handler = session.IsGuest ? HiveMgrCallback.OnGuestLoginResult : HiveMgrCallback.OnHiveLoginResult;
        if (handler != null)
            handler(session.VID, session.UID, session.SessionToken, session.OSType, session.DeviceModel, session.DID);
    }

    private void onError(Error.Code code, string msg)
    {
        if (HiveMgrCallback.OnErrorHive != null)
            HiveMgrCallback.OnErrorHive(code, msg);
    }

    private static void setUserInfo(VelraRiaNative.Session session)
    {
        UserInfo.VID = session != null ? session.VID : string.Empty;
        UserInfo.UID = session != null ? session.UID : string.Empty;
        UserInfo.SessionToken = session != null ? session.SessionToken : string.Empty;
        UserInfo.DeviceModel = session != null ? session.DeviceModel : string.Empty;
        UserInfo.DID = session != null ? session.DID : string.Empty;
        OSType = session != null ? session.OSType : (byte)0;
    }
}
