using System;
using System.IO;

/// <summary>
/// One spot of the field map. Index encodes the place: the map (zone) in the millions, the spot
/// number in the units, so the same spot of the next map is Index + 1000000.
/// </summary>
public class SpotData
{
	public int Index;
	public int StringIndex;
	public SPOTTYPE SpotType;
	public Theme Theme;
	public CONTINENTTYPE ContinentType;
	public int StageNo1;
	public int StageNo2;
	public int MainStageIndex;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			SpotType = (SPOTTYPE)reader.ReadInt32();
			Theme = (Theme)reader.ReadInt32();
			ContinentType = (CONTINENTTYPE)reader.ReadInt32();
			StageNo1 = reader.ReadInt32();
			StageNo2 = reader.ReadInt32();
			MainStageIndex = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
