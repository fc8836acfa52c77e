using UnityEngine;

/// <summary>
/// The combo goals of a main stage on its start popup: each grade's goal count and the bar of the
/// goals reached.
/// </summary>
public class UICtrlStageCombo : MonoBehaviour
{
	[SerializeField] private UILabel[] _lblComboGoal;
	[SerializeField] private UIProgressBar _progBar;

	/// <summary>
	/// False when the stage has no combo goal. comboIndex is the last goal's grade; the bar is
	/// full once the stage's combo reward is taken.
	/// </summary>
	public bool InitStageCombo(StageData stageData, bool isComboClear, ref int comboIndex)
	{
		comboIndex = -1;
		for (int i = 0; i < stageData.ComboGoal.Length; i++)
		{
			if (stageData.ComboGoal[i] == 0)
				continue;
			comboIndex = i;
			if (i < _lblComboGoal.Length)
				_lblComboGoal[i].text = stageData.ComboGoal[i].ToString();
		}
		_progBar.value = isComboClear ? 1f : 0f;
		return comboIndex >= 0;
	}
}
