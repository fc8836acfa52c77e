using UnityEngine;

/// <summary>
/// A one-shot UI effect: Play shows it and, after its duration, hides it again and calls the
/// given callback once; Stop hides it at once without a call.
/// </summary>
public class NSUIEffect : MonoBehaviour
{
	[SerializeField] private float _duration = 1f;

	private DefaultDelegate _onFinished;

	public float Duration
	{
		get { return _duration; }
	}

	public void Play(DefaultDelegate onFinished = null)
	{
		CancelInvoke("finish");
		_onFinished = onFinished;
		gameObject.SetActive(true);
		Invoke("finish", _duration);
	}

	public void Stop()
	{
		CancelInvoke("finish");
		_onFinished = null;
		gameObject.SetActive(false);
	}

	void finish()
	{
		DefaultDelegate onFinished = _onFinished;
		_onFinished = null;
		gameObject.SetActive(false);

		if (onFinished != null)
			onFinished();
	}
}
