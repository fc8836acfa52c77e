/*
 * Field map page that loads a map prefab for a theme and area level, keeps the next and previous
 * map buttons in step with the spot data, and runs a chain of popups on entry. A spot index's last
 * digit is its area level, and adding or subtracting 1000000 from a map's first spot index reaches
 * the neighbouring map. processEnterScene blocks input with a faint back panel while it waits on
 * each popup, and the onConfirm methods set the flags it polls. changeMap and changeMapByLevel are
 * reached by name through LobbyMgr.SendMessageToPage, so their names must match the senders'
 * strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using masquerade_netmodule;

public class UIFieldMapMenu : BasePage
{
	[SerializeField]	UILabel	_cityName;
	[SerializeField]	NSUIBadgeButton		_btnWorldMap;
	[SerializeField]	NSUIBadgeButton		_btnShop;
	[SerializeField]	NSUIBadgeButton		_btnInve;
	[SerializeField]	NSUIBadgeButton		_btnSkill;
	[SerializeField]	NSUIBadgeButton		_btnMask;
	[SerializeField] UIStarPointReward _uiStarPointReward;
	[SerializeField]	UIPanel[]	_paneles;

	[SerializeField]	GameObject _nextMapButton;	// 다음 구역가기 버튼
	[SerializeField]	GameObject _prevMapButton;	// 이전 구역가기 버튼
	[SerializeField]	UIAreaLevel _uiMapLevel;	
	[SerializeField]	UIChatNotice _uiChatNotice;
	[SerializeField]	NSLabel _lbFreeGacha;
	[SerializeField] GameObject _goBackbtn_HighLightEffect;

	NSUISpreadTrigger	_curActivatedTrigger;

	GameObject	_currentMapObjcct;
	UIMap		_currentUIMap;

	/// <summary>
	/// The player's current spot; its continent feeds the level selector even after browsing to
	/// other maps.
	/// </summary>
	SpotData	_currentSpotData;
	/// <summary>
	/// First spot of the loaded map; the next and previous index arithmetic starts from its Index.
	/// </summary>
	SpotData	_currentMapFirstSpotData;
	byte		_currentLevel;	// 0 : AREA_TYPE.LOW, 1 : AREA_TYPE.Middle, 2 : AREA_TYPE.HIGH
	Theme		_currentTheme;

	bool _isEndQuestClear;
	bool _isEndInspect;
	bool _isEndAutoEquip;
	bool _isEndPopupShopBeginner;

	protected override void OnEnterScene()
	{
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.City);
		
			// When the quest list request fails the page stops here: no map is loaded, the popup
			// chain does not start and LobbyMgr is not told the scene finished.
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestQuestListWithErrorMessageBox() == false)
			{
			return;
			}
		
		_currentSpotData = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data;

		// The last digit of the index is the area level, so an index ending in 2 opens the high
		// level.
		_currentLevel = (byte)(_currentSpotData.Index % 10);
		OpenMap(_currentSpotData.Theme, _currentLevel);

		onRefreshUI();
		StartCoroutine(processEnterScene());

		MonoBehaviourSingleton<LobbyMgr>.Inst.OnFinishedInitScenes();
		_uiChatNotice.Init();
	}

	IEnumerator processEnterScene()
	{
		SetFreeGacha();
		_currentSpotData = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data;

		// Cleared on each entry so a confirmation left from an earlier visit cannot end a wait
		// early.
		_isEndQuestClear = false;
		_isEndInspect = false;
		_isEndAutoEquip = false;
		_isEndPopupShopBeginner = false;

		// Either opens the quest clear popup and leaves _isEndQuestClear false, or finds no
		// completed quest and sets it.
		onConfirmQuestClear();

		// 백패널 생성 : 퀘스트 팝업 생성타이밍동안 화면 다른곳을 조작 할 수 없도록 백패널 먼저 추가해준다 .
		GameObject processBackpanel = null; // 퀘스트 팝업 + 보상 팝업이 출력되는것 까지는 다른곳을 건드리면 안되기 때문에 백패널을 생성한다.
		if (!ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing())
		{
			processBackpanel = Instantiate(AssetBundleMgr.LoadAsset<GameObject>("assets/resources/ui/lobby/uipopupbackground", "UI/Lobby/UIPopupBackground", ".prefab", false, AssetBundleGroup.Normal));
			processBackpanel.GetComponent<UIPanel>().alpha = 0.1f;
			// One depth above this page's panel keeps it over the page until it is destroyed at
			// the end of the coroutine.
			processBackpanel.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth+1;
		}

		// Each popup wait ends when its confirm flag is set or the popup is no longer shown,
		// whichever comes first.
		while (!_isEndQuestClear && MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupQuestClear"))
		{
			yield return null;
		}

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsShowInspectByStageFailed)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInspect");
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsShowInspectByStageFailed = false;
			while (!_isEndInspect && MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupInspect"))
			{
				yield return null;
			}
		}

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowShopBeginnerPopUp && !ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowShopBeginnerPopUp = false;
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopBeginner", true);
			// Both beginner shop popups share _isEndPopupShopBeginner, so it is cleared again
			// before the second one opens.
			while (!_isEndPopupShopBeginner && MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupShopBeginner"))
			{
				yield return null;
			}
		}

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowShopBeginnerPopUp2 && !ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowShopBeginnerPopUp2 = false;
			_isEndPopupShopBeginner = false;
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopBeginner2", true);
			while (!_isEndPopupShopBeginner && MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupShopBeginner2"))
			{
				yield return null;
			}
		}

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
		// Unlike the other waits this one has no popup check, so it ends only when
		// onConfirmAutoEquip sets the flag, and the back panel stays until then.
		while (!_isEndAutoEquip)
		{
			yield return null;
		}

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowNewAreaEffect)
		{
			// The level selector is set up only after the new area effect has finished playing.
			yield return StartCoroutine(_currentUIMap.NewAreaOpen(2f, null));
		}
		
		_uiMapLevel.SetUp(_currentSpotData.ContinentType, _currentLevel, _currentUIMap.Theme);

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetMission_CheckComplete(MYSPACE.FieldMap);

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowReivewPopUp == true)
		{
			ShowReivew();
		}

		if (processBackpanel != null)
			Destroy(processBackpanel);
	}

	public void SetFreeGacha()
	{
		if (_lbFreeGacha == null)
			return;
		// The label shows only if that spot is cleared, the shop reply succeeds, the listed gacha
		// item exists and its free time has run out; a null reply or a missing item leaves the
		// label's visibility as it was.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSpotClearStateByIndex(1301030000))
		{
			masquerade_netmodule.Res_Shop_GetGachaItemInfo res = NetModule.Shop_GetGachaItemInfo();
			if(res == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}

			if (res.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
				_lbFreeGacha.transform.parent.gameObject.SetActive(false);
				return;
			}

			GachaItemInfo gacha = res.mGachaList.Find(gachaitem => gachaitem.mGachaItemID == 30000002);
			if (gacha != null)
			{
				if (gacha.mRemainFreeTime > 0)
				{
					_lbFreeGacha.transform.parent.gameObject.SetActive(false);
					return;
				}

				_lbFreeGacha.transform.parent.gameObject.SetActive(true);
				_lbFreeGacha.text = Singleton<DataMgr>.Inst.GetStringNameData(105062);
			}

			return;
		}
		_lbFreeGacha.transform.parent.gameObject.SetActive(false);
	}

	public void onRefreshUI()
	{
		// Exceptions are logged and swallowed, so a failed refresh leaves the buttons in their
		// last state.
		try
		{
			if (_currentUIMap == null)
				return;

			_currentMapFirstSpotData = null;
			_currentMapFirstSpotData = _currentUIMap.GetSpotMgr().GetFirstSpotData();

			if (_currentMapFirstSpotData == null)
			{
				_nextMapButton.SetActive(false);
				_prevMapButton.SetActive(false);
				return;
			}


			int nextIndex = _currentMapFirstSpotData.Index + 1000000;
			int prevIndex = _currentMapFirstSpotData.Index - 1000000;


			_currentUIMap.refreshUI();
			_uiStarPointReward.Init();		// 획득 별 갯수 UI

			onRefreshNewBadge();
			_goBackbtn_HighLightEffect.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.Max));

			// Next is hidden at the last zone (StageNo1 equal to ENDZONENO) or when no spot
			// follows, but is turned on below when the first spot of the next level is open, since
			// GotoNextMap can then step into that level.
			_nextMapButton.SetActive(Singleton<DataMgr>.Inst.GetSpotData(nextIndex) == null || _currentMapFirstSpotData.StageNo1 == (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO) ? false : true);
			_prevMapButton.SetActive(Singleton<DataMgr>.Inst.GetSpotData(prevIndex) == null ? false : true);
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(Theme.EasternLerad, (byte)(_currentLevel + 1)))
			{
				_nextMapButton.SetActive(true);
			}

			// At the first zone of any level above low, previous stays available because
			// GotoPrevMap steps back into the level below.
			if (Singleton<DataMgr>.Inst.GetSpotData(prevIndex) == null && _currentMapFirstSpotData.StageNo1 == 1 && _currentLevel > 0)
			{
				_prevMapButton.SetActive(true);
			}
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	/// <summary>
	/// Closes the open spread trigger once and forgets it, so repeated calls do nothing.
	/// </summary>
	void offSpreadTrigger()
	{
		if (_curActivatedTrigger != null)
		{
			_curActivatedTrigger.Go(false);
			_curActivatedTrigger = null;
		}
	}

	public void OnClickWorldMap()
	{
		offSpreadTrigger();
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupWorldMap");
	}

	public void OnClickShop()
	{
		offSpreadTrigger();
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop");
	}

	public void OnClickInventory()
	{
		offSpreadTrigger();
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInventory"); // 인벤토리
	}

	public void OnClickSkill()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSkill"); // 스킬
		_btnSkill.ShowBadegeNew(false);
	}

	public void OnClickMask()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMask");
	}

	void onRefreshNewBadge()
	{
		_btnInve.SetBadgeCount( Singleton<UIBadgeMgr>.Inst.GetNewItemCount());
		_btnMask.SetBadgeCount( Singleton<UIBadgeMgr>.Inst.GetNewMaskCount());
		_btnSkill.SetBadgeCount( Singleton<UIBadgeMgr>.Inst.GetNewSkilllCount());
	}
	void ChangeDepth(int depth = 150)
	{
		// Stops at the first null entry, leaving later panels unchanged; each panel before it gets
		// the lobby's city top-menu depth.
		for (int i = 0; i < _paneles.Length; i++)
		{
			if (_paneles[i] == null)
			{
				return;
			}
			_paneles[i].depth = MonoBehaviourSingleton<LobbyMgr>.Inst.GetDepthByPageCityTopMenu();
		}
	}


	/// <summary>
	/// Opens at most one quest clear popup per call, for the first completed quest with a positive
	/// index; only when none is found does it update the quest list, check the tutorial and end the
	/// wait in processEnterScene.
	/// </summary>
	void onConfirmQuestClear()
	{
		List<QuestInfo_Client> questList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListInComplete();
		for (int i = 0; i < questList.Count; ++i)
		{
			if (questList[i].Data.Index > 0)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupQuestClear", questList[i].Data.Index);
				return;
			}
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateMyQuestList();

		// 튜토리얼이 완료되지 않았다면 튜토리얼을 진행시킨다.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckTutorial(false);

		_isEndQuestClear = true;
	}

	void onConfirmPopupShopBeginner()
	{
		_isEndPopupShopBeginner = true;
	}

	void onConfirmInspect()
	{
		_isEndInspect = true;
	}

	void onConfirmAutoEquip()
	{
		_isEndAutoEquip = true;
	}

	/// <summary>
	/// Reached with a SpotData from a world map area button; the level is that spot's index modulo
	/// 10.
	/// </summary>
	void changeMap(SpotData spotData)
	{
		OpenMap(spotData.Theme, (byte)(spotData.Index % 10));
	}

	void changeMapByLevel(byte level)
	{
		if (_currentLevel == level)
			return;

		OpenMap(_currentTheme, level);
	}

	bool OpenMap(Theme theme, byte level)
	{
		// Theme and level are stored before loading, so they stay changed even when loading throws
		// and false is returned.
		_currentTheme = theme;
		_currentLevel = level;
		try
		{
			Destroy(_currentMapObjcct);
			_currentMapObjcct = null;
			_currentUIMap = null;

			string assetPath = Text.Str("UI/Lobby/Popup/UImap",theme);
			_currentMapObjcct = (GameObject)GameObject.Instantiate( AssetBundleMgr.LoadAssetUI<GameObject>(assetPath, ".prefab"));
			_currentMapObjcct.transform.parent = gameObject.transform;
			_currentMapObjcct.transform.localScale = Vector3.one;
			_currentUIMap = _currentMapObjcct.GetComponent<UIMap>();
			_currentUIMap.Init(_currentLevel);

			onRefreshUI();
			return true;
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

    public void GotoNextMap()
	{
		SpotData spotData = Singleton<DataMgr>.Inst.GetSpotData( (_currentMapFirstSpotData.Index + 1000000));

		// At the last zone of a level, with the next level's first spot open and the level below
		// 2, the target becomes the first zone of the next level. With ENDZONENO 5 and first spot
		// index I, idx is I - 4000000 + 1: back four zones and up one in the level digit.
		if (_currentMapFirstSpotData.StageNo1 == (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO) && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetFirstSpotStateByTheme(Theme.EasternLerad, (byte)(_currentLevel + 1)) && _currentLevel < 2)
		{
			_currentLevel++;
			int idx = _currentMapFirstSpotData.Index - ((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO) - 1) * 1000000 + 1;
			spotData = Singleton<DataMgr>.Inst.GetSpotData(idx);
		}


		if (spotData == null)
			return;

		if (OpenMap(spotData.Theme, _currentLevel))
			_uiMapLevel.SetUp(_currentSpotData.ContinentType, _currentLevel, _currentUIMap.Theme);
	}

	public void GotoPrevMap()
	{
		SpotData spotData = Singleton<DataMgr>.Inst.GetSpotData( (_currentMapFirstSpotData.Index - 1000000));
		// Mirror of the step in GotoNextMap: at zone 1 above the low level, with ENDZONENO 5, idx
		// is I + 4000000 - 1, the last zone of the level below.
		if (_currentMapFirstSpotData.StageNo1 == 1 && _currentLevel > 0)
		{
			_currentLevel--;

			int idx = _currentMapFirstSpotData.Index + ((int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENDZONENO) - 1) * 1000000 - 1;
			spotData = Singleton<DataMgr>.Inst.GetSpotData(idx);
		}

		if (spotData == null)
			return;

		if( OpenMap(spotData.Theme, _currentLevel))
			_uiMapLevel.SetUp(_currentSpotData.ContinentType, _currentLevel, _currentUIMap.Theme);
	}

	/// <summary>
	/// The server is notified and the GameMgr flag cleared, so the review prompt shows once per
	/// time the flag is set.
	/// </summary>
	void ShowReivew()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowReview();
		NetModule.General_SetStarWatch();
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ShowReivewPopUp = false;
	}

	public override bool OnKey_Back()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAdventure");
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupAdventure", "onRefreshUI", null);
		return true;
	}

	void onBackbtn_HighLightEffect()
	{
		// Removing the marker keeps onRefreshUI from turning the highlight back on.
		Singleton<UIBadgeMgr>.Inst.RemoveOpenContent(FORMULA.Max);
		_goBackbtn_HighLightEffect.SetActive(false);
	}

	public void OnRefreshChatNotice(ChatInfo chatInfo)
	{
		_uiChatNotice.OnRefreshChatNotice(chatInfo);
	}
}
