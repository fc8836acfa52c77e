/**
 * @file UICity.cs
 * @brief 마을에서 보여줄 기본 화면
 **/

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UICity : BasePage
{
	[SerializeField] UILabel _occupationGuildName;

	[SerializeField]	private UISprite		_sprFrame;
	[SerializeField]	private UISprite		_sprCharacter;
	[SerializeField]	private UILabel			_lblNickName;
	[SerializeField]	private UILabel			_lblLevel;
	[SerializeField]	private UILabel			_lblVIP;
	[SerializeField]	private UISprite		_sprVIP;
	[SerializeField]	private UISprite		_sprVIPNum;
	[SerializeField]	private UIProgressBar	_prbExp;
	[SerializeField]	private UILabel			_lblExp;
	
	private LobbyChar[]		_listCharSlot;
	private Transform		_transform;

	private SpotInfo_Client _curCitySpot;
	private List<UIQuestIndicator>	_listQuestIndicator;

	private masquerade_netmodule.Res_Event_GetAttendanceInfo	_res_Event_GetAttendanceInfo;

	[SerializeField]	private	Vector3		_startPosQuestIndicator = Vector3.zero;

	private bool _isChangingCharacter;
	private int _selectedSlotIndex;

	protected override void	OnEnterScene()
	{
		try
		{
			_curCitySpot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
			if (_curCitySpot == null)
			{
				gameObject.SetActive(false);
				return;
			}

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity = 
				_curCitySpot != null ? ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCityTheme(_curCitySpot.Data.Theme) : Theme.Lerad;

			ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMPlay(BGM_TYPE.City);

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnExp += OnExp;

			_transform = transform;
			_occupationGuildName.text = string.Empty;
			StartCoroutine(showMyCharacters());
			onRefreshUI();
			showCharacterInfoUI();

			// Destroy Loading Cover
			MonoBehaviourSingleton<LobbyMgr>.Inst.OnFinishedInitScenes();

			GooglePlayManager.getInstance().UpdateAchievementAll();

			_isChangingCharacter = false;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	protected override void OnExitScene()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst != null)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnExp -= OnExp;
		}

		_isChangingCharacter = false;

		destroyQuestIndicator();
	}

	private void OnDestroy()
	{
	}

	public void OnClick_Background()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "OnClick_Background", null);
	}

	private void updateInfoByCharacter()
	{
		StartCoroutine(showMyCharacters());
		onRefreshUI();
		showCharacterInfoUI();
	}

	// 보유 클래스를 보여줌
	private IEnumerator showMyCharacters()
	{
		// 캐릭터 슬롯생성
		if (_listCharSlot == null || _listCharSlot.Length <= 0)
		{
			_listCharSlot = new LobbyChar[5];
		}

		GameObject goCharSlot = GameObject.FindGameObjectWithTag("LobbyChar1");

		while (goCharSlot == null)
		{
			yield return null;

			goCharSlot = GameObject.FindGameObjectWithTag("LobbyChar1");
		}

		_listCharSlot[0] = goCharSlot.GetComponent<LobbyChar>();

		goCharSlot = GameObject.FindGameObjectWithTag("LobbyChar2");

		while (goCharSlot == null)
		{
			yield return null;

			goCharSlot = GameObject.FindGameObjectWithTag("LobbyChar2");
		}

		_listCharSlot[1] = goCharSlot.GetComponent<LobbyChar>();

		goCharSlot = GameObject.FindGameObjectWithTag("LobbyChar3");

		while (goCharSlot == null)
		{
			yield return null;

			goCharSlot = GameObject.FindGameObjectWithTag("LobbyChar3");
		}

		_listCharSlot[2] = goCharSlot.GetComponent<LobbyChar>();

		try
		{
			CharacterSlot charSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;
			if (_listCharSlot[0] != null)
			{
				_listCharSlot[0].gameObject.SetActive (true);
				_listCharSlot[0].InitData (0, charSlot.CharProp.CharClass, charSlot.Info.mUseMaskID,
				                           charSlot.Info.mCostumeVisable, charSlot.Info.mCostumeID,
				                           charSlot.Data.AssetBundleName, charSlot.Data.DefaultSkinName);
			}

			int slotIndex = 1;
			for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList.Count; i++)
			{
				charSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList [i];
				if (charSlot.Info.mCharID == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mCharID)
				{
					continue;
				}

				if (_listCharSlot [slotIndex] != null)
				{
					_listCharSlot [slotIndex].gameObject.SetActive (true);
					_listCharSlot [slotIndex].InitData (slotIndex, charSlot.CharProp.CharClass, charSlot.Info.mUseMaskID,
					                                    charSlot.Info.mCostumeVisable, charSlot.Info.mCostumeID,
					                                    charSlot.Data.AssetBundleName, charSlot.Data.DefaultSkinName,
					                                    true, onChangeClass);
				}

				++slotIndex;
			}

		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	private void onChangeClass(int selectSlotIndex)
	{
		if (_isChangingCharacter)
		{
			return;
		}

		_isChangingCharacter = true;
		_selectedSlotIndex = selectSlotIndex;

		string charName = Singleton<DataMgr>.Inst.GetStringNameData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[_selectedSlotIndex].Data.StringIndex);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(104108), charName),
		                                                              MODAL_TYPE.YESNO, onConfirmChangeClass);
	}

	private void onConfirmChangeClass(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.NO)
		{
			_isChangingCharacter = false;
			return;
		}
		
		// 퀘스트 처리를 위한 정보 갱신 요청
		Singleton<UIBadgeMgr>.Inst.Save();
		
		masquerade_netmodule.ResBase res = NetModule.SetSelectCharacter(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[_selectedSlotIndex].Info.mCharID);
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			_isChangingCharacter = false;
		    return;
		}

		if (res.mResult != (int)eERROR_CODE.SUCCESS)
		{
		    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			_isChangingCharacter = false;
		    return;
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[_selectedSlotIndex].Info.mCharID;
		//Load Badge
		Singleton<UIBadgeMgr>.Inst.Load();

		// 모든 정보 다시 새로 받아와서 UI 업데이트 처리
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestDataByCharacter(onFinishedChangedClass);
	}

	private void onFinishedChangedClass(int error)
	{
		try
		{
			if (error == (int)eERROR_CODE.SUCCESS)
			{
				if (MonoBehaviourSingleton<LobbyMgr>.Inst.RefreshCityInfo(true) == false)
				{
					_isChangingCharacter = false;
					return;
				}

				StartCoroutine(processChangeClass());
			}
			else
			{ 
				if (error == (int)eERROR_CODE.DISCONNECTED)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				}
				else
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(error);
				}

				_isChangingCharacter = false;
			}
		}
		catch (Exception e)
		{
			#if UNITY_EDITOR
			Debug.LogException(e);
			#endif

			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	private IEnumerator processChangeClass()
	{
		_listCharSlot[0].PlayAnimChangeStart();
		float waitTime = _listCharSlot[_selectedSlotIndex].PlayAnimChangeStart();

		yield return new WaitForSeconds(waitTime + 0.5f);

		CharacterSlot charSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;
		_listCharSlot[0].InitData(0, charSlot.CharProp.CharClass, charSlot.Info.mUseMaskID, charSlot.Info.mCostumeVisable, charSlot.Info.mCostumeID,
									charSlot.Data.AssetBundleName, charSlot.Data.DefaultSkinName, false, null, true, null);

		CharacterSlot targetCharSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList[_selectedSlotIndex];
		_listCharSlot[_selectedSlotIndex].InitData(_selectedSlotIndex, targetCharSlot.CharProp.CharClass, targetCharSlot.Info.mUseMaskID, targetCharSlot.Info.mCostumeVisable, targetCharSlot.Info.mCostumeID,
						targetCharSlot.Data.AssetBundleName, targetCharSlot.Data.DefaultSkinName, true, onChangeClass, true, callbackFinishChange);


		_listCharSlot[0].gameObject.SetActive(false);
		_listCharSlot[_selectedSlotIndex].gameObject.SetActive(false);

		yield return null;

		_listCharSlot[0].gameObject.SetActive(true);
		_listCharSlot[_selectedSlotIndex].gameObject.SetActive(true);

		_listCharSlot[0].PlayAnimChangeEnd();
		_listCharSlot[_selectedSlotIndex].PlayAnimChangeEnd();

		yield return null;

		if (Singleton<PlayerPrefsMgr>.Inst.IsFirstSelectClass())
		{
			Singleton<PlayerPrefsMgr>.Inst.WriteFirstSelectClass();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(
				Singleton<DataMgr>.Inst.GetStringNameData(100034), MODAL_TYPE.YESNO, onConfirmMoveTutorialStage);
		}
		else
		{
			finishChangeClass();
		}
	}

	private void finishChangeClass()
	{
		int nextSpotID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurMySpotID();
		Theme nextTheme = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCityThemeBy(nextSpotID);

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity != nextTheme)
		{
			_isChangingCharacter = false;
			LobbyInfo.NextLobbyPage = "UICity";
			ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, 
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrentCityTheme(), true);
		}
		else
		{
			onRefreshUI();
			showCharacterInfoUI();

			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onRefreshUI", null);
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onRefreshUI", null);

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckTutorial();

			_isChangingCharacter = false;
		}
	}

	private void onConfirmMoveTutorialStage(MSGBOX_RESULT result)
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SaveForceTutorial();

		if (result == MSGBOX_RESULT.NO)
		{
			finishChangeClass();
			return;
		}

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.LoadSceneTutorialStage(0);
	}

	private void callbackFinishChange()
	{
		_isChangingCharacter = false;
	}

	private void onUpdateActiveChar(int maskID)
	{
	}

	private void destroyQuestIndicator()
	{
		if (_listQuestIndicator == null)
		{
			return;
		}
		
		for (int i = 0; i < _listQuestIndicator.Count; i++)
		{
			if (_listQuestIndicator[i] != null)
			{
				_listQuestIndicator[i].gameObject.Recycle();
			}
		}
		
		_listQuestIndicator.Clear();
	}

	private void onRefreshAcceptableQuestList()
	{
		destroyQuestIndicator();
		
		try
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateMyQuestList();
			
			List<QuestInfo_Client> questList = new List<QuestInfo_Client>();
			
			if (LobbyInfo.General_CityInfo.mSearchQuestCnt > 0 )
			{
				masquerade_netmodule.Res_Quest_GetListSearchMap res = NetModule.Quest_GetListSearchMap();
				if (res != null && res.mResult == (int)eERROR_CODE.SUCCESS)
				{
					for (int i = 0; i < res.mlistQuest.Count; i++)
					{
						if(res.mlistQuest[i].mRemainTime <= 0)
						{
							continue;
						}
						
						QuestInfo_Client questInfo = new QuestInfo_Client();
						questInfo.Data = Singleton<DataMgr>.Inst.GetQuestData(res.mlistQuest[i].mQuestID);
						questInfo.CloseTime = res.mlistQuest[i].mRemainTime * 0.001f;
						questInfo.SaveRealTime = Time.unscaledTime;
						
						questList.Add(questInfo);
					}
				}
			}
			
			if (_listQuestIndicator == null)
			{
				_listQuestIndicator = new List<UIQuestIndicator>();
			}
			
			for (int i = 0; i < questList.Count; i++)
			{
				UIQuestIndicator questIndicator = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadQuestIndicator(_transform);
				questIndicator.InitInCity(_curCitySpot, questList[i]);
				questIndicator.SetReceiver(gameObject);
				
				questIndicator.gameObject.SetActive(false);
				questIndicator.gameObject.SetActive(true);
				
				_listQuestIndicator.Add(questIndicator);
			}
			
			refreshQIUI();
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	private void refreshQIUI()
	{
		// 수량 적은 것도 있지만 받아올때가 처음일 때는 중복이 발생하므로 그냥 모델 포지션 기준으로 합니다.

		try
		{
			int maxCount  = 4;		// 한줄에 표시되는 최대 개수
			float endLineSpace = 130;		// 4개 다찼을때 두번째 줄의 큐 인디케이터 간격
			Vector3 pos = _startPosQuestIndicator;
			
			int indicatorCount = 0;
			int indicatorHigh = 1;
			
			// Destroy된 인디케이터까지 고려해서 만들어줌
			for (int i = 0; i < _listQuestIndicator.Count; i++)
			{
				if (_listQuestIndicator[i].gameObject.activeSelf == false)
				{
					// 첫 인디케이터부터 차례로 정렬한다.
					// CloseTime이 0이되서 파괴되었을 경우 리스트에는 그대로 있으나 이 UI는 삭제된 상태가 된다.
					// 이때 삭제되었을 경우는 리스트가 정렬되는 특징을 이용 break를 걸어준다.
					return;
				}
					
				if (indicatorCount >= maxCount)
				{
					pos.x = _startPosQuestIndicator.x + (endLineSpace * (maxCount - 1)) + (30 * indicatorHigh);
					_listQuestIndicator[i].SetDefaultDepth();
					_listQuestIndicator[i].SetSubDepth(indicatorHigh * 5);
					
					indicatorHigh++;
				}
				else
				{
					pos.x = _startPosQuestIndicator.x + (indicatorCount * endLineSpace);
					_listQuestIndicator[i].SetDefaultDepth();
				}
				
				_listQuestIndicator[i].transform.localPosition = pos;
				
				indicatorCount++;
			}
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	private void onRefreshEventAttendanceInfo(bool force)
	{
		// NOTICE: PlayerPrefs에 의존하고 있어서 튜토리얼에서 내부 동작시 뜰 수 있으므로, 
		// 이 조건은 다른 곳에서도 적용이 필요할 수 있음
		if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing())
		{
			return;
		}

		try
		{
			if (force == false && LobbyInfo.General_CityInfo.mAttendanceRemainTime != 0)
			{
				return;
			}
			
			_res_Event_GetAttendanceInfo = NetModule.Event_GetAttendanceInfo();
			
			if (_res_Event_GetAttendanceInfo != null && _res_Event_GetAttendanceInfo.mResult == (int)eERROR_CODE.SUCCESS)
			{
				LobbyInfo.General_CityInfo.mAttendanceRemainTime = _res_Event_GetAttendanceInfo.mNextAttendTime;

				EventData curEventData = Singleton<DataMgr>.Inst.GetEventData(_res_Event_GetAttendanceInfo.mNextAttendanceID);
				
				if (curEventData != null)
				{
					switch (curEventData.UserType)
					{
						// 뉴비 출석
						case UserType.Newie:
						{
							if (curEventData.EventPattern == EVENTPATTERN.CONTINUOUSCHECKIN)
							{
								MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEventAttendWeekly", _res_Event_GetAttendanceInfo, curEventData.UserType);
							}
						}
						break;

						// 일반 출석
						case UserType.Normal:
						{
							if (curEventData.EventPattern == EVENTPATTERN.NORMALCHECKIN)
							{
								MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEventAttend", _res_Event_GetAttendanceInfo);
							}
						}
						break;

						// 복귀 출석
						case UserType.Dormant:
						{
							if (curEventData.EventPattern == EVENTPATTERN.CONTINUOUSCHECKIN)
							{
								MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEventAttendWeekly", _res_Event_GetAttendanceInfo, curEventData.UserType);
							}
							else if (curEventData.EventPattern == EVENTPATTERN.NORMALCHECKIN)
							{
								MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupEventAttendReturn");
							}
						}
						break;
						default:
						{
						}
						break;
					}
				}
			}
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	private void onRefreshUI()
	{
		onRefreshAcceptableQuestList();

		MonoBehaviourSingleton<LobbyMgr>.Inst.ShowBadgeFieldMap();

		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "checkOpenContent", null);
	}

	void Update()
	{
		// 월간 패키지 상품 정리를 하는 동안에는 다르게 동작하도록 해줌
		if (LobbyInfo.ListMonthlyRemainInfo.Count > 0)
		{
			for (int i = 0; i < LobbyInfo.ListMonthlyRemainInfo.Count; ++i)
			{
				LobbyInfo.ListMonthlyRemainInfo[i].RemainNextRecvTime -= RealTime.deltaTime;

				if (LobbyInfo.ListMonthlyRemainInfo[i].RemainNextRecvTime <= 0)
				{
					MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopMonthlyPackage", LobbyInfo.ListMonthlyRemainInfo[i].ShopID);

					LobbyInfo.ListMonthlyRemainInfo.RemoveAt(i);
					i--;
				}
			}
		}
	}


	private void OnExp()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo == null)
		{
			return;
		}

		_lblLevel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel(string.Empty, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel().ToString());

		int maxExp = Singleton<DataMgr>.Inst.GetExpDataPureMaxExp(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp());
		int exp = Singleton<DataMgr>.Inst.GetExpDataPureExp(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp());

		_prbExp.value = ((float)exp / maxExp);
		_lblExp.text = (_prbExp.value * 100.0f).ToString("F2") + "%";
	}

	// 캐릭터 잠금해제에 따른 정보 및 UI 보여줌
	private void showCharacterInfoUI()
	{
		try
		{
			OnExp();

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharacter
		                                                                             , ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass
		                                                                             );

			_lblVIP.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CurVIPString;
			_sprVIP.spriteName = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CurVIPImage;
			_sprVIPNum.spriteName = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CurVIPNumImage;

			_lblNickName.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName;

			onRefreshFrameInfo();

			ItemMgr.ApplyEquippedItemsToCharProp();
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	private void onRefreshFrameInfo()
	{
		GameUIMgr.SetFrameAndFace(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID, ref _sprFrame);
	}
	

	#region Button Events

	public void OnClick_OpenOption()
	{
		BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupSet");

		if (popup == null || popup.IsClosed)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupSet");
		}
	}

	public void OnClick_ChangeFrame()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupChangeFrame");
	}

	public void OnClick_VIPLevel()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupVIPLevel");
	}
	#endregion
}
