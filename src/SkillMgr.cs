using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character's skills in battle: the class's combo and swipe skills (PCData), each run by the
/// skill object of its SkillObjectType, made from that object's prefab under "Skill/". A touch
/// within COMBO_TIME of the last goes on to the next combo skill.
/// </summary>
public class SkillMgr
{
	const string PATH_SKILL_OBJECT = "Skill/";
	const float COMBO_TIME = 1f;

	CommonChar _owner;
	PCData _pcData;
	int _comboIndex = 0;
	float _lastComboTime = -COMBO_TIME;
	List<int> _processingSkills = new List<int>();

	public SkillMgr(CommonChar owner, PCData pcData)
	{
		_owner = owner;
		_pcData = pcData;
	}

	public bool IsDashSkillProcessing()
	{
		return _pcData != null && _pcData.Dash_Skill_Index != 0 && _processingSkills.Contains(_pcData.Dash_Skill_Index);
	}

	public void OnSkillStart(ActiveSkillData skillData)
	{
		_processingSkills.Add(skillData.Index);
	}

	public void OnSkillEnd(ActiveSkillData skillData)
	{
		_processingSkills.Remove(skillData.Index);
	}

	public void UseComboSkill()
	{
		if (_pcData == null)
			return;

		int[] combo = _pcData.GroundCombo_Skill_Index;
		if (Time.time - _lastComboTime > COMBO_TIME || _comboIndex >= combo.Length || combo[_comboIndex] == 0)
			_comboIndex = 0;
		_lastComboTime = Time.time;
		UseSkill(combo[_comboIndex++], _owner.CharTransform.position);
	}

	public void UseSwipeSkill(bool isUp)
	{
		if (_pcData == null)
			return;

		UseSkill(isUp ? _pcData.SwipeUpGround_Skill_Index : _pcData.SwipeDownGround_Skill_Index, _owner.CharTransform.position);
	}

	/// <summary>
	/// Null when the skill has no row or its skill object has no class here.
	/// </summary>
	public BaseSkillObject UseSkill(int skillIndex, Vector3 startPos)
	{
		ActiveSkillData skillData = Singleton<DataMgr>.Inst.GetActiveSkillData(skillIndex);
		string objectName = skillData != null ? skillObjectName(skillData.SkillObjectType) : null;
		if (objectName == null)
			return null;

		GameObject go = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(Resources.Load<GameObject>(PATH_SKILL_OBJECT + objectName));
		BaseSkillObject skillObject = go.GetComponent<BaseSkillObject>();
		skillObject.Init(_owner, skillData, startPos, _owner.TargetLayer);
		return skillObject;
	}

	static string skillObjectName(SkillObjectType type)
	{
		switch (type)
		{
			case SkillObjectType.BulletProjectile: return "Bullet";
			case SkillObjectType.GuidedSoul: return "GuidedSoul";
			case SkillObjectType.PoisonShield: return "PoisonShield";
		}
		return null;
	}
}
