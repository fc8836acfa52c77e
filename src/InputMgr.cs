/*
 * Turns raw touches into UI gesture messages while the game runs. Each frame, Update sends every
 * touch to a handler chosen by its phase. The handlers share a per-finger TouchInfo slot, indexed
 * by fingerId, that tracks the start time, start position, current gesture and pressed UI object.
 * A touch that begins over a UI object sends OnTouch, and holding still sends OnHold. Vertical
 * swipes send OnSwipeUp or OnSwipeDown, while ending, cancelling or dragging onto another object
 * sends OnRelease or OnHoldRelease. Start must run before Update, since it creates the slots and
 * sets the swipe thresholds.
 */
using UnityEngine;

public class InputMgr : MonoBehaviour {

	/// <summary>
	/// Slots exist for fingerIds 0 to 9; every handler indexes the array directly by fingerId.
	/// </summary>
	private const int FINGERCOUNT = 10;

	/// <summary>
	/// Seconds a touch must stay still over UI before touchStationary reports a hold; with 0.1, a
	/// stationary frame 0.12 s after the touch began counts as a hold.
	/// </summary>
	public float HoldTime = 0.1f;

	TouchInfo[] _touchInfos = new TouchInfo[FINGERCOUNT];
	
	/// <summary>
	/// Scratch vector for the UI raycast; only x and y are overwritten, so z stays 0.
	/// </summary>
	Vector3 _touchPos = Vector3.zero;
	
	/// <summary>
	/// Swipe thresholds are 5% of the screen, taken when the component starts. For example, a
	/// 1920 px tall screen gives a 96 px threshold.
	/// </summary>
	float _vertSwipeTerm;
	float _horiSwipeTerm;
	
	Vector3 _moveDIr = Vector3.zero;
	
	void Start () 
	{
		_vertSwipeTerm = Screen.height * 0.05F;
		_horiSwipeTerm = Screen.width * 0.05F;
		for( int i = 0; i < _touchInfos.Length; i++ )
		{
			_touchInfos[i] = new TouchInfo();
		}
	}

	
	void Update () 
	{
		// Before the game starts or while it is paused, touches are not read at all, so no gesture
		// state changes.
		if( !InGameMain.Inst.IsGameStart || InGameMain.Inst.IsPaused ) {
			return;
		}
		// During a lull the player is stopped every frame and touches are not processed.
		if( InGameMain.Inst.IsLull ) {
			InGameMain.Inst.GamePlayer.Move( 0, 0 );
			return;
		}
		for( int i = 0; i < Input.touches.Length; ++i )
		{
			Touch touch = Input.touches[i];
			
			switch( touch.phase )
			{
				case TouchPhase.Began:       touchBegan( touch );       break;
				case TouchPhase.Stationary:  touchStationary( touch );  break;
				case TouchPhase.Moved:       touchMove( touch );        break;
				case TouchPhase.Ended:       touchEnded( touch );       break;
				case TouchPhase.Canceled:    touchCanceled( touch );    break;
			}
		}
	}
	
	void touchBegan( Touch touch )
	{
		// Every new touch resets its slot, so state left by an earlier finger with the same id is
		// cleared even when the touch misses the UI.
		_touchInfos[touch.fingerId].FingerStartTime = Time.time;
		_touchInfos[touch.fingerId].FingerStartPos = touch.position;
		_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
		_touchInfos[touch.fingerId].UIPressedObject = null;
		
		_touchPos.x = touch.position.x;
		_touchPos.y = touch.position.y;
        // Only a touch that starts over a UI object becomes a Touch; otherwise the event stays
        // None and touchMove can never detect a swipe for it.
        if (UICamera.Raycast(_touchPos))
        {
			_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.Touch;
			_touchInfos[touch.fingerId].UIPressedObject = UICamera.hoveredObject;
			// The tap count is forwarded, so a receiver can tell a first tap from repeated ones.
			_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnTouch", touch.tapCount, SendMessageOptions.DontRequireReceiver);
			return;
        }
	}
	
	void touchStationary( Touch touch )
	{
		_touchPos.x = touch.position.x;
		_touchPos.y = touch.position.y;
        if (UICamera.Raycast(_touchPos))
        {
			// Once the threshold has passed, OnHold is sent on every stationary frame, not just
			// once, and the pressed object becomes whatever is under the finger now.
			if( Time.time - _touchInfos[touch.fingerId].FingerStartTime >= HoldTime )
			{
				_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.Hold;
				_touchInfos[touch.fingerId].UIPressedObject = UICamera.hoveredObject;
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnHold", SendMessageOptions.DontRequireReceiver);
			}
			return;
        }
	}
	
