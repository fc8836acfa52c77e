using UnityEngine;

/// <summary>
/// GallevioTweenAlpha 는 토글 버튼의 선택 상태에 따라 
/// TweenAlpha 의 초기값과 최종값을 스스로 Swap 해준다.
/// </summary>
public class GallevioTweenAlpha : TweenAlpha
{
	private float _originFrom = 0f;
	private float _originTo;

	/// <summary>
	/// Keeps the inspector from/to values and stays disabled until toggled, so no tween plays on
	/// load.
	/// </summary>
	void Awake()
	{
		_originFrom = from;
		_originTo = to;

		enabled = false;
	}

	public void GallevioToggle(bool isOn)
	{
		if (isOn)
		{
			from = _originFrom;
			to = _originTo;
		}
		else
		{
			from = _originTo;
			to = _originFrom;
		}

		ResetToBeginning();
		enabled = true;
	}
}
