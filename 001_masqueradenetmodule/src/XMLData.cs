using System;
using System.Collections.Generic;
using System.IO;

#region PlayerData

#region EXPData
public class EXPData
{
	public int Index;
	public int Accumulate_EXP;
	
	public struct CLASSSTATGROUP
	{
	    public CHARACTERCLASS CharacterClass;
		public int GetSkill;
		public float Life;
		public float Attack;
		public float Armor;
		
		public float ChanceToBlock;
		public float CriticalHitChance;
		public float CriticalDamage;
		public float Resist_CriticalHitChance;
		public float Resist_CriticalDamage;
		public float MoveSpeed;
		public float AttackSpeed;
		
		public float LifePerSec;
		public float LifePerKill;
		public float LifePerHit;
	}
	public CLASSSTATGROUP[] StructCLASSSTATGROUP;
	
	
	/// <summary>
	/// Fields must be read in exactly the order they appear in the binary row. A change in the
	/// order or in a fixed count moves every field after it and corrupts all later rows of the
	/// stream.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		// Any read error is swallowed, leaving the fields read so far filled and the rest at their
		// defaults, and the stream position wherever the failure happened.
		try
		{
			Index = reader.ReadInt32();
			Accumulate_EXP = reader.ReadInt32();
			// Every row always holds exactly three class stat groups, whatever the number of
			// classes in the enum.
			StructCLASSSTATGROUP = new CLASSSTATGROUP[3];
			for (int i=0; i<3; i++)
			{
				StructCLASSSTATGROUP[i].CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
				StructCLASSSTATGROUP[i].GetSkill = reader.ReadInt32();
				StructCLASSSTATGROUP[i].Life = reader.ReadSingle();
				StructCLASSSTATGROUP[i].Attack = reader.ReadSingle();
				StructCLASSSTATGROUP[i].Armor = reader.ReadSingle();
				
				StructCLASSSTATGROUP[i].ChanceToBlock = reader.ReadSingle();
				StructCLASSSTATGROUP[i].CriticalHitChance = reader.ReadSingle();
				StructCLASSSTATGROUP[i].CriticalDamage = reader.ReadSingle();
				StructCLASSSTATGROUP[i].Resist_CriticalHitChance = reader.ReadSingle();
				StructCLASSSTATGROUP[i].Resist_CriticalDamage = reader.ReadSingle();
				StructCLASSSTATGROUP[i].MoveSpeed = reader.ReadSingle();
				StructCLASSSTATGROUP[i].AttackSpeed = reader.ReadSingle();
				
				StructCLASSSTATGROUP[i].LifePerSec = reader.ReadSingle();
				StructCLASSSTATGROUP[i].LifePerKill = reader.ReadSingle();
				StructCLASSSTATGROUP[i].LifePerHit = reader.ReadSingle();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#endregion




#region GameSetting
public class GameSetting
{
	public bool IsVibrate = false;
	public masquerade_netmodule.Res_General_GetPushSetting PushSettingInfo = null;
	
	/// <summary>
	/// Applies the saved sleep setting as soon as the object is built. Vibration defaults to on
	/// when nothing is stored.
	/// </summary>
	public GameSetting()
	{
		SleepTimeout();
        IsVibrate = GlobalFunction.GetPlayerPrefsBool("Set_Vibrate", true);
	}
	
	/// <summary>
	/// The stored choice defaults to true, which keeps the screen from dimming; turning it off
	/// returns control to the system setting.
	/// </summary>
	public void SleepTimeout()
	{
		if (GlobalFunction.GetPlayerPrefsBool("Set_SleepTimeout", true) == true)
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		else
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;
	}
	
	
	/// <summary>
	/// On a failed request or an error result the user is shown a message box; after a null reply
	/// PushSettingInfo stays null, while an error reply is still kept.
	/// </summary>
	public void GetPushSettingInfo()
	{
		masquerade_netmodule.Req_General_GetPushSetting req = new masquerade_netmodule.Req_General_GetPushSetting();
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
	
	/// <summary>
	/// Returns false when the push settings still cannot be fetched, so nothing is scheduled while
	/// offline. Any toggle value other than TOGGLE_OFF counts as on; types without a case of their
	/// own follow the notice toggle.
	/// </summary>
	bool checkPushSettingInfo(PUSHTYPE pushType)
	{
		// The settings are fetched from the server only on first use and are then reused for later
		// calls.
		if (PushSettingInfo == null)
			GetPushSettingInfo();
		if (PushSettingInfo == null)
			return false;
		
		switch(pushType)
		{
		case PUSHTYPE.SEARCHRESULT:
			return (PushSettingInfo.mSearch == (int)masquerade_netmodule.Enumerators.ToggleType.TOGGLE_OFF)? false : true;
		case PUSHTYPE.BATTLECORPS:
			return (PushSettingInfo.mCorpsBattle == (int)masquerade_netmodule.Enumerators.ToggleType.TOGGLE_OFF)? false : true;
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
		// Existing notifications of this type are always removed first, so calling this again
		// replaces them rather than adding duplicates, and a type that is switched off ends up
		// with no notifications.
		PushUnRegister(pushType);
		if (checkPushSettingInfo(pushType) == false)
			return;
		
		List<PushData> pushds = Singleton<DataMgr>.Inst.GetPushDataByType(pushType);
		for (int i = 0; i < pushds.Count; ++i)
		{
			string message = string.Empty;
			string sound = string.Empty;
			// A string index of 0 means no text, and the field stays empty instead of being looked
			// up.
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
				// For SEARCHRESULT the argument must be a SearchMap_Dispatch_Result; any other
				// object makes this cast throw. The search map id replaces the table index as the
				// notification id.
				masquerade_netmodule.SearchMap_Dispatch_Result noti = (masquerade_netmodule.SearchMap_Dispatch_Result)obj;
				index = noti.mSearchMapID;
				Second = noti.mRemainTime;
				SearchData searchD = Singleton<DataMgr>.Inst.GetSearchData(noti.mSearchMapID);
				
				// The region name is put in front of the title, long message and ticker, so the
				// same table row reads differently for each region.
				string regionName = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetThemeName(searchD.Region);
				
				title = regionName + " " + title;
				longMessage = regionName + " " + longMessage;
				ticker = regionName +" "+ ticker;
			}
			else
			{
				// For every other type the argument, when given, must be a boxed int holding the
				// delay in seconds; null means the delay is taken from the table.
				Second = (obj != null) ? (int)obj : 0;
			}
			// A nonzero delay passed in by the caller, or the remaining time of a search dispatch,
			// takes precedence over the table's RefTime and AfterTime.
			if (Second == 0)
			{
				if (pushds[i].RefTime != -1)
				{
					// RefTime is an hour of day; the first time of day at that hour that lies at
					// least AfterTime seconds ahead is used. Example: RefTime 9 at 08:30 gives
					// 1800 seconds; with AfterTime 3600 a day is added, giving 88200.
					TimeSpan remainDay = TimeSpan.Parse(pushds[i].RefTime.ToString()	+ ":00:00") - DateTime.Now.TimeOfDay;
					Second = (int)remainDay.TotalSeconds;
					while(Second < pushds[i].AfterTime)	Second += 24 * 3600;
				}
				else
					Second = pushds[i].AfterTime;
			}
			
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
	/// Use this overload for ids that do not come from the push table, such as the search map ids
	/// used by SEARCHRESULT.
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
			if (pushds[i].PushType == PUSHTYPE.NOTICE)
				continue;
			if (pushds[i].PushType == PUSHTYPE.BATTLECORPS)
				continue;
			
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_UnRegister(pushds[i].Index);
		}
	}
}
#endregion

#region InAppProductList
public class InAppProductList
{
	public static ReceiptInfo Proudctreceipt = new ReceiptInfo();
	public static List<ProductInfo> ProductList = new List<ProductInfo>();
	
	/// <summary>
	/// AmountMicros holds the price in millionths of the currency unit, so "4990000" gives 4.99. An
	/// unknown pid yields the currency "??" and the price 0.
	/// </summary>
	public static void GetPriceInfo(string pid, ref string currency, ref float price)
	{
		int index = ProductList.FindIndex((ProductInfo pinfo) => { return pid.Equals(pinfo.PID) == true; });
		if (index != -1)
		{
			currency = ProductList[index].CurrencyCode;
			// float.Parse follows the current culture and throws on text that is not a number.
			price = float.Parse(ProductList[index].AmountMicros) / 1000000f;
		}
		else
		{
			currency = "??";
			price    = 0f;
		}
	}
	
	/// <summary>
	/// Appends to the list passed in and never clears it, so calling this twice adds every id
	/// twice.
	/// </summary>
	public static void GetList(ref List<string> pidList)
	{
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.everyday");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.upgrade1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.upgrade2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.upgrade3");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.package1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.package2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.package3");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.goldbeginner");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubybeginner");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.special1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.special2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.100ruby");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.300ruby");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.500ruby");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.1000ruby");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubydoublepackage1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubydoublepackage2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubydoublepackage3");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.enhancepackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.w_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.a_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.j_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.blessofmasker");
        
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.premiumrubypackage1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.premiumrubypackage2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.pre_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby300");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby500");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby1000");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby3000");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby5000");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby10000");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.growthpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.actingpowerpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.specialgoldpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.beginnerpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.augustlimitedpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.seppackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.oct_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.nov_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.dec_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.promo01");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.growthpackage2");
	}
}
#endregion




