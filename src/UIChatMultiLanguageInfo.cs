/*
 * One row of the chat's language list: it shows the language's sprite and which of the on and off
 * effects is lit. Its click handlers switch the effects locally and report the row's list index
 * and the new state to the parent chat UI.
 */
using UnityEngine;

public class UIChatMultiLanguageInfo : UIScrollListBase
{
	[SerializeField]
	private UISprite _sprLanguage;

	[SerializeField]
	private GameObject _goOnEffect;

	[SerializeField]
	private GameObject _goOffEffect;

	private UIChat _parentUI;

	/// <summary>
	/// Clearing the parent here makes any later click a no-op.
	/// </summary>
	private void OnDestroy()
	{
		_parentUI = null;
		_sprLanguage = null;
		_goOnEffect = null;
		_goOffEffect = null;
	}

	/// <summary>
	/// Sets the flag sprite and the on/off state together; the parent reference must be set here
	/// for the click handlers to forward anything.
	/// </summary>
	public void Init(UIChat parent, SystemLanguage systemLanguage, bool isOn)
	{
		_parentUI = parent;
		_sprLanguage.spriteName = getSpriteName(systemLanguage);
		setOnButton(isOn);
	}

	/// <summary>
	/// Maps thirteen languages to row sprite names; Init uses this one for the row.
	/// </summary>
	private string getSpriteName(SystemLanguage systemLanguage)
	{
		switch (systemLanguage)
		{
		case SystemLanguage.Korean:
			return "lang_kr_t";
		case SystemLanguage.ChineseSimplified:
			return "lang_cn_t";
		case SystemLanguage.ChineseTraditional:
			return "lang_tw_t";
		case SystemLanguage.Japanese:
			return "lang_jp_t";
		case SystemLanguage.English:
			return "lang_us_t";
		case SystemLanguage.Spanish:
			return "lang_es_t";
		case SystemLanguage.German:
			return "lang_de_t";
		case SystemLanguage.French:
			return "lang_fr_t";
		case SystemLanguage.Russian:
			return "lang_ru_t";
		case SystemLanguage.Portuguese:
			return "lang_pt_t";
		case SystemLanguage.Vietnamese:
			return "lang_vn_t";
		case SystemLanguage.Thai:
			return "lang_th_t";
		case SystemLanguage.Indonesian:
			return "lang_id_t";
		// Any language outside the listed set falls back to the English sprite.
		default:
			return "lang_us_t";
		}
	}

	/// <summary>
	/// Gives each of the same thirteen languages a name without the trailing _t.
	/// </summary>
	private string getSpriteNameFlag(SystemLanguage systemLanguage)
	{
		switch (systemLanguage)
		{
		case SystemLanguage.Korean:
			return "lang_kr";
		case SystemLanguage.ChineseSimplified:
			return "lang_cn";
		case SystemLanguage.ChineseTraditional:
			return "lang_tw";
		case SystemLanguage.Japanese:
			return "lang_jp";
		case SystemLanguage.English:
			return "lang_us";
		case SystemLanguage.Spanish:
			return "lang_es";
		case SystemLanguage.German:
			return "lang_de";
		case SystemLanguage.French:
			return "lang_fr";
		case SystemLanguage.Russian:
			return "lang_ru";
		case SystemLanguage.Portuguese:
			return "lang_pt";
		case SystemLanguage.Vietnamese:
			return "lang_vn";
		case SystemLanguage.Thai:
			return "lang_th";
		case SystemLanguage.Indonesian:
			return "lang_id";
		default:
			return "lang_us_t";
		}
	}

	/// <summary>
	/// Exactly one of the two effects is active after each call.
	/// </summary>
	private void setOnButton(bool isOn)
	{
		_goOnEffect.SetActive(isOn);
		_goOffEffect.SetActive(!isOn);
	}

	/// <summary>
	/// Visual state is updated locally before the parent is told, keyed by this row's list index.
	/// </summary>
	public void OnClick_On()
	{
		if (!(_parentUI == null))
		{
			setOnButton(true);
			_parentUI.OnClickMultiLanguageInfo(ListItem.Index, isOn: true);
		}
	}

	public void OnClick_Off()
	{
		// No check is made on the current state, so clicking off on a row that is already off
		// still notifies the parent.
		if (!(_parentUI == null))
		{
			setOnButton(false);
			_parentUI.OnClickMultiLanguageInfo(ListItem.Index, isOn: false);
		}
	}
}
