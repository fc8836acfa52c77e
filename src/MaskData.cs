/*
 * Reads one mask definition from a binary stream in a fixed layout. The layout is header ints and
 * a class limit parsed from a string, then eight slot equipment indexes, the default skin, five
 * reward arrays and an icon name. The counts are fixed in code, so the stream must always hold
 * blocks of these sizes.
 */
using System.IO;
using UnityEngine;

public class MaskData
{
	public int Index;
	public int StringIndex;
	public CharacterClass Limit_CharacterClass;
	public int Limit_Level;
	public int NoofSlot;
	public SlotGroup[] StructSlotGroup;
	public int Default_Skin;

	public int[] Reward_UnlockSkin_Index;
	public int[] Reward_Item_Index;
	public int[] Reward_UnlockSkill_Index;
	public int[] Reward_Gold;
	public int[] Reward_Cash;

	public string IconName;

	public MaskData()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			Limit_CharacterClass = Util.ParseEnum<CharacterClass>(reader.ReadString());
			Limit_Level = reader.ReadInt32();
			NoofSlot = reader.ReadInt32();

			// Eight slots are always read, whatever NoofSlot holds.
			StructSlotGroup = new SlotGroup[8];
			for (int i = 0; i < 8; ++i)
			{
				StructSlotGroup[i].Slot_EquipmentIndex = reader.ReadInt32();
			}

			Default_Skin = reader.ReadInt32();

			// Each reward array is read as its own block of six ints, one array after another,
			// rather than interleaved by reward step.
			Reward_UnlockSkin_Index = new int[6];
			for (int i = 0; i < 6; ++i)
			{
				Reward_UnlockSkin_Index[i] = reader.ReadInt32();
			}

			Reward_Item_Index = new int[6];
			for (int i = 0; i < 6; ++i)
			{
				Reward_Item_Index[i] = reader.ReadInt32();
			}

			Reward_UnlockSkill_Index = new int[6];
			for (int i = 0; i < 6; ++i)
			{
				Reward_UnlockSkill_Index[i] = reader.ReadInt32();
			}

			Reward_Gold = new int[6];
			for (int i = 0; i < 6; ++i)
			{
				Reward_Gold[i] = reader.ReadInt32();
			}

			Reward_Cash = new int[6];
			for (int i = 0; i < 6; ++i)
			{
				Reward_Cash[i] = reader.ReadInt32();
			}

			IconName = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("MaskData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}

	public struct SlotGroup
	{
		public int Slot_EquipmentIndex;
	}
}
