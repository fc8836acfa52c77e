/*
 * Wraps a UIGameSkillIconInfo as a scroll-list row. Each Init stores the parent and the message
 * for its skill kind, lets the inner icon draw the skill, and passes the icon's success to show,
 * which fills the name and marks. A click sends the stored message with the row's current list
 * index.
 */
using UnityEngine;

/// <summary>
/// List row of an owned skill: icon, name and the marks for equipped and selected; a click tells
/// the preset screen the row's index (selectActiveSkillItem or selectPassiveSkillItem).
/// </summary>
public class UIGameSkillSimpleInfo : UIScrollListBase
{
	[SerializeField] private UIGameSkillIconInfo _skillIcon = null;
	[SerializeField] private UILabel _lblSkillName = null;
	[SerializeField] private GameObject _goEquipped = null;
	[SerializeField] private GameObject _goSelected = null;

	private GameObject _parentUI = null;
	private string _clickMessage = string.Empty;

	public bool InitActiveSkill(GameObject parentUI, int skillID, bool isEquipped, bool isSelected)
	{
		_parentUI = parentUI;
		_clickMessage = "selectActiveSkillItem";
		// The inner icon also stores parentUI for its own click handler.
		return show(_skillIcon.InitActiveSkill(parentUI, skillID, isSelected), isEquipped, isSelected);
	}

	public bool InitPassiveSkill(GameObject parentUI, int skillID, bool isEquipped, bool isSelected)
	{
		_parentUI = parentUI;
		_clickMessage = "selectPassiveSkillItem";
		return show(_skillIcon.InitPassiveSkill(parentUI, skillID, isSelected), isEquipped, isSelected);
	}

	public void OnClick_Skill()
	{
		UIListItem item = ListItem;
		if (_parentUI == null || item == null)
			return;

		_parentUI.SendMessage(_clickMessage, item.Index, SendMessageOptions.DontRequireReceiver);
	}

	private bool show(bool known, bool isEquipped, bool isSelected)
	{
		if (_lblSkillName != null)
			_lblSkillName.text = known ? Singleton<DataMgr>.Inst.GetStringNameData(_skillIcon.GetStringIndex()) : string.Empty;
		if (_goEquipped != null)
			_goEquipped.SetActive(isEquipped);
		if (_goSelected != null)
			_goSelected.SetActive(isSelected);
		return known;
	}
}
