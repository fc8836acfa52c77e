/*
 * Keeps device settings and schedules local push notifications. The constructor applies the screen
 * sleep setting and reads vibration from player prefs; both default to true. Push settings are
 * fetched from the server when first needed and cached in PushSettingInfo. PushRegister first
 * clears a push type's entries, then schedules one push per PushData row of that type, unless the
 * server's toggle for the type is off. The unregister methods cancel pushes by table index or by
 * id.
 */
using System;
using System.Collections.Generic;

#region GameSetting
public class GameSetting
{
	public bool IsVibrate = false;
	/// <summary>
	/// Stays null while no response has arrived. An error response is still kept here, and
	/// checkPushSettingInfo reads its toggles without fetching again.
	/// </summary>
	public masquerade_netmodule.Res_General_GetPushSetting PushSettingInfo = null;
	
	public GameSetting()
	{
		SleepTimeout();
        IsVibrate = GlobalFunction.GetPlayerPrefsBool("Set_Vibrate", true);
	}
	
	public void SleepTimeout()
	{
		// A missing preference counts as true, which keeps the screen awake.
		if (GlobalFunction.GetPlayerPrefsBool("Set_SleepTimeout", true) == true)
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		else
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;
	}
	
	
	public void GetPushSettingInfo()
	{
		masquerade_netmodule.Req_General_GetPushSetting req = new masquerade_netmodule.Req_General_GetPushSetting();
		// Only a null response, not an error result, leaves this field null.
		PushSettingInfo = NetModule.GetPushSetting(req);
		if (PushSettingInfo == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		else if (PushSettingInfo.mResult != (int)masquerade_netmodule.Enumerators.Res_Result.SUCCESS)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(PushSettingInfo.mResult, null, false, false);
			return;
		}
	}
	
	bool checkPushSettingInfo(PUSHTYPE pushType)
	{
		// Fetches lazily. If the request still yields null, the push is treated as disabled.
		if (PushSettingInfo == null)
			GetPushSettingInfo();
		if (PushSettingInfo == null)
			return false;
		
		switch(pushType)
		{
		case PUSHTYPE.SEARCHRESULT:
			// Any toggle value other than TOGGLE_OFF counts as on.
			return (PushSettingInfo.mSearch == (int)masquerade_netmodule.Enumerators.ToggleType.TOGGLE_OFF)? false : true;
		case PUSHTYPE.BATTLECORPS:
			return (PushSettingInfo.mCorpsBattle == (int)masquerade_netmodule.Enumerators.ToggleType.TOGGLE_OFF)? false : true;
		// Every other type, NOTICE included, follows the notice toggle.
		default:
			return (PushSettingInfo.mNotice == (int)masquerade_netmodule.Enumerators.ToggleType.TOGGLE_OFF)? false : true;
		}
	}
	
