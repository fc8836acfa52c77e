using UnityEngine;

/// <summary>
/// What InputMgr keeps of one finger between frames: when and where it went down, what it is
/// doing and the UI object it pressed.
/// </summary>
public class TouchInfo
{
	public enum FINGER_EVENT
	{
		None,
		Touch,
		Hold,
		SwipeUp,
		SwipeDown,
		SwipeLeft,
		SwipeRight,
	}

	public float FingerStartTime;
	public Vector2 FingerStartPos;
	public FINGER_EVENT FingerEvent = FINGER_EVENT.None;
	public GameObject UIPressedObject;
}
