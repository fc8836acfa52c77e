/*
 * Shows the low, middle and high level buttons of one theme and keeps one of them marked as the
 * selected level. setUpAreaButton gives the selected level state 2, and each other level gets
 * state 1 when the user's first spot of that level in the stored theme is open, else state 0. A
 * button click comes back through OnClickAreaButton, which redraws the buttons and sends
 * "changeMapByLevel" with that level to the UIFieldMapMenu page.
 */
using UnityEngine;

// 지역 레벨(하, 중, 상) 선택 화면.
public class UIAreaLevel : MonoBehaviour
{
	[SerializeField]	UIAreaLevelButton	_lowLevelButton;
	[SerializeField]	UIAreaLevelButton	_midLevelButton;
	[SerializeField]	UIAreaLevelButton	_highLevelButton;

	[SerializeField]	CONTINENTTYPE _continentType;

	/// <summary>
	/// Every later redraw reads this, so SetUp has to run before a click for the right theme to be
	/// checked.
	/// </summary>
	Theme _selectTheme = Theme.EasternLerad;

	public void SetUp(CONTINENTTYPE ContinentType, byte selectAreaLevel = 0, Theme selectTheme = Theme.EasternLerad)
	{
		_continentType = ContinentType;
		_selectTheme = selectTheme;

		setUpAreaButton(selectAreaLevel);
	}

	private void setUpAreaButton(byte selectAreaLevel)
	{
		// A level outside 0 to 2 matches no case and leaves all three buttons as they were.
		switch (selectAreaLevel)
		{
			case 0:
				_lowLevelButton.SetState(this, 2);
				_midLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(_selectTheme, (byte)AREA_TYPE.MIDDLE)) ? (byte)1 : (byte)0);
				_highLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(_selectTheme, (byte)AREA_TYPE.HIGH)) ? (byte)1 : (byte)0);

				break;
			case 1: // AREA_TYPE.MIDDLE
				_midLevelButton.SetState(this, 2);
				_lowLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(_selectTheme, (byte)AREA_TYPE.LOW)) ? (byte)1 : (byte)0);
				_highLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(_selectTheme, (byte)AREA_TYPE.HIGH)) ? (byte)1 : (byte)0);
				
				break;
			case 2:  // AREA_TYPE.HIGH
				_highLevelButton.SetState(this, 2);
				_lowLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(_selectTheme, (byte)AREA_TYPE.LOW)) ? (byte)1 : (byte)0);
				_midLevelButton.SetState(this, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(_selectTheme, (byte)AREA_TYPE.MIDDLE)) ? (byte)1 : (byte)0);
				break;
			
		}
	}

	public void OnClickAreaButton(byte level)
	{
		setUpAreaButton(level);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BasePage.PAGE.UIFieldMapMenu.ToString(), "changeMapByLevel", level);

	}
}
