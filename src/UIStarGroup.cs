using UnityEngine;

/// <summary>
/// The clear stars of a main stage (one to three) with the clear times that earn the second and
/// the third star.
/// </summary>
public class UIStarGroup : MonoBehaviour
{
	[SerializeField] private UISprite[] _sprStars;
	[SerializeField] private UILabel _lblClearTime2Star;
	[SerializeField] private UILabel _lblClearTime3Star;

	public void SetClearTime(int clearTime2Star, int clearTime3Star)
	{
		_lblClearTime2Star.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(clearTime2Star);
		_lblClearTime3Star.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(clearTime3Star);
	}

	/// <summary>
	/// The stars up to the clear level are lit.
	/// </summary>
	public void ShowStar(byte clearLevel)
	{
		for (int i = 0; i < _sprStars.Length; i++)
			_sprStars[i].spriteName = (i < clearLevel) ? "star_on" : "star_off";
	}

	/// <summary>
	/// The stars of a clear just made, on the result screen.
	/// </summary>
	public void PlayStar(byte clearLevel)
	{
		ShowStar(clearLevel);
	}
}
