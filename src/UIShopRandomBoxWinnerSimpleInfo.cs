using UnityEngine;

/// <summary>
/// Row of the event random box's winner list (UIPopupShopRandomBox): the winner's name and level.
/// </summary>
public class UIShopRandomBoxWinnerSimpleInfo : MonoBehaviour
{
	[SerializeField] private UILabel _lblUserName = null;
	[SerializeField] private UILabel _lblLevel = null;

	public bool Init(masquerade_netmodule.EventGachaWinUserInfo winner)
	{
		if (winner == null)
			return false;

		_lblUserName.text = winner.mUserName;
		_lblLevel.text = Text.Str("Lv.", winner.mLevel);
		return true;
	}
}
