using UnityEngine;

/// <summary>
/// Base of the list rows: ListItem tells a row which list entry it shows, so its click handlers
/// can report that index to the screen.
/// </summary>
public class UIScrollListBase : MonoBehaviour
{
	public UIListItem ListItem
	{
		get { return GetComponent<UIListItem>(); }
	}
}
