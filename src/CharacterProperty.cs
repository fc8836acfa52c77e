using System;
using UnityEngine;

/// <summary>
/// A character's stats: for a playable character the class stats of its level (EXPData), for a
/// monster its NPCData row; plus what its AbilityMgr holds from mask, costume, equipment and skills.
/// </summary>
public class CharacterProperty
{
	private PCData _pcData;
	private NPCData _npcData;
	private AbilityMgr _abilityMgr = new AbilityMgr();

	public int Level;

	public CharacterClass CharClass { get { return _npcData != null ? CharacterClass.NPC : _pcData.CharacterClass; } }

	public CharacterGrade Grade { get { return _npcData != null ? _npcData.CharacterGrade : _pcData.CharacterGrade; } }

	public CharacterType CharType { get { return _npcData != null ? _npcData.CharacterType : _pcData.CharacterType; } }

	public CharacterProperty(PCData pcData, int level)
	{
		_pcData = pcData;
		Level = level;
	}

	/// <summary>
	/// A monster of the NPC table at the level of the room it stands in.
	/// </summary>
	public CharacterProperty(NPCData npcData, int level)
	{
		_npcData = npcData;
		Level = level;
	}

	public NPCData GetNPCData()
	{
		return _npcData;
	}

	public AbilityMgr GetAbilityMgr()
	{
		return _abilityMgr;
	}

	// The class stats of the level; a level row that lists none for the class takes those of the
	// nearest level below that does.
	private EXPData.CLASSSTATGROUP classStat()
	{
		if (_npcData != null)
		{
			return npcStat();
		}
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

	// A monster's stats in the class stat form; its attack is the middle of its range.
	private EXPData.CLASSSTATGROUP npcStat()
	{
		EXPData.CLASSSTATGROUP stat = new EXPData.CLASSSTATGROUP();
		stat.CharacterClass = CharacterClass.NPC;
		stat.Life = _npcData.Life;
		stat.Attack = (_npcData.AttackMin + _npcData.AttackMax) * 0.5f;
		stat.Armor = _npcData.Armor;
		stat.ChanceToBlock = _npcData.ChanceToBlock;
		stat.CriticalHitChance = _npcData.CriticalHitChance;
		stat.CriticalDamage = _npcData.CiriticalDamage;
		stat.MoveSpeed = _npcData.MoveSpeed;
		stat.AttackSpeed = _npcData.AttackSpeed;
		return stat;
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

	/// <summary>
	/// The share of a hit that armor takes away, against an attacker of that level: armor /
	/// (armor + Factor_ArmorScale × level), so it nears 1 but never reaches it.
	/// </summary>
	public float GetArmorPower(bool isPvP, bool isGvG, bool isBossVictim, int attackerLevel)
	{
		float armor = GetBaseArmorPower(isPvP, isGvG, isBossVictim);
		float scale = Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Factor_ArmorScale) * Mathf.Max(1, attackerLevel);
		return armor <= 0f ? 0f : armor / (armor + scale);
	}

	public float GetMoveSpeed()
	{
		return classStat().MoveSpeed * (1f + ability(Ability.Multiply_MoveSpeed)) + ability(Ability.Add_MoveSpeed);
	}

	public float GetSkillDmgRate()
	{
		return ability(Ability.Add_SkillDmgRate);
	}

	public float GetSkillDmgRate(ABILITY type)
	{
		return ability(type);
	}

	/// <summary>
	/// The rate rise of one kind of skill, kept in ten-thousandths (10000 is 100%).
	/// </summary>
	public float GetSkillDmgRate(SkillType type)
	{
		switch (type)
		{
			case SkillType.Base: return ability(Ability.Multiply_DmgRateWithBaseType) / 10000f;
			case SkillType.Mount: return ability(Ability.Multiply_DmgRateWithMountType) / 10000f;
			case SkillType.SwipeUp: return ability(Ability.Multiply_DmgRateWithSwipeUpType) / 10000f;
			case SkillType.SwipeDown: return ability(Ability.Multiply_DmgRateWithSwipeDownType) / 10000f;
			case SkillType.Special: return ability(Ability.Multiply_DmgRateWithSpecialType) / 10000f;
		}
		return 0f;
	}

	public float GetCriticalHitChance(ABILITY type)
	{
		return ability(type);
	}

	public float GetCriticalDamage(ABILITY type)
	{
		return ability(type);
	}

	public float GetMeleeDamageRate()
	{
		return ability(Ability.Multiply_Damage);
	}

	public float GetRangeDamageRate()
	{
		return ability(Ability.Multiply_Damage);
	}

	/// <summary>
	/// The extra damage rate against that kind of monster.
	/// </summary>
	public float GetDmgRateByMobType(MonsterType type)
	{
		switch (type)
		{
			case MonsterType.Normal: return ability(Ability.Add_DmgRateToNormalType);
			case MonsterType.Giant: return ability(Ability.Add_DmgRateToGiantType);
			case MonsterType.Human: return ability(Ability.Add_DmgRateToHumanType);
			case MonsterType.Corps: return ability(Ability.Add_DmgRateToCorpsType);
		}
		return 0f;
	}

	/// <summary>
	/// The extra damage this character takes from melee hits (negative: less).
	/// </summary>
	public float GetResistMeleeRate()
	{
		return ability(Ability.Add_DmgRateFromMeleeAttack);
	}

	public float GetResistRangeRate()
	{
		return ability(Ability.Add_DmgRateFromRangeAttack);
	}

	public float GetElementAttackPower(ElementType element)
	{
		return GetFinalElementAttPower(element);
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