	void touchMove( Touch touch )
	{
		_touchPos.x = touch.position.x;
		_touchPos.y = touch.position.y;
        // This branch runs only when the finger has slid from the pressed UI object onto a
        // different one. The old object gets a release that matches its state, and the new one
        // starts a fresh Touch with tap count 0 and a restarted clock and start point.
        if (UICamera.Raycast(_touchPos)  && _touchInfos[touch.fingerId].UIPressedObject != null && _touchInfos[touch.fingerId].UIPressedObject != UICamera.hoveredObject)
		{
			if( _touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Hold )
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnHoldRelease", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnRelease", SendMessageOptions.DontRequireReceiver);
			}
			
			_touchInfos[touch.fingerId].FingerStartTime = Time.time;
			_touchInfos[touch.fingerId].FingerStartPos = touch.position;
			_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.Touch;
			_touchInfos[touch.fingerId].UIPressedObject = UICamera.hoveredObject;
			if( _touchInfos[touch.fingerId].UIPressedObject != null )
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnTouch", 0, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		
		// Swipes are judged only while the slot is still in the Touch state and within one second
		// of the start. Once a swipe is recorded the state leaves Touch, so each press gives at
		// most one swipe.
		if( _touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Touch &&
		    Time.time - _touchInfos[touch.fingerId].FingerStartTime <= 1.0F )
		{
			// Example on a 1080 by 1920 screen: the thresholds are 54 px across and 96 px
			// vertical, so a move of 30 px right and 120 px up passes this test and becomes
			// SwipeUp.
			if( Mathf.Abs( touch.position.x - _touchInfos[touch.fingerId].FingerStartPos.x ) < _horiSwipeTerm )
			{
				float swipeTermY = touch.position.y - _touchInfos[touch.fingerId].FingerStartPos.y;
				
				if( swipeTermY > _vertSwipeTerm )
				{
					_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.SwipeUp;
					if( _touchInfos[touch.fingerId].UIPressedObject != null )
					{
						_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnSwipeUp", SendMessageOptions.DontRequireReceiver);
					}
					
					return;
				}
				else if( swipeTermY < -_vertSwipeTerm )
				{
					_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.SwipeDown;
					if( _touchInfos[touch.fingerId].UIPressedObject != null )
					{
						_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnSwipeDown", SendMessageOptions.DontRequireReceiver);
					}
					return;
				}
			}
			else if( Mathf.Abs( touch.position.y - _touchInfos[touch.fingerId].FingerStartPos.y ) < _vertSwipeTerm )
			{
				float swipeTermX = touch.position.x - _touchInfos[touch.fingerId].FingerStartPos.x;
				if( swipeTermX < -_horiSwipeTerm )
				{
					_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.SwipeLeft;
					return;
				}
				else if( swipeTermX > _horiSwipeTerm )
				{
					_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.SwipeRight;
					return;
				}
			}
		}
	}
	
	void touchEnded( Touch touch )
	{
		// Release messages go out only from Hold or Touch, so after a swipe the pressed object
		// gets none.
		if( _touchInfos[touch.fingerId].UIPressedObject != null )
		{
			if( _touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Hold )
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnHoldRelease", SendMessageOptions.DontRequireReceiver);
			}
			else if( _touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Touch )
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnRelease", SendMessageOptions.DontRequireReceiver);
			}
			_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
			
			_touchInfos[touch.fingerId].UIPressedObject = null;
		}
		
		// The slot's event is cleared even when no UI object was pressed.
		_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
		
	}
	
	void touchCanceled( Touch touch )
	{
		// Cancelling is handled the same way as ending, so the pressed object still receives its
		// release.
		if( _touchInfos[touch.fingerId].UIPressedObject != null )
		{
			if( _touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Hold )
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnHoldRelease", SendMessageOptions.DontRequireReceiver);
			}
			else if( _touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Touch )
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnRelease", SendMessageOptions.DontRequireReceiver);
			}
			
			_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
			
			_touchInfos[touch.fingerId].UIPressedObject = null;
		}
		
		_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
		
	}
}
