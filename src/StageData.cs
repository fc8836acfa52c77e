/*
 * Reads one stage row from a binary table, field by field in a fixed order that must match the
 * table's layout. Scalars come first (scene and prefab names, AP costs, recommended stats, clear
 * times), then four combo goals, the combo and first-clear rewards, the region it opens and its
 * drop row. After those come three per-class blocks: drop pockets, free gamble-hammer pockets, and
 * four displayed reward items per class. Any exception is swallowed, so the fields after the point
 * of failure keep their defaults.
 */
using System;
using System.IO;

/// <summary>
/// One stage. The drop and free gamble-hammer pockets are per class: [0] Lambast, [1] Phaedra,
/// [2] Reaper.
/// </summary>
public class StageData
{
	public int Index;
	public int StringIndex;
	public STAGETYPE StageType;
	public string BackGroundScene_Name;
	public string Prefap_Name;
	public int TryAP;
	public int ClearAP;
	public int RecommendedAttack_Min;
	public int RecommendedAttack_Max;
	public int RecommendedArmor_Min;
	public int RecommendedArmor_Max;
	public int ClearTime_2Star;
	public int ClearTime_3Star;
	public int[] ComboGoal;
	public REWARDTYPE RewardType;
	public int ComboReward_ItemIndex;
	public int ComboReward_Amount;
	public int Revival_Ruby;
	public int FirstClearReward_2Star_Gold;
	public int FirstClearReward_3Star_Ruby;
	public int Open_SearchRegion_Index;
	public int StageDropData_Index;
	public bool EnableGH;
	/// <summary>
	/// Wraps a single pocket index, so each class's entry is one array element.
	/// </summary>
	public struct DROP
	{
		public int Drop_PocketIndex;
	}
	public DROP[] StructDROP;
	public struct FREEGH
	{
		public int FreeGH_PocketIndex;
	}
	public FREEGH[] StructFREEGH;
	/// <summary>
	/// The three display structs are alike, one per class, and each is read in the same layout of
	/// four entries with four ints each.
	/// </summary>
	public struct DisplayGHItemLambast
	{
		public ItemType Display_GHRewardItemType_4Lambast;
		public int Display_GHRewardItemIndex_4Lambast;
		// [0] star grade, [1] enhance level.
		public int[] Display_GHRewardItemIndex_4Lambast_StarGrade;
	}
	public DisplayGHItemLambast[] StructDisplayGHItemLambast;
	public struct DisplayGHItemPhaedra
	{
		public ItemType Display_GHRewardItemType_4Phaedra;
		public int Display_GHRewardItemIndex_4Phaedra;
		// [0] star grade, [1] enhance level.
		public int[] Display_GHRewardItemIndex_4Phaedra_StarGrade;
	}
	public DisplayGHItemPhaedra[] StructDisplayGHItemPhaedra;
	public struct DisplayGHItemReaper
	{
		public ItemType Display_GHRewardItemType_4Reaper;
		public int Display_GHRewardItemIndex_4Reaper;
		// [0] star grade, [1] enhance level.
		public int[] Display_GHRewardItemIndex_4Reaper_StarGrade;
	}
	public DisplayGHItemReaper[] StructDisplayGHItemReaper;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			StageType = (STAGETYPE)reader.ReadInt32();
			// ReadString reads a length-prefixed string, so the next int begins right after its
			// bytes.
			BackGroundScene_Name = reader.ReadString();
			Prefap_Name = reader.ReadString();
			TryAP = reader.ReadInt32();
			ClearAP = reader.ReadInt32();
			RecommendedAttack_Min = reader.ReadInt32();
			RecommendedAttack_Max = reader.ReadInt32();
			RecommendedArmor_Min = reader.ReadInt32();
			RecommendedArmor_Max = reader.ReadInt32();
			ClearTime_2Star = reader.ReadInt32();
			ClearTime_3Star = reader.ReadInt32();
			// One goal per combo grade, GOOD to PERFECT; all zero means the stage has no combo reward.
			ComboGoal = new int[4];
			for (int i = 0; i < 4; i++) ComboGoal[i] = reader.ReadInt32();
			RewardType = (REWARDTYPE)reader.ReadInt32();
			ComboReward_ItemIndex = reader.ReadInt32();
			ComboReward_Amount = reader.ReadInt32();
			Revival_Ruby = reader.ReadInt32();
			FirstClearReward_2Star_Gold = reader.ReadInt32();
			FirstClearReward_3Star_Ruby = reader.ReadInt32();
			Open_SearchRegion_Index = reader.ReadInt32();
			StageDropData_Index = reader.ReadInt32();
			// ReadBoolean consumes one byte, unlike the four-byte ints around it; a mismatch here
			// shifts every field after it.
			EnableGH = reader.ReadBoolean();
			// Three entries, one per class, in the order given in the class summary.
			StructDROP = new DROP[3];
			for (int i = 0; i < 3; i++) StructDROP[i].Drop_PocketIndex = reader.ReadInt32();
			StructFREEGH = new FREEGH[3];
			for (int i = 0; i < 3; i++) StructFREEGH[i].FreeGH_PocketIndex = reader.ReadInt32();
			// Each display entry takes four ints (type, index, then star grade and enhance level),
			// so a class block is 4 × 4 = 16 ints: Lambast's 16 come first, then Phaedra's, then
			// Reaper's, 48 in all.
			StructDisplayGHItemLambast = new DisplayGHItemLambast[4];
			for (int i = 0; i < 4; i++)
			{
				StructDisplayGHItemLambast[i].Display_GHRewardItemType_4Lambast = (ItemType)reader.ReadInt32();
				StructDisplayGHItemLambast[i].Display_GHRewardItemIndex_4Lambast = reader.ReadInt32();
				// Array initializer elements are evaluated left to right, so the first int read
				// lands in [0] and the second in [1].
				StructDisplayGHItemLambast[i].Display_GHRewardItemIndex_4Lambast_StarGrade = new int[] { reader.ReadInt32(), reader.ReadInt32() };
			}
			StructDisplayGHItemPhaedra = new DisplayGHItemPhaedra[4];
			for (int i = 0; i < 4; i++)
			{
				StructDisplayGHItemPhaedra[i].Display_GHRewardItemType_4Phaedra = (ItemType)reader.ReadInt32();
				StructDisplayGHItemPhaedra[i].Display_GHRewardItemIndex_4Phaedra = reader.ReadInt32();
				StructDisplayGHItemPhaedra[i].Display_GHRewardItemIndex_4Phaedra_StarGrade = new int[] { reader.ReadInt32(), reader.ReadInt32() };
			}
			StructDisplayGHItemReaper = new DisplayGHItemReaper[4];
			for (int i = 0; i < 4; i++)
			{
				StructDisplayGHItemReaper[i].Display_GHRewardItemType_4Reaper = (ItemType)reader.ReadInt32();
				StructDisplayGHItemReaper[i].Display_GHRewardItemIndex_4Reaper = reader.ReadInt32();
				StructDisplayGHItemReaper[i].Display_GHRewardItemIndex_4Reaper_StarGrade = new int[] { reader.ReadInt32(), reader.ReadInt32() };
			}
		}
		catch (Exception ex)
		{
		}
	}
}
