using UnityEngine;

/// <summary>
/// One row of a recycled list view: the row object and the list index it shows now. The panel
/// moves the index as rows are reused for other entries.
/// </summary>
public class UIListItem : MonoBehaviour
{
	public int Index;

	public GameObject Target
	{
		get { return gameObject; }
	}
}
