/*
 * A chat line row. Init shows the text on a single line and copies the character ranges of its
 * clickable parts. OnClick finds the character under the last touch and reports each range that
 * holds it to the parent UIChat, with the row's list index and ChatType.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChatSimpleInfo : UIScrollListBase
{
	[SerializeField]
	private UILabel _lblContent;

	private UIChat _parentUI;

	private List<Vector2> _listPosNumber = new List<Vector2>();

	protected short ChatType;

	public UILabel LabelContent => _lblContent;

	private void OnDestroy()
	{
		_lblContent = null;
		_parentUI = null;
		_listPosNumber = null;
	}

	public void Init(UIChat parent, string content, List<Vector2> listPosNumber)
	{
		_parentUI = parent;
		_lblContent.text = content;
		_lblContent.maxLineCount = 1;
		_listPosNumber.Clear();
		for (int i = 0; i < listPosNumber.Count; i++)
		{
			_listPosNumber.Add(listPosNumber[i]);
		}
	}

	public void OnClick()
	{
		if (_parentUI == null || _listPosNumber.Count <= 0)
		{
			return;
		}
		int characterIndexAtPosition = _lblContent.GetCharacterIndexAtPosition(UICamera.lastWorldPosition, precise: false);
		for (int i = 0; i < _listPosNumber.Count; i++)
		{
			// Each Vector2 is a half-open range of character indices, so (4, 9) matches indices 4
			// to 8, and a range is skipped unless it holds the touched character.
			if (!(_listPosNumber[i].x <= (float)characterIndexAtPosition) || !((float)characterIndexAtPosition < _listPosNumber[i].y))
			{
				continue;
			}
			_parentUI.OnClickChatItem(ListItem.Index, i, ChatType);
		}
	}
}
