/*
 * Reads one row of the set table from a binary stream: its index, its name's string id and three
 * steps of set abilities.
 */
using System;
using System.IO;

public class SetData
{
	public int Index;
	public int StringIndex;
	public struct SETABILITY
	{
		public int EquipAmount;
		public ABILITY SetAbility_Type;
		public float SetAbility_Value;
	}
	public SETABILITY[] StructSETABILITY;

	/// <summary>
	/// Fields are read in the stream's order, so that order must not change.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		// A failed read keeps the fields read before it and returns quietly.
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			// Three steps, each the number of set pieces worn and the ability it grants.
			StructSETABILITY = new SETABILITY[3];
			for (int i = 0; i < 3; i++)
			{
				StructSETABILITY[i].EquipAmount = reader.ReadInt32();
				StructSETABILITY[i].SetAbility_Type = (ABILITY)reader.ReadInt32();
				StructSETABILITY[i].SetAbility_Value = reader.ReadSingle();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
