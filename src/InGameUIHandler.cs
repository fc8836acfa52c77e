using UnityEngine;

/// <summary>
/// The stage scene's UI: the touch area under the player's finger (InputMgr's touch sets off the
/// next combo skill, a swipe up or down the class's swipe skill), the place of the HP bars, the
/// time left of a skill in play, the result screen of the stage's mode once it is cleared, and the
/// way back to the field map.
/// </summary>
public class InGameUIHandler : MonoBehaviourSingleton<InGameUIHandler>
{
	const string PATH_RESULT = "UI/InGame/";

	[SerializeField]
	UILabel _lblSkillFiringTime;

	public void SetParentDefaultIngameUI(Transform child, Vector3 scale, Vector3 pos, Quaternion rot)
	{
		child.parent = transform;
		child.localScale = scale;
		child.localPosition = pos;
		child.localRotation = rot;
	}

	public void SetSkillFiringTime(SkillObjectType type, float time, bool show = true)
	{
		_lblSkillFiringTime.text = Mathf.CeilToInt(time).ToString();
		NGUITools.SetActive(_lblSkillFiringTime.gameObject, show);
	}

	/// <summary>
	/// The result screen of the stage's mode; a mode with none here shows nothing.
	/// </summary>
	public void ShowResult()
	{
		string resultName = null;
		switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
		{
			case STAGE_TYPE.Normal: resultName = "UIResultNormalStage"; break;
			case STAGE_TYPE.DailyDungeon: resultName = "UIResultDailyDungeon"; break;
			case STAGE_TYPE.PVP_PLUNDER: resultName = "UIResultMinePlunder"; break;
			case STAGE_TYPE.CorpsBattle:
			case STAGE_TYPE.CorpsBattleBoss:
			case STAGE_TYPE.InfiniteTower:
				endStageToLobby();
				return;
		}
		if (resultName == null)
			return;

		GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>(PATH_RESULT + resultName), transform);
		go.name = resultName;
		if (resultName == "UIResultDailyDungeon")
			go.GetComponent<UIResultDailyDungeon>().Init();
		// The plunder's result reports the fight to the server: won when the stage was cleared.
		if (resultName == "UIResultMinePlunder")
			go.GetComponent<UIResultMinePlunder>().Init(MonoBehaviourSingleton<InGameMain>.Inst.IsCleared);
	}

	/// <summary>
	/// The modes without a result screen of their own: the cleared stage's end goes to the server,
	/// and the lobby opens again on the mode's popup (the corps battle on its raids in progress, the
	/// tower on the floor now reached).
	/// </summary>
	void endStageToLobby()
	{
		GameMgr gameMgr = ImmortalMonoBehaviourSingleton<GameMgr>.Inst;
		StageMgr stageMgr = ImmortalMonoBehaviourSingleton<StageMgr>.Inst;
		masquerade_netmodule.ResBase res;
		string nextPopup = "UICorpsBattle";
		if (gameMgr.StageType == STAGE_TYPE.InfiniteTower)
		{
			masquerade_netmodule.Res_InfiniteTop_EndStage resTower = NetModule.InfiniteTop_EndStage(new masquerade_netmodule.Req_InfiniteTop_EndStage { mPlayStageID = gameMgr.UserInfo.InfiniteTowerPositionSpotID, mPlaySessionKey = gameMgr.BattleSesssionKey, mWin = (byte)masquerade.data_result.ResultType.Win, mClearTime = stageMgr.GetClearTimeForNetModule(), mComboCount = stageMgr.MaxComboCount, mKillNPCCount = stageMgr.TotalMonsterKillCount });
			// the floor's clear reward
			if (resTower != null && resTower.mResult == 0)
			{
				gameMgr.UserInfo.Gold = resTower.mRemainGold;
				gameMgr.UserInfo.GetItemMgr().AddListItem(resTower.mItemVersion, resTower.mListAddItem_Equip, resTower.mListAddItem, resTower.mNewMask);
			}
			res = resTower;
			nextPopup = "UIInfiniteTower";
		}
		else
		{
			if (gameMgr.StageType == STAGE_TYPE.CorpsBattle)
				res = NetModule.CorpsBattle_EndGame(new masquerade_netmodule.Req_CorpsBattle_EndGame { mCorpBattleIdx = gameMgr.CorpsBattleServerIdx, mCorpPlaySessionKey = gameMgr.BattleSesssionKey, mDefeatNPCCount = stageMgr.TotalMonsterKillCount, mClearTime = stageMgr.GetClearTimeForNetModule(), mComboCount = stageMgr.MaxComboCount });
			else
				res = NetModule.CorpsBattle_EndBossGame(new masquerade_netmodule.Req_CorpsBattle_EndBossGame { mCorpBattleIdx = gameMgr.CorpsBattleServerIdx, mCorpPlaySessionKey = gameMgr.BattleSesssionKey, mKillBoss = 1, mClearTime = stageMgr.GetClearTimeForNetModule(), mComboCount = stageMgr.MaxComboCount, mKillNPCCount = stageMgr.TotalMonsterKillCount });
		}
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			stageMgr.ForceDestroy();
			return;
		}
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, OnMsgBoxResultToFieldMap);
			return;
		}
		LobbyInfo.NextLobbyPage = "UICity";
		LobbyInfo.NextLobbyPopup = nextPopup;
		if (gameMgr.IsStageOfCorps())
			LobbyInfo.NextLobbyPopupParamList = new object[] { UICorpsBattle.TabType.TAB_Playing };
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, gameMgr.UserInfo.MyCity);
		stageMgr.ForceDestroy();
	}

	public void OnButtonToFieldMap()
	{
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.FieldMap, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrentCityTheme(), true);
	}

	public void OnMsgBoxResultToFieldMap(MSGBOX_RESULT result)
	{
		OnButtonToFieldMap();
	}

	void OnTouch(int tapCount)
	{
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().UseComboSkill();
	}

	void OnSwipeUp()
	{
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().UseSwipeSkill(true);
	}

	void OnSwipeDown()
	{
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().UseSwipeSkill(false);
	}
}
