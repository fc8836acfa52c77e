using UnityEngine;

/// <summary>
/// Keeps an effect drawn in order with the NGUI panel it belongs to: SetTargetWidgetWithPanel names
/// that panel, SetDirty asks for the order to be taken again; on the next LateUpdate the effect takes
/// the panel's depth.
/// </summary>
public class UISortBehavior : MonoBehaviour
{
	private UIPanel _targetPanel;
	private bool _dirty = true;

	public int SortingOrder { get; private set; }

	public void SetTargetWidgetWithPanel(UIPanel panel)
	{
		_targetPanel = panel;
		_dirty = true;
	}

	public void SetDirty()
	{
		_dirty = true;
	}

	void LateUpdate()
	{
		if (!_dirty)
			return;

		_dirty = false;
		if (_targetPanel != null)
			SortingOrder = _targetPanel.depth;
	}
}
