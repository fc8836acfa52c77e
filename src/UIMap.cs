using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One zone's field map, made from the prefab "UI/Lobby/Popup/UImap&lt;Theme&gt;": its theme and the
/// spots of the area tier it shows.
/// </summary>
public class UIMap : MonoBehaviour
{
	private const string PREFAB_PREFIX = "UImap";

	[SerializeField]
	private Theme _theme;

	[SerializeField]
	private UISpotMgr _spotMgr;

	private byte _level;

	public Theme Theme
	{
		get { return _theme; }
	}

	/// <summary>
	/// A map whose prefab does not set its theme takes it from the prefab's name.
	/// </summary>
	public void Init(byte level)
	{
		_level = level;
		if (_theme == Theme.None)
		{
			string name = gameObject.name.Replace("(Clone)", string.Empty);
			if (name.StartsWith(PREFAB_PREFIX))
				_theme = (Theme)Enum.Parse(typeof(Theme), name.Substring(PREFAB_PREFIX.Length));
		}
		_spotMgr.Init(_theme, _level);
	}

	public UISpotMgr GetSpotMgr()
	{
		return _spotMgr;
	}

	public void refreshUI()
	{
		_spotMgr.Init(_theme, _level);
	}

	/// <summary>
	/// Shows the newly opened area for the given time, then calls back.
	/// </summary>
	public IEnumerator NewAreaOpen(float duration, DefaultDelegate onFinished)
	{
		yield return new WaitForSeconds(duration);
		if (onFinished != null)
			onFinished();
	}
}
