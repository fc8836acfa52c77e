/*
 * Shows a skill tooltip in one of two modes chosen by Init. Passive skills read their data record
 * for name, icon and description, plus a line naming the mask and star grade, and then add a
 * background panel. The active-skill path only adds the background. In both modes the background
 * sits ten depths below the tooltip, and clicking it recycles the background and deactivates the
 * tooltip.
 */
using UnityEngine;

public class UITooltipSkillDetailInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel _name;

	[SerializeField]
	private UIGameSkillIconInfo _skillIconInfo;

	[SerializeField]
	private UILabel _desc;

	[SerializeField]
	private UILabel _howtoGet;

	private UIPanel _myself;

	private UIPanel _backPanel;

	public void Init(bool isActiveSkill, int skillID, string maskName, int starGrade)
	{
		if (isActiveSkill)
		{
			InitActiveSkill(skillID);
			return;
		}
		InitPassiveSkill(skillID, maskName, starGrade);
	}

	public void InitActiveSkill(int skillID)
	{
		_myself = GetComponent<UIPanel>();
		loadBackground(_myself.depth - 10);
	}

	public void InitPassiveSkill(int skillID, string maskName, int starGrade)
	{
		// Returns before touching labels or loading a background when the passive skill data is
		// missing.
		PassiveSkillData passiveSkillData = Singleton<DataMgr>.Inst.GetPassiveSkillData(skillID);
		if (passiveSkillData == null)
		{
			return;
		}
		_name.text = Singleton<DataMgr>.Inst.GetStringNameData(passiveSkillData.StringIndex);
		_skillIconInfo.InitPassiveSkill(base.gameObject, skillID, false);
		_desc.text = Singleton<DataMgr>.Inst.GetStringDescData(passiveSkillData.StringIndex);
		// Shows the mask name in green and the star grade in yellow, followed by the fixed text
		// after it, using NGUI color tags closed by "[-]".
		_howtoGet.text = Text.Str("[00FF00]", maskName, "[-][FFFF00]", starGrade, "#성[-] [FF0000]달성시 획득가능[-]");
		_myself = GetComponent<UIPanel>();
		loadBackground(_myself.depth - 10);
	}

	/// <summary>
	/// Any earlier background is recycled first, so repeated Init calls hold one; a click calls
	/// OnClick_Confirm.
	/// </summary>
	private void loadBackground(int depth)
	{
		if ((bool)_backPanel)
		{
			_backPanel.gameObject.Recycle();
		}
		_backPanel = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPopupBackground();
		_backPanel.depth = depth;
		UIButton component = _backPanel.gameObject.GetComponent<UIButton>();
		EventDelegate.Set(component.onClick, OnClick_Confirm);
	}

	public void OnClick_Confirm()
	{
		if ((bool)_backPanel)
		{
			_backPanel.gameObject.Recycle();
			_backPanel = null;
		}
		base.gameObject.SetActive(false);
	}
}
