/*
 * Reads one sub-ability row: an index, a name resolved at once from a string index, a probability
 * and a star grade. It then reads one ability group made of type, target type and index, value
 * range, rate and lifetime. Errors are logged with the index and swallowed.
 */
using System.IO;
using UnityEngine;

public class SubAbilityData
{
	public int Index;
	public string StringIndex;
	public float Probability;
	public int StarGrade;
	public AbilityGroup StructAbilityGroup;

	public SubAbilityData()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			// The stream holds an int string index, but this field keeps the text that DataMgr
			// returns for it at the moment Read runs.
			StringIndex = DataMgr.Inst.GetStringNameData(reader.ReadInt32());
			Probability = reader.ReadSingle();
			StarGrade = reader.ReadInt32();

			StructAbilityGroup.Ability_Type = Util.ParseEnum<Ability>(reader.ReadString());
			StructAbilityGroup.Ability_TargetType = Util.ParseEnum<TargetType>(reader.ReadString());
			StructAbilityGroup.Ability_TargetIndex = reader.ReadInt32();
			StructAbilityGroup.Ability_MinValue = reader.ReadSingle();
			StructAbilityGroup.Ability_MaxValue = reader.ReadSingle();
			StructAbilityGroup.Ability_Rate = reader.ReadSingle();
			StructAbilityGroup.Ability_LifeTime = reader.ReadSingle();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("SubAbilityData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}

	public struct AbilityGroup
	{
		public Ability Ability_Type;
		public TargetType Ability_TargetType;
		public int Ability_TargetIndex;
		public float Ability_MinValue;
		public float Ability_MaxValue;
		public float Ability_Rate;
		public float Ability_LifeTime;
	}
}
