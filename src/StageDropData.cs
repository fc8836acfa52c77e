/*
 * Reads one stage drop row as five ints: its index, a shared GHRare pocket, then one GHRare pocket
 * for each class in Lambast, Phaedra, Reaper order.
 */
using System;
using System.IO;

public class StageDropData
{
	public int Index;
	public int GHRare_PocketIndex;
	public int GHRare_PocketIndexForLambast;
	public int GHRare_PocketIndexForPhaedra;
	public int GHRare_PocketIndexForReaper;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			GHRare_PocketIndex = reader.ReadInt32();
			GHRare_PocketIndexForLambast = reader.ReadInt32();
			GHRare_PocketIndexForPhaedra = reader.ReadInt32();
			GHRare_PocketIndexForReaper = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
