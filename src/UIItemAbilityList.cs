/*
 * Fills a before-and-after comparison panel for an item upgrade. Init reads the item kind from its
 * parameter list and stores the before and after data. It then writes the level header through
 * commonHeadText and fills the ability rows through one of three update methods. Each update
 * method hands per-slot values to applyAbility, which either hides a slot or initialises it and
 * writes its next value. The grid is repositioned after every row is set. The two color strings
 * are fetched at the start of Init, and the over-enhance header reads them.
 */
using UnityEngine;

/// <summary>
/// 인벤토리 evolve 스킬 능력치 리스트 
/// </summary>
public class UIItemAbilityList : MonoBehaviour
{
	//-----------------------------
	//---------- member -----------
	[SerializeField] private UILabel _textLv;		// lv(강화), lv(각성) 표기됨
	[SerializeField] private UILabel _curLv;		// current lv
	[SerializeField] private UILabel _nextLv;		// next lv
	[SerializeField] private UIGrid _gridList;		// grid

	[SerializeField] private UIGameAbilitySimpleInfo _specialAbility;	// 스페셜 어빌
	[SerializeField] private UILabel _specialNextAbilValue;

	[SerializeField] private UIGameAbilitySimpleInfo[] _mainAbility;	// 메인 어빌리티
	[SerializeField] private UILabel[] _mainNextAbilValue;

	/// <summary>
	/// Only the pair that matches the item kind passed to Init is assigned. The other pair keeps
	/// whatever it held before.
	/// </summary>
	private EquipItemData _beforeEquipItemData;		// 초월 전 
	private EquipItemData _afterEquipItemData;		// 초월 후
	private JewelItemData _beforeJewelItemData;		// 각성 전 
	private JewelItemData _afterJewelItemData;		// 각성 후
	/// <summary>
	/// These are color prefixes fetched from GameUIMgr in Init. The "[-]" tag closes them whenever
	/// they wrap level text.
	/// </summary>
	private string _colorTextMaxLv;
	private string _colorTextOverMaxLv;

	/// <summary>
	/// Drops every serialized and data reference, clearing each array's elements before the array
	/// itself.
	/// </summary>
	private void OnDestroy()
	{
		_textLv = null;		
		_curLv = null;		
		_nextLv = null;	
		_gridList = null;

		_specialAbility = null;
		_specialNextAbilValue = null;

		if (_mainAbility != null)
		{
			for (int i = 0; i < _mainAbility.Length; ++i)
				_mainAbility[i] = null;
		}
		_mainAbility = null;

		if (_mainNextAbilValue != null)
		{
			for (int i = 0; i < _mainNextAbilValue.Length; ++i)
				_mainNextAbilValue[i] = null;
		}
		_mainNextAbilValue = null;

		_beforeEquipItemData = null;
		_afterEquipItemData = null;
		_beforeJewelItemData = null;
		_afterJewelItemData = null;
	}

	/// <summary>
	/// Expected layout: index 1 holds the ItemType. For Equipment, index 2 is the over-enhance
	/// flag, and indexes 3 and 4 are the before and after EquipItemData. For any other type,
	/// indexes 2 and 3 are the before and after JewelItemData. Index 0 is not read.
	/// </summary>
	public void Init(params object[] paramList)
	{
		_colorTextMaxLv = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexUpgradeMaxLevel();
		_colorTextOverMaxLv = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexOverMaxLevel();

		ItemType type = (ItemType)paramList[1];
		if (type == ItemType.Equipment)
		{
			bool overEnhance = (bool)paramList[2];
			_beforeEquipItemData = (EquipItemData)paramList[3];
			_afterEquipItemData = (EquipItemData)paramList[4];

			// 강화수치
			int cur = _beforeEquipItemData.EnhanceLevel;
			int next = _afterEquipItemData.EnhanceLevel;
			int max = _beforeEquipItemData.UpgradeLevel_Max;
			// The over-enhance ceiling is the sum of the after item's two maxima. For example, a
			// normal max of 10 and an ultimate max of 5 give 15.
			int over = _afterEquipItemData.UpgradeLevel_Max + _afterEquipItemData.UltimateUpgradeLevel_Max;
			commonHeadText(overEnhance, cur, next, max, over);

			// 어빌리티
			if (!overEnhance)  updateEquipAbilityInfo();
			else updateEquipAbilityInfoOver();
		}
		else
		{
			_beforeJewelItemData = (JewelItemData)paramList[2];
			_afterJewelItemData = (JewelItemData)paramList[3];

			// 각성수치
			int cur = _beforeJewelItemData.EnhanceLevel;
			int next = _afterJewelItemData.EnhanceLevel;
			int max = _beforeJewelItemData.UpgradeLevel_Max;
			// Jewels always use the normal header, so the ceiling of 0 passed here is never read.
			commonHeadText(false, cur, next, max, 0);

			// 어빌리티
			updateJewelAbilityInfo();
		}
	}

