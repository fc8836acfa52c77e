using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One line of the chat window as it is shown: the server's chat type, the text with its colour
/// tags, the user it is about, the equipment it names (item gains), and the character ranges of
/// the text that open that user on a click.
/// </summary>
public class ChatDetailInfo
{
	public short mChatType;
	public string Content;
	public long UserIdx;
	public string UserName;
	public int ItemID;
	public List<Vector2> ListPosNumber = new List<Vector2>();
}
