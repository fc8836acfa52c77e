/*
 * Holds global static delegate slots for error, UI-request, login and logout callbacks, plus the
 * current callback type, which starts as NONE.
 */
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

public static class HiveMgrCallback
{
    public static OnErrorHive OnErrorHive;
    public static OnRequestUI Show_Login_Hive_Guest;
    public static OnRequestUI Show_Login_Hive;
    
    public static OnLoginResult OnFacebookLoginResult;
    public static OnLoginResult OnHiveLoginResult;
    public static OnLoginResult OnGuestLoginResult;
    public static OnLogoutResult OnHiveLogoutResult;

    public static HiveMgrCallbackType CurCallbackType = HiveMgrCallbackType.NONE;
}
