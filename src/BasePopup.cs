using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BasePopup : MonoBehaviour {
	/// <summary>
	/// 
	/// Popup의 구조는.
	/// 
	/// ["Popup_Name" 이름의 GameObject]
	/// - BasePopup을 상속한 스크립트가 있어야함.
	/// 
	///  - ["Back" 이름의 GameObject] -> Popup이 열리면 기존화면으로 부터 터치이벤트를 가림
	///   - 페이지 버튼 이벤트 처리 기능을 사용하는 경우 UIButton, collider가 필수 붙어있어야함. 
	///   - Module_Popup/Back 을 보면됨
	///   
	///  - ["Root" 이름의 GameObject]
	///  
	/// 
	/// </summary>


	UIPanel[] _cachedChildUIPanels = null;
	/// <summary>
	/// Includes inactive child panels. The array is filled once and is not refreshed when children
	/// change.
	/// </summary>
	public UIPanel[] CachedChildUIPanels {
		get {
			if(_cachedChildUIPanels != null)
			{
				return _cachedChildUIPanels;
			}

			_cachedChildUIPanels = gameObject.GetComponentsInChildren<UIPanel> (true);
			return _cachedChildUIPanels;
		}
	}


	/// <summary>
	/// popup close 여부  - userList 더보기 클릭시 '팝업닫혔서 해당 popup있는지 체크하여 userlist로드'를 방지하기 위한 처리.
	/// _isClosed 값을 세팅하는 곳은 LobbyMgr의 openUIPopup, CloseUIPopup.
	/// </summary>

	private bool	_isClosed					= true;
	public bool  IsClosed {
		get{return _isClosed;}
		set{_isClosed = value;}
	}

	/// <summary>
	/// 가짜, 진짜 popup 구분 여부
	/// 
	/// 가짜 popup 의 경우, 화면 이동 없이 전체 구조를 겹칠 수 있음
	/// </summary>

	protected bool	_isFakePage					= true;
	public bool IsFakePage {
		get{return _isFakePage;}
	}

	protected List<BasePopup> 		_childInnerPopupList	= new List<BasePopup>();

	protected bool _isIgnoreBackKey = false;
	public bool  IsIgnoreBackKey {
		get{return _isIgnoreBackKey;}
	}

	protected BasePopup _parentPopup = null;
	public BasePopup ParentPopup {
		get{return _parentPopup;}
		set{_parentPopup=value;}
	}

	/// <summary>
	/// The count and the stack move together. UnLoadBackground pops only while the count is above
	/// zero, so unbalanced calls do no harm.
	/// </summary>
	int 				_showBackPanelCount = 0;
	Stack<UIPanel>	_backPanelStack = new Stack<UIPanel>();
	protected bool _isShowBackImage = true;

	public void ResetTweener()
	{
		UITweener tweener = transform.gameObject.GetComponent<UITweener> ();
		if (tweener) {
			tweener.ResetToBeginning ();
			tweener.enabled = true;
		}
	}

	/// <summary>
	/// Being used LobbyMgr._openPopupHierarchySort()
	/// </summary>
	public virtual bool Init(params object[] paramList)
	{
		return true;
	}


	public void OpenChildPopup(BasePopup popup)
	{
		popup.ParentPopup = this;
		_childInnerPopupList.Add(popup);
	}

	public void CloseChildPopup(BasePopup popup)
	{
		if( _childInnerPopupList.Contains(popup) == false)
		{
			return;
		}
		_childInnerPopupList.Remove(popup);
	}

	public void CloseChildPopupAll()
	{
		// Runs backwards because OnClick_Exit may remove the child from this list while the loop
		// is running.
		for( int i=_childInnerPopupList.Count-1; i>=0; --i )
		{
			if( _childInnerPopupList[i] != null )
			{
				_childInnerPopupList[i].OnClick_Exit();
			}
		}
	}

	public void SendMessageToChildAll(string methodName)
	{
		for( int i=_childInnerPopupList.Count-1; i>=0; --i )
		{
			if (_childInnerPopupList[i] != null && !_childInnerPopupList[i].IsClosed) {
				_childInnerPopupList[i].SendMessage(methodName);
			}
		}
	}

	public void LoadBackground(int depth)
	{
		_showBackPanelCount++;
		// Each call pushes one more background panel. Every Load needs its own UnLoad.
		UIPanel backPanel = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPopupBackground();
		backPanel.depth = depth;

		UISprite sprite = backPanel.GetComponentInChildren<UISprite > ( true );
		if( sprite != null )
		{
			sprite.gameObject.SetActive( _isShowBackImage );
		}


		UIButton backButton = backPanel.gameObject.GetComponent<UIButton>();
		// Tapping the background closes this popup.
		EventDelegate.Set(backButton.onClick, OnClick_Exit);

		_backPanelStack.Push(backPanel);
	}

	public void UnLoadBackground()
	{
		if( _showBackPanelCount > 0 )
		{
			_showBackPanelCount--;

			UIPanel backPanel = _backPanelStack.Pop();
			// Skips recycling a panel that is already inactive, which avoids recycling it a second
			// time.
			if(backPanel != null && backPanel.gameObject.activeSelf)
				backPanel.gameObject.Recycle();
		}
	}

	public virtual void OnClosePopup()
	{
		// 패널 하위에 생성될 팝업들이 캐쉬풀로 들어가면 카드집중현상이 있음.
		transform.parent = null;
	}

	public void OnClick_BackButton()
	{
		// The back key closes the newest child popup first, and this popup only once it has no
		// children.
		if(_childInnerPopupList.Count > 0)
		{
			_childInnerPopupList[_childInnerPopupList.Count-1].OnClick_Exit();
		}
		else
		{
			OnClick_Exit();
		}
	}

	public virtual void OnClick_Exit()
	{
		if(MonoBehaviourSingleton<LobbyMgr>.Inst != null)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		}

		// 팝업 닫기시 미션관련 처리 공통 처리
		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null && MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup () == false)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetMission_CheckComplete (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace);
		}

	}


	public void ShowServerErrorMessageBox(int result)  {
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(result, delegate_ClosePopup, false);
	}


	void delegate_ClosePopup(MSGBOX_RESULT result)
	{
		if(MonoBehaviourSingleton<LobbyMgr>.Inst != null)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		}
	}

	public virtual void OnBackFromTop () {}
	public virtual void OnTop () {}


	protected void AdjustColliderSize()
	{
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		UIPanel uiPanel = gameObject.GetComponent<UIPanel>();
		if(boxCollider != null && uiPanel != null)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(uiPanel.transform, true);
			boxCollider.center = Vector3.zero;
			boxCollider.size = b.size;
		}
	}

	public Bounds GetBounds()
	{
		UIPanel uiPanel = gameObject.GetComponent<UIPanel>();
		if(uiPanel == null)
		{
			return new Bounds();
		}

		return NGUIMath.CalculateRelativeWidgetBounds(uiPanel.transform, true);
	}
}
