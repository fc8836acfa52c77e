using UnityEngine;

/// <summary>
/// List row of a profile frame: picture and name, dimmed while the frame is not open to the
/// player; a click on an open frame tells the screen the row's index (selectFrameSimpleInfo).
/// </summary>
public class UIGameFrameSimpleInfo : UIScrollListBase
{
	[SerializeField] private UISprite _sprFrame = null;
	[SerializeField] private UILabel _lblName = null;
	[SerializeField] private GameObject _goDisable = null;

	private GameObject _parentUI = null;
	private bool _canActive = false;

	public void Init(GameObject parentUI, string resourceName, string frameName, bool canActive)
	{
		_parentUI = parentUI;
		_canActive = canActive;

		_sprFrame.spriteName = resourceName;
		_lblName.text = frameName;
		if (_goDisable != null)
			_goDisable.SetActive(!canActive);
	}

	public void OnClick_Frame()
	{
		UIListItem item = ListItem;
		if (_parentUI == null || item == null || !_canActive)
			return;

		_parentUI.SendMessage("selectFrameSimpleInfo", item.Index, SendMessageOptions.DontRequireReceiver);
	}
}