	// 초월 수치
	private void commonHeadText(bool overEnhance, int curLv, int nextLv, int maxLv, int overMaxLv)
	{
		if (!overEnhance)
		{
			_textLv.text = Singleton<DataMgr>.Inst.GetStringNameData(108048);	// 초월레벨
			_curLv.text = Text.Str(curLv, "/", maxLv);
			// A next level of 0 is shown as "-" rather than as "0/max".
			_nextLv.text = (nextLv != 0) ? Text.Str(nextLv, "/", maxLv) : "-";
		}
		else
		{
			_textLv.text = Singleton<DataMgr>.Inst.GetStringNameData(108057);	// 수퍼초월레벨
			_curLv.text = getTextOverEnhanceLevel(curLv, maxLv, overMaxLv);
			// In the over-enhance header, the dash for a next level of 0 is wrapped in the
			// over-max color.
			_nextLv.text = (nextLv != 0) ? getTextOverEnhanceLevel(nextLv, maxLv, overMaxLv) : Text.Str(_colorTextOverMaxLv, "-[-]");
		}
	}

	// 초월어빌수치
	// 초월 or Over
	private void updateEquipAbilityInfo()
	{
		// When after data is present, the next column shows the after item's value for each slot.
		// Without it, every slot is treated as max level and shows "-". The special slot passes
		// true for special, so it uses InitSpecial instead of Init with a star grade.
		if (_afterEquipItemData != null)
			applyAbility(ref _specialAbility, _beforeEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Type, _beforeEquipItemData.StarGrade, _beforeEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Value,
				ref _specialNextAbilValue, _afterEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Value, true);
		else
			applyAbility(ref _specialAbility, _beforeEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Type, _beforeEquipItemData.StarGrade, _beforeEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Value,
				ref _specialNextAbilValue, 0.0f, true, true);

		// Main slots follow the before item's main ability groups by index, so both UI arrays need
		// at least that many entries. The after item's groups are read at the same index.
		for (int i = 0; i < _beforeEquipItemData.StructMainAbilityGroup.Length; ++i)
		{
			if (_afterEquipItemData != null)
				applyAbility(ref _mainAbility[i], _beforeEquipItemData.StructMainAbilityGroup[i].MainAbility_Type, _beforeEquipItemData.StarGrade,
					_beforeEquipItemData.StructMainAbilityGroup[i].MainAbility_Value, ref _mainNextAbilValue[i], _afterEquipItemData.StructMainAbilityGroup[i].MainAbility_Value);
			else
				applyAbility(ref _mainAbility[i], _beforeEquipItemData.StructMainAbilityGroup[i].MainAbility_Type, _beforeEquipItemData.StarGrade, 
					_beforeEquipItemData.StructMainAbilityGroup[i].MainAbility_Value,  ref _mainNextAbilValue[i], 0.0f, false, true);
		}

		// Repositioning runs last so the grid lays out the final set of shown and hidden rows.
		_gridList.Reposition();
	}

