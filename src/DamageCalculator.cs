/*
 * Turns one hit into final damage. Attack power is rolled at 90–100%, reduced by the victim's
 * armor and element armor, and topped up by penetration. It is then scaled by skill and
 * melee/range rates, a critical multiplier, and monster-type, PvP, world-boss and victim-resist
 * factors. Stage type comes from GameMgr, tuning limits from DataMgr and every roll from
 * RandomNumber. The outcome is written into the passed DamageResult and also returned.
 */
using UnityEngine;

public class DamageCalculator
{
	/// <summary>
	/// damage 계산
	/// </summary>
	/// <returns>최종 대미지</returns>
	public static float Calculate(/*in*/DamageInfo damageInfo, /*out*/ref DamageResult damageResult)
	{
		CharacterProperty attackerProp = damageInfo.Attacker.CharProp;
		CharacterProperty victimProp   = damageInfo.Victim.CharProp;

		bool isPvP	 = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP();
		bool isGvG	 = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.CorpsBattle;
		bool isWorld = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType == STAGE_TYPE.WorldBoss;

		bool bBossAttacker = attackerProp.Grade == CharacterGrade.Boss;
		bool bBossVictim   = victimProp.Grade   == CharacterGrade.Boss;

		// A missing skill is replaced by a fixed default skill record and stored back into the
		// caller's DamageInfo, since every later step reads its abilities, element, skill type and
		// range type.
		if(damageInfo.ActiveSKillData == null)
		{
			damageInfo.ActiveSKillData = Singleton<DataMgr>.Inst.GetActiveSkillData(1460360001);
		}

		ABILITY skillRateAbility    = damageInfo.ActiveSKillData.SkillDmgRateAbility;
		ABILITY criticalChanceAbility = damageInfo.ActiveSKillData.CriticalHitChanceAbility;
		ABILITY criticalDamageAbility = damageInfo.ActiveSKillData.CriticalDamageAbility;

		// Non-NPC victims count as Human; the type drives the attacker's critical chance and
		// indexes DmgRateToMobType further down.
		MonsterType monsterType = MonsterType.Human;
		if(victimProp.CharType == CharacterType.NPC)
			monsterType = victimProp.GetNPCData().MonsterType;

		//(기본)공격력 = 캐릭터 공격력  × 랜덤(0.9f, 1.0f)
		float atkPower = attackerProp.GetAttackPower(isPvP, isGvG, bBossVictim) * Singleton<RandomNumber>.Inst.NextFloat(0.9f, 1f);

		//대미지 = (1방어계)
		//대미지 = 공격력 × (1 - 방어력) + 속성 공격력 × (1 - 속성 방어력) + 관통력, 블락시 관통력만
		float damage = damageInfo.IsBlock ? attackerProp.GetPenetrateDmg() : (atkPower * (1f - victimProp.GetArmorPower(isPvP, isGvG, bBossVictim, attackerProp.Level)) + attackerProp.GetElementAttackPower(damageInfo.ActiveSKillData.Element_Type) * (1f - (victimProp.GetElementArmorPower(damageInfo.ActiveSKillData.Element_Type, attackerProp.Level)))) + attackerProp.GetPenetrateDmg();

		//(2공격계)
		float skillRate = damageInfo.SkillDmgRate + attackerProp.GetSkillDmgRate() + attackerProp.GetSkillDmgRate(skillRateAbility) + attackerProp.GetSkillDmgRate(damageInfo.ActiveSKillData.SkillType);

		//(3,4치확계)
		float critical = 1f;

		//도트 대미지는 크리티컬 아님.
		if(damageInfo.IsDotDamage == false)
		{
			// Chance is the attacker's bonuses minus the victim's resist, clamped to DataMgr's min
			// and max; for example 0.3 + 0.1 - 0.05 gives 0.35 before clamping.
			float criticalChance = attackerProp.GetCriticalHitChance(monsterType) + attackerProp.GetCriticalHitChance(criticalChanceAbility) - victimProp.GetResistCriticalHitChance();

			/// criticalHitChance_max가 기본 값
			if(criticalChance > Singleton<DataMgr>.Inst.CriticalHitChance_Max)
			{
				criticalChance = Singleton<DataMgr>.Inst.CriticalHitChance_Max;
			}
			if(criticalChance < Singleton<DataMgr>.Inst.CriticalHitChance_Min)
			{
				criticalChance = Singleton<DataMgr>.Inst.CriticalHitChance_Min;
			}

			// 크리티컬 여부
			damageResult.IsCritical = (criticalChance >= Singleton<RandomNumber>.Inst.NextFloat());
			if(damageResult.IsCritical)
			{
				// The multiplier has a floor but no ceiling here.
				critical = attackerProp.GetCriticalDamage() + attackerProp.GetCriticalDamage(criticalDamageAbility) - victimProp.GetResistCriticalDamage();
				if(critical < Singleton<DataMgr>.Inst.CriticalDamage_Min)
				{
					critical = Singleton<DataMgr>.Inst.CriticalDamage_Min;
				}
			}
		}

		//(5타격부)		
		float finalRate = damageInfo.ActiveSKillData.RangeType == RangeType.Melee ? attackerProp.GetMeleeDamageRate() : attackerProp.GetRangeDamageRate();

		//대미지 = 대미지 × (공격계 + 타격부) × 치확계
		damage = damage * (skillRate + finalRate ) * critical;

		//(6타격부)
		//대미지 = 대미지 × 대상타입계 //공격자가 npc 일경우 1
		float finalHitRate = (attackerProp.CharType != CharacterType.NPC) ? (damageInfo.DmgRateToMobType[(int)monsterType] +  attackerProp.GetDmgRateByMobType(monsterType) + 1f) : 1f;

		//(7상황)
		float finalResultRate = isPvP ? Singleton<DataMgr>.Inst.Factor_PvP : 1f;

		//(8상황)
		float finalWbRate = (attackerProp.CharType != CharacterType.NPC && isWorld) ? Singleton<DataMgr>.Inst.Factor_WB : 1f;
		
		//  ##### 근접/원거리 타입에 따른 대상의 저항률을 곱합니다.
		float finalCasteRate = (1f + (damageInfo.ActiveSKillData.RangeType == RangeType.Melee ? victimProp.GetResistMeleeRate() : victimProp.GetResistRangeRate()));
		//대미지 = 대미지 × 상황(1)
		damageResult.FinalDamage  =  (damage * finalCasteRate * finalHitRate * finalResultRate) * finalWbRate;

		///대미지 = 로우
		if(damageResult.FinalDamage < 4f)
		{
			damageResult.FinalDamage = Singleton<RandomNumber>.Inst.NextFloat(2f, 6f);
		}

		return damageResult.FinalDamage;
	}
}
