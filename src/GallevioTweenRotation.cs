using UnityEngine;

/// <summary>
/// GallevioTweenRotation 은 토글 버튼의 선택 상태에 따라 
/// TweenRotation 의 초기값과 최종값을 스스로 Swap 해준다.
/// </summary>
public class GallevioTweenRotation : TweenRotation
{
	private Vector3 _originFrom = Vector3.zero;
	private Vector3 _originTo = Vector3.zero;	// GallevioTweenRotation 의 초기값은 (0, 0, 0) 임.

	/// <summary>
	/// Caches the inspector endpoints so later toggles can swap them without losing them. Stays
	/// idle until toggled.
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
