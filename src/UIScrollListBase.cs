using UnityEngine;

/// <summary>
/// Base of the list rows: ListItem tells a row which list entry it shows, so its click handlers
/// can report that index to the screen. It is null for a row that no list view made.
/// </summary>
public class UIScrollListBase : MonoBehaviour
{
	public UIListItem ListItem
	{
		get
		{
			UIListItem[] items = GetComponents<UIListItem>();
			return items.Length > 0 ? items[0] : null;
		}
	}
}