	/// <summary>
	/// Works like updateEquipAbilityInfo, except that the special slot takes its ability type from
	/// the after item. The before and after values still come from the before and after items.
	/// </summary>
	private void updateEquipAbilityInfoOver()
	{
		if (_afterEquipItemData != null)
			applyAbility(ref _specialAbility, _afterEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Type, _beforeEquipItemData.StarGrade, _beforeEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Value,
				ref _specialNextAbilValue, _afterEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Value, true);
		else
			applyAbility(ref _specialAbility, _afterEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Type, _beforeEquipItemData.StarGrade, _beforeEquipItemData.StructSpecialAbilityGroup.SpecialAbility_Value,
				ref _specialNextAbilValue, 0.0f, true, true);

		for (int i = 0; i < _beforeEquipItemData.StructMainAbilityGroup.Length; ++i)
		{
			if (_afterEquipItemData != null)
				applyAbility(ref _mainAbility[i], _beforeEquipItemData.StructMainAbilityGroup[i].MainAbility_Type, _beforeEquipItemData.StarGrade,
					_beforeEquipItemData.StructMainAbilityGroup[i].MainAbility_Value, ref _mainNextAbilValue[i], _afterEquipItemData.StructMainAbilityGroup[i].MainAbility_Value);
			else
				applyAbility(ref _mainAbility[i], _beforeEquipItemData.StructMainAbilityGroup[i].MainAbility_Type, _beforeEquipItemData.StarGrade,
					_beforeEquipItemData.StructMainAbilityGroup[i].MainAbility_Value, ref _mainNextAbilValue[i], 0.0f, false, true);
		}

		_gridList.Reposition();
	}

	// 각성어빌수치
	private void updateJewelAbilityInfo()
	{
		// 스페셜 어빌 - 오브
		_specialAbility.gameObject.SetActive(false);

		// 메인 어빌 - 오브
		if (_afterJewelItemData != null)
			applyAbility(ref _mainAbility[0], (ABILITY)_beforeJewelItemData.StructMainAbilityGroup.MainAbility_Type, _beforeEquipItemData.StarGrade,
				_beforeJewelItemData.StructMainAbilityGroup.MainAbility_Value, ref _mainNextAbilValue[0], _afterJewelItemData.StructMainAbilityGroup.MainAbility_Value);
		else
			applyAbility(ref _mainAbility[0], (ABILITY)_beforeJewelItemData.StructMainAbilityGroup.MainAbility_Type, _beforeEquipItemData.StarGrade,
				_beforeJewelItemData.StructMainAbilityGroup.MainAbility_Value, ref _mainNextAbilValue[0], 0.0f, false, true);
		
		// Jewels fill only the first main slot, and every remaining main slot is hidden.
		for (int i = 1; i < _mainAbility.Length; ++i)
			_mainAbility[i].gameObject.SetActive(false);

		_gridList.Reposition();
	}

	/// <summary>
	/// isMaxLv replaces the next value with "-". special chooses InitSpecial, which takes no star
	/// grade.
	/// </summary>
	private void applyAbility(ref UIGameAbilitySimpleInfo abilControl, 
		ABILITY abilityType, int starGrade, float mainValue,
		ref UILabel nextMaxValueControl, float nextMaxValue,
		bool special = false, bool isMaxLv = false)
	{
		// ABILITY.NONE hides the slot and leaves its next-value label untouched.
		if (abilityType == ABILITY.NONE)
			abilControl.gameObject.SetActive(false);
		else
		{
			if (special)
				abilControl.InitSpecial(abilityType, mainValue);
			else
				abilControl.Init(abilityType, starGrade, mainValue);

			// GlobalFunction.ChangeAbilityToString formats the next value according to the slot's
			// ability type.
			nextMaxValueControl.text = !isMaxLv ? GlobalFunction.ChangeAbilityToString(abilityType, nextMaxValue) : "-";
		}
	}

	/// <summary>
	/// Picks one of three forms. Below the normal max it is plain "cur/max". From the max up to
	/// just below the over ceiling, it is "cur/over" in the max color. At or above the ceiling, it
	/// uses the over-max color. With max 10 and ceiling 15, level 7 gives "7/10", 12 gives a
	/// max-colored "12/15", and 15 gives an over-colored "15/15".
	/// </summary>
	private string getTextOverEnhanceLevel(int curLv, int maxLv, int overMaxLv)
	{
		if (curLv < maxLv) return Text.Str(curLv, "/", maxLv);
		else if (curLv < overMaxLv) return Text.Str(_colorTextMaxLv, curLv, "/", overMaxLv, "[-]");
		else return Text.Str(_colorTextOverMaxLv, curLv, "/", overMaxLv, "[-]");
	}
}
