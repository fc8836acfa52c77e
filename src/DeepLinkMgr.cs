/*
 * Checks the current Android activity for a pending deep-link coupon and, if there is one, asks
 * the activity to redeem it, then reports the outcome in the UI. ProcessCoupon drives the flow: a
 * result of 0 goes to noExistCouponStr, and any other result is passed as a string to
 * parseCouponResult. There, "100" raises the shared unread-post count and refreshes the city
 * top-menu badge. Any other code shows a localized OK message box with the code appended.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class DeepLinkMgr : MonoBehaviourSingleton<DeepLinkMgr>
{
	#region private methods.

	[DllImport("__Internal")]
	private static extern void tryRequestCouponFromUnity(string lang, string hiveVid, string did, string serverInfo);
    private void noExistCouponStr()
	{
	}

	#endregion

	#region interface.

	public void ProcessCoupon(string hiveVid, string did, string serverInfo)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject javaObj = jc.GetStatic<AndroidJavaObject>("currentActivity");

		bool isDeepLink = javaObj.Call<bool>("GetDeepLinkCoupon");
		if (isDeepLink)
		{
			// The server info is wrapped as JSON by string concatenation, e.g. serverInfo s1 is
			// sent as {"server":"s1"}.
			int couponResult = javaObj.Call<int>("TryRequestCoupon", getCountryCodeBySystemLanguage(), hiveVid, did,
                "{\"server\":\"" + serverInfo + "\"}");

			if (couponResult == 0)
			{
                // #37550 쿠폰 코드가 없다고 하기로 해서 수정함.
                noExistCouponStr();
			}
			else
			{
                parseCouponResult(couponResult.ToString());
			}
		}
	}

	/// <summary>
	/// Any language not listed here falls back to "en".
	/// </summary>
	private string getCountryCodeBySystemLanguage()
	{
		switch (Singleton<LocalizeMgr>.Inst.LocalizeLanguage)
		{
		case SystemLanguage.Korean:
			return "ko";
		case SystemLanguage.ChineseSimplified:
			return "zh-han";
		case SystemLanguage.ChineseTraditional:
			return "zh-hant";
		case SystemLanguage.Japanese:
			return "ja";
		case SystemLanguage.English:
			return "en";
		case SystemLanguage.Spanish:
			return "es";
		case SystemLanguage.German:
			return "de";
		case SystemLanguage.French:
			return "fr";
		case SystemLanguage.Russian:
			return "ru";
		case SystemLanguage.Portuguese:
			return "pt";
		case SystemLanguage.Vietnamese:
			return "vi";
		case SystemLanguage.Thai:
			return "th";
		case SystemLanguage.Indonesian:
			return "id";
		}

		return "en";
	}

	private void parseCouponResult(string code)
	{
		if (code.Equals("100"))
		{
			callbackSuccessToReceive();
		}
		else
		{
			callbackFailToReceive(code);
		}
	}

	private void callbackSuccessToReceive()
	{
        ++LobbyInfo.General_CityInfo.mNonReadPostCnt;
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(
			"UICityTopMenu",
			"onSetPostBadge",
            LobbyInfo.General_CityInfo.mNonReadPostCnt
		);
	}

	private void callbackFailToReceive(string code)
	{
		// E.g. code 7 gives the localized text, a line break, then [code:7].
		string message = Singleton<DataMgr>.Inst.GetStringNameData(99988) + "\n[code:" + code + "]";

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(
			message, MODAL_TYPE.OK, null, false
		);
	}

	#endregion
}
