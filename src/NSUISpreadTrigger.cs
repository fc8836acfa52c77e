using UnityEngine;

/// <summary>
/// Opens (spreads) and closes a sub menu: Go shows or hides the menu and plays its tweens forward
/// or back; IsSpread tells whether it is open.
/// </summary>
public class NSUISpreadTrigger : MonoBehaviour
{
	[SerializeField] private GameObject _goSpreadMenu = null;
	[SerializeField] private UITweener[] _tweens = null;

	private bool _isSpread = false;

	public void Go(bool spread)
	{
		_isSpread = spread;
		_goSpreadMenu.SetActive(spread);

		for (int i = 0; i < _tweens.Length; ++i)
			_tweens[i].Play(spread);
	}

	public bool IsSpread()
	{
		return _isSpread;
	}
}
