using UnityEngine;

/// <summary>
/// Attaching this script to an object allows you to rotate the object by dragging it with the mouse.
/// </summary>

[AddComponentMenu("NGUI/Examples/Spin With Mouse")]
public class SpinWithMouse : MonoBehaviour
{
	/// <summary>
	/// Object that will be rotated.
	/// </summary>

	public Transform target;
	Transform mTrans;
	/// <summary>
	/// Sensitivity.
	/// </summary>

	public float speed = 1f;

	void Start () { mTrans = transform; }

	void OnDrag (Vector2 delta)
	{
		// Turning off the click notification stops a drag from also firing a click when the touch
		// ends.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

		if (target != null)
			target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
		else
			mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;
	}

}
