using System.Collections.Generic;
using masquerade_netmodule;

/// <summary>
/// Lobby state kept across scene loads: the last city info, the page and popup to show when the
/// lobby loads again, and the monthly package timers.
/// </summary>
public static class LobbyInfo
{
    public static Res_General_GetCityInfo General_CityInfo;

    /// <summary>
    /// Time.time when General_CityInfo came.
    /// </summary>
    public static float UpdateTime_CityInfo;

    public static List<MonthlyItemRemainInfo> ListMonthlyRemainInfo = new List<MonthlyItemRemainInfo>();

    public static int MonthlyRemainNextBuyTime;

    /// <summary>
    /// True from the title until the first lobby entry has finished.
    /// </summary>
    public static bool FromFirst;

    public static bool IsShowBanner;

    public static string CurrLobbyPage = string.Empty;

    public static string NextLobbyPage = string.Empty;

    public static string NextLobbyPopup = string.Empty;

    public static object[] NextLobbyPopupParamList;
}
