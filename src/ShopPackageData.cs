/*
 * Reads one shop package row from a binary table: its index, then five product slots in a fixed
 * order, each made of three ints for type, index and amount.
 */
using System;
using System.IO;

public class ShopPackageData
{
	public int Index;
	public struct PRODUCTGROUP
	{
		public ProductType ProductType;
		public int Index;
		public int Amount;
	}
	/// <summary>
	/// Null until Read runs; if the stream ends early the exception is swallowed and later slots
	/// keep their defaults.
	/// </summary>
	public PRODUCTGROUP[] StructPRODUCTGROUP;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			// Always five products; an unused one has the type None.
			StructPRODUCTGROUP = new PRODUCTGROUP[5];
			for (int i = 0; i < 5; i++)
			{
				StructPRODUCTGROUP[i].ProductType = (ProductType)reader.ReadInt32();
				StructPRODUCTGROUP[i].Index = reader.ReadInt32();
				StructPRODUCTGROUP[i].Amount = reader.ReadInt32();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
