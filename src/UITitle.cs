/*
 * Drives the title screen from patching through login to game start. Start hides the login buttons
 * and hands patching to PatchMgr, which reports through delePatchProgress and finishes in
 * onCompletePatch. That starts processLogin, which waits for GameMgr, acts on any pending Hive
 * callback type, and then registers this object's handlers with HiveMgrCallback. A login result
 * runs gameLogin, a chain of server calls that either shows the game-start or nickname UI or
 * restores the login buttons. The button handlers feed back into the same Hive callbacks, and game
 * start loads the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UITitle : MonoBehaviour
{
	/// <summary>
	/// Inspector references. The handlers use them without null checks, except _goCPIButton, which
	/// is checked before every use.
	/// </summary>
	[SerializeField]
	private UILabel _lblServerInfo;

	[SerializeField]
	private UISprite _sprBITitle;

	[SerializeField]
	private UILabel _lblVersion;

	[SerializeField]
	private GameObject _goHiveLoginButton;

	[SerializeField]
	private GameObject _goHiveGuestButton;

	[SerializeField]
	private GameObject _goHiveLogoutButton;

	[SerializeField]
	private GameObject _goGameStartButton;

	[SerializeField]
	private GameObject _goCPIButton;

	[SerializeField]
	private GameObject _goLoginPanel;

	[SerializeField]
	private UIInput _inputAccountLoginID;

	[SerializeField]
	private UIInput _inputAccountPassword;

	[SerializeField]
	private GameObject _goNickNameInputPanel;

	[SerializeField]
	private UIInput _inputNickName;

	[SerializeField]
	private UILabel _lblProgress;

	[SerializeField]
	private UIProgressBar _progressBarPatch;

	/// <summary>
	/// Re-entry guards for the OK buttons. Each is set and cleared within one synchronous call, so
	/// it only blocks calls made while that call is still running.
	/// </summary>
	private bool _isOnClick_OK_Login;

	private bool _isOnClick_OK_CreateNickName;

	/// <summary>
	/// Runs as a coroutine at startup, and all setup happens before the first yield. An exception
	/// there is logged through CrashReportToolWrapper and swallowed, so the steps after the
	/// throwing line, including processGamePatch, do not run.
	/// </summary>
	private IEnumerator Start()
	{
		try
		{
			LobbyInfo.IsShowBanner = false;
			LobbyInfo.FromFirst = true;
			Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);
			_goHiveLoginButton.SetActive(false);
			_goHiveGuestButton.SetActive(false);
			_goGameStartButton.SetActive(false);
			_goHiveLogoutButton.SetActive(false);
			if (_goCPIButton != null)
			{
				_goCPIButton.SetActive(false);
			}
			_lblVersion.text = GlobalFunction.GetVersionString();
			_sprBITitle.spriteName = Text.Str(new object[]
			{
				"gametitle_",
				Singleton<LocalizeMgr>.Inst.LocalizeLanguage
			});
			_lblServerInfo.gameObject.SetActive(false);
			// Google Play connection is attempted unless AutoGPGSLogin is 0 or less, and the
			// default of 1 makes it try on first launch. processLogin writes 0 when the service is
			// not signed in, which stops this attempt on later launches.
			if (PlayerPrefs.GetInt("AutoGPGSLogin", 1) > 0)
			{
				GooglePlayManager.getInstance().setGooglePlayServiceConnect();
			}
			processGamePatch();
		}
		catch (Exception ex)
		{
			Exception exception = ex;
			CrashReportToolWrapper.LogHandledException(exception);
		}
		yield return null;
		yield break;
	}

	private void OnDestroy()
	{
		this._lblServerInfo = null;
		this._sprBITitle = null;
		this._lblVersion = null;
		this._goHiveLoginButton = null;
		this._goHiveGuestButton = null;
		this._goHiveLogoutButton = null;
		this._goGameStartButton = null;
		this._goCPIButton = null;
		this._goLoginPanel = null;
		this._inputAccountLoginID = null;
		this._inputAccountPassword = null;
		this._goNickNameInputPanel = null;
		this._inputNickName = null;
	}

	/// <summary>
	/// A sleepTimeout of -1 is Unity's never-sleep setting, kept while patching. PatchMgr receives
	/// this object and two callbacks, delePatchProgress for progress and onCompletePatch for
	/// completion.
	/// </summary>
	private void processGamePatch()
	{
		Screen.sleepTimeout = -1;
		this._lblProgress.gameObject.SetActive(true);
		this._lblProgress.text = Text.Str(string.Empty);
		MonoBehaviourSingleton<PatchMgr>.Inst.StartPatch(base.gameObject, new DelegatePatchProcess(this.delePatchProgress), new DefaultDelegate(this.onCompletePatch));
	}

	/// <summary>
	/// The first progress call makes the bar visible. Progress goes straight into
	/// UIProgressBar.value, which works in the 0 to 1 range.
	/// </summary>
	private void delePatchProgress(string str, float progress)
	{
		this._progressBarPatch.gameObject.SetActive(true);
		this._lblProgress.text = str;
		this._progressBarPatch.value = progress;
	}

	/// <summary>
	/// Clears the patch UI and calls EndPatch before starting processLogin. This is the only path
	/// from patching to login.
	/// </summary>
	private void onCompletePatch()
	{
		Singleton<UIThrobber>.Inst.HideThrobber();
		this._lblProgress.text = string.Empty;
		this._progressBarPatch.gameObject.SetActive(false);
		MonoBehaviourSingleton<PatchMgr>.Inst.EndPatch();
		base.StartCoroutine(this.processLogin());
	}

	/// <summary>
	/// Writes 0 to AutoGPGSLogin if Google Play is not signed in, plays the title BGM, and yields
	/// one frame. It then calls InitInAwake and polls once per frame until GameMgr reports
	/// Initialized. Banned words load before any login handling, which checkNickName depends on.
	/// </summary>
	private IEnumerator processLogin()
	{
		Singleton<UIThrobber>.Inst.ShowThrobber(Singleton<DataMgr>.Inst.GetStringNameData(100105));
		if (!GooglePlayManager.getInstance().getGooglePlayServiceSigned())
		{
			PlayerPrefs.SetInt("AutoGPGSLogin", 0);
		}
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.Title);
		Singleton<UIThrobber>.Inst.ShowThrobber(Singleton<DataMgr>.Inst.GetStringNameData(100104));
		yield return null;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.InitInAwake();
		while (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.Initialized)
		{
			yield return null;
		}
		Singleton<DataMgr>.Inst.DataLoadBannedWords();
		// The switch acts on whatever callback type HiveMgrCallback holds at this moment. The
		// handlers are assigned only afterwards, so from then on Hive callbacks call this object
		// directly.
		HiveMgrCallbackType curCallbackType = HiveMgrCallback.CurCallbackType;
		if (curCallbackType != HiveMgrCallbackType.None)
		{
			switch (curCallbackType)
			{
			case HiveMgrCallbackType.Show_Login_Hive_Guest:
				Singleton<UIThrobber>.Inst.HideThrobber();
				this.Show_Login_Hive_Guest();
				break;
			case HiveMgrCallbackType.Show_Login_Hive:
				Singleton<UIThrobber>.Inst.HideThrobber();
				this.Show_Login_Hive();
				break;
			// Both result cases read their arguments from HiveMgr.UserInfo and HiveMgr.OSType.
			// They leave the throbber up because the result handlers show it again.
			case HiveMgrCallbackType.HiveLoginResult:
				this.onHiveLoginResult(HiveMgr.UserInfo.VID, HiveMgr.UserInfo.UID, HiveMgr.UserInfo.SessionToken, HiveMgr.OSType, HiveMgr.UserInfo.DeviceModel, HiveMgr.UserInfo.DID);
				break;
			case HiveMgrCallbackType.GuestLoginResult:
				this.onGuestLoginResult(HiveMgr.UserInfo.VID, HiveMgr.UserInfo.UID, HiveMgr.UserInfo.SessionToken, HiveMgr.OSType, HiveMgr.UserInfo.DeviceModel, HiveMgr.UserInfo.DID);
				break;
			case HiveMgrCallbackType.HiveLogoutResult:
				Singleton<UIThrobber>.Inst.HideThrobber();
				this.onHiveLogoutResult();
				break;
			}
		}
		HiveMgrCallback.Show_Login_Hive_Guest = new OnRequestUI(this.Show_Login_Hive_Guest);
		HiveMgrCallback.Show_Login_Hive = new OnRequestUI(this.Show_Login_Hive);
		HiveMgrCallback.OnHiveLoginResult = new OnLoginResult(this.onHiveLoginResult);
		HiveMgrCallback.OnGuestLoginResult = new OnLoginResult(this.onGuestLoginResult);
		HiveMgrCallback.OnHiveLogoutResult = new OnLogoutResult(this.onHiveLogoutResult);
		yield break;
	}

	/// <summary>
	/// Offers both Hive and guest login. gameLogin also returns here after a failed guest login
	/// (loginType 0).
	/// </summary>
	private void Show_Login_Hive_Guest()
	{
		Singleton<UIThrobber>.Inst.HideThrobber();
		this._goHiveLoginButton.SetActive(true);
		this._goHiveGuestButton.SetActive(true);
		if (this._goCPIButton != null)
		{
			this._goCPIButton.SetActive(false);
		}
	}

	/// <summary>
	/// Offers Hive login only. gameLogin returns here after a failed login of any type other than
	/// 0.
	/// </summary>
	private void Show_Login_Hive()
	{
		Singleton<UIThrobber>.Inst.HideThrobber();
		this._goHiveLoginButton.SetActive(true);
		this._goHiveGuestButton.SetActive(false);
		if (this._goCPIButton != null)
		{
			this._goCPIButton.SetActive(false);
		}
	}

	/// <summary>
	/// The two result handlers differ only in the loginType passed to gameLogin: 1 for Hive and 0
	/// for guest.
	/// </summary>
	private void onHiveLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did)
	{
		Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);
		base.StartCoroutine(this.gameLogin(vid, uid, sessionToken, osType, deviceName, did, 1));
	}

	private void onGuestLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did)
	{
		Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);
		base.StartCoroutine(this.gameLogin(vid, uid, sessionToken, osType, deviceName, did, 0));
	}

	/// <summary>
	/// Runs General_Login_Hive, then DataLoad, General_GetUserInfo and GetCharacterList in order.
	/// Any null response or nonzero mResult stops the chain with result set to false. A null login
	/// response shows the game-end box 900010, while a nonzero result shows the server error box.
	/// The throbber is hidden on every path.
	/// </summary>
	private IEnumerator gameLogin(string vid, string uid, string sessionToken, byte osType, string deviceName, string did, byte loginType)
	{
		bool result = true;
		Res_General_Login_Hive resBase = NetModule.General_Login_Hive(vid, uid, sessionToken, osType, deviceName, did, loginType);
		if (resBase == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox_GameEnd(900010, MODAL_TYPE.OK);
			result = false;
		}
		else if (resBase.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resBase.mResult, null, false, false);
			result = false;
		}
		else
		{
			Singleton<UIThrobber>.Inst.ShowThrobber(Singleton<DataMgr>.Inst.GetStringNameData(100107));
			yield return null;
			Singleton<DataMgr>.Inst.DataLoad(null);
			Res_General_GetUserInfo res_General_GetUserInfo = NetModule.General_GetUserInfo();
			if (res_General_GetUserInfo == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
				result = false;
			}
			else if (res_General_GetUserInfo.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_General_GetUserInfo.mResult, null, false, false);
				result = false;
			}
			else
			{
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo = res_General_GetUserInfo;
				// GetCharacterList returns only a bool, and on false this method shows no message
				// of its own, only the restored login buttons.
				if (!NetModule.GetCharacterList())
				{
					result = false;
				}
				else
				{
					this._goHiveLoginButton.SetActive(false);
					this._goHiveGuestButton.SetActive(false);
					this._goGameStartButton.SetActive(true);
					this._goHiveLogoutButton.SetActive(false);
					// The CPI button appears only when the offerwall state is exactly -14 and the
					// button is assigned.
					if (ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_GetOfferwallState() == -14 && this._goCPIButton != null)
					{
						this._goCPIButton.SetActive(true);
					}
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.AccountName = vid;
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = MYSPACE.Title;
					// MyCity comes from the current spot ID and must be set here, because
					// OnClick_GameStart passes it to LoadLobby.
					int mySpotID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurMySpotID();
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCityThemeBy(mySpotID);
					// A new account (mNewAccount 1) or an empty stored name opens the nickname
					// panel and registers the NEWIE_CHECKIN push. The game-start button set active
					// above stays on behind the panel.
					if (resBase.mNewAccount == 1 || string.IsNullOrEmpty(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName))
					{
						this._goNickNameInputPanel.SetActive(true);
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushRegister(PUSHTYPE.NEWIE_CHECKIN, null);
					}
				}
			}
		}
		Singleton<UIThrobber>.Inst.HideThrobber();
		yield return null;
		// loginType 0 means a guest attempt, so the guest-capable button set returns. Any other
		// value restores Hive-only login.
		if (!result)
		{
			if (loginType == 0)
			{
				this.Show_Login_Hive_Guest();
			}
			else
			{
				this.Show_Login_Hive();
			}
		}
		yield break;
	}

	/// <summary>
	/// Returns to the logged-out state: both login buttons shown, the start and logout buttons
	/// hidden, and the ID and password inputs cleared.
	/// </summary>
	private void onHiveLogoutResult()
	{
		this._goHiveLoginButton.SetActive(true);
		this._goHiveGuestButton.SetActive(true);
		this._goGameStartButton.SetActive(false);
		this._goHiveLogoutButton.SetActive(false);
		if (this._goCPIButton != null)
		{
			this._goCPIButton.SetActive(false);
		}
		this._inputAccountLoginID.value = string.Empty;
		this._inputAccountPassword.value = string.Empty;
	}

	public void OnClick_HiveLogin()
	{
		// Passes an empty ID, whereas OnClick_OK_Login passes the typed one.
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.HiveLogin(string.Empty);
	}

	public void OnClick_HiveGuestLogin()
	{
		// Guest login goes ahead only after YES on the confirmation box built from string IDs
		// 100030 and 100031.
		Singleton<UISimpleMsgBox>.Inst.Show(100030, 100031, MODAL_TYPE.YESNO, new DelegateMsgBoxResult(this.onConfirmGuestLogin));
	}

	private void onConfirmGuestLogin(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			// The guest ID combines "guest_", the current RealTime.time and a random number, so
			// repeated guest logins get different IDs.
			string deviceUID = Text.Str(new object[]
			{
				"guest_",
				RealTime.time,
				Singleton<RandomNumber>.Inst.Next(10000, 99999)
			});
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.GuestLogin(deviceUID);
		}
	}

	public void OnClick_HiveLogout()
	{
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.HiveLogout();
	}

	public void OnClick_CPI()
	{
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Promotion_Show_Offerwall();
	}

	public void OnClick_CloseLoginPanel()
	{
		this._inputAccountLoginID.value = string.Empty;
		this._inputAccountPassword.value = string.Empty;
		this._goLoginPanel.SetActive(false);
	}

	/// <summary>
	/// The typed ID must pass the nickname rules before Hive login, and a failure shows message
	/// 101004 with the entered text. The check runs before the guard, so invalid input is rejected
	/// even while a call is running.
	/// </summary>
	public void OnClick_OK_Login()
	{
		if (!this.checkNickName(this._inputAccountLoginID.value))
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(101004), this._inputAccountLoginID.value), MODAL_TYPE.OK, null, false);
			return;
		}
		if (this._isOnClick_OK_Login)
		{
			return;
		}
		this._isOnClick_OK_Login = true;
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.HiveLogin(this._inputAccountLoginID.value);
		this._goLoginPanel.SetActive(false);
		this._isOnClick_OK_Login = false;
	}

	public void OnClick_OK_CreateNickName()
	{
		if (!this.checkNickName(this._inputNickName.value))
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(101004), this._inputNickName.value), MODAL_TYPE.OK, null, false);
			return;
		}
		if (this._isOnClick_OK_CreateNickName)
		{
			return;
		}
		this._isOnClick_OK_CreateNickName = true;
		// ChangeUserName runs synchronously, and the guard is cleared as soon as it returns,
		// before the result is handled.
		ResBase resBase = NetModule.ChangeUserName(this._inputNickName.value, null);
		this._isOnClick_OK_CreateNickName = false;
		if (resBase == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
		}
		else if (resBase.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resBase.mResult, null, false, false);
		}
		else
		{
			// On success the local user name is updated to match the server, and the panel gives
			// way to the start button.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName = this._inputNickName.value;
			this._goNickNameInputPanel.SetActive(false);
			this._goGameStartButton.SetActive(true);
		}
	}

	/// <summary>
	/// Accepts only names that pass GlobalFunction.IsNickName and contain no banned word.
	/// BannedWords is loaded in processLogin, so the result relies on that step having run.
	/// </summary>
	private bool checkNickName(string nickName)
	{
		return GlobalFunction.IsNickName(nickName) && !Singleton<DataMgr>.Inst.BannedWords.IsBannedWordContain(nickName);
	}

	/// <summary>
	/// Sets FromFirst again, then loads the lobby for the MyCity that gameLogin set.
	/// </summary>
	public void OnClick_GameStart()
	{
		LobbyInfo.FromFirst = true;
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity, true, OPERATIONPOINT.Max, 10014, false, false);
	}
}
