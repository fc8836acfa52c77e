using UnityEngine;

/// <summary>
/// Icon of a skill slot: the skill's picture, or an empty slot. An empty slot can be shown as not
/// selectable, and a slot can carry the mark that the preset still needs a skill of its kind. A
/// click on a slot of the pre-battle preset (the screen given as parentUI) asks it to choose other
/// skills (selectEquipOtherSkill).
/// </summary>
public class UIGameSkillIconInfo : MonoBehaviour
{
	[SerializeField] private UISprite _sprSkillIcon = null;
	[SerializeField] private GameObject _goEmpty = null;
	[SerializeField] private GameObject _goDisable = null;
	[SerializeField] private GameObject _goSelected = null;
	[SerializeField] private GameObject _goAlarm = null;

	private int _stringIndex = 0;
	private GameObject _parentUI = null;

	public void InitEmpty(GameObject parentUI, bool isDisable, bool showAlarm)
	{
		_parentUI = parentUI;
		_stringIndex = 0;

		_sprSkillIcon.spriteName = string.Empty;
		setMarks(true, isDisable, false, showAlarm);
	}

	/// <summary>
	/// False, with the slot left empty, for a skill that the data does not know.
	/// </summary>
	public bool InitActiveSkill(GameObject parentUI, int skillID, bool isSelected = false, bool showAlarm = false)
	{
		ActiveSkillData skillData = Singleton<DataMgr>.Inst.GetActiveSkillData(skillID);
		if (skillData == null)
		{
			InitEmpty(parentUI, false, showAlarm);
			return false;
		}

		_parentUI = parentUI;
		show(skillData.StringIndex, skillData.AtlasName, skillData.ResourceName, isSelected, showAlarm);
		return true;
	}

	public bool InitPassiveSkill(GameObject parentUI, int skillID, bool isSelected = false, bool showAlarm = false)
	{
		PassiveSkillData skillData = Singleton<DataMgr>.Inst.GetPassiveSkillData(skillID);
		if (skillData == null)
		{
			InitEmpty(parentUI, false, showAlarm);
			return false;
		}

		_parentUI = parentUI;
		show(skillData.StringIndex, skillData.AtlasName, skillData.ResourceName, isSelected, showAlarm);
		return true;
	}

	public void OnClick_Skill()
	{
		if (_parentUI != null)
			_parentUI.SendMessage("selectEquipOtherSkill", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A skill of either kind.
	/// </summary>
	public bool InitSkill(GameObject parentUI, int skillID, bool isSelected)
	{
		if (Singleton<DataMgr>.Inst.GetActiveSkillData(skillID) != null)
			return InitActiveSkill(parentUI, skillID, isSelected);

		return InitPassiveSkill(parentUI, skillID, isSelected);
	}

	/// <summary>
	/// The string id of the skill's name and description, 0 for an empty slot.
	/// </summary>
	public int GetStringIndex()
	{
		return _stringIndex;
	}

	private void show(int stringIndex, string atlasName, string resourceName, bool isSelected, bool showAlarm)
	{
		_stringIndex = stringIndex;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(atlasName, resourceName, ref _sprSkillIcon);
		setMarks(false, false, isSelected, showAlarm);
	}

	private void setMarks(bool empty, bool disable, bool selected, bool alarm)
	{
		if (_goEmpty != null)
			_goEmpty.SetActive(empty);
		if (_goDisable != null)
			_goDisable.SetActive(disable);
		if (_goSelected != null)
			_goSelected.SetActive(selected);
		if (_goAlarm != null)
			_goAlarm.SetActive(alarm);
	}
}
