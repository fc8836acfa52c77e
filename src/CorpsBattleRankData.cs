/*
 * A corps battle rank row read in field order; DataMgr.GetCorpsBattleRankData finds it by Rank.
 */
using System;
using System.IO;

public class CorpsBattleRankData
{
	public int Rank;
	public int StringIndex;
	public string ResourceName;

	public void Read(BinaryReader reader)
	{
		try
		{
			Rank = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			ResourceName = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
