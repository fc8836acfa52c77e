using UnityEngine;

/// <summary>
/// A menu button with a "new" mark and a count mark. A count of 0 or less hides the count mark.
/// </summary>
public class NSUIBadgeButton : MonoBehaviour
{
	[SerializeField] private UILabel _lblText;
	[SerializeField] private GameObject _goBadgeNew;
	[SerializeField] private GameObject _goBadgeCount;
	[SerializeField] private UILabel _lblBadgeCount;

	/// <summary>
	/// The button's caption.
	/// </summary>
	public string Str
	{
		set { _lblText.text = value; }
	}

	public void ShowBadegeNew(bool flag)
	{
		_goBadgeNew.SetActive(flag);
	}

	public void SetBadgeCount(int count)
	{
		_goBadgeCount.SetActive(count > 0);
		_lblBadgeCount.text = count.ToString();
	}

	public bool IsShowBadge()
	{
		return _goBadgeNew.activeSelf || _goBadgeCount.activeSelf;
	}
}
