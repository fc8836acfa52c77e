/*
 * Fills a popup's row of stat slots from one CharacterProperty, or compares it with a second one.
 * SetInfo reads a fixed list of seventeen stats in order and hands each one, with a running slot
 * index, to one of two setAbility overloads. The single-value overload draws a plain white entry.
 * The comparison overload also picks a color and an up or down icon for the slot. destroy only
 * drops the array references.
 */
using UnityEngine;

public class UICharacterDetailInfo : BasePopup {

	/// <summary>
	/// Slot i shows the i-th stat that SetInfo sends. If the inspector assigns fewer than seventeen
	/// slots, the later stats are not shown.
	/// </summary>
	[SerializeField]
	protected UIGameAbilitySimpleInfo[] _abilities;

    /// <summary>
    /// This array runs parallel to _abilities by index. It may be shorter, and then the rows past
    /// its end get no comparison icon.
    /// </summary>
    [SerializeField]
    protected UISprite[] _compareImgs;

    /// <summary>
    /// Each element is set to null before the array itself, and a null array is skipped. Only
    /// references are cleared here.
    /// </summary>
    protected void destroy()
    {
		if (_abilities != null) {
			for (int i=0; i<_abilities.Length; ++i) {
				_abilities [i] = null;
			}
			_abilities = null;
		}

        if (_compareImgs != null)
        {
            for (int i = 0; i < _compareImgs.Length; ++i)
            {
                _compareImgs[i] = null;
            }
            _compareImgs = null;
        }
	}

	/// <summary>
	/// This overload is used when there is no character to compare with, so the value and its label
	/// are both drawn in white.
	/// </summary>
	void setAbility(int index, ABILITY abilityID, float value)
	{
		// An index past the slots set in the inspector is skipped without an error.
		if (index < 0 || index >= _abilities.Length) {
			return;
		}

		_abilities [index].Init (abilityID, value, Color.white, Color.white);
	}

	/// <summary>
	/// With value 120 and otherValue 150 the row turns green and shows icon_big. With 150 and 120
	/// it turns red and shows icon_small. With 150 and 150 it stays white and the icon is hidden.
	/// </summary>
	void setAbility(int index, ABILITY abilityID, float value, float otherValue)
	{
		if (index < 0 || index >= _abilities.Length) {
			return;
		}

        Color changedColor = Color.white;
        // Green means the other value is higher and red means it is lower. The sprite below uses
        // the same rule.
        if (value < otherValue)
        {
            changedColor = Color.green;
        }
        else if (value > otherValue)
        {
            changedColor = Color.red;
        }
		_abilities [index].InitWithComparison (abilityID, value, otherValue, Color.white, Color.white, changedColor);

        // 비교 이미지 처리
        if (index >= _compareImgs.Length) { return; }

       
        // The icon is hidden when both values are equal, and then the sprite name is left as it
        // was.
        _compareImgs[index].gameObject.SetActive(value != otherValue);   
        // Nothing is assigned when the values are equal. That is harmless only because the line
        // above has already hidden the icon.
        if (value < otherValue)
        {
            _compareImgs[index].spriteName = "icon_big";
        }
        else if (value > otherValue)
        {
            _compareImgs[index].spriteName = "icon_small";
        }
	}

