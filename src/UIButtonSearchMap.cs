/*
 * Drives one region button on the search map. Init fills the theme-name and reward-type labels
 * from DataMgr and leaves the button covered by its disabled overlay. Open uncovers it and can arm
 * a one-time highlight, and Select toggles the selection sprite. An armed highlight does not play
 * at once: the next OnEnable consumes it and starts processTwinkle, so it shows only after the
 * button is next enabled.
 */
using UnityEngine;
using System.Collections;

public class UIButtonSearchMap : MonoBehaviour
{
	[SerializeField] private Theme _searchMapTheme;
	[SerializeField] private UIButton _button;
	[SerializeField] private GameObject _goDisable;

	[SerializeField] private UILabel _lblThemeName;
	[SerializeField] private UILabel _lblRewardType;

	[SerializeField] private UISprite _sprSelect;
	[SerializeField] private TweenAlpha _tweenAlphaSelect;
	/// <summary>
	/// Set by Open and cleared by OnEnable, so each Open(true) yields at most one highlight.
	/// </summary>
	private bool _twinkle = false;

	/// <summary>
	/// Starts true and only Open clears it; Init does not set it back.
	/// </summary>
	bool _disabledArea = true;
	public bool IsDiabledArea { get { return _disabledArea; } }

	void OnEnable()
	{
		if (_twinkle == true)
		{
			// Started from OnEnable because a coroutine can only be started on an active object,
			// which is the case here.
			StartCoroutine(processTwinkle());
			_twinkle = false;
		}
	}

	void OnDestroy()
	{
		_button = null;
		_goDisable = null;
		_lblThemeName = null;
		_lblRewardType = null;
		_sprSelect = null;
		_tweenAlphaSelect = null;
	}

	public void Init()
	{
		SearchData searchData = Singleton<DataMgr>.Inst.GetSearchDataByRegion(_searchMapTheme);
		if (searchData == null)
		{
			_lblThemeName.text = "##";
			_lblRewardType.text = "##";
			_goDisable.SetActive(true);
			_sprSelect.gameObject.SetActive(false);
			Debug.LogWarning("##[Warning] theme is unknown !!!");
			return;
		}

		_lblThemeName.text = Singleton<DataMgr>.Inst.GetStringNameData(searchData.Index);
		
		// A reward type other than these four leaves the reward label with its previous text.
		switch (searchData.SpecialityReward)
		{
		case SPReward.CorpsBattle:
			_lblRewardType.text = Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112043);
			break;
		case SPReward.RareChest:
			_lblRewardType.text = Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112044);
			break;
		case SPReward.Merchant:
			_lblRewardType.text = Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112045);
			break;
		case SPReward.Mine:
			_lblRewardType.text = Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112046);
			break;
		}

		// Both paths end covered and unselected; only Open removes the overlay.
		_goDisable.SetActive(true);
		_sprSelect.gameObject.SetActive(false);
	}

	public void Open(bool twinkle = false)
	{
		_disabledArea = false;
		_goDisable.SetActive(false);
		_sprSelect.gameObject.SetActive(false);
		_tweenAlphaSelect.gameObject.SetActive(twinkle);
		_twinkle = twinkle;
	}

	IEnumerator processTwinkle()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112048), _lblThemeName.text));

		_sprSelect.gameObject.SetActive(true);
		_tweenAlphaSelect.enabled = true;
		_tweenAlphaSelect.ResetToBeginning();

		// If Select runs during this wait it stops the tween, but the sprite is still hidden when
		// the wait ends.
		yield return new WaitForSeconds(3.0f);

		_sprSelect.gameObject.SetActive(false);
	}

	public void Select(bool select)
	{
		_sprSelect.gameObject.SetActive(select);
		// Alpha is set directly because the tween, disabled next, may have left it anywhere in its
		// range.
		_sprSelect.alpha = select ? 1f : 0f;
		_tweenAlphaSelect.enabled = false;
	}
}