#region ContentsDatabase

#region DungeonData
public class DungeonData
{
	public int Index;
	public string Name4Dev;
	public int StringIndex;
	public string BackGroundScene_Name;
	public string Prefap_Name;
	public DAYTYPE Day_Type;
	public int Level;
	public int HowManyRoom;
	public int RecommendedAttack_Min;
	public int RecommendedAttack_Max;
	public int RecommendedArmor_Min;
	public int RecommendedArmor_Max;
	public REWARDTYPE ClearReward_Type;
	public int ClearRewardItem_Index;
	public int ClearRewardItem_Count;
	public string AtlasName;
	public string ResourceName;
	public DungeonData()
	{
	}
	
	/// <summary>
	/// The layout is the same as in the tower row up to HowManyRoom, except that Day_Type and Level
	/// appear in place of Floor.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			BackGroundScene_Name = reader.ReadString();
			Prefap_Name = reader.ReadString();
			Day_Type = (DAYTYPE)reader.ReadInt32();
			Level = reader.ReadInt32();
			HowManyRoom = reader.ReadInt32();
			RecommendedAttack_Min = reader.ReadInt32();
			RecommendedAttack_Max = reader.ReadInt32();
			RecommendedArmor_Min = reader.ReadInt32();
			RecommendedArmor_Max = reader.ReadInt32();
			ClearReward_Type = (REWARDTYPE)reader.ReadInt32();
			ClearRewardItem_Index = reader.ReadInt32();
			ClearRewardItem_Count = reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region EventData
public class EventData
{
	public int Index;
	public int StringIndex;
	public EVENTPATTERN EventPattern;
	public USERTYPE UserType;
	public bool DontseeTaday;
	public int Max_Count;
	public int NextIndex;
	public struct REWARDGROUP
	{
		public REWARDTYPE RewardType;
		public int[] RewardIndex;
		public int Amount;
	}
	public REWARDGROUP[] StructREWARDGROUP;
	public string AtlasName;
	public string ResourceName;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			EventPattern = (EVENTPATTERN)reader.ReadInt32();
			UserType = (USERTYPE)reader.ReadInt32();
			DontseeTaday = reader.ReadBoolean();
			Max_Count = reader.ReadInt32();
			NextIndex = reader.ReadInt32();
			// Always two reward groups, each holding four reward indexes followed by a single
			// amount; the amount follows the indexes in the stream.
			StructREWARDGROUP = new EventData.REWARDGROUP[2];
			for (int i=0; i<2; i++)
			{
				StructREWARDGROUP[i].RewardType = (REWARDTYPE)reader.ReadInt32();
				StructREWARDGROUP[i].RewardIndex = new int[4];
				for (int j=0; j<4; j++)
				{
					StructREWARDGROUP[i].RewardIndex[j] = reader.ReadInt32();
				}
				StructREWARDGROUP[i].Amount = reader.ReadInt32();
			}
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region FaceData
public class FaceData
{
	public int Index;
	public int StringIndex;
	public FACECATEGORY Category;
	public CHARACTERCLASS CharacterClass;
	public FACEREWARDTYPE Reward_Type;
	public string ResourceName;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			Category = (FACECATEGORY)reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			Reward_Type = (FACEREWARDTYPE)reader.ReadInt32();
			ResourceName = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region FormulaData
public class FormulaData
{
	public int Index;
	public FORMULA Name;
	public double Value;
	public int MinLv;
	public int MaxLv;
	/// <summary>
	/// Value is read as an 8-byte double, unlike the 4-byte floats used in other rows.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name = (FORMULA)reader.ReadInt32();
			Value = reader.ReadDouble();
			MinLv = reader.ReadInt32();
			MaxLv = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region InfiniteTowerData
public class InfiniteTowerData
{
	public int Index;
	public string Name4Dev;
	public int StringIndex;
	public string BackGroundScene_Name;
	public string Prefap_Name;
	public int Floor;
	public int HowManyRoom;
	public int RecommendedAttack_Min;
	public int RecommendedAttack_Max;
	public int RecommendedArmor_Min;
	public int RecommendedArmor_Max;
	public int Next_Stage_Index;
	public ITEMTYPE ClearRewardItem_Type;
	public string ClearRewardItem_Name;
	public int ClearRewardItem_Index;
	public int ClearRewardItem_Count;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			BackGroundScene_Name = reader.ReadString();
			Prefap_Name = reader.ReadString();
			Floor = reader.ReadInt32();
			HowManyRoom = reader.ReadInt32();
			RecommendedAttack_Min = reader.ReadInt32();
			RecommendedAttack_Max = reader.ReadInt32();
			RecommendedArmor_Min = reader.ReadInt32();
			RecommendedArmor_Max = reader.ReadInt32();
			Next_Stage_Index = reader.ReadInt32();
			ClearRewardItem_Type = (ITEMTYPE)reader.ReadInt32();
			ClearRewardItem_Name = reader.ReadString();
			ClearRewardItem_Index = reader.ReadInt32();
			ClearRewardItem_Count = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region InviteRewardData
public class InviteRewardData
{
	public int Index;
	public int StringIndex;
	public SNSTYPE SNSType;
	public int Accumulate_count;
	public int Repeat_Reward;
	public REWARDTYPE Reward_Type;
	public int Reward_Index;
	public int Reward_Amount;
	public int Reward_StringIndex;
	public int PostTitle_StringIndex;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			SNSType = (SNSTYPE)reader.ReadInt32();
			Accumulate_count = reader.ReadInt32();
			Repeat_Reward = reader.ReadInt32();
			Reward_Type = (REWARDTYPE)reader.ReadInt32();
			Reward_Index = reader.ReadInt32();
			Reward_Amount = reader.ReadInt32();
			Reward_StringIndex = reader.ReadInt32();
			PostTitle_StringIndex = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region LoadingTipData
public class LoadingTipData
{
	public int Index;
	public OPERATIONPOINT OperationPoint;
	public int StringIndex_top;
	public int StringIndex_bottom;
	public string ResourceName_kr;
	public string ResourceName_cn;
	public string ResourceName_tw;
	public string ResourceName_jp;
	public string ResourceName_us;
	public string ResourceName_de;
	public string ResourceName_fr;
	public string ResourceName_es;
	public string ResourceName_pt;
	public string ResourceName_ru;
	public string ResourceName_id;
	public string ResourceName_th;
	public string ResourceName_vn; 
	/// <summary>
	/// The thirteen resource names are read in a fixed language order: kr, cn, tw, jp, us, de, fr,
	/// es, pt, ru, id, th, vn.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			OperationPoint = (OPERATIONPOINT)reader.ReadInt32();
			StringIndex_top = reader.ReadInt32();
			StringIndex_bottom = reader.ReadInt32();
			ResourceName_kr = reader.ReadString();
			ResourceName_cn = reader.ReadString();
			ResourceName_tw = reader.ReadString();
			ResourceName_jp = reader.ReadString();
			ResourceName_us = reader.ReadString();
			ResourceName_de = reader.ReadString();
			ResourceName_fr = reader.ReadString();
			ResourceName_es = reader.ReadString();
			ResourceName_pt = reader.ReadString();
			ResourceName_ru = reader.ReadString();
			ResourceName_id = reader.ReadString();
			ResourceName_th = reader.ReadString();
			ResourceName_vn = reader.ReadString(); 
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region MerchantData
public class MerchantData
{
	public int Index;
	public int Level_Min;
	public int Level_Max;
	public CHARACTERCLASS Class;
	public struct PRODUCTGROUP
	{
		public bool beFixed;
		public int SetIndex;
		public int ItemIndex;
		public int StarGrade;
		public int Rate;
		public int Amount;
		public CURRENCY Currency;
		public int Price;
	}
	public PRODUCTGROUP[] StructPRODUCTGROUP;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Level_Min = reader.ReadInt32();
			Level_Max = reader.ReadInt32();
			Class = (CHARACTERCLASS)reader.ReadInt32();
			// A fixed 55 product slots are read for every row. Each slot starts with a one-byte
			// bool, so a slot is 29 bytes, not 32.
			StructPRODUCTGROUP = new MerchantData.PRODUCTGROUP[55];
			for (int i=0; i<55; i++)
			{
				StructPRODUCTGROUP[i].beFixed = reader.ReadBoolean();
				StructPRODUCTGROUP[i].SetIndex = reader.ReadInt32();
				StructPRODUCTGROUP[i].ItemIndex = reader.ReadInt32();
				StructPRODUCTGROUP[i].StarGrade = reader.ReadInt32();
				StructPRODUCTGROUP[i].Rate = reader.ReadInt32();
				StructPRODUCTGROUP[i].Amount = reader.ReadInt32();
				StructPRODUCTGROUP[i].Currency = (CURRENCY)reader.ReadInt32();
				StructPRODUCTGROUP[i].Price = reader.ReadInt32();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region MineData
public class MineData
{
	public int Index;
	public int Level;
	public int Gold;
	public int Ruby;
	public int Material_Index;
	public int Amount_Min;
	public int Amount_Max;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Level = reader.ReadInt32();
			Gold = reader.ReadInt32();
			Ruby = reader.ReadInt32();
			Material_Index = reader.ReadInt32();
			Amount_Min = reader.ReadInt32();
			Amount_Max = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#endregion




#region ItemDatabase

#region ItemBaseData
public class ItemBaseData
{
	public int Index;
	public int StringIndex;
	public ITEMTYPE ItemType;
	public string AtlasName;
	public string ResourceName;
	public int StarLevel
	{
		// The star level is the thousands digit of the index with the ten-thousands and higher
		// digits dropped; for example an index of 23456 gives (23456 % 10000) / 1000 = 3.
		get { return (Index%10000)/1000; }
	}
}
#endregion

#region EquipItemData
public class EquipItemData : ItemBaseData
{
	public string Description4Dev;
	public CHARACTERCLASS CharacterClass;
	public bool IsSell;
	public int SellingGold;
	public ITEMGRADE ItemGrade;
	public MAJORPARTS MajorParts;
	public MINORPARTS MinorParts;
	public int ReforgeIndex;
	public int Compose_Probability;
	public int StarGrade;
	public int StarGrade_Max;
	public int SetIndex;
	public int MeteorPowderIndex;
	public int NeedMeteorPowder;
	public int NoOfSocket_Max;
	public int[] NeedToolForAddSocket;
	public int[] NeedGoldForAddSocket;
	public float[] DmgRateToMobType;
	public int EnhanceLV_Max;
	public ABILITY MainAbility_Type;
	public float MainAbility_Value_Min;
	public float MainAbility_Value_Max;
	public float Enhance_Growth;
	public struct SUBABILITY
	{
		public ABILITY SubAbility_Type;
		public float SubAbility_Value_Min;
		public float SubAbility_Value_Max;
	}
	public SUBABILITY[] StructSUBABILITY;
	public int NoOfRandomOption;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Description4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			// ItemType is read after the sell fields here, while in the goods and material rows it
			// comes at a different place, so each row type keeps its own order.
			ItemType = (ITEMTYPE)reader.ReadInt32();
			ItemGrade = (ITEMGRADE)reader.ReadInt32();
			MajorParts = (MAJORPARTS)reader.ReadInt32();
			MinorParts = (MINORPARTS)reader.ReadInt32();
			ReforgeIndex = reader.ReadInt32();
			Compose_Probability = reader.ReadInt32();
			StarGrade = reader.ReadInt32();
			StarGrade_Max = reader.ReadInt32();
			SetIndex = reader.ReadInt32();
			MeteorPowderIndex = reader.ReadInt32();
			NeedMeteorPowder = reader.ReadInt32();
			NoOfSocket_Max = reader.ReadInt32();
			// The socket tool and gold arrays hold three entries each and the damage rates four,
			// whatever NoOfSocket_Max says.
			NeedToolForAddSocket = new int[3];
			for (int i=0; i<3; i++) NeedToolForAddSocket[i] = reader.ReadInt32();
			NeedGoldForAddSocket = new int[3];
			for (int i=0; i<3; i++) NeedGoldForAddSocket[i] = reader.ReadInt32();
			DmgRateToMobType = new float[4];
			for (int i=0; i<4; i++) DmgRateToMobType[i] = reader.ReadSingle();
			EnhanceLV_Max = reader.ReadInt32();
			MainAbility_Type = (ABILITY)reader.ReadInt32();
			MainAbility_Value_Min = reader.ReadSingle();
			MainAbility_Value_Max = reader.ReadSingle();
			Enhance_Growth = reader.ReadSingle();
			StructSUBABILITY = new EquipItemData.SUBABILITY[3];
			for (int i=0; i<3; i++)
			{
				StructSUBABILITY[i].SubAbility_Type = (ABILITY)reader.ReadInt32();
				StructSUBABILITY[i].SubAbility_Value_Min = reader.ReadSingle();
				StructSUBABILITY[i].SubAbility_Value_Max = reader.ReadSingle();
			}
			NoOfRandomOption = reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region GoodsItemData
public class GoodsItemData : ItemBaseData
{
	public string Name4Dev;
	public GOODSTYPE GoodsType;
	public int ShopIndex;
	public int StarGrade;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			ItemType = (ITEMTYPE)reader.ReadInt32();
			GoodsType = (GOODSTYPE)reader.ReadInt32();
			ShopIndex = reader.ReadInt32();
			StarGrade = reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region ItemPocketData
public class ItemPocketData
{
	public int Index;
	public int NumberOfItem_Min;
	public int NumberOfItem_Max;
	public int TotalNumber;
	public struct ITEMGROUP
	{
		public int Rate;
		public ITEMTYPE ItemType;
		public int ItemIndex;
		public int Amount_Min;
		public int Amount_Max;
	}
	public ITEMGROUP[] StructITEMGROUP;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			NumberOfItem_Min = reader.ReadInt32();
			NumberOfItem_Max = reader.ReadInt32();
			TotalNumber = reader.ReadInt32();
			// A fixed 40 item groups of five ints each, so this block is always 800 bytes long.
			StructITEMGROUP = new ItemPocketData.ITEMGROUP[40];
			for (int i=0; i<40; i++)
			{
				StructITEMGROUP[i].Rate = reader.ReadInt32();
				StructITEMGROUP[i].ItemType = (ITEMTYPE)reader.ReadInt32();
				StructITEMGROUP[i].ItemIndex = reader.ReadInt32();
				StructITEMGROUP[i].Amount_Min = reader.ReadInt32();
				StructITEMGROUP[i].Amount_Max = reader.ReadInt32();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region MaskItemData
public class MaskItemData : ItemBaseData
{
	public string Name4Dev;
	public CHARACTERCLASS Limit_CharacterClass;
	public int EnhanceLV_Max;
	public int MaterialIndex;
	public int NoOfMaterial;
	public int CostOfMaskUp;
	public struct MAINABILITYGROUP
	{
		public ABILITY MainAbility_Type;
		public float MainAbility_Value;
	}
	public MAINABILITYGROUP[] StructMAINABILITYGROUP;
	public struct SUBABILITYGROUP
	{
		public ABILITY SubAbility_Type;
		public float SubAbility_Value;
	}
	public SUBABILITYGROUP StructSUBABILITYGROUP;
	public string AssetBundleName;
	public int CostumeIndex;
	public int[] GetCostumeIndex;
	
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			Limit_CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			EnhanceLV_Max = reader.ReadInt32();
			MaterialIndex = reader.ReadInt32();
			NoOfMaterial = reader.ReadInt32();
			CostOfMaskUp = reader.ReadInt32();
			// Three main abilities come first, then one single sub ability that is not an array,
			// then the asset bundle name, which precedes the atlas and resource names.
			StructMAINABILITYGROUP = new MaskItemData.MAINABILITYGROUP[3];
			for (int i=0; i<3; i++)
			{
				StructMAINABILITYGROUP[i].MainAbility_Type = (ABILITY)reader.ReadInt32();
				StructMAINABILITYGROUP[i].MainAbility_Value = reader.ReadSingle();
			}
			
			StructSUBABILITYGROUP.SubAbility_Type = (ABILITY)reader.ReadInt32();
			StructSUBABILITYGROUP.SubAbility_Value = reader.ReadSingle();
			AssetBundleName = reader.ReadString();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
			CostumeIndex = reader.ReadInt32();
			// The five costume indexes are the last fields of the mask row.
			GetCostumeIndex = new int[5];
			for (int i=0; i<5; i++)
			{
				GetCostumeIndex[i] = reader.ReadInt32();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region MaterialItemData
public class MaterialItemData : ItemBaseData
{
	public string Name4Dev;
	public bool IsSell;
	public int SellingGold;
	public int StarGrade;
	public struct UNLOCKMASK
	{
		public int UnlockMaskIndex;
	}
	public UNLOCKMASK[] StructUNLOCKMASK;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			ItemType = (ITEMTYPE)reader.ReadInt32();
			StarGrade = reader.ReadInt32();
			// The three unlock mask indexes sit between StarGrade and the atlas name.
			StructUNLOCKMASK = new MaterialItemData.UNLOCKMASK[3];
			for (int i=0; i<3; i++)
			{
				StructUNLOCKMASK[i].UnlockMaskIndex = reader.ReadInt32();
			}
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#endregion
