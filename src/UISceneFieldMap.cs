/*
 * Field map page: a zoomable, draggable map inside an NGUI scroll view, with a navigation marker
 * on the player's piece and quest and tutorial checks on entry. LateUpdate turns two-finger
 * pinches into a zoom factor. applyZoom scales the map and resizes the drag collider.
 * updateScreenPos keeps the view inside that collider's bounds. Every place that moves the panel
 * also sets the clip offset to the negated position, keeping the two in step.
 */
using UnityEngine;

public class UISceneFieldMap : BasePage
{
	[SerializeField]
	private UIScrollView _panelScrollView;
	[SerializeField]
	private UIPanel _panelUI;
	[SerializeField]
	private BoxCollider _panelBoxCollider;
	[SerializeField]
	private Transform _goMap;
	[SerializeField]
	private UISpotMgr _spotMgr;

	/// <summary>
	/// Zoom factor set on each scene entry; pinches keep the factor between the min and max below.
	/// </summary>
	[SerializeField]
	private float _startZoomFactor = 0.75f;
	[SerializeField]
	private float _minZoomFactor = 0.5f;
	[SerializeField]
	private float _maxZoomFactor = 1.25f;
	private float _zoomScaleFactor;
	private Vector3 _zoomScale = Vector3.one;
	/// <summary>
	/// Touches from the previous pinch frame, used to measure how far the fingers moved apart.
	/// </summary>
	private Touch _oldFinger1;
	private Touch _oldFinger2;
	/// <summary>
	/// Scroll view position divided by the zoom factor when a pinch begins, so it can be rescaled
	/// for any new factor.
	/// </summary>
	private Vector3 _oldPanelScrollViewPos = Vector3.zero;

	private UINaviPiece _naviPiece;
	private Vector2 _clipOffsetTemp = Vector2.zero;

	public event DefaultDelegate		MoveFieldMapEvent;


	public UIScrollView GetScrollView()
	{
		return _panelScrollView;
	}

	public UIPanel GetPanelUI()
	{
		return _panelUI;
	}

	public float ZoomScaleFactor
	{
		get { return _zoomScaleFactor;}
	}

	protected override void OnEnterScene ()
	{
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.City);

		// Drops handlers added during an earlier visit before the drag hook is rewired.
		MoveFieldMapEvent = null;

		_panelScrollView.onDragStarted = onDragStarted;

		_zoomScaleFactor = _startZoomFactor;
		applyZoom();

		Singleton<UINaviDepthMgr>.Inst.Initialize();

		// The marker is loaded once and reused on later entries of this page.
		if (_naviPiece == null)
		{
			_naviPiece = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadNaviPiece();
			_naviPiece.TargetObj = _spotMgr.MyPiece.transform;
		}
		
		CharacterSlot charslot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;
		// Classes not listed keep the marker's current image.
		switch (charslot.Data.CharacterClass)
		{
		case CharacterClass.Lambast:
			_naviPiece.SetTargetImage("fieldmap_mark_lam");
			break;
		case CharacterClass.Phaedra:
			_naviPiece.SetTargetImage("fieldmap_mark_phae");
			break;
		case CharacterClass.Reaper:
			_naviPiece.SetTargetImage("fieldmap_mark_rea");
			break;
		}
		_naviPiece.SetDepth(Singleton<UINaviDepthMgr>.Inst.GetDepth());

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateMyQuestList();
		_spotMgr.OnEnterScene();

		MonoBehaviourSingleton<LobbyMgr>.Inst.OnFinishedInitScenes();

		onConfirmQuestClear();

