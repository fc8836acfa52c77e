using UnityEngine;
using System;

// 대륙 버튼
public class UIAreaButton : MonoBehaviour
{
	[SerializeField] CONTINENTTYPE _continentType;
	[SerializeField] GameObject _now;
	[SerializeField] GameObject _lock;
	[SerializeField] GameObject _on;
	[SerializeField] GameObject _update;

	[SerializeField] byte _state;	// 0: OffLock, 1: OffOn, 2: OnNow, 3: OnLock
	byte _areaLevel;

	public void SetUp(byte Arealevel)
	{
		_areaLevel = Arealevel;

		if (_continentType == CONTINENTTYPE.NONE)
		{
			// 업데이트 예정
			_state = 3;
			// The continent has no content yet, so the button shows the lock and the
			// update-pending mark together and ignores clicks.
			SetState(3);
		}
		else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.ContinentType == _continentType && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index % 10 == _areaLevel) 
		{
			// 현재 지역
			_state = 2;
			// This is the current continent only when both the continent and the tier match; the
			// tier is the last decimal digit of the current spot index, e.g. spot 1301030002 gives
			// tier 2.
			SetState(2);
		}
		else
		{
			// The button is open when the user has some last spot on this continent at this tier;
			// with no such spot it stays locked.
			_state = (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLastSpotByContinentType(_continentType, _areaLevel) == null) ? (byte)0 : (byte)1;
			SetState(_state);
		}
	}

	// 상태변경. 
	public void SetState(byte state)
	{
		switch (state)
		{
			case 0: // 대륙 오픈 안됨.
				_lock.SetActive(true);
				_now.SetActive(false);
				_on.SetActive(false);
				_update.SetActive(false);
				break;

			case 1: // 대륙오픈.
				_on.SetActive(true);
				_now.SetActive(false);
				_lock.SetActive(false);
				_update.SetActive(false);
				break;

			case 2: // 대륙오픈, 지역오픈.
				_now.SetActive(true);
				_on.SetActive(false);
				_lock.SetActive(false);
				_update.SetActive(false);
				break;

			case 3: // 업데이트 예정 화면.
				_update.SetActive(true);
				_now.SetActive(false);
				_on.SetActive(false);
				_lock.SetActive(true);
				break;
		}
	}

	public void OnClickButton()
	{
		// State 0 is skipped here as well, since on a locked button the last-spot lookup below
		// returns null.
		if (_state != 3 && _state != 0) // 업데이트 예정화면 아니면
		{

			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupWorldMap");
			// The world map popup is closed before the field map is told to open the last spot
			// reached on this continent and tier.
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BasePage.PAGE.UIFieldMapMenu.ToString(), "changeMap", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLastSpotByContinentType(_continentType, _areaLevel).Data);
		}
	}
}
