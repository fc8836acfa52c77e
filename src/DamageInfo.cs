using UnityEngine;

/// <summary>
/// Input to DamageCalculator.Calculate; the calculator may write a default skill into
/// ActiveSKillData.
/// </summary>
public class DamageInfo
{
	public	CommonChar		Attacker;				///< 공격자
	public	CommonChar		Victim;					///< 피해자
	public	ActiveSkillData	ActiveSKillData;		///< 데미지 계산에 쓰이는 스킬 데이타 , 패링, 블락시 널러허 가능성(예외사항 처리 위해)

	public	bool			IsBlock;				///< 블락 유무
	public	float			SkillDmgRate = 0f;		///< 스킬 대미지 배수
	/// 몬스터 타입에 따른 배수.
	public float[] DmgRateToMobType = new float[4];

	public bool		IsDotDamage		  = false;
	public float	DotRate			  = 1f;
	public bool		ImpossibleDamaged = false;	///안 맞는 상태 


	/// <summary>
	/// damage event 함수는 관련 모두 end point에서 동작하는 것을 원칙으로 한다.
	/// </summary>
	public bool		PlayCommonEventFxForEffect = true;
	public bool		PlayCommonEventFxForSound  = true;
}
