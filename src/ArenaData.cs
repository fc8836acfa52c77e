using System;
using System.IO;

public class ArenaData
{
	public int Index;
	public PVPType PVPType;
	public int StageIndex;
	public struct RewardGroup
	{
		public int Reward_Ranking;
		public int Reward_Ranking_Min;
		public int Reward_Ranking_Max;
		public int Reward_Ruby;
		public int Reward_Point;
		public int Reward_GachaIndex;
		public int Reward_Amount;
	}
	public RewardGroup[] StructRewardGroup;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			PVPType = (PVPType)reader.ReadInt32();
			StageIndex = reader.ReadInt32();
			// Three season reward groups, for rankings 1, 2 and 3.
			StructRewardGroup = new RewardGroup[3];
			for (int i = 0; i < 3; i++)
			{
				StructRewardGroup[i].Reward_Ranking = reader.ReadInt32();
				StructRewardGroup[i].Reward_Ranking_Min = reader.ReadInt32();
				StructRewardGroup[i].Reward_Ranking_Max = reader.ReadInt32();
				StructRewardGroup[i].Reward_Ruby = reader.ReadInt32();
				StructRewardGroup[i].Reward_Point = reader.ReadInt32();
				StructRewardGroup[i].Reward_GachaIndex = reader.ReadInt32();
				StructRewardGroup[i].Reward_Amount = reader.ReadInt32();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
