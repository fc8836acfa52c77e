/*
 * Turns the first touch each frame into rotate or select messages for lobby characters. A touch
 * picks an object on layer 8 by raycast. Horizontal movement past a threshold becomes per-move
 * onRotate calls, and a release without dragging sends onSelect.
 */
using UnityEngine;

public class LobbyCharRotController : MonoBehaviour
{
	private Transform _curSelectedObj;
	private bool _dragMode;
	private Vector3 _touchPos3d = Vector3.zero;
	private Vector2 _touchPos = Vector2.zero;
	private Vector2 _firstPos = Vector2.zero;
	private Vector2 _prevPos = Vector2.zero;

	void Update()
	{
		if (Input.touches.Length > 0)
		{
			Touch touch = Input.touches[0];
			switch (touch.phase)
			{
			case TouchPhase.Began:
				touchBegan(touch.position);
				break;
			case TouchPhase.Stationary:
				touchStationary(touch.position);
				break;
			case TouchPhase.Moved:
				touchMove(touch.position);
				break;
			case TouchPhase.Ended:
				touchEnded(touch.position);
				break;
			case TouchPhase.Canceled:
				touchCanceled(touch.position);
				break;
			}
		}
	}

	private void touchBegan(Vector2 touchPos)
	{
		_dragMode = false;

		_touchPos3d.x = touchPos.x;
		_touchPos3d.y = touchPos.y;
		// A touch over UI other than UICity is ignored and picks nothing new.
		if (UICamera.Raycast(_touchPos3d) == true)
		{
			UICity uicity = (UICamera.hoveredObject != null ? UICamera.hoveredObject.GetComponent<UICity>() : null);
			if (uicity == null)
			{
				return;
			}
		}

		_firstPos = touchPos;
		_prevPos = touchPos;

		Ray ray = Camera.main.ScreenPointToRay(touchPos);
		RaycastHit hit;
		// The ray reaches at most 100 units, and a hit on another layer does not become the
		// selection.
		if (Physics.Raycast(ray, out hit, 100))
		{
			if (hit.transform.gameObject.layer == 8)
				_curSelectedObj = hit.transform;
		}
		else
			_curSelectedObj = null;
	}

	private void touchStationary(Vector2 touchPos)
	{
	}

	private void touchMove(Vector2 touchPos)
	{
		if (_curSelectedObj == null)
			return;

		if (!_dragMode)
		{
			// Example: with a first x of 200, a touch at 205 stays a tap; at 212 dragging starts
			// and sends onRotate(-12).
			if (Mathf.Abs(_firstPos.x - touchPos.x) < 10.0f)
				return;

			_dragMode = true;
		}

		float deltaX = touchPos.x - _prevPos.x;
		// DontRequireReceiver lets objects without the handler take the message silently.
		_curSelectedObj.SendMessage("onRotate", -deltaX, SendMessageOptions.DontRequireReceiver);

		_prevPos = touchPos;
	}

	private void touchEnded(Vector2 touchPos)
	{
		if (_curSelectedObj == null)
			return;

		if (!_dragMode)
			_curSelectedObj.SendMessage("onSelect", SendMessageOptions.DontRequireReceiver);

		_curSelectedObj = null;
		_dragMode = false;
	}

	private void touchCanceled(Vector2 touchPos)
	{
		_curSelectedObj = null;
		_dragMode = false;
	}
}
