using System;
using System.IO;

/// <summary>
/// One search region; Index is also the string id of its name.
/// </summary>
public class SearchData
{
	public int Index;
	public Theme Region;
	public SPReward SpecialityReward;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Region = (Theme)reader.ReadInt32();
			SpecialityReward = (SPReward)reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
