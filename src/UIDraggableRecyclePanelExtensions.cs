using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The recycled list view of the chat, which also tells its rows and the last row in use, so the
/// chat can tell whether the newest line is in view before it rebuilds the list.
/// </summary>
public class UIDraggableRecyclePanelExtensions : UIDraggableRecyclePanel
{
	/// <summary>
	/// The rows in view order.
	/// </summary>
	public List<UIListItem> ListView
	{
		get { return rows; }
	}

	/// <summary>
	/// The last row that shows an entry, or null when the list is empty.
	/// </summary>
	public UIListItem Tail
	{
		get
		{
			int count = visibleCount();
			return count > 0 ? rows[count - 1] : null;
		}
	}
}
