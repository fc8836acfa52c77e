/*
 * A lobby popup that, on Init, reads the city's search-map status to set the search button's label
 * and badge, lights an effect while search is flagged as newly opened content, and sets the
 * chestbox and mine badges from lobby state. Its click handlers open the search map, chestbox or
 * mine popups. Opening search also clears the new-content flag. Exiting asks the adventure popup
 * to refresh before closing this one.
 */
using UnityEngine;

public class UIPopupSearch : BasePopup 
{
	#region VARIABLES & GET, SET

	[SerializeField] private NSUIBadgeButton _btnSearch;
	[SerializeField] private NSUIBadgeButton _btnChestbox;
	[SerializeField] private NSUIBadgeButton _btnMine;
	[SerializeField] private GameObject	_goLightEffect;

	#endregion VARIABLES & GET, SET

	#region DELEGATE & EVENT

	#endregion DELEGATE & EVENT

	#region ORI FUNCTION

	private void OnDestroy()
	{
	}

	public override bool Init (params object[] paramList)
	{
		base.Init ( paramList );
		onRefreshUI();
		return true;
	}

	/// <summary>
	/// UI 초기화
	/// </summary>
	private void onRefreshUI()
	{
		checkBadgeSearchMain();
		onRefreshSearchMapInfo();
		_btnChestbox.ShowBadegeNew ( MonoBehaviourSingleton<LobbyMgr>.Inst.IsBadgeChestbox() );
		_btnMine.ShowBadegeNew( MonoBehaviourSingleton<LobbyMgr>.Inst.IsBadgeSearch_Mine() );
	}

	private void checkBadgeSearchMain()
	{
		_goLightEffect.SetActive ( Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID( FORMULA.OPEN_SEARCH ));
	}

	private void onRefreshSearchMapInfo()
	{
		if ( _btnSearch == null ) 
			return;
		// Any exception while reading the city info or string data goes to the crash reporter
		// instead of escaping Init.
		try {
			// Status 1 (in progress) and 2 (cleared, reward ready) both show the badge with
			// different labels; any other value, including 0, gets the idle label and no badge.
			if (LobbyInfo.General_CityInfo.mSearchMapStatus == 1) {	// 1: 진행중
				_btnSearch.Str = Singleton<DataMgr>.Inst.GetStringNameData ( ( int )eTEXTID.RES_SEARCH_PROGRESS );
				_btnSearch.ShowBadegeNew ( true );
			} else if (LobbyInfo.General_CityInfo.mSearchMapStatus == 2) { // 2 : 미션클리어 , 보상가능
				_btnSearch.Str = Singleton<DataMgr>.Inst.GetStringNameData ( ( int )eTEXTID.RES_SEARCH_READY	);
				_btnSearch.ShowBadegeNew ( true );
			} else {		// 0 : 평소대기상태
				_btnSearch.Str = Singleton<DataMgr>.Inst.GetStringNameData ( ( int )eTEXTID.RES_SEARCH );
				_btnSearch.ShowBadegeNew ( false );
			}
		} catch( System.Exception e ) {
			CrashReportToolWrapper.LogHandledException ( e );
		}
	}

	#endregion ORI FUNCTION

	#region EVENT FUNCTION

	/// <summary>
	/// 모험 클릭
	/// </summary>
	public void OnClick_Search()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UISearchMap");
		// Clearing the flag means checkBadgeSearchMain no longer lights the effect the next time
		// it runs.
		Singleton<UIBadgeMgr>.Inst.RemoveOpenContent( FORMULA.OPEN_SEARCH );
	}

	/// <summary>
	/// 보물창고
	/// </summary>
	public void OnClick_Chestbox()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIChestbox", 0);
	}
		
	/// <summary>
	/// 광산
	/// </summary>
	public void OnClick_Mine()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMine");
	}

	public override void OnClick_Exit ()
	{
		// Refreshes the adventure popup's UI so it reflects changes made here before this popup
		// closes.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup ( "UIPopupAdventure", "onRefreshUI", null );
		if ( MonoBehaviourSingleton<LobbyMgr>.Inst != null ){
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup (this);
		}
	}

	#endregion EVENT FUNCTION
}
