using UnityEngine;

/// <summary>
/// The ability lines of a mask: main abilities and sub abilities in their slots. Init hides every
/// line, the Set calls fill and show one, and Sort lays the shown lines out.
/// </summary>
public class UIGameAbilityContainer : MonoBehaviour
{
	[SerializeField] private UIGameAbilitySimpleInfo[] _mainAbilities = null;
	[SerializeField] private UIGameAbilitySimpleInfo[] _subAbilities = null;
	[SerializeField] private UIGrid _grid = null;

	public void Init()
	{
		for (int i = 0; i < _mainAbilities.Length; ++i)
			_mainAbilities[i].gameObject.SetActive(false);
		for (int i = 0; i < _subAbilities.Length; ++i)
			_subAbilities[i].gameObject.SetActive(false);
	}

	public void SetMainAbility(int index, ABILITY ability, float value, bool isSpecial)
	{
		if (index < 0 || index >= _mainAbilities.Length)
			return;

		if (isSpecial)
			_mainAbilities[index].InitSpecial(ability, value);
		else
			_mainAbilities[index].Init(ability, value, Color.white);
	}

	/// <summary>
	/// The value and, in nextColor, the value it changes to.
	/// </summary>
	public void SetMainAbility(int index, ABILITY ability, float value, Color valueColor, float nextValue, Color nextColor)
	{
		if (index < 0 || index >= _mainAbilities.Length)
			return;

		_mainAbilities[index].InitWithComparison(ability, value, nextValue, Color.white, valueColor, nextColor);
	}

	public void SetSubAbility(int index, ABILITY ability, float value, Color valueColor, float nextValue, Color nextColor)
	{
		if (index < 0 || index >= _subAbilities.Length)
			return;

		_subAbilities[index].InitWithComparison(ability, value, nextValue, Color.white, valueColor, nextColor);
	}

	public void SetFixedSubAbility(int index, ABILITY ability, float value, bool isGood)
	{
		if (index < 0 || index >= _subAbilities.Length)
			return;

		_subAbilities[index].InitFixedSubAbil(ability, value, isGood);
	}

	public void Sort()
	{
		if (_grid != null)
			_grid.Reposition();
	}
}
