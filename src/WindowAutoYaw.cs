using UnityEngine;

/// <summary>
/// Add this script to a window for it to turn and yaw in accordance to the window's position on the screen.
/// </summary>

[AddComponentMenu("NGUI/Examples/Window Auto-Yaw")]
public class WindowAutoYaw : MonoBehaviour
{
	/// <summary>
	/// Order in which the yaw gets updated.
	/// </summary>

	public int updateOrder = 0;

	/// <summary>
	/// Camera to base the value calculation on.
	/// </summary>

	public Camera uiCamera;

	/// <summary>
	/// Amount of yaw to apply.
	/// </summary>

	public float yawAmount = 20f;

	Transform mTrans;

	/// <summary>
	/// Leaves a disabled window facing straight rather than at its last yaw.
	/// </summary>
	void OnDisable () { mTrans.localRotation = Quaternion.identity; }

	void OnEnable ()
	{
		if (uiCamera == null)
		{
			// Falls back to the camera that draws this object's layer.
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		mTrans = transform;
	}

	void Update ()
	{
		if (uiCamera != null)
		{
			Vector3 pos = uiCamera.WorldToViewportPoint(mTrans.position);
			// Viewport x of 0, 0.5 and 1 gives -yawAmount, 0 and +yawAmount; at 20, x 0.75 gives
			// 10 degrees.
			mTrans.localRotation = Quaternion.Euler(0f, (pos.x * 2f - 1f) * yawAmount, 0f);
		}
	}
}
