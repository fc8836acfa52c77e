using System;
using UnityEngine;

/// <summary>
/// A playable character's stats: the class stats of its level (EXPData), plus what its AbilityMgr
/// holds from mask, costume, equipment and skills.
/// </summary>
public class CharacterProperty
{
	private PCData _pcData;
	private AbilityMgr _abilityMgr = new AbilityMgr();

	public int Level;

	public CharacterClass CharClass { get { return _pcData.CharacterClass; } }

	public CharacterProperty(PCData pcData, int level)
	{
		_pcData = pcData;
		Level = level;
	}

	public AbilityMgr GetAbilityMgr()
	{
		return _abilityMgr;
	}

	// The class stats of the level; a level row that lists none for the class takes those of the
	// nearest level below that does.
	private EXPData.CLASSSTATGROUP classStat()
	{
		for (int level = Level; level > 0; level--)
		{
			EXPData data = Singleton<DataMgr>.Inst.GetExpData(level);
			if (data == null || data.StructCLASSSTATGROUP == null)
			{
				continue;
			}
			for (int i = 0; i < data.StructCLASSSTATGROUP.Length; i++)
			{
				if (data.StructCLASSSTATGROUP[i].CharacterClass == CharClass)
				{
					return data.StructCLASSSTATGROUP[i];
				}
			}
		}
		return new EXPData.CLASSSTATGROUP();
	}

	private float ability(ABILITY type)
	{
		return _abilityMgr.GetAbility((int)type);
	}

	private float ability(Ability type)
	{
		return _abilityMgr.GetAbility((int)type);
	}

	/// <summary>
	/// Attack with the rate rises that hold against another player, a corps or a boss.
	/// </summary>
	public float GetAttackPower(bool isPvP = false, bool isGvG = false, bool isBossVictim = false)
	{
		float power = (classStat().Attack + ability(ABILITY.INC_ATTACK)) * (1f + ability(Ability.Multiply_AttPower));
		if (isPvP)
		{
			power *= 1f + _abilityMgr.INC_PVPATTACK;
		}
		if (isGvG)
		{
			power *= 1f + _abilityMgr.INC_CORPSATTACK;
		}
		if (isBossVictim)
		{
			power *= 1f + _abilityMgr.INC_BOSSATTACK;
		}
		return power;
	}

	/// <summary>
	/// Armor before what the fight itself changes, so the same in every kind of fight.
	/// </summary>
	public float GetBaseArmorPower(bool isPvP = false, bool isGvG = false, bool isBossVictim = false)
	{
		return (classStat().Armor + ability(ABILITY.INC_ARMOR)) * (1f + ability(Ability.Multiply_Armor));
	}

	public float GetLife()
	{
		return classStat().Life + ability(ABILITY.INC_LIFE);
	}

	/// <summary>
	/// Kept within the table's CriticalHitChance_Min and CriticalHitChance_Max.
	/// </summary>
	public float GetCriticalHitChance(MonsterType monsterType)
	{
		float chance = classStat().CriticalHitChance + ability(ABILITY.INC_CRITICALHITCHANCE);
		return Mathf.Clamp(chance, Singleton<DataMgr>.Inst.CriticalHitChance_Min, Singleton<DataMgr>.Inst.CriticalHitChance_Max);
	}

	/// <summary>
	/// At least the table's CriticalDamage_Min.
	/// </summary>
	public float GetCriticalDamage()
	{
		return Mathf.Max(classStat().CriticalDamage + ability(ABILITY.INC_CRITICALDAMAGE), Singleton<DataMgr>.Inst.CriticalDamage_Min);
	}

	public float GetPenetrateDmg()
	{
		return ability(ABILITY.INC_PENETRATEDMG);
	}

	public float GetResistCriticalHitChance()
	{
		return classStat().Resist_CriticalHitChance + ability(ABILITY.DEC_CRITICALHITCHANCE);
	}

	public float GetResistCriticalDamage()
	{
		return classStat().Resist_CriticalDamage + ability(ABILITY.DEC_CRITICALDAMAGE);
	}

	/// <summary>
	/// The share of an element's damage the character resists.
	/// </summary>
	public float GetElementArmorPower(ElementType element, int attackerLevel)
	{
		return GetFinalElementResistancePower(element);
	}

	public float GetFinalElementAttPower(ElementType element)
	{
		return elementAbility("Add_ElementAttPower_", element) * (1f + elementAbility("Multiply_ElementAttPower_", element));
	}

	public float GetFinalElementResistancePower(ElementType element)
	{
		return elementAbility("Add_ElementResistance_", element) * (1f + elementAbility("Multiply_ElementResistance_", element));
	}

	// The element abilities are named after the element: Add_ElementAttPower_Fire, ...
	private float elementAbility(string prefix, ElementType element)
	{
		Ability type;
		return Enum.TryParse(prefix + element, out type) ? ability(type) : 0f;
	}
}
