using UnityEngine;

public enum ActiveAbilityType
{
	None = 0,

	Shield = 1,							// 보호막

	Recovery_Hp = 2,					// 체력 회복
	Recovery_Hp_WithEnergy = 3,			// 에너지 사용량의 일정 비율로 회복
	Recovery_Hp_WithDamage = 4,			// 받은 피해량의 일정 비율만큼 회복
	Recovery_Hp_WithTick = 5,			// 지속적으로  일정 비율만큼 회복
	Recovery_Hp_PerSec = 6,				// 초당 회복
	
	Recovery_Energy_WithSkill = 7,		// 스킬 사용시 에너지 회복량 증가

	Increase_AttackDamageByEnergy = 8,	// 현재보유중인 에너지에 비례하여 뎀지증가	0.1당

	CriticalHitChance_WithSkill = 9,	// Active Skill 명중시 크리 히트 확률 증가

	Dot_Damage = 10,					// 초당 체력데미지

	StackSoul = 11,						// 스킬 타입에 따른 영혼 스택

	/// <summary>
	/// Max is implicitly 12, one past StackSoul, and a member added above it shifts Max along.
	/// </summary>
	Max
}
