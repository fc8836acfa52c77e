/*
 * Wraps a Java plugin object that exposes Google Play services calls, and submits level
 * achievements for the player's characters. The first getInstance call creates a hidden GameObject
 * carrying this component and fetches the plugin's Java singleton into a static field. Each
 * forwarding method checks that field and does nothing, or returns 0 or false, while it is null.
 * The achievement methods read character data from GameMgr and send achievement IDs through
 * setGooglePlayServiceSubmit. getInstance must therefore run before any of these calls can reach
 * Java.
 */
using UnityEngine;

public class GooglePlayManager : MonoBehaviour
{
	/// <summary>
	/// Tested with Unity's object bool conversion, so a destroyed component counts as missing and
	/// getInstance builds a new container and component.
	/// </summary>
	private static GooglePlayManager instance = null;
	private static GameObject container = null;

	/// <summary>
	/// Board type codes passed as nType to setGooglePlayServiceSubmit and
	/// showGooglePlayServiceBoard.
	/// </summary>
	public static readonly int BOARD_TYPE_LEADERBOARD = 1;
	public static readonly int BOARD_TYPE_ACHIEVEMENT = 2;

	/// <summary>
	/// Achievement IDs passed as strID, one per class and per ten-level step from 10 to 50.
	/// </summary>
	public static readonly string ACHIEVE_LAMBAST_LEVEL_10 = "ACHIEVEMENT_ID_LAMBAST_LEVEL_10";
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_10 = "ACHIEVEMENT_ID_PHAEDRA_LEVEL_10";
	public static readonly string ACHIEVE_REAPER_LEVEL_10 = "ACHIEVEMENT_ID_REAPER_LEVEL_10";
	
	public static readonly string ACHIEVE_LAMBAST_LEVEL_20 = "ACHIEVEMENT_ID_LAMBAST_LEVEL_20";
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_20 = "ACHIEVEMENT_ID_PHAEDRA_LEVEL_20";
	public static readonly string ACHIEVE_REAPER_LEVEL_20 = "ACHIEVEMENT_ID_REAPER_LEVEL_20";
	
	public static readonly string ACHIEVE_LAMBAST_LEVEL_30 = "ACHIEVEMENT_ID_LAMBAST_LEVEL_30";
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_30 = "ACHIEVEMENT_ID_PHAEDRA_LEVEL_30";
	public static readonly string ACHIEVE_REAPER_LEVEL_30 = "ACHIEVEMENT_ID_REAPER_LEVEL_30";

	public static readonly string ACHIEVE_LAMBAST_LEVEL_40 = "ACHIEVEMENT_ID_LAMBAST_LEVEL_40";
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_40 = "ACHIEVEMENT_ID_PHAEDRA_LEVEL_40";
	public static readonly string ACHIEVE_REAPER_LEVEL_40 = "ACHIEVEMENT_ID_REAPER_LEVEL_40";

	public static readonly string ACHIEVE_LAMBAST_LEVEL_50 = "ACHIEVEMENT_ID_LAMBAST_LEVEL_50";
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_50 = "ACHIEVEMENT_ID_PHAEDRA_LEVEL_50";
	public static readonly string ACHIEVE_REAPER_LEVEL_50 = "ACHIEVEMENT_ID_REAPER_LEVEL_50";

	public static readonly string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";


	#region java interface.

	private static string strClassName = "com.ralratia.masquerade.android.google.global.normal.GooglePlayServicePlugin";
	/// <summary>
	/// Static and shared by every instance. It is set only in getInstance and tested before each
	/// call into Java.
	/// </summary>
	private static AndroidJavaObject _instJavaObj;

	/// <summary>
	/// On the first call, or after the component has been destroyed, this creates the container,
	/// adds the component and calls the plugin's static getInstance. Later calls return the cached
	/// component. The using block releases the class handle but keeps the returned object.
	/// </summary>
	public static GooglePlayManager getInstance()
	{
		if (!instance)
		{
			container = new GameObject();
			container.name = "GooglePlayManagerContainer";
			instance = container.AddComponent(typeof(GooglePlayManager)) as GooglePlayManager;
	
			using (AndroidJavaClass obj = new AndroidJavaClass(strClassName))
			{
				if (obj != null)
				{
					_instJavaObj = obj.CallStatic<AndroidJavaObject>("getInstance");
				}
			}
		}
	
		return instance;
	}

