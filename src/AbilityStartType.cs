using UnityEngine;

public enum AbilityStartType
{
	None = 0,
	
	Spawn					= 1,	// 게임 시작 시점
	Over_Hp					= 2,	// 일정 비율 이상 HP 상황
	Under_Hp				= 3,	// 일정 비율 이하 HP 상황
	CriticalDamage			= 4,	// 크리티컬 피해 입음
	CriticalHit				= 5,	// 크리티컬 히트 발생
	Use_SpecialSkillWithFullEnergy	= 6,	// 에너지바가 만륜 상태일때 스페셜 스킬 사용
	Use_Energy				= 7,	// 에너지 사용 시
	Equip_ActiveSkill		= 8,	// 스킬 장착 시,갯수가 바뀔때
	None_Damage				= 9,	// 피해받지 않는 상태가 된 시점
	
	/// <summary>
	/// Values run 1 to 9 without gaps, so Max equals the member count including None.
	/// </summary>
	Max						= 10,
}
