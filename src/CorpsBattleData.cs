using System;
using System.IO;

/// <summary>
/// One corps battle: the corps stage, then the boss stage. The reward pockets are per class (4La
/// Lambast, 4Ph Phaedra, 4Re Reaper).
/// </summary>
public class CorpsBattleData
{
	public int Index;
	public int Rank;
	public int RankStringIndex;
	public int StageIndex_Corps;
	public int StageIndex_Boss;
	public int BossIndex;
	public int MonsterNumber;
	public int CorpsRw_4La;
	public int CorpsRw_4Ph;
	public int CorpsRw_4Re;
	public int BossRw_4La;
	public int BossRw_4Ph;
	public int BossRw_4Re;
	public string AtlasName;
	public string ResourceName;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Rank = reader.ReadInt32();
			RankStringIndex = reader.ReadInt32();
			StageIndex_Corps = reader.ReadInt32();
			StageIndex_Boss = reader.ReadInt32();
			BossIndex = reader.ReadInt32();
			MonsterNumber = reader.ReadInt32();
			CorpsRw_4La = reader.ReadInt32();
			CorpsRw_4Ph = reader.ReadInt32();
			CorpsRw_4Re = reader.ReadInt32();
			BossRw_4La = reader.ReadInt32();
			BossRw_4Ph = reader.ReadInt32();
			BossRw_4Re = reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
