using System;
using System.IO;

/// <summary>
/// How an ability's value is shown; Index is the ABILITY number.
/// </summary>
public class AbilityData
{
	public int Index;
	public int StringIndex;
	public NUMBERTYPE numbertype;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			numbertype = (NUMBERTYPE)reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
