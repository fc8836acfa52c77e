/*
 * Static bridge from Unity to an Android Java plugin. GetCountryCode looks up the current activity
 * through UnityPlayer, gets the plugin's singleton from its static GetInstance and asks it for a
 * country code, falling back to a network lookup when the first answer is empty. The three memory
 * getters fetch the same singleton and each call one long-returning plugin method. Every result is
 * cached in a static field that is returned even when the call throws, so a failed call yields the
 * previous value or the initial one. The remaining methods are fixed stubs that return constants
 * or do nothing.
 */
using UnityEngine;
using VelraRia.Protection;

public class Nativefunction
{
    /// <summary>
    /// Shared by every method below; each method reassigns them before calling the plugin.
    /// </summary>
    private static AndroidJavaClass _jc = null;
    private static AndroidJavaObject _jo = null;
    private static string _countryCode = string.Empty;
    /// <summary>
    /// Each starts at 0 and keeps its last result, so a getter that throws before assigning returns
    /// the value from its previous call.
    /// </summary>
    private static long _totalMemory = 0, _freeMemory = 0, _busyMemory = 0;

    // for android
    public static int GetFlowShortCut()
    {
        // Always reports 0; SetFlowShortCut below keeps nothing, so a value set there is not read
        // back here.
        int ret = 0;
        return ret;
    }
    public static void SetFlowShortCut(int num)
    {
    }

    public static string GetCountryCode()
    {
        Debug.Log("##[Info] Call GetCountryCode start");
        try
        {
            AndroidJavaClass jc = null;
            AndroidJavaObject jo = null;

            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            if (jc != null)
            {
                Debug.Log("##[Info] Get UnityPlayer");
                // The activity is passed as the argument to both plugin lookups below, so without
                // it neither is attempted.
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            if (jo != null)
            {
                Debug.Log("##[Info] Get currentActivity");

                _jc = new AndroidJavaClass("com.ralratia.masquerade.android.google.global.normal.AndroidNativePlugin");
                if (_jc != null)
                {
                    Debug.Log("##[Info] Call GetInstance");
                    _jo = _jc.CallStatic<AndroidJavaObject>("GetInstance");
                }

                if (_jo != null)
                {
                    Debug.Log("##[Info] Call GetCountryCode");
                    _countryCode = _jo.Call<string>("GetCountryCode", jo);

                    // Only an exact empty string triggers the network fallback.
                    if (_countryCode == string.Empty)
                    {
                        Debug.Log("##[Info] Call GetCountryCodeFromNetWork");
                        _countryCode = _jo.Call<string>("GetCountryCodeFromNetWork", jo);
                    }
                }
            }

            // Also reached when the activity was missing. Because _countryCode is static, that
            // case returns the code from an earlier successful call, or empty on the first call.
            if (_countryCode == string.Empty)
            {
                _countryCode = string.Empty;
                Debug.Log("##[Error] Get CountryCode is fail");
            }
        }
        catch (System.Exception e)
        {
            // Exceptions are only logged; the method then returns whatever _countryCode held.
            Debug.Log(e.ToString());
        }

        return _countryCode;
    }

    public static long GetTotalMemorySize_MB()
    {
        try
        {
            _jc = new AndroidJavaClass("com.ralratia.masquerade.android.google.global.normal.AndroidNativePlugin");
            if (_jc != null)
            {
                _jo = _jc.CallStatic<AndroidJavaObject>("GetInstance");

                if (_jo != null)
                {
                    _jo = _jc.CallStatic<AndroidJavaObject>("GetInstance");
                }
            }

            // Read from the plugin instance fetched just above; a 0 result is logged but still
            // returned.
            _totalMemory = _jo.Call<long>("GetTotalInternalMemorySize");

            if (_totalMemory == 0)
            {
                Debug.Log("##[Error] TotalMemory is fail");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }

        return _totalMemory;
    }

    public static long GetFreeMemorySize_MB()
    {
        try
        {
            _jc = new AndroidJavaClass("com.ralratia.masquerade.android.google.global.normal.AndroidNativePlugin");
            if (_jc != null)
            {
                _jo = _jc.CallStatic<AndroidJavaObject>("GetInstance");

                if (_jo != null)
                {
                    _jo = _jc.CallStatic<AndroidJavaObject>("GetInstance");
                }
            }

            _freeMemory = _jo.Call<long>("GetAvailableInternalMemorySize");

            if (_freeMemory == 0)
            {
                Debug.Log("##[Error] Get FreeMemory is fail");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }

        return _freeMemory;
    }

    public static long GetBusyMemorySize_MB()
    {
        try
        {
            _jc = new AndroidJavaClass("com.ralratia.masquerade.android.google.global.normal.AndroidNativePlugin");
            if (_jc != null)
            {
                _jo = _jc.CallStatic<AndroidJavaObject>("GetInstance");

                if (_jo != null)
                {
                    _jo = _jc.CallStatic<AndroidJavaObject>("GetInstance");
                }
            }

            _busyMemory = _jo.Call<long>("GetBusyInternalMemorySize");

            if (_busyMemory == 0)
            {
                Debug.Log("##[Error] Get BusyMemory is fail");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }

        return _busyMemory;
    }

    public static string GetCountryLang()
    {
        return "?";
    }

    public static bool IsHackingPhone()
    {
        return false;
    }
	
	public static void SetExcludeBackupFile(string path){
		
	}
}
