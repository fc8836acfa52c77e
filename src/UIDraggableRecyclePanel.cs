using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list view that keeps only as many row objects as it has room for (_viewCount) and reuses them:
/// each row shows the entry at the view's start index plus its place, and the screen's
/// ChangeIndexDelegate fills a row whenever the entry it shows changes. Rows are copies of the row
/// prefab, made on first need and kept.
/// </summary>
public class UIDraggableRecyclePanel : MonoBehaviour
{
	public delegate void ChangeIndexDelegate(UIListItem item, int index);

	[SerializeField] protected GameObject _itemPrefab;
	[SerializeField] protected int _viewCount = 10;

	protected List<UIListItem> _listView;
	protected int _itemCount;
	protected int _startIndex;
	protected ChangeIndexDelegate _onChangeIndex;
	bool _isPressed;

	/// <summary>
	/// The rows in view order, made so far.
	/// </summary>
	protected List<UIListItem> rows
	{
		get
		{
			if (_listView == null)
				_listView = new List<UIListItem>();
			return _listView;
		}
	}

	/// <summary>
	/// The number of rows that show an entry now.
	/// </summary>
	protected int visibleCount()
	{
		return Mathf.Min(Mathf.Min(_itemCount - _startIndex, rowCount()), rows.Count);
	}

	/// <summary>
	/// Binds the view to a list of count entries and shows it from the first entry. A row prefab
	/// given here replaces the panel's own for rows made from now on.
	/// </summary>
	public void Init(int count, ChangeIndexDelegate onChangeIndex, GameObject itemPrefab = null)
	{
		if (itemPrefab != null)
			_itemPrefab = itemPrefab;

		_onChangeIndex = onChangeIndex;
		_itemCount = Mathf.Max(0, count);
		_startIndex = 0;
		refreshView();
	}

	public void Refresh()
	{
		refreshView();
	}

	/// <summary>
	/// Shows the list again with a new number of entries, keeping the view where it was.
	/// </summary>
	public void Refresh(int count)
	{
		_itemCount = Mathf.Max(0, count);
		refreshView();
	}

	public void RemoveAll()
	{
		_itemCount = 0;
		_startIndex = 0;
		refreshView();
	}

	/// <summary>
	/// Moves the view so that the entry at index is its first row, or as near as the list's end
	/// allows.
	/// </summary>
	public void ViewItemByIndex(int index)
	{
		_startIndex = index;
		refreshView();
	}

	public void Press(bool pressed)
	{
		_isPressed = pressed;
	}

	/// <summary>
	/// A drag on the list while it is pressed: the rows are filled again for the entries in view.
	/// </summary>
	public void Drag()
	{
		if (_isPressed)
			refreshView();
	}

	int rowCount()
	{
		return Mathf.Min(_itemCount, Mathf.Max(1, _viewCount));
	}

	void refreshView()
	{
		int rowCount = this.rowCount();
		_startIndex = Mathf.Clamp(_startIndex, 0, Mathf.Max(0, _itemCount - rowCount));

		while (rows.Count < rowCount)
		{
			UIListItem row = createRow();
			if (row == null)
				break;
			rows.Add(row);
		}

		for (int i = 0; i < rows.Count; ++i)
		{
			UIListItem row = rows[i];
			if (i >= rowCount)
			{
				row.gameObject.SetActive(false);
				continue;
			}

			row.Index = _startIndex + i;
			row.gameObject.SetActive(true);
			if (_onChangeIndex != null)
				_onChangeIndex(row, row.Index);
		}
	}

	UIListItem createRow()
	{
		if (_itemPrefab == null)
			return null;

		// A row prefab kept inside the panel is only the model for the rows.
		if (_itemPrefab.transform.parent == transform)
			_itemPrefab.SetActive(false);

		GameObject go = (GameObject)Instantiate(_itemPrefab, transform);
		go.name = Text.Str(_itemPrefab.name, "_", rows.Count);
		UIListItem row = go.GetComponent<UIListItem>();
		if (row == null)
			row = go.AddComponent<UIListItem>();
		return row;
	}
}