	/// <summary>
	/// Returns 0 when the Java object is absent, so a 0 result can also mean "plugin not loaded".
	/// </summary>
	public int getGooglePlayServiceStatus()
	{
		int nResult = 0;
		
		if (_instJavaObj != null)
		{
			nResult = _instJavaObj.Call<int>("getGooglePlayServiceStatus");
		}
		
		return nResult;
	}
	
	/// <summary>
	/// Returns false when the Java object is absent, the same as when Java reports not signed in.
	/// </summary>
	public bool getGooglePlayServiceSigned()
	{
		bool bResult = false;
		
		if (_instJavaObj != null)
		{
			bResult = _instJavaObj.Call<bool>("getGooglePlayServiceSigned");
		}
		
		return bResult;
	}
	
	/// <summary>
	/// Hands the plugin the current Unity activity plus a null second argument. The using blocks
	/// release the local class and activity references once the call returns.
	/// </summary>
	public void InitGooglePlayServiceActivity()
	{
		if (_instJavaObj != null)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				if (jc != null)
				{
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						if (jo != null)
						{
							_instJavaObj.Call("InitGooglePlayServiceActivity", jo, null);
						}
					}
				}
			}
		}
	}
	
	public void setGooglePlayServiceConnect()
	{
		if (_instJavaObj != null)
		{
			_instJavaObj.Call("setGooglePlayServiceConnect");
		}
	}
	
	public void setGooglePlayServiceDisconnect()
	{
		if (_instJavaObj != null)
		{
			_instJavaObj.Call("setGooglePlayServiceDisconnect");
		}
	}

	public void setGooglePlayServiceSignOut()
	{
		if (_instJavaObj != null)
		{
			_instJavaObj.Call("setGooglePlayServiceSignOut");
		}
	}
	
	/// <summary>
	/// E.g. UpdateAchievementAll sends (BOARD_TYPE_ACHIEVEMENT, ACHIEVE_REAPER_LEVEL_20, 0) for a
	/// Reaper at level 20 or higher.
	/// </summary>
	public void setGooglePlayServiceSubmit(int nType, string strID, long value)
	{
		if (_instJavaObj != null)
		{
			_instJavaObj.Call("setGooglePlayServiceSubmit", nType, strID, value);
		}
	}
	
	public void showGooglePlayServiceBoard(int nType, string strID)
	{
		if (_instJavaObj != null)
		{
			_instJavaObj.Call("showGooglePlayServiceBoard", nType, strID);	
		}
	}
	#endregion

	#region Achievement setting.

	/// <summary>
	/// Resubmits every threshold each character has reached, not only new ones. It returns early if
	/// GameMgr, UserInfo or CharacterList is null. Classes other than the three handled here are
	/// skipped.
	/// </summary>
	public void UpdateAchievementAll()
	{
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst == null ||
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null ||
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList == null)
		{
			return;
		}

		for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList.Count; ++i)
		{
			// Within each class the level checks are separate ifs rather than else-ifs, so all
			// lower thresholds are sent too. E.g. a Phaedra at level 34 submits the 10, 20 and 30
			// IDs.
			switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.CharClass)
			{
			case CharacterClass.Lambast:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 10)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_LAMBAST_LEVEL_10,
						0);
				}
				
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 20)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_LAMBAST_LEVEL_20,
						0);
				}
				
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 30)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_LAMBAST_LEVEL_30,
						0);
				}

				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 40)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_LAMBAST_LEVEL_40,
						0);
				}
				
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 50)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_LAMBAST_LEVEL_50,
						0);
				}
				break;
			case CharacterClass.Phaedra:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 10)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_PHAEDRA_LEVEL_10,
						0);
				}
				
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 20)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_PHAEDRA_LEVEL_20,
						0);
				}
				
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 30)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_PHAEDRA_LEVEL_30,
						0);
				}

				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 40)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_PHAEDRA_LEVEL_40,
						0);
				}
				
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 50)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_PHAEDRA_LEVEL_50,
						0);
				}
				break;
			case CharacterClass.Reaper:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 10)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_REAPER_LEVEL_10,
						0);
				}

				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 20)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_REAPER_LEVEL_20,
						0);
				}

				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 30)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_REAPER_LEVEL_30,
						0);
				}
				
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 40)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_REAPER_LEVEL_40,
						0);
				}
				
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[i].CharProp.Level >= 50)
				{
					setGooglePlayServiceSubmit(
						BOARD_TYPE_ACHIEVEMENT,
						ACHIEVE_REAPER_LEVEL_50,
						0);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Sends only the one ID for the active character's current ten-level band. It reads the level
	/// from the active slot and the class from ActiveCharacterClass, and expects GameMgr, UserInfo
	/// and that slot to exist.
	/// </summary>
	public void UpdateAchievementByLevelUp()
	{
		int iNowLevel = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel;
		// Integer division picks the band, e.g. level 37 gives 3 and so LEVEL_30. Levels 50 to 69
		// give 5 or 6, which both map to LEVEL_50. Levels below 10, and 70 or above, match no
		// case.
		int iSetLevel = iNowLevel / 10;

		string sAchieveValue = string.Empty;

		switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass)
		{
		case CharacterClass.Lambast:
			switch (iSetLevel)
			{
			case 1: sAchieveValue = ACHIEVE_LAMBAST_LEVEL_10; break;
			case 2: sAchieveValue = ACHIEVE_LAMBAST_LEVEL_20; break;
			case 3: sAchieveValue = ACHIEVE_LAMBAST_LEVEL_30; break;
			case 4: sAchieveValue = ACHIEVE_LAMBAST_LEVEL_40; break;
			case 5: case 6:
				sAchieveValue = ACHIEVE_LAMBAST_LEVEL_50;
				break;
			}
			break;
		case CharacterClass.Phaedra:
			switch (iSetLevel)
			{
			case 1: sAchieveValue = ACHIEVE_PHAEDRA_LEVEL_10; break;
			case 2: sAchieveValue = ACHIEVE_PHAEDRA_LEVEL_20; break;
			case 3: sAchieveValue = ACHIEVE_PHAEDRA_LEVEL_30; break;
			case 4: sAchieveValue = ACHIEVE_PHAEDRA_LEVEL_40; break;
			case 5: case 6:
				sAchieveValue = ACHIEVE_PHAEDRA_LEVEL_50;
				break;
			}
			break;
		case CharacterClass.Reaper:
			switch (iSetLevel)
			{
			case 1: sAchieveValue = ACHIEVE_REAPER_LEVEL_10; break;
			case 2: sAchieveValue = ACHIEVE_REAPER_LEVEL_20; break;
			case 3: sAchieveValue = ACHIEVE_REAPER_LEVEL_30; break;
			case 4: sAchieveValue = ACHIEVE_REAPER_LEVEL_40; break;
			case 5: case 6:
				sAchieveValue = ACHIEVE_REAPER_LEVEL_50;
				break;
			}
			break;
		}

		// An empty string means no band or class matched, so nothing is sent.
		if (sAchieveValue != string.Empty)
		{
			setGooglePlayServiceSubmit(
				GooglePlayManager.BOARD_TYPE_ACHIEVEMENT,
				sAchieveValue,
				0
			);
		}
	}

	#endregion
	
	#region Google Play Video Recording Interface.
	/// <summary>
	/// Forwards to the plugin's ClickVideoOverlay. Like the other forwarding methods, it is skipped
	/// when the Java object is null.
	/// </summary>
	public void clickGooglePlayServiceVideoRecording()
	{
		if (_instJavaObj != null)
		{	
			_instJavaObj.Call("ClickVideoOverlay");
		}
	}
	
	/// <summary>
	/// Forwards to the plugin's CloseVideoOverlay under the same null check.
	/// </summary>
	public void closeGooglePlayServiceVideoRecording()
	{
		if (_instJavaObj != null)
		{	
			_instJavaObj.Call("CloseVideoOverlay");
		}
	}
	#endregion

}
