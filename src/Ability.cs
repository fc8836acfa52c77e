using UnityEngine;
using System.Collections;

/// <summary>
/// Values are explicit and not in declaration order (700028 and 700071 sit near the end), so
/// reordering members keeps every number. 700001, 700009 and 700010 have no member, so a number
/// inside the range is not always a defined ability.
/// </summary>
public enum Ability
{
	/// <summary>
	/// Zero is the default for an unset Ability field.
	/// </summary>
	None = 0,

	Add_STR						= 700002,
	Add_INT						= 700003,
	Add_DEX						= 700004,
	Add_VIT						= 700005,
	Add_LUC						= 700006,
	Add_PHY						= 700007,
	Add_Base_AttPower			= 700008,

	Multiply_Base_AttPower		= 700011,

	Add_AttPower				= 700012,
	Multiply_AttPower			= 700013,

	Multiply_SkillDmgRate		= 700014,
	Add_SkillDmgRate			= 700015,
	
	Multiply_Armor				= 700016,
	Add_Armor					= 700017,
	
	Add_Damage					= 700018,
	Multiply_Damage				= 700019,
	
	Multiply_StackAcquire		= 700020,
	Multiply_MoveSpeed			= 700021,
	Add_MoveSpeed				= 700022,
	Multiply_AttackSpeed		= 700023,
	Add_AttackSpeed				= 700024,
	Multiply_RateToBlock		= 700025,
	Add_CriticalHitChance		= 700026,
	
	Add_CriticalDamage			= 700027,
	
	Add_Life					= 700029,
	Add_ElementAttPower_Fire	= 700030,	// 화염 속성
	Add_ElementAttPower_Ice		= 700031,	// 냉기
	Add_ElementAttPower_Poison	= 700032,	// 독
	Add_ElementAttPower_Electricity	= 700033,	// 전기
	Add_ElementAttPower_Light	= 700034,	// 빛
	Add_ElementAttPower_Dark	= 700035,   // 어둠
	
	Multiply_ElementAttPower_Fire			 = 700036,
	Multiply_ElementAttPower_Ice			 = 700037,
	Multiply_ElementAttPower_Poison			 = 700038,
	Multiply_ElementAttPower_Electricity	 = 700039,
	Multiply_ElementAttPower_Dark			 = 700040,
	Multiply_ElementAttPower_Light			 = 700041,
	
	Multiply_ElementResistance_Fire			 = 700042,
	Multiply_ElementResistance_Ice			 = 700043,
	Multiply_ElementResistance_Poison		 = 700044,
	Multiply_ElementResistance_Electricity   = 700045,
	Multiply_ElementResistance_Dark			 = 700046,
	Multiply_ElementResistance_Light		 = 700047,
	
	Add_ElementResistance_Fire				 = 700048,
	Add_ElementResistance_Ice				 = 700049,
	Add_ElementResistance_Poison			 = 700050,
	Add_ElementResistance_Electricity		 = 700051,
	Add_ElementResistance_Dark				 = 700052,
	Add_ElementResistance_Light				 = 700053,
	
	Multiply_ShowMeTheMoney				   = 700054,
	Multiply_DropItem_Equipment	           = 700055,
	Multiply_ExpGain					   = 700056,
	
	Multiply_CoolTime_AllSkill				= 700057,		// 전체 스킬 쿨타임 변동
	Multiply_CoolTime_TargetSkill			= 700058,		// 별도 스킬 쿨타임 변동
	
	Add_PoseRecoveryTime					= 700059,
	
	ResistancePushed						= 700060,	//밀림	(Push)
	ResistancePulled						= 700061,	//잡아 당김 (Pull)
	ResistanceAirborne						= 700062,	//공중 뜸 (Launch)
	ResistanceDown							= 700063,	//다운 (Down)
	ResistanceFalled						= 700064,	//기절(Fall)
	ResistanceRolled						= 700065,	//경직(Rollback)
	ResistanceThrown						= 700066,	//던짐 , (Hit)
	ResistanceDamaged						= 700072,	//Damage
	ResistanceStunPhysical					= 700075,	//물리 스턴
	ResistanceStunFrozen					= 700076,	//얼음 스턴	
	
	Add_DmgRateToNormalType					= 700073,	//일반형 몹을 대상으로 추가 피해(Type : NORMAL)
	Add_DmgRateToGiantType					= 700067,	//대형(거인형) 몹을 대상으로 추가 피해(Type : GIANT)
	
	Add_DmgRateToHumanType					= 700068,	//인간형 몹을 대상으로 추가 피해(Type : HUMAN_ENEMY)
	Add_DmgRateToCorpsType					= 700074,	//강시형 몹을 대상으로 추가 피해(Type : CORPSE)
	
	Add_DmgRateFromMeleeAttack				= 700069,	//근접 공격에 의한 피해 증가(Melee 계열 스킬과 샷건 모두)
	Add_DmgRateFromRangeAttack				= 700070,	//원거리 공격에 의한 피해 증가(Magic, Arrow 계열과 Guith, Gun 모두)
	
	StackSoul								= 700077,	//영혼 수치 채우기 (Soul Stack)
	
	/// <summary>
	/// Coefficient 10000 is the baseline, so 12000 gives 120% and 8000 gives 80% of base damage.
	/// </summary>
	Multiply_DmgRateWithBaseType			= 700078,	// 기본 공격으로 인한 대미지 계수=10000으로 기준 대비 %
	Multiply_DmgRateWithMountType			= 700079,	// 상성형태 공격으로 인한 대미지 계수=10000으로 기준 대비 %
	Multiply_DmgRateWithSwipeUpType			= 700080,	// 올려벤 형태 공격으로 인한 대미지 계수=10000으로 기준 대비 %
	Multiply_DmgRateWithSwipeDownType		= 700081,	// 내려벤 형태 공격으로 인한 대미지 계수=10000으로 기준 대비 %
	Multiply_DmgRateWithSpecialType			= 700082,	// 스페셜 스킬로 인한 대미지 계수=10000으로 기준 대비 %
	
	Add_CriticalHitChanceVSHumanPC			= 700071,	//인간(PVP)을 상대로 크리티컬 히트 발생 확률 증가(100 -> 100% 증가)
	
	CriticalHitChance_ActiveSkill1			= 700083,	// 암격 크리티컬확률 증가
	CriticalHitChance_ActiveSkill2			= 700084,	// 썬더볼트 크리티컬확률 증가
	
	Multiply_Life							= 700028,
	
	add_lifepersec							= 700085,	//초당 회복량 증가
	multiply_lifepersec						= 700086,
	
	/// <summary>
	/// One past the highest value, 700086. A new ability given 700087 would silently compile as a
	/// duplicate of Max, so raise Max along with it.
	/// </summary>
	Max										= 700087,
}
