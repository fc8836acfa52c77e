/*
 * Runs the app's first scene: it finds the game server and CDN for the player's region and build,
 * then starts the Hive login and moves to the Title scene. Start loads the string table and
 * launches processServerInfo, which waits on processBranchInfo. That coroutine reads the region
 * server from PlayerPrefs or asks the region service (XML), then checks the build version against
 * version.gvs (JSON). Every step reports through the shared static BranchInfo: mStatus picks the
 * error dialog to show, and the IP, port and CDN fields feed NetModule and GlobalConst. The Hive
 * callbacks are registered in initHive, and each of them records its kind in
 * HiveMgrCallback.CurCallbackType before loading Title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;

using Boomlagoon.JSON;


/// <summary>
/// The launch flow runs from Start. Every outcome ends in a dialog, an app quit, a store link or a
/// load of the Title scene.
/// </summary>
public class GameLaunchTool : MonoBehaviour
{
#region private Mode
	/// <summary>
	/// Name of the scene that every login and logout callback loads.
	/// </summary>
	string _titleSceneName = "Title";
#endregion
	private IEnumerator Start()
    {
		// Waits one frame before the string table is loaded.
		yield return null;

		// Load each data
		Singleton<DataMgr>.Inst.LoadStringDataFromResources();

		// This coroutine is not yielded on, so Start finishes while the server lookup keeps
		// running on its own.
		StartCoroutine(processServerInfo());

		Singleton<UIThrobber>.Inst.HideThrobber();

	}

    /// <summary>
    /// Closes the app on any button result. Every failure dialog uses it except the store-update
    /// dialog.
    /// </summary>
    void onFailedToGetServerInfo(MSGBOX_RESULT result)
    {
         Application.Quit();
    }

    /// <summary>
    /// Opens the Android Play Store details page through the market scheme. The app is not closed.
    /// </summary>
    void onGotoMarkget(MSGBOX_RESULT result)
    {
        Application.OpenURL("market://details?id=YOUR_APP_PACKAGE_ID");
    }


    // 리전, 버전, 리전 + 버전, 헤드 서버 정보를 얻어옴.
    private IEnumerator processServerInfo()
    {
        // 서버 정보를 얻어올때까지 보일라Show();
        Singleton<UIThrobber>.Inst.ShowThrobber(Singleton<DataMgr>.Inst.GetStringNameData(CONSTANT_STRING_TABLE.SERVER_INFOMATION_TITLE));


        // Region, 버전에 따른 ServerInfo를 얻어옴
		yield return StartCoroutine(processBranchInfo());

        // ServerInfo를 얻어와 처리 
		switch (BranchInfo.mStatus)
        {
			// Each failure status shows its string-table message: 210000 upward, in the order
			// listed. All but UPDATE_STORE quit when confirmed. Any other status falls through and
			// the launch continues, for example UPDATE_SKIP, UPDATE_NOT or UPDATE_LIVEQA_SERVER.
			case (byte)BranchUpdate_EC.E_FAIL_REQUEST_SERVERINFO:
                Singleton<UISimpleMsgBox>.Inst.Show(210000, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (byte)BranchUpdate_EC.E_FAIL_REQUEST_VERSIONINFO:
                Singleton<UISimpleMsgBox>.Inst.Show(210001, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (byte)BranchUpdate_EC.UPDATE_STORE:
                Singleton<UISimpleMsgBox>.Inst.Show(210002, MODAL_TYPE.OK, new DelegateMsgBoxResult(onGotoMarkget));
				yield break;
			case (byte)BranchUpdate_EC.E_FAIL_DB_ERROR:
                Singleton<UISimpleMsgBox>.Inst.Show(210003, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (byte)BranchUpdate_EC.E_FAIL_UNKNOWN_EVENT:
                Singleton<UISimpleMsgBox>.Inst.Show(210004, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (byte)BranchUpdate_EC.BLOCK_FORCE_SHUTDOWN:
                Singleton<UISimpleMsgBox>.Inst.Show(210005, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (byte)BranchUpdate_EC.BLOCK_UNKNOWN_REGION:
                Singleton<UISimpleMsgBox>.Inst.Show(210006, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
			case (byte)BranchUpdate_EC.BLOCK_UNKNOWN_ETC:
                Singleton<UISimpleMsgBox>.Inst.Show(210007, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
				yield break;
            case (byte)BranchUpdate_EC.BLOCK_OUTOFAGE: 
                Singleton<UISimpleMsgBox>.Inst.Show(210008, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
                yield break;
		}


        // ISZSN 할당 
		switch (BranchInfo.mGameServerIP) {
		case "sea.gameserver.example":
			BranchInfo.ISZSN = "SEA";
			break;
		case "us.gameserver.example":
			BranchInfo.ISZSN = "US";
			break;
		case "eu.gameserver.example":
			BranchInfo.ISZSN = "EU";
			break;
		case "kr.gameserver.example":
			BranchInfo.ISZSN = "KR";
			break;
		case "cn.gameserver.example":
			BranchInfo.ISZSN = "CN";
			break;
		case "jp.gameserver.example":
			BranchInfo.ISZSN = "JP";
			break;
		default:
			BranchInfo.ISZSN = "SEA";
			break;
		}

		// The CDN URL set here is the per-version one from the version check, not the region root.
		GlobalConst.PatchURL       = BranchInfo.mCDN_URL;
        NetModule.ServerIP         = BranchInfo.mGameServerIP;
        NetModule.ServerPort       = BranchInfo.mGameServerPort;

        // ServerInfo를 얻는걸 중지하고, 보이는 UI보여준다.
		Singleton<UIThrobber>.Inst.HideThrobber();

        // HiveSDK 및 Title 화면으로 넘어감
        yield return StartCoroutine(initHive());
    }

    /// <summary>
    /// Region서버 접속 및 현재 유저의 Region을 얻어옴
    /// </summary>
    private IEnumerator processBranchInfo()
    {
        yield return null;
        // The region service is asked only when PlayerPrefs lacks a saved IP or CDN root.
        if (readRegionServerInfo() == false)
        {
            // The query carries the device country code and the ISO 639-1 code of the system
            // language.
            string url = string.Format("https://region.gameserver.example/mcc/mcc_check_v2.php?searchgid=15016&searchmcc={0}&searchlge={1}", Nativefunction.GetCountryCode(), GlobalFunction.ISO639_1_by_device_lang(Application.systemLanguage));
            using (WWW www = new WWW(url))
            {
                yield return www;
                // A network error sets the version-info failure and returns before the status
                // switch below, so nothing is saved.
                if (www.error != null)
                {
                    BranchInfo.mStatus = (byte)BranchUpdate_EC.E_FAIL_REQUEST_VERSIONINFO;
                    yield break;
                }
                processBranchInfo_Region(www.text);
            }
        }
        
        // Blocked or unknown-error results return before saveRegionServerInfo, so a blocked answer
        // is never cached and the next launch asks the region service again.
        switch (BranchInfo.mStatus)
        {
            case (byte)BranchUpdate_EC.E_FAIL_UNKNOWN_EVENT:
            case (byte)BranchUpdate_EC.BLOCK_FORCE_SHUTDOWN:
            case (byte)BranchUpdate_EC.BLOCK_UNKNOWN_REGION:
            case (byte)BranchUpdate_EC.BLOCK_UNKNOWN_ETC:
            case (byte)BranchUpdate_EC.BLOCK_OUTOFAGE:
            case (byte)BranchUpdate_EC.UPDATE_LIVEQA_SERVER:
            case (byte)BranchUpdate_EC.BLOCK_HACKING:
                yield break;
            default:
                // The region's answer is kept before the version check, which may put a QA or other
                // build's own server in BranchInfo for this launch only.
                saveRegionServerInfo();

                // version check
                yield return StartCoroutine(processBranchInfo_Version());
                break;
    }
	}

    /// <summary>
    /// BundleVersion에 대한 서버 정보를 얻어옴
    /// </summary>
	private IEnumerator processBranchInfo_Version()
    {
        yield return null;

        string serverInfoFullPath = Text.Str("https://", BranchInfo.mCDN_URL_ROOT, "/version/version.gvs");

        using (WWW www = new WWW(serverInfoFullPath))
        {
            yield return www;

            if (www.error != null)
            {
                BranchInfo.mStatus = (byte)BranchUpdate_EC.E_FAIL_REQUEST_VERSIONINFO;
                yield break;
            }
            processBranchInfo_Version_Parsing(www.text);
        }
    }

    /// <summary>
    /// BrancheInfo의 Version.gvs의 정보를 해석함
    /// </summary>
    /// <param name="jsonData">Json data.</param>

    void processBranchInfo_Version_Parsing(string jsonData)
    {
		// The top level must be an array. The first entry that matches ends the scan, and if none
		// matches the player is sent to the store.
		JSONArray jsonArray = JSONArray.Parse(jsonData);

        // 모든 정보를 리스트에 작성
        for (int i = 0; i < jsonArray.Length; i++)
        {
            // Each element is re-parsed from its text form into an object.
            JSONObject jsonUpdateInfo = JSONObject.Parse(jsonArray[i].ToString());

            if (processBranchInfo_Version_ParsingEach(jsonUpdateInfo) == true)
                return;
        }

        // 일치하는 데이터가 없다면?
        BranchInfo.mStatus = (byte)BranchUpdate_EC.UPDATE_STORE;
    }

    /// <summary>
    /// Version정보를 해석하다가, 일치하는 버전이 나오면 BranchInfo의 처리를 마치고 리턴받음
    /// </summary>
    /// <param name="jsonData"></param>

    bool processBranchInfo_Version_ParsingEach(JSONObject jsonData)
    {
        bool isMatchVersion = false;

        // mini OS check
        if (jsonData.GetString("os").ToLower() != "android") // android
            return isMatchVersion;

        // check version match
        JSONArray jsonVersion = jsonData.GetArray("version");
		
		for (int j = 0; j < jsonVersion.Length; j++)
        {
            // ToString keeps the JSON quotes, so "\"1.0.5\"" becomes 1.0.5 before the exact
            // comparison with the bundle version.
            string tempVersion = jsonVersion[j].ToString().Replace("\"", string.Empty);
			if (tempVersion.Equals(CurrentBundleVersion.BundleVersion)) // bundle version이 일치함
            {
                isMatchVersion = true;
                break;
            }
        }

        if (isMatchVersion == false)
            return isMatchVersion;

        BranchInfo.mCDN_URL = Text.Str("https://", BranchInfo.mCDN_URL_ROOT, jsonData.GetString("cdn_url"));

        string kind = jsonData.GetString("kind").ToLower();
        // A service build keeps the server IP chosen by the region and fixes the port at 30001.
        if (kind == "service")
        {
            BranchInfo.mGameServerPort = 30001;
            BranchInfo.mStatus = (byte)BranchUpdate_EC.UPDATE_SKIP;
        }
        else if (kind == "liveqa")
        {
            // A liveqa build connects to the entry's own server instead of the region's.
            BranchInfo.mGameServerIP = jsonData.GetString("server_url");
            BranchInfo.mGameServerPort = Convert.ToInt32(jsonData.GetString("server_port"));
            BranchInfo.mStatus = (byte)BranchUpdate_EC.UPDATE_LIVEQA_SERVER;
        }
        else
        {
            BranchInfo.mStatus = (byte)BranchUpdate_EC.UPDATE_NOT;
            try
            {
                BranchInfo.mGameServerIP = jsonData.GetString("server_url");
                BranchInfo.mGameServerPort = Convert.ToInt32(jsonData.GetString("server_port"));
            }
            catch (Exception e)
            {
                string tt = e.Message;

                // A bad server_url or server_port turns the match back to false, so the outer loop
                // tries later entries. mStatus stays UPDATE_NOT until another entry or the store
                // fallback overwrites it.
                isMatchVersion = !isMatchVersion;
            }
        }
        return isMatchVersion;
    }

    /// <summary>
    /// Region Server로부터 받옴 
    /// </summary>

    public bool processBranchInfo_Region(string strResponseData)
    {
        bool isValidServerReward = false;

        int iMccValue = 1;
        try
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(strResponseData);
            
            // mcc 노드를 선택
            XmlNode mccNode = xmlDocument.SelectNodes("mcc")[0];

            // 잘된 때는 result_value=1, 국가코드/ /언어 코드/OS/별로 다른 게임서버 ~~.
            // 잘못된 때는 -1, -2, -3 등으로 처리해서 에러메시지를 띄워준다.
            iMccValue = Convert.ToInt32(mccNode.SelectNodes("result_value")[0].InnerText);

            // The expected reply is an mcc element with result_value. Only value 1 fills the
            // server IP and CDN root and returns true.
            if (iMccValue == 1)
            {
                BranchInfo.mGameServerIP   = mccNode.SelectNodes("cloud_url")[0].InnerText;
                BranchInfo.mGameServerPort = 30001;
                BranchInfo.mCDN_URL_ROOT   = mccNode.SelectNodes("cdn_url")[0].InnerText;

                isValidServerReward = true;
            }
        }
        catch (Exception e)
        {
            string strError = e.Message;
            // Malformed XML, missing nodes or a non-numeric result_value all end here as an
            // unknown-event failure.
            BranchInfo.mStatus = (byte)BranchUpdate_EC.E_FAIL_UNKNOWN_EVENT;

            return isValidServerReward;
        }

        // Values -1 to -4 become block statuses. Any other non-1 value leaves mStatus unchanged
        // and returns false.
        switch (iMccValue)
        {
            case -1:
                BranchInfo.mStatus = (byte)BranchUpdate_EC.BLOCK_FORCE_SHUTDOWN;
                break;
            case -2:
                BranchInfo.mStatus = (byte)BranchUpdate_EC.BLOCK_UNKNOWN_REGION;
                break;
            case -3:
                BranchInfo.mStatus = (byte)BranchUpdate_EC.BLOCK_UNKNOWN_ETC;
                break;
            case -4:
                BranchInfo.mStatus = (byte)BranchUpdate_EC.BLOCK_OUTOFAGE;
                break;
        }

        return isValidServerReward;
    }

    public bool readRegionServerInfo()
    {
        bool isValidServerReward = false;

        // Keys that were never saved give an empty string or 0. The BranchInfo fields are
        // overwritten even when this returns false.
        BranchInfo.mGameServerIP   = PlayerPrefs.GetString("GameServer_IP", string.Empty);
        BranchInfo.mGameServerPort = PlayerPrefs.GetInt("GameServer_Port", 0);
        BranchInfo.mCDN_URL_ROOT   = PlayerPrefs.GetString("CDNServer_URL", string.Empty);

        // The port is not checked: a saved port of 0 still counts as valid when the IP and CDN
        // root are set.
        if (BranchInfo.mGameServerIP != string.Empty && BranchInfo.mCDN_URL_ROOT != string.Empty)
        {
            isValidServerReward = true;
        }

        return isValidServerReward;
    }

    public void saveRegionServerInfo()
    {
        // Writes the same three keys that readRegionServerInfo reads.
        PlayerPrefs.SetString("GameServer_IP", BranchInfo.mGameServerIP);
        PlayerPrefs.SetInt("GameServer_Port", BranchInfo.mGameServerPort);
        PlayerPrefs.SetString("CDNServer_URL", BranchInfo.mCDN_URL_ROOT);
    }

	/// <summary>
    /// HiveSDK기반 CDN_URL, 게임 서버URL 정보 초기화 및 Title화면으로 넘어가기
	/// </summary>
	private IEnumerator initHive()
    {
		// The rooted-device check runs only for the CN region. It shows message 93001 and quits
		// when confirmed.
		if(string.Compare(BranchInfo.ISZSN, "CN") == 0 && Nativefunction.IsHackingPhone())
		{
			Singleton<UISimpleMsgBox>.Inst.Show(93001, MODAL_TYPE.OK, new DelegateMsgBoxResult(onFailedToGetServerInfo));
			yield break;
		}
        // Loading을 위한 Throbber를 보임
        Singleton<UIThrobber>.Inst.ShowThrobber(Singleton<DataMgr>.Inst.GetStringNameData(CONSTANT_STRING_TABLE.LOGGING_IN_TITLE));

        yield return null;

        // 구글플레이 게임써비스 액티비티 핸들 얻어옴
        GooglePlayManager.getInstance().InitGooglePlayServiceActivity();

        // The handlers are set before Initialize so they are in place when it runs.
        HiveMgrCallback.OnErrorHive                 = new OnErrorHive(onErrorHive);
        HiveMgrCallback.Show_Login_Hive_Guest       = new OnRequestUI(Show_Login_Hive_Guest);
        HiveMgrCallback.Show_Login_Hive             = new OnRequestUI(Show_Login_Hive);
        HiveMgrCallback.OnHiveLoginResult           = new OnLoginResult(onHiveLoginResult);
        HiveMgrCallback.OnGuestLoginResult          = new OnLoginResult(onGuestLoginResult);
        HiveMgrCallback.OnHiveLogoutResult          = new OnLogoutResult(onHiveLogoutResult);

        // Cleared to None here. Each callback below writes its own value before loading Title.
        HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.None;
        if (ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Initialize() == false)
        {
        }
    }

    private void Show_Login_Hive_Guest()
    {
        Singleton<UIThrobber>.Inst.HideThrobber();
        // The field is static, so the value survives the scene change for the Title scene to read.
        HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.Show_Login_Hive_Guest;
		// Title로 가서 콜백과 완료창을 보임
		Application.LoadLevel(_titleSceneName);
    }

    private void Show_Login_Hive()
    {
        Singleton<UIThrobber>.Inst.HideThrobber();
        HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.Show_Login_Hive;
		// Title로 가서 콜백과 완료창을 보임
		Application.LoadLevel(_titleSceneName);
    }

    /// <summary>
    /// The login parameters are not used here. Only this callback sends the HiveFirstLogin tracker
    /// event.
    /// </summary>
    void onHiveLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did)
    {
		Singleton<UIThrobber>.Inst.HideThrobber();

        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Tracker_SendEvent(HiveMgr.TRACKER_EVENT.HiveFirstLogin);
        HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.HiveLoginResult;
		// Title로 가서 콜백과 완료창을 보임
		Application.LoadLevel(_titleSceneName);
    }

    /// <summary>
    /// Same as the Hive login result but without the tracker event.
    /// </summary>
    void onGuestLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did)
    {
        Singleton<UIThrobber>.Inst.HideThrobber();

        HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.GuestLoginResult;
        // Title로 가서 콜백과 완료창을 보임
        Application.LoadLevel(_titleSceneName);
    }

    void onHiveLogoutResult()
    {
		Singleton<UIThrobber>.Inst.HideThrobber();

        HiveMgrCallback.CurCallbackType = HiveMgrCallbackType.HiveLogoutResult;
		// Title로 가서 콜백과 완료창을 보임
		Application.LoadLevel(_titleSceneName);
    }

	// Hive 서버에서 실패했을 경우
	void onErrorHive(VelraRia.Error.Code error, string msg)
    {
        // Returning here skips HideThrobber, so the logging-in throbber stays up and no dialog
        // appears.
        if (error == VelraRia.Error.Code.Module_3DGuestLogin_Login_1_1_1_App_Login_Guest_AuthenticationFailed && msg.Contains("2001"))    // 명세서에 2001이 실패 코드임
            return;
		Singleton<UIThrobber>.Inst.HideThrobber();
        // The dialog text is the error code name, a newline, then the SDK message.
        Singleton<UISimpleMsgBox>.Inst.Show(Text.Str(error.ToString(), "\n", msg), MODAL_TYPE.OK, new DelegateMsgBoxResult(onErrorHiveCallback));


    }

    /// <summary>
    /// Does nothing, so confirming the dialog only closes it and the app stays on this scene.
    /// </summary>
    void onErrorHiveCallback( MSGBOX_RESULT result)
    {
    }

}
