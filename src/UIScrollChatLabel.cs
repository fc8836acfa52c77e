/// <summary>
/// A line row of the chat window's lists (prefab "UI/Controls/Scroll/UIScrollChatLabel"): the
/// chat row UIChatSimpleInfo, filled from a ChatDetailInfo. Its chat type goes with a click, so
/// that the window knows which of its lists the row's index points into.
/// </summary>
public class UIScrollChatLabel : UIChatSimpleInfo
{
	public void Init(UIChat parent, ChatDetailInfo info)
	{
		ChatType = info.mChatType;
		Init(parent, info.Content, info.ListPosNumber);
	}
}
