using UnityEngine;

/// <summary>
/// The count mark that UIButtonExBadge puts on a button's corner; a count of 0 shows the mark
/// without a number.
/// </summary>
public class UIBadge : MonoBehaviour
{
	[SerializeField] private UILabel _lblCount;

	public void SetCount(int count)
	{
		gameObject.SetActive(true);
		_lblCount.gameObject.SetActive(count > 0);
		_lblCount.text = count.ToString();
	}
}
