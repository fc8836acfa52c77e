using UnityEngine;

/// <summary>
/// Holds the animations of a UI effect. Init hides it; Play shows it, runs the named clip and, when
/// the clip ends, calls back once, hiding the effect again when hideOnFinish is set. A clip lasts
/// the container's duration, longer than the second into it at which the reforge popup changes the
/// piece.
/// </summary>
public class UIAnimEffContainer : MonoBehaviour
{
	[SerializeField] private float _duration = 2f;

	private DefaultDelegate _onFinished;
	private bool _hideOnFinish;

	public string PlayingClip { get; private set; }

	public void Init()
	{
		CancelInvoke("finish");
		_onFinished = null;
		PlayingClip = null;
		gameObject.SetActive(false);
	}

	public void Play(string clipName, DefaultDelegate onFinished, bool hideOnFinish = true)
	{
		CancelInvoke("finish");
		PlayingClip = clipName;
		_onFinished = onFinished;
		_hideOnFinish = hideOnFinish;
		gameObject.SetActive(true);
		Invoke("finish", _duration);
	}

	void finish()
	{
		DefaultDelegate onFinished = _onFinished;
		_onFinished = null;
		PlayingClip = null;
		if (_hideOnFinish)
			gameObject.SetActive(false);

		if (onFinished != null)
			onFinished();
	}
}
