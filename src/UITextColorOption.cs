using UnityEngine;

/// <summary>
/// The text colours of the game's UI, kept by GameUIMgr: chat lines by kind, main ability values,
/// and item names by star grade (ColorByStarLv[0] is one star, up to GlobalConst.MaxStarGrade).
/// </summary>
[System.Serializable]
public class UITextColorOption
{
	public Color ColorTextNormal = new Color(1f, 1f, 1f);
	public Color ColorTextAlarm = new Color(1f, 0.3f, 0.3f);
	public Color ColorTextNotice = new Color(1f, 0.85f, 0.2f);
	public Color ColorTextWhisper = new Color(0.9f, 0.5f, 1f);
	public Color ColorTextGuild = new Color(0.4f, 1f, 0.4f);
	public Color ColorTextEquip = new Color(1f, 0.6f, 0.2f);
	public Color ColorMainAbil = new Color(1f, 1f, 1f);
	public Color ColorGoodMainAbil = new Color(0f, 1f, 0f);

	public Color[] ColorByStarLv = new Color[]
	{
		new Color(1f, 1f, 1f),
		new Color(0.4f, 1f, 0.4f),
		new Color(0.3f, 0.6f, 1f),
		new Color(0.75f, 0.4f, 1f),
		new Color(1f, 0.85f, 0.2f),
		new Color(1f, 0.5f, 0f),
		new Color(1f, 0.2f, 0.2f),
	};
}
