/*
 * On start, swaps the sprite's atlas for the localized atlas of the same name, but only when the
 * LocalizeMgr language differs from the last one applied, which starts as Korean.
 */
using UnityEngine;

public class GallevioUISprite : UISprite 
{
	private SystemLanguage _localizeLanguage = SystemLanguage.Korean;

	//기본이미지 변경하기 위해 오버라이드
	protected override void OnStart()
	{
		base.OnStart();

		if (_localizeLanguage == Singleton<LocalizeMgr>.Inst.LocalizeLanguage)
			return;

		_localizeLanguage = Singleton<LocalizeMgr>.Inst.LocalizeLanguage;

		if (atlas == null)
			return;

		UIAtlas locatlas = Singleton<LocalizeMgr>.Inst.GetAtlasLocalize(atlas.name);
		if (locatlas != null)
		{
			atlas = locatlas;
		}
	}
}
