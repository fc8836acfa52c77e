using System;
using System.IO;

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
		}
		catch (Exception ex)
		{
		}
	}
}
