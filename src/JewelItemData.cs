/*
 * Fills a jewel item definition from a binary stream, setting fields inherited from ItemBaseData
 * and its own in one fixed order that must match the stream. Enum fields arrive as strings and are
 * converted with Util.ParseEnum. Any exception is logged with the index read so far and then
 * swallowed, so the fields after the failure keep their earlier values.
 */
using System.IO;
using UnityEngine;

public class JewelItemData : ItemBaseData
{
	public string Name4Dev;
	public bool IsSell;
	public int SellingGold;
	public RightOfUsing RightOfUsing;
	public int JewelCP;

	public ElementType Element_Type;
	public int StarGrade;
	public int UpgradeLevel_Max;
	public int EnhanceLevel;

	public MainAbilityGroup StructMainAbilityGroup;
	public LocationGroup[] StructLocationGroup;

	public JewelItemData()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Name4Dev = reader.ReadString();
			StringIndex = reader.ReadInt32();
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			RightOfUsing = Util.ParseEnum<RightOfUsing>(reader.ReadString());
			JewelCP = reader.ReadInt32();

			ItemType = Util.ParseEnum<ITEMTYPE>(reader.ReadString());
			Element_Type = Util.ParseEnum<ElementType>(reader.ReadString());
			StarGrade = reader.ReadInt32();
			UpgradeLevel_Max = reader.ReadInt32();
			EnhanceLevel = reader.ReadInt32();

			// MainAbilityGroup is a struct field, so its members are set in place on this object.
			StructMainAbilityGroup.MainAbility_Type = Util.ParseEnum<Ability>(reader.ReadString());
			StructMainAbilityGroup.MainAbility_Value = reader.ReadSingle();

			// Exactly two location entries are always read, each as a string type and then an int
			// index. Because they are structs, each element is assigned through its array index.
			StructLocationGroup = new LocationGroup[2];
			for (int i = 0; i < StructLocationGroup.Length; ++i)
			{
				StructLocationGroup[i].Location_Type = Util.ParseEnum<Location>(reader.ReadString());
				StructLocationGroup[i].Location_Index = reader.ReadInt32();
			}
			ResourceName = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("JewelItemData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}

	public struct MainAbilityGroup
	{
		public Ability MainAbility_Type;
		public float MainAbility_Value;
	}

	public struct LocationGroup
	{
		public Location Location_Type;
		public int Location_Index;
	}
}