	/// <summary>
	/// Push의 Type에 따라 등록합니다.
	/// </summary>
	/// <param name="pushType"></param>
	/// <param name="obj"></param>
	public void PushRegister(PUSHTYPE pushType, object obj = null)
	{
		// Clearing first makes repeated calls replace earlier schedules instead of adding to them.
		// It also means a disabled toggle still cancels the type's old pushes.
		PushUnRegister(pushType);
		if (checkPushSettingInfo(pushType) == false)
			return;
		
		List<PushData> pushds = Singleton<DataMgr>.Inst.GetPushDataByType(pushType);
		for (int i = 0; i < pushds.Count; ++i)
		{
			string message = string.Empty;
			string sound = string.Empty;
			// A string index of zero leaves that text empty.
			if (pushds[i].MsgShortStringIndex != 0)
				message = Singleton<DataMgr>.Inst.GetStringNameData(pushds[i].MsgShortStringIndex);
			sound = pushds[i].Sound;
			
			string title = string.Empty;
			if (pushds[i].TitleStringIndex != 0)
				title = Singleton<DataMgr>.Inst.GetStringNameData(pushds[i].TitleStringIndex);
			
			string longMessage = string.Empty;
			if (pushds[i].messagelongStringIndex != 0)
				longMessage = Singleton<DataMgr>.Inst.GetStringNameData(pushds[i].messagelongStringIndex);
			
			string ticker = string.Empty;
			if (pushds[i].TickerStringIndex != 0)
				ticker = Singleton<DataMgr>.Inst.GetStringNameData(pushds[i].TickerStringIndex);
			
			int Second = 0;
			int index = pushds[i].Index;
			if (pushType == PUSHTYPE.SEARCHRESULT)
			{
				// For SEARCHRESULT, obj must be a SearchMap_Dispatch_Result. The push is then
				// keyed by the search map id instead of the row index, its remaining time becomes
				// the delay, and the region name is prefixed to the title, long message and
				// ticker.
				masquerade_netmodule.SearchMap_Dispatch_Result noti = (masquerade_netmodule.SearchMap_Dispatch_Result)obj;
				index = noti.mSearchMapID;
				Second = noti.mRemainTime;
				SearchData searchD = Singleton<DataMgr>.Inst.GetSearchData(noti.mSearchMapID);
				
				string regionName = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetThemeName(searchD.Region);
				
				title = regionName + " " + title;
				longMessage = regionName + " " + longMessage;
				ticker = regionName +" "+ ticker;
			}
			else
			{
				// Other types read obj as a boxed int delay in seconds; null means zero.
				Second = (obj != null) ? (int)obj : 0;
			}
			// With no delay given, a RefTime other than -1 names an hour of day. For example,
			// RefTime 20 at 18:30 gives 5400 seconds. Because 5400 is below an AfterTime of 7200,
			// one day is added, giving 91800.
			if (Second == 0)
			{
				if (pushds[i].RefTime != -1)
				{
					TimeSpan remainDay = TimeSpan.Parse(pushds[i].RefTime.ToString()	+ ":00:00") - DateTime.Now.TimeOfDay;
					Second = (int)remainDay.TotalSeconds;
					while(Second < pushds[i].AfterTime)	Second += 24 * 3600;
				}
				else
					Second = pushds[i].AfterTime;
			}
			
			// Hands the texts, the delay in seconds and the row's display options to HiveMgr under
			// the chosen index.
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_Register(index, title, message, sound, Second,
				pushds[i].Notice_Type, longMessage, ticker, pushds[i].IconName,
							pushds[i].active, pushds[i].broadcastAction, pushds[i].bucketType, pushds[i].bucketSize, pushds[i].bigPicture);
		}
	}
	
	/// <summary>
	/// Push의 Type에 따라 제거합니다.
	/// </summary>
	/// <param name="pushType"></param>
	public void PushUnRegister(PUSHTYPE pushType)
	{
		List<PushData> pushds = Singleton<DataMgr>.Inst.GetPushDataByType(pushType);
		for (int i = 0; i < pushds.Count; ++i)
		{
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_UnRegister(pushds[i].Index);
		}
	}
	
	/// <summary>
	/// Cancels one push by its id directly, without looking it up in the table.
	/// </summary>
	public void PushUnRegister(int pushId)
	{
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_UnRegister(pushId); 
	}
	
	/// <summary>
	/// Push 모두 제거합니다.
	/// </summary>
	public void PushUnRegisterByAll()
	{
		List<PushData> pushds = Singleton<DataMgr>.Inst.GetPushDataList();
		for (int i = 0; i < pushds.Count; ++i)
		{
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_UnRegister(pushds[i].Index);
		}
	}
	
	/// <summary>
	/// 공지사항과 군단전 Push를 제외하고 제거합니다.
	/// </summary>
	public void PushUnRegisterByNotice()
	{
		List<PushData> pushds = Singleton<DataMgr>.Inst.GetPushDataList();
		for (int i = 0; i < pushds.Count; ++i)
		{
			// NOTICE and BATTLECORPS pushes stay scheduled; every other table row is cancelled.
			if (pushds[i].PushType == PUSHTYPE.NOTICE)
				continue;
			if (pushds[i].PushType == PUSHTYPE.BATTLECORPS)
				continue;
			
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_UnRegister(pushds[i].Index);
		}
	}
}
#endregion
