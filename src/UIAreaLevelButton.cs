/*
 * One area level button: SetState switches the lock, on and now visuals and records the owning
 * UIAreaLevel that OnClick reports to. A click on an unlocked button forwards its level, and
 * further clicks are ignored for 0.6 seconds. In state 1 the open effect plays for 3 seconds when
 * the GameMgr flag for this level is set, and clearing that flag keeps it from replaying.
 */
using UnityEngine;
using System.Collections;

// 지역 레벨(하, 중, 상) 선택 버튼.
public class UIAreaLevelButton : MonoBehaviour 
{
	[SerializeField] byte _level;
	[SerializeField] GameObject _lock;
	[SerializeField] GameObject _on;
	[SerializeField] GameObject _now;
	[SerializeField] GameObject _effect;
	[SerializeField] UIAreaLevel _areaLevel;

	bool _isfirst;

	byte _state;
	bool _isClick;
	public bool IsClick
	{
		get { return _isClick; }
		set { _isClick = value; }
	}

	public byte Level
	{
		get { return _level; }
	}

	public void SetState(UIAreaLevel areaLevel, byte state = 0)
	{
		// 0: OffLock, 1: OffOn, 2: OnNow	
		_areaLevel = areaLevel;
		_state = state;
		switch (_state)
		{
			case 0: // _lock only on
				_lock.SetActive(true);
				_now.SetActive(false);
				_on.SetActive(false);
				break;
			case 1: // _on only on
				_on.SetActive(true);
				_now.SetActive(false);
				_lock.SetActive(false);

				// Level 0 has no flag in isFirstOpen, so the low button never plays the effect.
				if (isFirstOpen(_level))
					StartCoroutine(showEffect());
				else
					if (_effect != null)
					_effect.SetActive(false);

				break;
			case 2: // _now only on
				_now.SetActive(true);
				_on.SetActive(true);
				_lock.SetActive(false);
				break;
		}
	}

	public void OnClick()
	{
		if (_state != 0 && !_isClick)	// 잠겨있는 버튼은 default 생성
		{
			_isClick = true;
			_areaLevel.OnClickAreaButton(_level);
			// Invoke finds openButton by its name, so renaming that method would leave the button
			// blocked after its first click.
			Invoke("openButton", 0.6f);
		}
	}

	void setFirstOpen(byte level, bool value)
	{
		switch (level)
		{
			case 1: // 중
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.MidLevelOpen = value;
				break;
			case 2: // 상
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.HighLevelOpen = value;
				break;
		}
	}

	bool isFirstOpen(byte level)
	{
		switch (level)
		{
			case 1: // 중
				return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.MidLevelOpen;
			case 2: // 상
				return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.HighLevelOpen;
		}

		return false;
	}

	IEnumerator showEffect()
	{
		_isfirst = false;
		_effect.SetActive(true);
		setFirstOpen(_level, false);
		yield return new WaitForSeconds(3f);
		_effect.SetActive(false);
	}

	void openButton()
	{
		_isClick = false;
	}
}
