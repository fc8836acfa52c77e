using UnityEngine;

/// <summary>
/// The adventure hub that the city menu opens: the field map, the daily dungeon and the search,
/// with the lock of each content not yet opened and the mark of one newly opened.
/// UIPopupStartStage, UIPopupDailyDungeon, UIPopupSearch and UIPopupMine stack on it.
/// </summary>
public class UIPopupAdventure : BasePopup
{
	[SerializeField] private GameObject _goLockSearch;
	[SerializeField] private GameObject _goLockDailyDungeon;
	[SerializeField] private GameObject _goNewSearch;
	[SerializeField] private GameObject _goNewDailyDungeon;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		onRefreshUI();
		return true;
	}

	private void onRefreshUI()
	{
		_goLockSearch.SetActive(GlobalFunction.IsLockContent(FORMULA.OPEN_SEARCH));
		_goLockDailyDungeon.SetActive(GlobalFunction.IsLockContent(FORMULA.OPEN_DUNGEON));
		_goNewSearch.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_SEARCH));
		_goNewDailyDungeon.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_DUNGEON));
	}

	/// <summary>
	/// The hub stands between the city and the field map: left from the field map, it goes back to
	/// the city.
	/// </summary>
	public override void OnClick_Exit()
	{
		base.OnClick_Exit();
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.FieldMap)
			MonoBehaviourSingleton<LobbyMgr>.Inst.ShowCity();
	}

	public void OnClick_FieldMap()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFieldMap();
	}

	/// <summary>
	/// Opens on today's dungeon at the level saved for the day (index 0).
	/// </summary>
	public void OnClick_DailyDungeon()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupDailyDungeon", 0);
	}

	public void OnClick_Search()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSearch");
	}
}
