using System;
using System.IO;

/// <summary>
/// One row of the active skill table: what the damage formula reads, and the skill object that
/// runs the skill with its arguments.
/// </summary>
public class ActiveSkillData
{
	public int Index;
	public int StringIndex;
	public int SkillCP;
	public SkillType SkillType;
	public ElementType Element_Type;
	public RangeType RangeType;
	public ABILITY SkillDmgRateAbility;
	public ABILITY CriticalHitChanceAbility;
	public ABILITY CriticalDamageAbility;
	public string AtlasName;
	public string ResourceName;
	public SkillObjectType SkillObjectType;
	public int NumberOfTarget;
	public float SkillDmgRate;
	public float[] SkillObject_Arg;
	public float[] SubSkillObject_Arg;
	public int NextSkillIndex;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			SkillCP = reader.ReadInt32();
			SkillType = (SkillType)reader.ReadInt32();
			Element_Type = (ElementType)reader.ReadInt32();
			RangeType = (RangeType)reader.ReadInt32();
			SkillDmgRateAbility = (ABILITY)reader.ReadInt32();
			CriticalHitChanceAbility = (ABILITY)reader.ReadInt32();
			CriticalDamageAbility = (ABILITY)reader.ReadInt32();
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
			SkillObjectType = (SkillObjectType)reader.ReadInt32();
			NumberOfTarget = reader.ReadInt32();
			SkillDmgRate = reader.ReadSingle();
			SkillObject_Arg = new float[5];
			for (int i = 0; i < 5; i++)
			{
				SkillObject_Arg[i] = reader.ReadSingle();
			}
			SubSkillObject_Arg = new float[4];
			for (int i = 0; i < 4; i++)
			{
				SubSkillObject_Arg[i] = reader.ReadSingle();
			}
			NextSkillIndex = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
