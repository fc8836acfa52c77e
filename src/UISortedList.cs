using UnityEngine;

/// <summary>
/// Lays out the shown lines of a detail panel one under another, skipping the hidden ones, so the
/// panel has no gaps; Go lays them out after the lines were shown or hidden.
/// </summary>
public class UISortedList : MonoBehaviour
{
	[SerializeField] private float _lineHeight = 30f;

	public void Go()
	{
		float y = 0f;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
				continue;

			child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
			y -= _lineHeight;
		}
	}
}
