using UnityEngine;

/// <summary>
/// The language of the texts and localized atlases: the device language, read once.
/// </summary>
public class LocalizeMgr : Singleton<LocalizeMgr>
{
	private SystemLanguage _localizeLanguage = Application.systemLanguage;

	public SystemLanguage LocalizeLanguage
	{
		get { return _localizeLanguage; }
	}

	/// <summary>
	/// The atlas of the current language that stands for atlasName (named atlasName_Language under
	/// UI/Atlas), or null when there is none.
	/// </summary>
	public UIAtlas GetAtlasLocalize(string atlasName)
	{
		GameObject go = Resources.Load<GameObject>(Text.Str("UI/Atlas/", atlasName, "_", _localizeLanguage));
		return (go != null) ? go.GetComponent<UIAtlas>() : null;
	}
}
