using UnityEngine;

/// <summary>
/// A character's face card: the frame of its badge, the picture of its class, its level and name.
/// </summary>
public class UICharFace : MonoBehaviour
{
	[SerializeField] private UISprite _sprFrame = null;
	[SerializeField] private UISprite _sprClass = null;
	[SerializeField] private UILabel _lblLevel = null;
	[SerializeField] private UILabel _lblName = null;

	public void Init(int badgeID, CharacterClass charClass, string level, string name)
	{
		GameUIMgr.SetFrameAndFace(badgeID, ref _sprFrame);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprClass, charClass);
		_lblLevel.text = level;
		_lblName.text = name;
	}
}
