/*
 * Holds a spirit item row from a binary table: sell flag and gold, item type, star grade, two drop
 * locations and a resource name, read in that fixed order.
 */
using System.IO;
using UnityEngine;

public class SpiritItemData : ItemBaseData
{
	public bool IsSell;
	public int SellingGold;
	public int StarGrade;
	public JewelItemData.LocationGroup[] StructLocationGroup;

	public SpiritItemData()
	{
	}

	/// <summary>
	/// Same prefix as junk items, then the star grade and two locations where the spirit drops.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			ItemType = Util.ParseEnum<ITEMTYPE>(reader.ReadString());
			StarGrade = reader.ReadInt32();
			// The spirit row holds two location entries and reuses the jewel items' location
			// struct.
			StructLocationGroup = new JewelItemData.LocationGroup[2];
			for (int i = 0; i < StructLocationGroup.Length; ++i)
			{
				StructLocationGroup[i].Location_Type = Util.ParseEnum<Location>(reader.ReadString());
				StructLocationGroup[i].Location_Index = reader.ReadInt32();
			}
			ResourceName = reader.ReadString();
		}
		catch (System.Exception e)
		{
			// Logs the row's index so the bad row can be found; fields after the failure stay
			// unset.
			Debug.LogError(string.Format("SpiritItemData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
