/*
 * Base for lobby UI pages toggled by the static Show helper. Awake records the page's starting
 * local position and panel depth. Show activates or deactivates the object and messages it. On
 * show, the page moves to the origin at the requested depth and restarts its tween. On hide, it
 * returns to the recorded position and depth.
 */
using UnityEngine;

public class BasePage : MonoBehaviour {
	/// <summary>
	/// The lobby's pages by class name, as LobbyMgr.SendMessageToPage takes them.
	/// </summary>
	public enum PAGE {
		UICity,
		UICityMenu,
		UICityTopMenu,
		UIFieldMapMenu,
		UIPageSelectClass,
	}

	protected Vector3 _originPosition;

	protected UIPanel	_myPanel;
	public int Depth {
		set{ _myPanel.depth = value; }
		get{ return _myPanel.depth; }
	}

	protected int _originDepth = 0;

	void Awake () {
		_originPosition = transform.localPosition;
		_myPanel = gameObject.GetComponent<UIPanel> ();
		_originDepth = _myPanel.depth;

		InitInAwake ();
	}

	public virtual void InitInAwake () {
	}

	protected static int _tempDepth = 95;
	/// <summary>
	/// The depth travels through the static _tempDepth because SendMessage carries no argument. It
	/// is set before SetActive(true) so that gameObjectShow can read it. A call that asks for the
	/// state the object already has returns at once.
	/// </summary>
	public static void Show(GameObject go, bool show, int depth = 1)
	{
		if(go.activeSelf == show)
		{
			return;
		}
		if(show)
		{
			_tempDepth = depth;
			go.SetActive (true);
			go.SendMessage ("gameObjectShow", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			_tempDepth = depth;
			if(go.activeSelf)
			{
				go.SendMessage ("gameObjectHide", SendMessageOptions.DontRequireReceiver);
				go.SetActive (false);
			}
		}
	}

	protected virtual void OnEnterScene () {
	}
	
	protected virtual void OnExitScene () {
	}

	public virtual bool OnKey_Back()
	{
		return false;
	}

	void gameObjectShow () {
		_myPanel.depth = _tempDepth;
		transform.localPosition = Vector3.zero;
		OnEnterScene ();
		resetTweener ();
	}

	void gameObjectHide () {
		OnExitScene ();
		transform.localPosition = _originPosition;
		// Hide reverses show in the opposite order: the OnExitScene hook runs first, while the
		// page still has its show position and depth, and then both recorded values are restored.
		_myPanel.depth = _originDepth;
	}
	void resetTweener()
	{
		UITweener tweener = transform.gameObject.GetComponent<UITweener> ();
		if (tweener) {
			tweener.ResetToBeginning ();
			tweener.enabled = true;
		}
	}
}
