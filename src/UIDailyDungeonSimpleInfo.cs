using UnityEngine;

/// <summary>
/// A level button of the daily dungeon popup: it shows that day's dungeon of its level and reports
/// the level when it is clicked; the popup marks the chosen one with SelectForced.
/// </summary>
public class UIDailyDungeonSimpleInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel _lblName;

	[SerializeField]
	private UIToggle _toggle;

	private int _level;

	private DelegateInt _onSelect;

	public void Init(DayType dayType, int level, DelegateInt onSelect)
	{
		_level = level;
		_onSelect = onSelect;
		DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(dayType, level);
		_lblName.text = dungeonData != null ? Singleton<DataMgr>.Inst.GetStringNameData(dungeonData.StringIndex) : string.Empty;
	}

	public void OnClick()
	{
		if (_onSelect != null)
			_onSelect(_level);
	}

	public void SelectForced()
	{
		_toggle.value = true;
	}
}
