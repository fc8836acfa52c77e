/*
 * Measures frames per second by counting Update calls and, every updateInterval seconds of real
 * time, dividing the count by the time that passed; CurFPS exposes the latest value.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviourSingleton<FPSCounter>
{
	private const float DEFAULT_DPI = 160f;

	private float _lastInterval;

	private int _frames;

	private float _fps;

	private Rect _rect = default(Rect);

	private GUIStyle _guiStyle;

	private string _str;

	public float updateInterval = 0.5f;

	public float CurFPS => _fps;

	private void Start()
	{
		_guiStyle = new GUIStyle();
		_guiStyle.normal.textColor = Color.green;
		_guiStyle.alignment = TextAnchor.UpperLeft;
	}

	public void Update()
	{
		_frames++;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		if (realtimeSinceStartup > _lastInterval + updateInterval)
		{
			// For example, 30 frames over 0.5 s gives 60; _lastInterval starts at 0, so the first
			// sample also covers time since startup.
			_fps = (float)_frames / (realtimeSinceStartup - _lastInterval);
			_frames = 0;
			_lastInterval = realtimeSinceStartup;
		}
	}
}
