/// <summary>
/// The Hive callback flow in progress; None and NONE are the same value.
/// </summary>
public enum HiveMgrCallbackType
{
    None = 0,
    NONE = 0,
    Show_Login_Hive_Guest,
    Show_Login_Hive,
    HiveLoginResult,
    GuestLoginResult,
    HiveLogoutResult,
}
