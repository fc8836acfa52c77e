/*
 * Reads one chest row as six consecutive 32-bit ints, index first, then the level bounds and three
 * reward values; on failure it logs the index and message and returns.
 */
using System.IO;
using UnityEngine;

public class ChestData
{
	public int Index;
	public int Level_Min;
	public int Level_Max;
	public int Reward_4La;
	public int Reward_4Ph;
	public int Reward_4Re;

	public ChestData()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Level_Min = reader.ReadInt32();
			Level_Max = reader.ReadInt32();
			Reward_4La = reader.ReadInt32();
			Reward_4Ph = reader.ReadInt32();
			Reward_4Re = reader.ReadInt32();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("ChestData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