		// The inspect popup is shown once; the flag is cleared so it does not reopen on the next
		// entry.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsShowInspectByStageFailed)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.Inspect);
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsShowInspectByStageFailed = false;
		}
	}

	private void addDragStartedToEvent(DefaultDelegate dele)
	{
		MoveFieldMapEvent += dele;
	}

	/// <summary>
	/// Raised when the scroll view starts a drag, so subscribers learn the map is moving.
	/// </summary>
	private void onDragStarted()
	{
		if (MoveFieldMapEvent != null)
		{
			MoveFieldMapEvent();
		}
	}

	private void onConfirmQuestClear()
	{
		System.Collections.Generic.List<QuestInfo_Client> questList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListInComplete();
		
		// The first completed quest with a positive index opens its clear popup and returns early.
		// That skips the refresh, junk exchange, tutorial and mission checks below.
		for (int i = 0; i < questList.Count; ++i)
		{
			if (questList[i].Data.Index > 0)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.QuestClear, questList[i].Data.Index);
				return;
			}
		}
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateMyQuestList();
		_spotMgr.OnEnterScene();

		GlobalFunction.ExchanageJunkItem();

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckTutorial();
		//미션체크.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetMission_CheckComplete(MYSPACE.FieldMap);
	}

	/// <summary>
	/// Back behaves like the city button and reports the key as handled.
	/// </summary>
	public override bool OnKey_Back ()
	{
		OnClick_GoCity();
		return true;
	}

	public void OnClick_GoCity()
	{
		//도시 오브젝트로 포커스, 도시로 이동
		SpotInfo_Client cityspot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurCitySpot();
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(cityspot);
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = MYSPACE.Lobby;
		LobbyInfo.NextLobbyPage = UIWndMgr.GetPageName(BASE_PAGE.City);
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, cityspot.Data.Theme, false,true);
	}

	private void LateUpdate ()
	{
		// updateScreenPos reads the UI root's size, so nothing runs without it.
		if(MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIRoot() == null) return;

		// 핀치 줌
		if (Input.touchCount == 2)
		{
			// A new finger disables scroll dragging so it does not fight the pinch. It also
			// records the starting touches and the unscaled position.
			if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began)
			{
				_panelScrollView.enabled = false;
				_oldFinger1 = Input.touches[0];
				_oldFinger2 = Input.touches[1];
				_oldPanelScrollViewPos = _panelScrollView.transform.localPosition / _zoomScaleFactor;
			}
			else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved)
			{
				float prevDistance = Vector2.Distance(_oldFinger1.position, _oldFinger2.position);
				float curDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

				// A spread from 300 to 400 pixels adds 0.1, taking 0.75 to 0.85 before the clamp.
				_zoomScaleFactor += (curDistance - prevDistance) * 0.001f;
				_zoomScaleFactor = Mathf.Clamp(_zoomScaleFactor, _minZoomFactor, _maxZoomFactor);

				_oldFinger1 = Input.touches[0];
				_oldFinger2 = Input.touches[1];

				// Scaling the stored unscaled position by the new factor moves the view with the
				// map. A position of -300 at 0.75 is stored as -400, which becomes -340 at 0.85.
				_panelScrollView.transform.localPosition = _oldPanelScrollViewPos * _zoomScaleFactor;
				
				applyZoom();
				
			}
			else
			{
				// Stationary or ended touches give dragging back to the scroll view.
				_panelScrollView.enabled = true;
			}
		}
		else
		{
			
			// Any touch count other than two also leaves dragging to the scroll view.
			_panelScrollView.enabled = true;
		}

		// Runs every frame so drags and zooms cannot carry the view past the collider's bounds.
		updateScreenPos();
	}
	
	public void RefreshQuestIndicator()
	{
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateMyQuestList();
		_spotMgr.AllSpotCreateIndicator();
	}

	public void LockSpot(int spotIndex)
	{
		_spotMgr.ReleaseLockSpot(spotIndex);
	}

	public void GotoTargetPos(Vector3 targetPos)
	{
		// Target (100, 50) at zoom 0.75 gives clip offset (75, 37.5) and position (-75, -37.5).
		_clipOffsetTemp.x = targetPos.x * _zoomScaleFactor;
		_clipOffsetTemp.y = targetPos.y * _zoomScaleFactor;
		_panelScrollView.panel.clipOffset = _clipOffsetTemp;
		_panelScrollView.transform.localPosition = - _clipOffsetTemp;
	}
	
	private void applyZoom()
	{
		// Only x and y scale; z stays 1.
		_zoomScale.x = _zoomScaleFactor;
		_zoomScale.y = _zoomScaleFactor;
		_zoomScale.z = 1.0f;
		_goMap.localScale = _zoomScale;
		
		// Re-syncs the clip offset to the negated panel position after a pinch moved it.
		_clipOffsetTemp.x = -(_panelScrollView.transform.localPosition.x);
		_clipOffsetTemp.y = -(_panelScrollView.transform.localPosition.y);
		_panelScrollView.panel.clipOffset = _clipOffsetTemp;
		
		// The collider takes the size of the scaled content, which is the area updateScreenPos
		// keeps the view within.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_panelScrollView.transform, false);
		_panelBoxCollider.size = bounds.size;
	}

	private void updateScreenPos()
	{
		// Negating the panel position gives the view centre in map space.
		Vector3 pos = - _panelScrollView.transform.localPosition;

		float screenWidthHalf = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIRoot().manualWidth * 0.5f;
		float screenHeightHalf = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIRoot().activeHeight * 0.5f;

		float extentWidth = _panelBoxCollider.size.x * 0.5f;
		float extentHeight = _panelBoxCollider.size.y * 0.5f;
		bool isChanged = false;

		// Take a collider 2000 wide and a half screen of 640. A centre of -500 puts the left edge
		// at -1140, past -1000, so the position becomes 360 and the left edge sits at -1000.
		if (pos.x - screenWidthHalf < -extentWidth)
		{
			pos.x = extentWidth - screenWidthHalf;
			isChanged = true;
		}
		else if (pos.x + screenWidthHalf > extentWidth)
		{
			pos.x = -(extentWidth - screenWidthHalf);
			isChanged = true;
		}
		else
		{
			// Within bounds, pos takes the current position unchanged, so from here on pos holds a
			// position, not a centre.
			pos.x = _panelScrollView.transform.localPosition.x;
		}

		if (pos.y - screenHeightHalf < -extentHeight)
		{
			pos.y = extentHeight - screenHeightHalf;
			isChanged = true;
		}
		else if (pos.y + screenHeightHalf > extentHeight)
		{
			pos.y = -(extentHeight - screenHeightHalf);
			isChanged = true;
		}
		else
		{
			pos.y = _panelScrollView.transform.localPosition.y;
		}

		// Writes only when clamped, keeping the clip offset and position paired.
		if (isChanged)
		{
			_clipOffsetTemp.x = -pos.x;
			_clipOffsetTemp.y = -pos.y;
			_panelScrollView.panel.clipOffset = _clipOffsetTemp;
			_panelScrollView.transform.localPosition = pos;
		}

	}
}
