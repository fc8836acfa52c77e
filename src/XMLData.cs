/*
 * Defines row types for game data tables, each filled from a binary stream by its Read method.
 * Read pulls little-endian ints, floats and doubles, one-byte bools and length-prefixed strings in
 * a set order straight into public fields. No row carries its own length, so a caller reading a
 * table calls Read on one object per row with a shared BinaryReader, and each row starts exactly
 * where the previous Read left the position. The item rows derive from ItemBaseData and set its
 * shared fields at their own places in the stream. Every Read catches any exception and returns
 * normally, so a short or misaligned stream is not reported through Read.
 */
using System;
using System.Collections.Generic;
using System.IO;

#region PlayerData

#region EXPData
/// <summary>
/// A row of an index, an accumulated value, three class stat groups and a closing SearchMoney int.
/// With no strings in it, its size is fixed at 192 bytes: 8 for the two leading ints, 180 for the
/// groups and 4 for SearchMoney.
/// </summary>
public class EXPData
{
	public int Index;
	public int Accumulate_EXP;
	
	/// <summary>
	/// Two ints then thirteen floats, 60 bytes in the stream. As a value type it is filled in place
	/// through StructCLASSSTATGROUP[i].Field; copying an element to a local and editing that would
	/// leave the array unchanged.
	/// </summary>
	public struct CLASSSTATGROUP
	{
	    public CharacterClass CharacterClass;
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
	/// <summary>
	/// Null until Read runs; each call to Read replaces it with a new three-element array.
	/// </summary>
	public CLASSSTATGROUP[] StructCLASSSTATGROUP;
	public int SearchMoney;
	
	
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
				// The int is cast to CharacterClass with no range check, so a value outside the
				// enum's named members is stored as it is.
				StructCLASSSTATGROUP[i].CharacterClass = (CharacterClass)reader.ReadInt32();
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
			// SearchMoney sits at byte offset 188 of the row, after all three 60-byte groups.
			SearchMoney = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#endregion




#region ContentsDatabase

#region DungeonData
/// <summary>
/// A dungeon row of ints, enum values and five length-prefixed strings, so its byte size varies
/// with the string lengths while the field order stays fixed.
/// </summary>
public class DungeonData
{
	public int Index;
	public string Name4Dev;
	public int StringIndex;
	public string BackGroundScene_Name;
	public string Prefap_Name;
	public DayType Day_Type;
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
	public int RecommendedCP_Min;
	public int RecommendedCP_Max;
	/// <summary>
	/// Does nothing; fields hold 0 or null until Read fills them.
	/// </summary>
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
			// The enum casts here and below do not check the value against the enum's members.
			Day_Type = (DayType)reader.ReadInt32();
			Level = reader.ReadInt32();
			HowManyRoom = reader.ReadInt32();
			RecommendedAttack_Min = reader.ReadInt32();
			RecommendedAttack_Max = reader.ReadInt32();
			RecommendedArmor_Min = reader.ReadInt32();
			RecommendedArmor_Max = reader.ReadInt32();
			// From here on the layout departs from the tower row. There is no Next_Stage_Index or
			// reward name string, the reward type is read as REWARDTYPE, and AtlasName and
			// ResourceName follow the reward count.
			ClearReward_Type = (REWARDTYPE)reader.ReadInt32();
			ClearRewardItem_Index = reader.ReadInt32();
			ClearRewardItem_Count = reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
			RecommendedCP_Min = reader.ReadInt32();
			RecommendedCP_Max = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region EventData
/// <summary>
/// An event row with two reward groups between its fixed header and the two closing strings.
/// </summary>
public class EventData
{
	public int Index;
	public int StringIndex;
	public EVENTPATTERN EventPattern;
	public UserType UserType;
	public bool DontseeTaday;
	public int Max_Count;
	public int NextIndex;
	/// <summary>
	/// Reward type, an index array and an amount, 24 bytes in the stream per group. RewardIndex is
	/// an array, so copying a REWARDGROUP shares the same int array rather than its values.
	/// </summary>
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
			UserType = (UserType)reader.ReadInt32();
			// ReadBoolean consumes one byte, so later fields sit at odd offsets. DontseeTaday is
			// at offset 16, Max_Count at 17 and NextIndex at 21.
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
/// <summary>
/// A small row of five ints followed by one length-prefixed ResourceName string.
/// </summary>
public class FaceData
{
	public int Index;
	public int StringIndex;
	public FaceCategory Category;
	public CharacterClass CharacterClass;
	public FaceRewardType Reward_Type;
	public string ResourceName;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			Category = (FaceCategory)reader.ReadInt32();
			CharacterClass = (CharacterClass)reader.ReadInt32();
			Reward_Type = (FaceRewardType)reader.ReadInt32();
			ResourceName = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region FormulaData
/// <summary>
/// A row pairing a FORMULA key with a double value and a MinLv and MaxLv pair. It is 24 bytes in
/// all: 4 + 4 + 8 + 4 + 4.
/// </summary>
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
/// <summary>
/// A tower row with four strings (Name4Dev, both scene and prefab names, and the reward name), so
/// its size varies with their lengths; it has no atlas or resource name.
/// </summary>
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
	/// <summary>
	/// Next_Stage_Index is an int between the armor range and the reward type, a field the dungeon
	/// row does not have.
	/// </summary>
	public int Next_Stage_Index;
	public ITEMTYPE ClearRewardItem_Type;
	public string ClearRewardItem_Name;
	public int ClearRewardItem_Index;
	public int ClearRewardItem_Count;
	public int RecommendedCP_Min;
	public int RecommendedCP_Max;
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
			// The reward name is a string read between the reward type and index, so the reward
			// block here has a variable length.
			ClearRewardItem_Name = reader.ReadString();
			ClearRewardItem_Index = reader.ReadInt32();
			ClearRewardItem_Count = reader.ReadInt32();
			RecommendedCP_Min = reader.ReadInt32();
			RecommendedCP_Max = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region InviteRewardData
/// <summary>
/// Ten ints, a fixed 40-byte row with no strings or bools.
/// </summary>
public class InviteRewardData
{
	public int Index;
	public int StringIndex;
	public SNSType SNSType;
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
			SNSType = (SNSType)reader.ReadInt32();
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
/// <summary>
/// Four ints followed by thirteen length-prefixed strings, one per language suffix.
/// </summary>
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
			// Each string is read with its own length prefix, so an empty name still takes at
			// least its one-byte prefix in the stream.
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
/// <summary>
/// A header of four ints, then a fixed block of product slots. The whole row is 16 + 55 × 29 = 1611
/// bytes.
/// </summary>
public class MerchantData
{
	public int Index;
	public int Level_Min;
	public int Level_Max;
	public CharacterClass Class;
	/// <summary>
	/// A value type filled in place through the array; its one-byte beFixed flag comes first in the
	/// stream.
	/// </summary>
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
			Class = (CharacterClass)reader.ReadInt32();
			// A fixed 55 product slots are read for every row. Each slot starts with a one-byte
			// bool, so a slot is 29 bytes, not 32.
			StructPRODUCTGROUP = new MerchantData.PRODUCTGROUP[55];
			// The loop bound matches the array length. If one changed without the other, the loop
			// would either leave slots at their defaults or throw, and the catch would then leave
			// the stream in the middle of the row.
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
/// <summary>
/// Seven ints, a fixed 28-byte row.
/// </summary>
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
/// <summary>
/// Base for the item rows; it has no Read of its own. The equip, goods and material rows assign all
/// five of its stored fields in their Read, while the mask row assigns all but ItemType, which
/// stays at its default there.
/// </summary>
public class ItemBaseData
{
	public int Index;
	public int StringIndex;
	public ITEMTYPE ItemType;
	public string AtlasName;
	public string ResourceName;
	/// <summary>
	/// Computed from Index on every get and never stored. Since C# % keeps the sign of the
	/// dividend, a negative index gives a negative level: -23456 % 10000 = -3456, and -3456 / 1000
	/// = -3.
	/// </summary>
	public int StarLevel
	{
		// The star level is the thousands digit of the index with the ten-thousands and higher
		// digits dropped; for example an index of 23456 gives (23456 % 10000) / 1000 = 3.
		get { return (Index%10000)/1000; }
	}
}
#endregion

#region EquipItemData
/// <summary>
/// The largest item row: a long run of ints, floats and fixed-size arrays, with strings only for
/// Description4Dev, AtlasName and ResourceName.
/// </summary>
public class EquipItemData : ItemBaseData
{
	public string Description4Dev;
	public CharacterClass CharacterClass;
	public bool IsSell;
	public int SellingGold;
	public ItemGrade ItemGrade;
	public PartsType MajorParts;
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
	public int EnhanceLevel;
	public int UpgradeLevel_Max;
	public int UltimateUpgradeLevel_Max;
	public int EquipCP;
	public int MaskIndex;
	public struct MainAbilityGroup
	{
		public ABILITY MainAbility_Type;
		public float MainAbility_Value;
	}
	public MainAbilityGroup[] StructMainAbilityGroup;
	public struct SpecialAbilityGroup
	{
		public ABILITY SpecialAbility_Type;
		public float SpecialAbility_Value;
	}
	public SpecialAbilityGroup StructSpecialAbilityGroup;
	/// <summary>
	/// Uses the location struct declared in JewelItemData, the same one the material row uses,
	/// holding a Location_Type and a Location_Index.
	/// </summary>
	public JewelItemData.LocationGroup[] StructLocationGroup;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Description4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			CharacterClass = (CharacterClass)reader.ReadInt32();
			// A one-byte bool, so SellingGold and everything after it are shifted off four-byte
			// alignment within the row.
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			// ItemType is read after the sell fields here, while in the goods and material rows it
			// comes at a different place, so each row type keeps its own order.
			ItemType = (ITEMTYPE)reader.ReadInt32();
			ItemGrade = (ItemGrade)reader.ReadInt32();
			MajorParts = (PartsType)reader.ReadInt32();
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
			// Each array is created at its fixed size before its loop, so the loop fills all
			// entries and none is left null.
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
			// Three groups of a type int and two floats, 36 bytes in all.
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
			// The values of this enhance level, then the mask the item belongs to, three main
			// abilities, one special ability and two locations where the item drops.
			EnhanceLevel = reader.ReadInt32();
			UpgradeLevel_Max = reader.ReadInt32();
			UltimateUpgradeLevel_Max = reader.ReadInt32();
			EquipCP = reader.ReadInt32();
			MaskIndex = reader.ReadInt32();
			// A separate set of three type and value pairs, 24 bytes, distinct from the
			// MainAbility_Type and value range read earlier.
			StructMainAbilityGroup = new MainAbilityGroup[3];
			for (int i=0; i<3; i++)
			{
				StructMainAbilityGroup[i].MainAbility_Type = (ABILITY)reader.ReadInt32();
				StructMainAbilityGroup[i].MainAbility_Value = reader.ReadSingle();
			}
			StructSpecialAbilityGroup.SpecialAbility_Type = (ABILITY)reader.ReadInt32();
			StructSpecialAbilityGroup.SpecialAbility_Value = reader.ReadSingle();
			// Two groups of two ints, 16 bytes, closing the row.
			StructLocationGroup = new JewelItemData.LocationGroup[2];
			for (int i=0; i<2; i++)
			{
				StructLocationGroup[i].Location_Type = (Location)reader.ReadInt32();
				StructLocationGroup[i].Location_Index = reader.ReadInt32();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#region GoodsItemData
/// <summary>
/// A short item row: two strings first, then five ints, then the atlas and resource strings.
/// </summary>
public class GoodsItemData : ItemBaseData
{
	public string Name4Dev;
	public GoodsType GoodsType;
	public int ShopIndex;
	public int StarGrade;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			// Here ItemType comes right after StringIndex, with no sell fields before it.
			ItemType = (ITEMTYPE)reader.ReadInt32();
			GoodsType = (GoodsType)reader.ReadInt32();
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
/// <summary>
/// A row of four header ints followed by a fixed block of item groups; with no strings it is 16 +
/// 800 = 816 bytes.
/// </summary>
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
		/// <summary>
		/// Returns Rate converted to float each time it is read; it has no storage of its own.
		/// </summary>
		public float Rate_Max { get { return Rate; } }
	}
	public ITEMGROUP[] StructITEMGROUP;
	/// <summary>
	/// Returns the same array reference as StructITEMGROUP, so a change made through either name is
	/// seen through both.
	/// </summary>
	public ITEMGROUP[] StructItemGroup { get { return StructITEMGROUP; } }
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
/// <summary>
/// A mask row: header ints, three ability pairs and one single pair, three strings and six costume
/// ints. It does not read an ItemType from the stream.
/// </summary>
public class MaskItemData : ItemBaseData
{
	public string Name4Dev;
	public CharacterClass Limit_CharacterClass;
	public int EnhanceLV_Max;
	public int MaterialIndex;
	public int NoOfMaterial;
	public int CostOfMaskUp;
	public struct MAINABILITYGROUP
	{
		public ABILITY MainAbility_Type;
		public float MainAbility_Value;
	}
	/// <summary>
	/// Three type and value pairs, 8 bytes each in the stream.
	/// </summary>
	public MAINABILITYGROUP[] StructMAINABILITYGROUP;
	public struct SUBABILITYGROUP
	{
		public ABILITY SubAbility_Type;
		public float SubAbility_Value;
	}
	/// <summary>
	/// A single struct rather than an array, so it is filled directly with no allocation.
	/// </summary>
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
			Limit_CharacterClass = (CharacterClass)reader.ReadInt32();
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
			// CostumeIndex is a single int read just before the five-element array, so the row
			// ends with six consecutive ints.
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
/// <summary>
/// A material row with a one-byte sell flag, three unlock mask ints, two strings and two location
/// groups.
/// </summary>
public class MaterialItemData : ItemBaseData
{
	public string Name4Dev;
	public bool IsSell;
	public int SellingGold;
	public int StarGrade;
	/// <summary>
	/// Wraps one int, so each element takes 4 bytes in the stream and the three together take 12.
	/// </summary>
	public struct UNLOCKMASK
	{
		public int UnlockMaskIndex;
	}
	public UNLOCKMASK[] StructUNLOCKMASK;
	public JewelItemData.LocationGroup[] StructLocationGroup;
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			// ItemType follows the sell fields here, as in the equip row, but with no class field
			// before IsSell.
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
			// The location groups close the row, in the same two-int layout as at the end of the
			// equip row.
			StructLocationGroup = new JewelItemData.LocationGroup[2];
			for (int i=0; i<2; i++)
			{
				StructLocationGroup[i].Location_Type = (Location)reader.ReadInt32();
				StructLocationGroup[i].Location_Index = reader.ReadInt32();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
#endregion

#endregion
