/*
 * Shows a skill tooltip from a skill ID: the icon is set first, its string index supplies the name
 * and description, and a background panel ten depths below closes the tooltip on click.
 */
using UnityEngine;

public class UITooltipGetSkillDetailInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel _skillName;

	[SerializeField]
	private UIGameSkillIconInfo _skillIconInfo;

	[SerializeField]
	private UILabel _skillDesc;

	private UIPanel _myself;

	private UIPanel _backPanel;

	public void Init(int skillID)
	{
		_skillIconInfo.InitSkill(base.gameObject, skillID, false);
		// Must follow InitSkill, since the string index is read from the icon info.
		_skillName.text = Singleton<DataMgr>.Inst.GetStringNameData(_skillIconInfo.GetStringIndex());
		_skillDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(_skillIconInfo.GetStringIndex());
		_myself = GetComponent<UIPanel>();
		loadBackground(_myself.depth - 10);
	}

	/// <summary>
	/// Recycles any earlier background; Set replaces click handlers, so a click calls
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

	/// <summary>
	/// Releases the background before hiding this object.
	/// </summary>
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
