using UnityEngine;

/// <summary>
/// One ability line: the ability's name and its value in the ability's number form, optionally
/// with a compared value beside it. A sub ability rolled at the top of its range for the item's
/// star grade is marked by colour.
/// </summary>
public class UIGameAbilitySimpleInfo : MonoBehaviour
{
	[SerializeField] private UILabel _lblName = null;
	[SerializeField] private UILabel _lblValue = null;
	[SerializeField] private UILabel _lblCompare = null;
	[SerializeField] private GameObject _goBackground = null;
	[SerializeField] private GameObject _goSpecial = null;

	public void Init(ABILITY ability, int starGrade, float value, bool isSubAbility = false)
	{
		show(ability, value, Color.white, Color.white, false);

		if (isSubAbility)
		{
			RandomOptionData option = Singleton<DataMgr>.Inst.GetRandomOptionDataByType(ability, starGrade);
			if (option != null && value >= option.Ability_MaxValue)
				_lblValue.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByFixedSubAbil(), _lblValue.text, "[-]");
		}
	}

	public void Init(Ability ability, int starGrade, float value, bool isSubAbility = false)
	{
		Init((ABILITY)ability, starGrade, value, isSubAbility);
	}

	public void Init(ABILITY ability, float value, Color valueColor)
	{
		show(ability, value, Color.white, valueColor, false);
	}

	public void Init(Ability ability, float value, Color valueColor)
	{
		Init((ABILITY)ability, value, valueColor);
	}

	public void Init(ABILITY ability, float value, Color nameColor, Color valueColor)
	{
		show(ability, value, nameColor, valueColor, false);
	}

	public void InitSpecial(ABILITY ability, float value)
	{
		show(ability, value, Color.white, Color.white, true);
	}

	/// <summary>
	/// A costume's fixed sub ability; good ones are marked by colour.
	/// </summary>
	public void InitFixedSubAbil(ABILITY ability, float value, bool isGood)
	{
		show(ability, value, Color.white, Color.white, false);
		if (isGood)
			_lblValue.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByGoodFixedSubAbil(), _lblValue.text, "[-]");
	}

	/// <summary>
	/// The value with its difference to another item's value, e.g. "(+12)".
	/// </summary>
	public void InitWithComparison(ABILITY ability, int starGrade, float value, float compareValue)
	{
		Init(ability, starGrade, value);
		showCompare(GlobalFunction.ChangeAbilityToStringWithCompare(ability, value, compareValue), Color.white);
	}

	/// <summary>
	/// The value and, in changedColor, the value it changes to (or is compared with).
	/// </summary>
	public void InitWithComparison(ABILITY ability, float value, float otherValue, Color nameColor, Color valueColor, Color changedColor)
	{
		show(ability, value, nameColor, valueColor, false);
		showCompare(value != otherValue ? GlobalFunction.ChangeAbilityToString(ability, otherValue) : string.Empty, changedColor);
	}

	public void ShowBackground(bool show)
	{
		if (_goBackground != null)
			_goBackground.SetActive(show);
	}

	private void show(ABILITY ability, float value, Color nameColor, Color valueColor, bool special)
	{
		gameObject.SetActive(true);

		AbilityData abilityData = Singleton<DataMgr>.Inst.GetAbilityData(ability);
		_lblName.text = abilityData != null ? Singleton<DataMgr>.Inst.GetStringNameData(abilityData.StringIndex) : string.Empty;
		_lblName.color = nameColor;
		_lblValue.text = GlobalFunction.ChangeAbilityToString(ability, value);
		_lblValue.color = valueColor;

		if (_goSpecial != null)
			_goSpecial.SetActive(special);
		showCompare(string.Empty, Color.white);
	}

	private void showCompare(string text, Color color)
	{
		if (_lblCompare == null)
			return;

		_lblCompare.gameObject.SetActive(!string.IsNullOrEmpty(text));
		_lblCompare.text = text;
		_lblCompare.color = color;
	}
}
