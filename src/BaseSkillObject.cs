using System.Collections;
using UnityEngine;

/// <summary>
/// A skill in play, made by its owner's SkillMgr from the prefab of its skill object: it takes the
/// skill's row (its arguments, target count and damage rate), fires from where it was made at the
/// characters of the target layer, and goes back to the pool when it is done.
/// </summary>
public abstract class BaseSkillObject : MonoBehaviour
{
	[SerializeField]
	protected SkillFXData _fxData;

	protected ActiveSkillData _skillObjectData;
	protected CommonChar _ownerChar;
	protected Vector3 _startPos;
	protected int _targetLayer;
	protected DamageInfo _dmgInfo;

	public void Init(CommonChar owner, ActiveSkillData skillData, Vector3 startPos, int targetLayer)
	{
		_ownerChar = owner;
		_skillObjectData = skillData;
		_startPos = startPos;
		_targetLayer = targetLayer;
		_dmgInfo = new DamageInfo();
		_dmgInfo.Attacker = owner;
		_dmgInfo.ActiveSKillData = skillData;
		_dmgInfo.SkillDmgRate = skillData.SkillDmgRate;
		transform.position = startPos;
		Fire();
	}

	protected abstract void Fire();

	protected void OnStartEvent()
	{
		_ownerChar.GetSkillMgr().OnSkillStart(_skillObjectData);
	}

	protected void OnEndEvent()
	{
		_ownerChar.GetSkillMgr().OnSkillEnd(_skillObjectData);
	}

	protected void OnRecycle()
	{
		gameObject.Recycle();
	}

	/// <summary>
	/// The hit's hold on a target of that side: it stops where it stands, after the delay. The
	/// skill rows name no other status.
	/// </summary>
	protected void ApplyTargetStatus(TargetType targetType, CommonChar target, float delay = 0f)
	{
		if (target == null || target.IsDead() || (targetType == TargetType.Enemy && target == _ownerChar))
			return;

		StartCoroutine(stopTarget(target, delay));
	}

	IEnumerator stopTarget(CommonChar target, float delay)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		target.Move(0f, 0f);
	}

	/// <summary>
	/// The skill that this one's hit sets off (NextSkillIndex), from where the target stands.
	/// </summary>
	protected void CreateNextSkillObject(CommonChar target, Vector3 pos)
	{
		if (_skillObjectData.NextSkillIndex != 0)
			_ownerChar.GetSkillMgr().UseSkill(_skillObjectData.NextSkillIndex, pos);
	}

	protected void OnHitEvent(CommonChar target, int hits = 1)
	{
		if (_ownerChar.CharProp.CharType != CharacterType.NPC && MonoBehaviourSingleton<InGameMain>.Inst != null)
			MonoBehaviourSingleton<InGameMain>.Inst.AddCombo(hits);
	}
}