	/// <summary>
	/// Passing null or omitting otherCharProp picks the plain display. charProp is used in both
	/// branches without a null check. Critical hit chance is always read with MonsterType.Max.
	/// </summary>
	public void SetInfo(CharacterProperty charProp, CharacterProperty otherCharProp = null)
	{
		// The order of these calls decides which UI slot each stat goes into. Both branches must
		// keep the same order.
		int abilityIndex = 0;
		// Slots are filled from index 0 upward, so seventeen slots are used here.
		if (otherCharProp == null) {
			setAbility (abilityIndex++, ABILITY.INC_ATTACK, charProp.GetAttackPower ());
			setAbility (abilityIndex++, ABILITY.INC_CRITICALHITCHANCE, charProp.GetCriticalHitChance (MonsterType.Max));
			setAbility (abilityIndex++, ABILITY.INC_CRITICALDAMAGE, charProp.GetCriticalDamage ());
			setAbility (abilityIndex++, ABILITY.INC_PENETRATEDMG, charProp.GetPenetrateDmg ());
			setAbility (abilityIndex++, ABILITY.INC_RESISTCC, charProp.GetAbilityMgr ().INC_RESISTCC);
			setAbility (abilityIndex++, ABILITY.INC_PVPATTACK, charProp.GetAbilityMgr ().INC_PVPATTACK);
			setAbility (abilityIndex++, ABILITY.INC_BOSSATTACK, charProp.GetAbilityMgr ().INC_BOSSATTACK);
			setAbility (abilityIndex++, ABILITY.INC_CORPSATTACK, charProp.GetAbilityMgr ().INC_CORPSATTACK);
			setAbility (abilityIndex++, ABILITY.INC_LIFE, charProp.GetLife ());
			setAbility (abilityIndex++, ABILITY.INC_ARMOR, charProp.GetBaseArmorPower ());
			setAbility (abilityIndex++, ABILITY.DEC_CRITICALHITCHANCE, charProp.GetResistCriticalHitChance ());
			setAbility (abilityIndex++, ABILITY.DEC_CRITICALDAMAGE, charProp.GetResistCriticalDamage ());
			// In this branch each element resistance is computed at charProp's own Level.
			setAbility (abilityIndex++, ABILITY.INC_RESISTFIRE, charProp.GetElementArmorPower (ElementType.Fire, charProp.Level));
			setAbility (abilityIndex++, ABILITY.INC_RESISTICE, charProp.GetElementArmorPower (ElementType.Ice, charProp.Level));
			setAbility (abilityIndex++, ABILITY.INC_RESISTPOISON, charProp.GetElementArmorPower (ElementType.Poison, charProp.Level));
			setAbility (abilityIndex++, ABILITY.INC_RESISTELEC, charProp.GetElementArmorPower (ElementType.Electricity, charProp.Level));
			setAbility (abilityIndex++, ABILITY.INC_RESISTDARK, charProp.GetElementArmorPower (ElementType.Dark, charProp.Level));
		} else {
			// In this branch each element resistance row computes charProp's armor at
			// otherCharProp.Level and otherCharProp's armor at charProp.Level. Keep both level
			// arguments swapped together if either one changes.
			setAbility (abilityIndex++, ABILITY.INC_ATTACK, charProp.GetAttackPower (), otherCharProp.GetAttackPower ());
			setAbility (abilityIndex++, ABILITY.INC_CRITICALHITCHANCE, charProp.GetCriticalHitChance (MonsterType.Max), otherCharProp.GetCriticalHitChance (MonsterType.Max));
			setAbility (abilityIndex++, ABILITY.INC_CRITICALDAMAGE, charProp.GetCriticalDamage (), otherCharProp.GetCriticalDamage ());
			setAbility (abilityIndex++, ABILITY.INC_PENETRATEDMG, charProp.GetPenetrateDmg (), otherCharProp.GetPenetrateDmg ());
			setAbility (abilityIndex++, ABILITY.INC_RESISTCC, charProp.GetAbilityMgr ().INC_RESISTCC, otherCharProp.GetAbilityMgr ().INC_RESISTCC);
			setAbility (abilityIndex++, ABILITY.INC_PVPATTACK, charProp.GetAbilityMgr ().INC_PVPATTACK, otherCharProp.GetAbilityMgr ().INC_PVPATTACK);
			setAbility (abilityIndex++, ABILITY.INC_BOSSATTACK, charProp.GetAbilityMgr ().INC_BOSSATTACK, otherCharProp.GetAbilityMgr ().INC_BOSSATTACK);
			setAbility (abilityIndex++, ABILITY.INC_CORPSATTACK, charProp.GetAbilityMgr ().INC_CORPSATTACK, otherCharProp.GetAbilityMgr ().INC_CORPSATTACK);
			setAbility (abilityIndex++, ABILITY.INC_LIFE, charProp.GetLife (), otherCharProp.GetLife ());
			setAbility (abilityIndex++, ABILITY.INC_ARMOR, charProp.GetBaseArmorPower (), otherCharProp.GetBaseArmorPower ());
			setAbility (abilityIndex++, ABILITY.DEC_CRITICALHITCHANCE, charProp.GetResistCriticalHitChance (), otherCharProp.GetResistCriticalHitChance ());
			setAbility (abilityIndex++, ABILITY.DEC_CRITICALDAMAGE, charProp.GetResistCriticalDamage (), otherCharProp.GetResistCriticalDamage ());
			// 화염 비교시 정보창을 띄우는 레벨로 비교해야함.
			setAbility (abilityIndex++, ABILITY.INC_RESISTFIRE, charProp.GetElementArmorPower (ElementType.Fire, otherCharProp.Level), otherCharProp.GetElementArmorPower (ElementType.Fire, charProp.Level));
			// 냉기 비교시 정보창을 띄우는 레벨로 비교해야함.
			setAbility (abilityIndex++, ABILITY.INC_RESISTICE, charProp.GetElementArmorPower (ElementType.Ice, otherCharProp.Level), otherCharProp.GetElementArmorPower (ElementType.Ice, charProp.Level));
			// 독 비교시 정보창을 띄우는 레벨로 비교해야함.
			setAbility (abilityIndex++, ABILITY.INC_RESISTPOISON, charProp.GetElementArmorPower (ElementType.Poison, otherCharProp.Level), otherCharProp.GetElementArmorPower (ElementType.Poison, charProp.Level));
			// 전기 비교시 정보창을 띄우는 레벨로 비교해야함.
			setAbility (abilityIndex++, ABILITY.INC_RESISTELEC, charProp.GetElementArmorPower (ElementType.Electricity, otherCharProp.Level), otherCharProp.GetElementArmorPower (ElementType.Electricity, charProp.Level));
			// 암흑 비교시 정보창을 띄우는 레벨로 비교해야함.
			setAbility (abilityIndex++, ABILITY.INC_RESISTDARK, charProp.GetElementArmorPower (ElementType.Dark, otherCharProp.Level), otherCharProp.GetElementArmorPower (ElementType.Dark, charProp.Level));
		}
	}
}
