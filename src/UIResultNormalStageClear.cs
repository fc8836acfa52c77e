/*
 * Drives the stage-clear result panel. Init checks the current spot, sends the end-of-stage
 * request through NetModule, and applies the response to local user state: currencies, quests,
 * opened spots, inventory, spot clear level and exp. It then fills the labels, star group, reward
 * list and gamble-hammer summary. The order inside Init matters because several steps read the
 * stored clear level and exp before they are overwritten. A coroutine then animates the exp bar
 * and chains level-up tooltips and queued open-content tooltips, each tooltip's close callback
 * showing the next. Button handlers later read the next-stage fields and reward lists that Init
 * stored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using masquerade;
using masquerade.support;
using masquerade_netmodule;

public class UIResultNormalStageClear : MonoBehaviour
{
	/// <summary>
	/// Recycling list with one slot per reward entry; showRewardItemList sets its count and
	/// delegateRewardList fills each visible slot.
	/// </summary>
	[SerializeField] private UIDraggableRecyclePanel _draggablePanel;
	/// <summary>
	/// Shown only for MAIN stages; it gets the 2- and 3-star clear times first and later the clear
	/// level returned by the server.
	/// </summary>
	[SerializeField] private UIStarGroup _starGroup;
	[SerializeField] private UILabel _gainItemCount;
	/// <summary>
	/// Shows the estimated gamble-hammer rate computed in showGambleInfo, with one decimal and a
	/// percent sign.
	/// </summary>
	[SerializeField] private UILabel _gambleRate;
	[SerializeField] private UILabel _curLv;
	[SerializeField] private UISprite _lvUpImg;
	[SerializeField] private UISprite _lvMaxImg;
	[SerializeField] private UISlider _expBar;
	[SerializeField] private UILabel _expTxt;
	[SerializeField] private UILabel _gainExp;
	[SerializeField] private UILabel _killCount;
	[SerializeField] private UILabel _multiKillCount;
	[SerializeField] private UILabel _comboCount;
	[SerializeField] private UILabel _clearTime;
	/// <summary>
	/// Panel for the first-clear 2-star gold reward; hidden once the spot is already stored at
	/// clear level 2 or higher.
	/// </summary>
	[SerializeField] private GameObject _rank2;
	[SerializeField] private UISprite[] _sprRank2Star;
	[SerializeField] private UILabel _lblrank2Text;
	[SerializeField] private UISprite _sprRank2Gold;
	[SerializeField] private UILabel _lblrank2Gold;
	/// <summary>
	/// Panel for the first-clear 3-star ruby reward; moved to _rank2's position when it is the only
	/// reward left to earn.
	/// </summary>
	[SerializeField] private GameObject _rank3;
	[SerializeField] private UISprite[] _sprRank3Star;
	[SerializeField] private UILabel _lblrank3Text;
	[SerializeField] private UISprite _sprRank3Ruby;
	[SerializeField] private UILabel _lblrank3Ruby;
	[SerializeField] private GameObject _goRetryStage;
	[SerializeField] private GameObject _goNextStage;
	[SerializeField] private UILabel _lblGambleHammerCount;
	[SerializeField] private UISprite _sprGambleRuby;
	/// <summary>
	/// Lock overlay on the gamble-hammer button; its final state is set by
	/// checkOpenContentByGambleHammer.
	/// </summary>
	[SerializeField] private GameObject _goGambleHammerBtnLock;
	/// <summary>
	/// Highlight on the gamble-hammer button, turned off in checkOpenContent and turned on when the
	/// gamble-hammer open-content tooltip appears.
	/// </summary>
	[SerializeField] private GameObject _goGambleHammerBtnOpenEffect;
	
	//결과창이나 뒤집기전 노출될 획득 아이템 개수
	int _countOfGetItems;

	// 겜블 해머 때문에 필요한 정보들
	public List<ItemInfo> ListAddItem = null;
	/// <summary>
	/// These lists hold the rewards from the end-stage response and are passed to the parent by
	/// OnClick_GambleHammer. ListAddItem is the inventory-adjusted list, not the raw response list.
	/// </summary>
	public List<ItemInfo_Jewel> ListAddItem_Jewel = null;
	public List<ItemInfo_Equip> ListAddItem_Equip = null;
	
	/// <summary>
	/// _oldLevel is read before SetExp and _newLevel after it. Their difference is the number of
	/// level-up tooltips that showTooltipLevelUp chains, since it increments _oldLevel once per
	/// tooltip.
	/// </summary>
	private int _oldLevel;
	private int _newLevel;
	/// <summary>
	/// Set in showClearExtendInfo to the search region opened by a first clear, otherwise 0.
	/// </summary>
	private int _newSearchMapID;
	
	private UIResultNormalStage _uiParent;
	
	/// <summary>
	/// Queue of open-content tooltips filled by checkOpenContent and showClearExtendInfo and
	/// consumed from the front by showTooltipNewOpenContent; null until the first entry is added.
	/// </summary>
	private List<OpenContentDetailInfo> _listOpenContentDetailInfo;
	/// <summary>
	/// Set true on a first clear of a main spot; when the tooltip queue runs empty, a system
	/// message is shown for it.
	/// </summary>
	private bool _isOpenAutoBattle;
	/// <summary>
	/// Reward display order (jewels, then equipment, then others); recycling-panel indices map
	/// directly onto this list.
	/// </summary>
	private List<ItemInfo> _showRewardItemList;
	
	// 다음 스테이지
	private int _nextSpotIndex;
	/// <summary>
	/// Next-stage target chosen by chackShowButton. It stays at its defaults when no next stage is
	/// found, and the next button then stays hidden.
	/// </summary>
	private QuestInfo_Client _nextQuestInfo;
	private int _nextStageIndex;
		
	/// <summary>
	/// Level-up and max-level markers start hidden; showExpUI turns them on as the exp animation
	/// runs.
	/// </summary>
	private void Start()
	{
		NGUITools.SetActive( _lvUpImg.gameObject, false);
		NGUITools.SetActive( _lvMaxImg.gameObject, false);
	}
	/// <summary>
	/// Returns false when the current spot or its info is missing, when the end-stage request
	/// fails, or when any step throws. It returns true after every result is applied.
	/// </summary>
	public bool Init(UIResultNormalStage uiParent)
	{
		try
		{
			NGUITools.SetActive(_goGambleHammerBtnLock, false);
			
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot() == null || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Info == null)
			{
				Debug.Log(Text.Str("##[Info][Error] CurrSpotData Is Null !!"));
				return false;
			}
			
			// checkOpenContent, called next, only acts while the current spot's stored clear level
			// is still 0, so it must run before the server result updates that level further down.
			_uiParent = uiParent;
			
			// 처리할 것 : 오픈 컨텐츠 체크
			checkOpenContent();
			// Reset here; showClearExtendInfo may set it again for a first clear.
			_isOpenAutoBattle = false;
			
			// 스테이지 정보
			StageData stageData = Singleton<DataMgr>.Inst.GetStageData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID);
			if(stageData != null)
			{
				// Other stage types hide the star group and skip the star animation below.
				_starGroup.gameObject.SetActive( stageData.StageType == STAGETYPE.MAIN);
				if( stageData.StageType == STAGETYPE.MAIN)
				{
					_starGroup.SetClearTime( stageData.ClearTime_2Star, stageData.ClearTime_3Star);
				}
			}
			
			// Clear NetModule 처리
			Res_Stage_EndGame _resClearStage = processNetClearStage();
			// The failure has already been shown to the user inside processNetClearStage.
			if(_resClearStage == null){
				return false;
			}
			
			// 결과 정보
			// 처리할 것 : 별 정보
			if(stageData != null && stageData.StageType == STAGETYPE.MAIN)
			{
				_starGroup.PlayStar( _resClearStage.mClearLevel);
			}
			// Gained exp is the server's new total minus the local exp, so this must run before
			// SetExp. For example, a local 1200 and mExp 1500 show 300.
			showClearInfo(_resClearStage.mExp - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp(), ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount,
				ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxMultiKillCount,
				ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxComboCount,
				ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage);
			// Reads the spot's previous clear level, so it has to run before SetSpotClearLevel
			// below.
			showClearExtendInfo( _resClearStage);
			
			// 로컬 스팟 레벨 정보 갱신
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetSpotClearLevel(
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index
				,_resClearStage.mClearLevel);
			
			// 처리할 것 : 겜블 해머 처리
			checkOpenContentByGambleHammer();
			// Relies on _countOfGetItems, which showRewardItemList set during
			// processNetClearStage.
			showGambleInfo();
			
			// Lv업 정보
			_oldLevel = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();
			// showExp receives the pre-update level and exp. Its coroutine reads _newLevel only
			// after its two-second loop, by which time the assignment below has run.
			showExp( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel(), 
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp(),
				(_resClearStage.mExp - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp()));
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetExp( _resClearStage.mExp);
			_newLevel = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel();
			
			// 반복전투 중이라면
			// naver SDK 리뷰 코드
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle)
			{
				// During repeat battle the next run is started and the collider enabled, and the
				// review check is skipped.
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StartRepeatBattle();
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.RepeatBattleEnableBoxCollider(true);
			}
			else
			{
				SpotInfo_Client spotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
				if(spotInfo != null)
				{
					// Outside repeat battle, ShowReview is called only for the spot whose StageNo1
					// is 1 and StageNo2 is 3.
					if(spotInfo.Data.StageNo1 == 1 && spotInfo.Data.StageNo2 == 3)
					{
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowReview();
					}
				}
			}
				
			return true;
		}
		catch(Exception ex)
		{
			// Any exception is logged and Init falls through to return false.
			CrashReportToolWrapper.LogHandledException( ex);
		}
		
		return false;
	}
	
	/// <summary>
	/// Sends the end-of-stage request and applies the response to local state in a fixed order,
	/// returning the response or null. A null response shows the disconnected message box and
	/// destroys the stage. A nonzero mResult shows the server error and returns before any local
	/// state changes.
	/// </summary>
	private Res_Stage_EndGame processNetClearStage()
	{
		SpotInfo_Client currSpot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		Req_Stage_EndGame req = new Req_Stage_EndGame();
		req.mStageID = currSpot.StageID;
		req.mListGainItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().DropItemList;
		// A quest is added once per objective that targets this stage, so a quest with two such
		// objectives appears twice in mListQuest.
		List<QuestInfo_Client> currQuestList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListIng();
		for(int i=0; i<currQuestList.Count; i++)
		{
			for(int j=0; j<currQuestList[i].Data.StructObjective.Length; j++)
			{
				if(currQuestList[i].Data.StructObjective[j].ObjectiveStageIndex != currSpot.StageID)
					continue;
				req.mListQuest.Add(currQuestList[i].Data.Index);
			}
		}
		req.mClearTime = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.GetClearTimeForNetModule();
		req.mComboCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.MaxComboCount;
		req.mKillNPCCount = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount;
		
		Res_Stage_EndGame Res_Stage_EndGame = NetModule.Stage_EndGame(req);
		if(Res_Stage_EndGame == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
			return null;
		}
		if(Res_Stage_EndGame.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( Res_Stage_EndGame.mResult);
			return null;
		}
		// 처리할 작업 : 오픈(예정) 스팟 갱신 (스팟에 잠시 채워두고, 메시지박스 등록만 차례로 처리한다)
		// 스팟과 쿼스트는 알림탭에 등록
		for(int i=0; i<Res_Stage_EndGame.mListOpenSpotID.Count; i++)
		{
			// Zero entries are skipped here and in the cleared-quest loop below.
			if(Res_Stage_EndGame.mListOpenSpotID[i] == 0)
				continue;
			// Registering the opened spots first lets chackShowButton, called next, find the
			// following spot through FindSpot.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetSpotClearLevel( 
				Res_Stage_EndGame.mListOpenSpotID[i], 0); // 0레벨로 잠깐 처리했다가, 메시지박스 보여준 후 갱신 처리한다
		}
		// 처리할 작업 : 로컬 데이터 갱신
		chackShowButton();
		// 처리할 작업 : 클리어 퀘스트, 진행중인 퀘스트 로컬 정보 처리
		for(int i=0; i<Res_Stage_EndGame.mListClearQuest.Count; i++)
		{
			if(Res_Stage_EndGame.mListClearQuest[i] == 0)
				continue;
			// Status 2 is passed for every nonzero quest ID the server reports as cleared.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateQuestStatus( Res_Stage_EndGame.mListClearQuest[i], 
				2);
		}
		// 처리할 작업 : 클리어한 히스토리도 집어넣어준다
		for(int i=0; i<currQuestList.Count; i++)
		{
			for(int j=0; j<currQuestList[i].Data.StructObjective.Length; j++)
			{
				if(currQuestList[i].Data.StructObjective[j].ObjectiveStageIndex == currSpot.StageID)
				{
					// The break records the stage at most once per quest, even when several
					// objectives target it. Next-stage lookups skip stages listed in
					// mClearStageID.
					currQuestList[i].Info.mClearStageID.Add( currSpot.StageID);
					break;
				}
			}
		}
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UpdateSubQuestProgress( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.QuestID, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageID);
		
		// 처리할 작업 : 재화 정보는 Clear에서 처리했던 부분 그대로 사용한다
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = Res_Stage_EndGame.mStamina;
		// Currencies are overwritten with the server's totals rather than adjusted by deltas.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = Res_Stage_EndGame.mRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = Res_Stage_EndGame.mGameMoney;
		// 처리할 작업 : 클리어 보상 아이템
		ListAddItem_Equip = Res_Stage_EndGame.mListAddItem_Equip;
		ListAddItem_Jewel = Res_Stage_EndGame.mListAddItem_Jewel;
		
		// The adjusted list, not the raw response list, is what is stored here and displayed as
		// the other-item rewards.
		ListAddItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemInfoListByDeductMyInven( Res_Stage_EndGame.mListAddItem);
		
		// NetModule로 서버 갔다온 재료 정보를 결과창에서 처리하고 Add한다
		// GetItemMgr().AddListItem가 위에 판정작업 이전에 처리되어서는 안된다. 주의할 것
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem( Res_Stage_EndGame.mItemVersion, 
			Res_Stage_EndGame.mListAddItem_Equip, Res_Stage_EndGame.mListAddItem_Jewel, Res_Stage_EndGame.mListAddItem);
		
		// 처리할 작업 : 클라이언트 정보 표시
		showRewardItemList( _draggablePanel, ListAddItem_Equip, ListAddItem_Jewel, ListAddItem);
		
		return Res_Stage_EndGame;
	}
	
	/// <summary>
	/// Rebuilds the display list in jewel, equipment, other order and sums every mCnt into
	/// _countOfGetItems. For example, one jewel x1, two equips x1 and an item x5 give 4 entries and
	/// a count of 8. The list is reused across calls, so it is cleared first.
	/// </summary>
	private void showRewardItemList(UIDraggableRecyclePanel uiDragList, List<ItemInfo_Equip> equipList, List<ItemInfo_Jewel> jewelList, List<ItemInfo> etcList)
	{
		// 겜블 해머 아이템 정보 구조체 초기화
		if(_showRewardItemList == null)
			_showRewardItemList = new List<ItemInfo>();
		_showRewardItemList.Clear();
		_countOfGetItems = 0;
		
		// 흥미를 고려한 순서 보정
		// 최우선 : 보석류 > 장비 > 기타 재료
		int ii;
		for(ii=0; ii<jewelList.Count; ii++)
		{
			_showRewardItemList.Add( jewelList[ii]); // 명시적 상속 케스팅
			_countOfGetItems += jewelList[ii].mCnt;
		}
		for(ii=0; ii<equipList.Count; ii++)
		{
			_showRewardItemList.Add( equipList[ii]); // 명시적 상속 케스팅
			_countOfGetItems += equipList[ii].mCnt;
		}
		for(ii=0; ii<etcList.Count; ii++)
		{
			_showRewardItemList.Add( etcList[ii]);
			_countOfGetItems += etcList[ii].mCnt;
		}
		
		// The panel is given only the count; slot contents are read lazily by index through
		// delegateRewardList.
		uiDragList.Init(_showRewardItemList.Count, delegateRewardList);
	}
	
	////////////////////////////////////////////////////////////////////////////
	// 목록 UI 콜백 함수
	private void delegateRewardList(UIListItem item, int index)
	{
		// Hiding first keeps a recycled slot blank when the index is out of range or InitByIID
		// fails.
		item.Target.SetActive( false);
		if( index < 0 || index >= _showRewardItemList.Count)
			return;
		UIGameRewardItemSimpleInfo info = item.Target.GetComponent< UIGameRewardItemSimpleInfo>();
		if( info.InitByIID( base.gameObject, _showRewardItemList[index].mIdx, _showRewardItemList[index].mCnt, false) == false)
			return;
		item.Target.SetActive( true);
	}
	
	private void onClickRewardItemSimpleInfo(int index)
	{
		// Equipment tooltips are looked up by the instance mIdx, and every other item type by mID.
		if( GlobalFunction.GetItemType( _showRewardItemList[index].mID) != ITEMTYPE.EQUIPMENT)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipItemDetailInfo( _showRewardItemList[index].mID);
		}
		else
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipEquipItemDetailInfo( _showRewardItemList[index].mIdx);
		}
	}
	
	/// <summary>
	/// Level 50 or higher is drawn as capped: blue label and bar, max marker, no level-up marker
	/// and empty exp text. Below that, the bar is white and the level-up marker follows lvup.
	/// </summary>
	private void showExpUI(int lv, bool lvup, float barValue)
	{
		_curLv.text = Text.Str("LV.", lv);
		_expBar.value = barValue;
		
		if( lv >= 50)
		{
			NGUITools.SetActive( _lvMaxImg.gameObject, true);
			NGUITools.SetActive( _lvUpImg.gameObject, false);
			
			_curLv.color = Color.blue;
			_expBar.foregroundWidget.color = Color.blue;
			_expTxt.text = string.Empty;
		}
		else
		{
			NGUITools.SetActive( _lvMaxImg.gameObject, false);
			NGUITools.SetActive( _lvUpImg.gameObject, lvup);
			_expBar.foregroundWidget.color = Color.white;
		}
	}
	
	private void showExp(int curLv, int curExp, int addExp)
	{
		// At the cap no animation runs, so no level-up or open-content tooltips are chained from
		// here.
		if( curLv >= 50)
		{
			showExpUI(curLv, false, 1.0f); // 100%를 채우고 출력
			return;
		}
		
		StartCoroutine(processShowExp( curLv, curExp, addExp));
	}
	
	/// <summary>
	/// Animates exp from curExp to curExp+addExp over two seconds with SmoothStep, where t =
	/// _time*0.5 runs from 0 to 1. Each frame compares the interpolated value with the current
	/// level's span; crossing it advances one level and reloads the span. Example: level 10 starts
	/// at 1000, level 11 at 1500, curExp 1400, addExp 300. At the end lerp is 1700, which exceeds
	/// 1000+500, so the level becomes 11. If level 12 starts at 2100, the bar shows (1700-1500)/600
	/// ≈ 0.33. At most one level advances per frame.
	/// </summary>
	private IEnumerator processShowExp(int curLv, int curExp, int addExp)
	{
		int startExpForCurLv = Singleton<DataMgr>.Inst.GetExpData(curLv).Accumulate_EXP;
		int startExpForNextLv = Singleton<DataMgr>.Inst.GetExpData(curLv+1).Accumulate_EXP;
		
		// Cumulative exp thresholds of this level and the next give the span used as the bar's
		// denominator.
		float termExp = (float)(startExpForNextLv - startExpForCurLv);
		showExpUI(curLv, false, (float)(curExp - startExpForCurLv) / termExp);
		
		float _time = 0f;
		while(_time <= 2f)
		{
			// 2초 동안 보간
			float lerpExp = Mathf.SmoothStep( curExp, (curExp + addExp), (_time*0.5f));
			
			if( termExp < (float)(lerpExp - startExpForCurLv))
			{
				++curLv;
				// Reaching the cap ends the coroutine at once, so the tooltip chain after the loop
				// does not start.
				if( curLv >= 50)
				{
					showExpUI(curLv, true, 1.0f); // 만렙이라도 꼭 레벨업 표시를 해주고 100%를 채우고 종료
					yield break;
				}
				
				startExpForCurLv = Singleton<DataMgr>.Inst.GetExpData(curLv).Accumulate_EXP;
				startExpForNextLv = Singleton<DataMgr>.Inst.GetExpData(curLv+1).Accumulate_EXP;
				termExp = (float)(startExpForNextLv - startExpForCurLv);
				
				showExpUI(curLv, true, (lerpExp - startExpForCurLv) / termExp);
			}
			else
			{
				showExpUI(curLv, false, (lerpExp - startExpForCurLv) / termExp);
			}
			
			// Waiting a frame before adding deltaTime means the first frame draws t = 0.
			yield return null;
			_time += Time.deltaTime;
		}
		
		// Level-up tooltips come first and then hand off to the open-content queue; with no level
		// change the queue is shown directly.
		if(_oldLevel < _newLevel)
		{
			showTooltipLevelUp();
		}
		else
		{
			showTooltipNewOpenContent();
		}
	}
	
	/// <summary>
	/// Each call shows one level-up tooltip for ++_oldLevel, sends one achievement update, and
	/// passes itself as the close callback. A gain from 10 to 12 therefore shows tooltips for 11
	/// and 12 before moving on to showTooltipNewOpenContent.
	/// </summary>
	private void showTooltipLevelUp()
	{
		if(_oldLevel < _newLevel)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipLevelUp( ++_oldLevel, showTooltipLevelUp);

			// google play game
			GooglePlayManager.getInstance().UpdateAchievementByLevelUp();
			return;
		}
		else
		{
			// 오픈 컨텐츠 표시로 Next
			showTooltipNewOpenContent();
			return;
		}
	}
	
	/// <summary>
	/// Shows queued open-content tooltips one at a time, removing each entry before showing it and
	/// passing itself as the close callback. Once the queue is empty, it shows the auto-battle
	/// system message if a first main-spot clear set _isOpenAutoBattle.
	/// </summary>
	private void showTooltipNewOpenContent()
	{
		if( _listOpenContentDetailInfo != null && _listOpenContentDetailInfo.Count > 0)
		{
			string title = _listOpenContentDetailInfo[0].Title;
			string content = _listOpenContentDetailInfo[0].Content;

			// The gamble-hammer entry also lights the button effect as its tooltip appears.
			if (_listOpenContentDetailInfo[0].Formula == Formula.Open_GambleHammer)
				NGUITools.SetActive(_goGambleHammerBtnOpenEffect, true);

			_listOpenContentDetailInfo.RemoveAt(0);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipOpenContent( title, content, showTooltipNewOpenContent);
		}
		else
		{
			if(_isOpenAutoBattle)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage( Singleton<DataMgr>.Inst.GetStringNameData(105014));
			}
		}
	}
	
	/// <summary>
	/// Formula defaults to Formula.Max for entries not tied to an open-content formula, such as the
	/// search-region message.
	/// </summary>
	private void addOpenContentDetailInfo(string title, string content, Formula formula = Formula.Max)
	{
		if(_listOpenContentDetailInfo == null)
		{
			_listOpenContentDetailInfo = new List<OpenContentDetailInfo>();
		}
		
		OpenContentDetailInfo info = new OpenContentDetailInfo();
		info.Title = title;
		info.Content = content;
		info.Formula = formula;
		
		_listOpenContentDetailInfo.Add( info);
	}
	
	/// <summary>
	/// The formula value is truncated to int before scaling, so 3.7 becomes 3 and yields 30000; the
	/// result is compared with spot Data.Index values.
	/// </summary>
	private int GetSpotIDByFormula(Formula formula)
	{
		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(formula) * 10000;
	}
	
	/// <summary>
	/// Registers the badge for any formula, but queues a tooltip only for the five formulas handled
	/// below, each with its own title and body string entries.
	/// </summary>
	private void setOpenContents(Formula formula)
	{
		Singleton<UIBadgeMgr>.Inst.AddNewOpenContentID( formula);
		
		if(formula == Formula.Open_Search)
		{
			addOpenContentDetailInfo(
				Singleton<DataMgr>.Inst.GetStringNameData(106032),
				Singleton<DataMgr>.Inst.GetStringNameData(106037),
				formula);
		}
		else if(formula == Formula.Open_Dungeon)
		{
			addOpenContentDetailInfo(
				Singleton<DataMgr>.Inst.GetStringNameData(106033),
				Singleton<DataMgr>.Inst.GetStringNameData(106038),
				formula);
		}
		else if(formula == Formula.Open_Tower)
		{
			addOpenContentDetailInfo(
				Singleton<DataMgr>.Inst.GetStringNameData(106034),
				Singleton<DataMgr>.Inst.GetStringNameData(106039),
				formula);
		}
		else if(formula == Formula.Open_Arena)
		{
			addOpenContentDetailInfo(
				Singleton<DataMgr>.Inst.GetStringNameData(106035),
				Singleton<DataMgr>.Inst.GetStringNameData(106040),
				formula);
		}
		else if(formula == Formula.Open_GambleHammer)
		{
			addOpenContentDetailInfo(
				Singleton<DataMgr>.Inst.GetStringNameData(106036),
				Singleton<DataMgr>.Inst.GetStringNameData(106041),
				formula);
		}
	}
	
	/// <summary>
	/// Runs only on a first clear, while the stored clear level is still 0. Each formula whose spot
	/// index equals the current spot queues its tooltip, in this order with gamble hammer first,
	/// and several may match the same spot. The badge list is saved whenever the early return is
	/// not taken.
	/// </summary>
	private void checkOpenContent()
	{
		NGUITools.SetActive(_goGambleHammerBtnOpenEffect, false);
		
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Info.mClearLevel != 0)
			return;
		
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(Formula.Open_GambleHammer))
		{
			setOpenContents(Formula.Open_GambleHammer);
		}
		
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(Formula.Open_Search))
		{
			setOpenContents(Formula.Open_Search);
		}
		
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(Formula.Open_Dungeon))
		{
			setOpenContents(Formula.Open_Dungeon);
			
		}
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(Formula.Open_Tower))
		{
			setOpenContents(Formula.Open_Tower);
		}
		
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index == GetSpotIDByFormula(Formula.Open_Arena))
		{
			setOpenContents(Formula.Open_Arena);
		}
		
		Singleton<UIBadgeMgr>.Inst.SaveOpenContentList();
	}
	
	private void checkOpenContentByGambleHammer()
	{
		if( Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Open_GambleHammer) <= 0.0f)
		{
			NGUITools.SetActive(_goGambleHammerBtnLock, true);
		}
		
		// This check sets the lock state in every case: the lock stays hidden only when the spot
		// tied to the gamble-hammer formula exists locally with a clear level above 0.
		SpotInfo_Client spotInfoClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot( GetSpotIDByFormula(Formula.Open_GambleHammer));
		if( spotInfoClient == null || spotInfoClient.Info == null || spotInfoClient.Info.mClearLevel <= 0)
		{
			NGUITools.SetActive(_goGambleHammerBtnLock, true);
		}
		else
		{
			NGUITools.SetActive(_goGambleHammerBtnLock, false);
		}
	}
	
	/// <summary>
	/// Clear time goes through GameUIMgr.GetStringRemainTime; the counts are shown as plain
	/// integers.
	/// </summary>
	private void showClearInfo(int exp, int killCount, int multiKillCount, int comboCount, float clearTime)
	{
		_gainExp.text = exp.ToString();
		_killCount.text = killCount.ToString();
		_multiKillCount.text = multiKillCount.ToString();
		_comboCount.text = comboCount.ToString();
		
		_clearTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime( clearTime);
	}
	
	/// <summary>
	/// Fills the first-clear reward panels for main spots from the stored clear level (before this
	/// clear is saved) and the level just earned. A panel shows while its star level is not yet
	/// stored and is dimmed when this clear also falls short of it. For example, stored 1 and
	/// earned 2 shows both panels, with rank 2 lit and rank 3 dimmed.
	/// </summary>
	private void showClearExtendInfo(Res_Stage_EndGame resClearStage)
	{
		_newSearchMapID = 0;
		
		SpotInfo_Client spotInfoClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		
		// 메인 스팟이 아니면 표시 정보를 처리하지 않는다
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot( spotInfoClient.Data.SpotType) == false)
		{
			NGUITools.SetActive(_rank2, false);
			NGUITools.SetActive(_rank3, false);
			return;
		}
		
		NGUITools.SetActive(_rank2, spotInfoClient.Info.mClearLevel < 2);
		NGUITools.SetActive(_rank3, spotInfoClient.Info.mClearLevel < 3);
		
		if( spotInfoClient.Info.mClearLevel >= 3)
		{
			return;
		}
		
		if( spotInfoClient.Info.mClearLevel == 2)
		{
			// With only the 3-star reward left, that panel takes the 2-star panel's place.
			_rank3.transform.localPosition = _rank2.transform.localPosition;
		}
		
		StageData stageData = Singleton<DataMgr>.Inst.GetStageData( spotInfoClient.StageID);
		_lblrank2Gold.text = stageData.FirstClearReward_2Star_Gold.ToString("#,0");
		_lblrank3Ruby.text = stageData.FirstClearReward_3Star_Ruby.ToString("#,0");
		
		if( spotInfoClient.Info.mClearLevel < 2 && resClearStage.mClearLevel < 2)
		{
			for(int i=0; i<_sprRank2Star.Length; i++)
				_sprRank2Star[i].spriteName = "star_off";
			_lblrank2Text.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
			
			_sprRank2Gold.spriteName = "icon_gold_off";
			_lblrank2Gold.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
		}
		if( spotInfoClient.Info.mClearLevel < 3 && resClearStage.mClearLevel < 3)
		{
			for(int i=0; i<_sprRank3Star.Length; i++)
				_sprRank3Star[i].spriteName = "star_off";
			_lblrank3Text.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
			
			_sprRank3Ruby.spriteName = "icon_ruby_off";
			_lblrank3Ruby.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();
		}
		
		// 최초 1성을 획득했다면
		if( spotInfoClient.Info.mClearLevel <= 0 && spotInfoClient.Info.mClearLevel < resClearStage.mClearLevel)
		{
			// A first clear (stored level 0, any stars earned) opens the stage's search region if
			// one is set, and queues a tooltip naming that region.
			_newSearchMapID = stageData.Open_SearchRegion_Index;
			if( _newSearchMapID != 0)
			{
				string title = Singleton<DataMgr>.Inst.GetStringNameData( 106021);
				SearchData newSearchData = Singleton<DataMgr>.Inst.GetSearchData( _newSearchMapID);
				string content = string.Format( Singleton<DataMgr>.Inst.GetStringNameData( 106022),
					Singleton<DataMgr>.Inst.GetStringNameData( newSearchData.Index));
				addOpenContentDetailInfo( title, content);
			}
			
			if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot( spotInfoClient.Data.SpotType))
			{
				_isOpenAutoBattle = true;
			}
		}
	}
	
	// 다음 레벨
	private void chackShowButton()
	{
		// Both buttons start hidden. Retry turns on for main spots. Next turns on only when an
		// in-progress quest for this stage has a further uncleared objective with spot data. The
		// method stops earlier when the current main stage has no next stage or the next main spot
		// is not yet in the user's spot list.
		_goRetryStage.SetActive(false);
		_goNextStage.SetActive(false);
				
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot() == null)
			return;
		
		SpotInfo_Client spotInfoClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		
		// 다시하기 처리
		_goRetryStage.SetActive( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot( spotInfoClient.Data.SpotType));
		
		// 다음 게임하기 처리
		if(isEndMainSpot( spotInfoClient))
			return;
		// 1. 메인 맵인데 다음 맵이 오픈되어있지 않으면 지나감
		SpotData nextSpotData = Singleton<DataMgr>.Inst.GetNextSpotDataByIndex( spotInfoClient.Data.Index);
		if( nextSpotData != null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot( nextSpotData.SpotType))
		{
			SpotInfo_Client nextSpotInfoClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot( nextSpotData.Index);
			if(nextSpotInfoClient == null || nextSpotInfoClient.Info == null)
				return;
		}

		// 2. 만약 다음스팟 정보에 퀘스트 정보가 있는 경우 그 퀘스트로 이후 처리
		QuestInfo_Client questInfoClient = getMyQuestDataByStageID(spotInfoClient.StageID);
		if(questInfoClient == null)
			return;
		
		// 다음 스팟에 해당해야만 한다.
		// 다음스팟은 현재 퀘스트 맵에 등록된 히스토리를 누적해서 찾는다
		for( int i=0; i<questInfoClient.Data.StructObjective.Length; i++)
		{
			// A zero stage index ends the objective list.
			if(questInfoClient.Data.StructObjective[i].ObjectiveStageIndex == 0)
				break;
			
			// 현재 맵은 넘어간다
			if(questInfoClient.Data.StructObjective[i].ObjectiveStageIndex == spotInfoClient.StageID)
				continue;
			
			// 현재 맵 이전의 클리어 된 맵은 넘어간다
			if( questInfoClient.Info.mClearStageID.Contains( questInfoClient.Data.StructObjective[i].ObjectiveStageIndex) == true)
				continue;
			
			// 여기부터는 다음 진행을 해야만할 스테이지
			SpotData spotData = Singleton<DataMgr>.Inst.GetSpotData( questInfoClient.Data.StructObjective[i].ObjectiveSpotIndex);
			if( spotData != null)
			{
				// The first remaining objective wins; its spot, quest and stage are stored for
				// OnClick_NextStage and OnClick_GambleHammer.
				setNextStagePopupInfo( spotData.Index, questInfoClient, questInfoClient.Data.StructObjective[i].ObjectiveStageIndex);
				_goNextStage.SetActive(true);
				break;
			}
		}
	}
	
	/// <summary>
	/// True only for a main spot whose stage has no next stage in the data tables; non-main spots
	/// are never treated as the end.
	/// </summary>
	private bool isEndMainSpot(SpotInfo_Client spotInfoClient)
	{
		// 따라서 결국, 현재 스팟이 메인이어야지만 다음 스테이지가 없을 수 있다
		if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot( spotInfoClient.Data.SpotType) == false)
			return false;
		
		StageData nextStageData = Singleton<DataMgr>.Inst.GetNextStageDataByIndex( spotInfoClient.StageID);
		if(nextStageData != null)
			return false;
		return true;
	}
	
	/// <summary>
	/// Returns the first in-progress quest with any objective on the given stage, or null.
	/// </summary>
	private QuestInfo_Client getMyQuestDataByStageID(int stageID)
	{
		// 완료된 클리어 스테이지는 퀘스트에 등록되어 있기 때문에 진행중 퀘스트만으로도 충분하다.
		List<QuestInfo_Client> questListIng = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListIng();
		for(int i=0; i<questListIng.Count; i++)
		{
			for(int j=0; j<questListIng[i].Data.StructObjective.Length; j++)
			{
				if(questListIng[i].Data.StructObjective[j].ObjectiveStageIndex != stageID)
					continue;
				return questListIng[i];
			}
		}
		// 해당 정보 없음!
		return null;
	}
	
	private void setNextStagePopupInfo(int nextSpotIndex, QuestInfo_Client nextQuestInfo, int nextStageIndex)
	{
		// 바로 다음 스테이지 정보를 보여준다
		_nextSpotIndex = nextSpotIndex;
		_nextQuestInfo = nextQuestInfo;
		_nextStageIndex = nextStageIndex;
	}
	
	/// <summary>
	/// Both navigation handlers stage a page, a popup and popup parameters on LobbyInfo for the
	/// FieldMapUI scene they load, then destroy the stage. Retry passes the current spot, no quest
	/// and the current stage ID.
	/// </summary>
	public void OnClick_RetryGame()
		{
			Debug.Log("##[Info]## 다시하기 버튼 연결");
			LobbyInfo.NextLobbyPage = UIWndMgr.GetPageName(BASE_PAGE.FieldMap);
			LobbyInfo.NextLobbyPopup = UIWndMgr.GetPopupName(BASE_POPUP.StartStage);
			LobbyInfo.NextLobbyPopupParamList = new object[]{
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(),
				null,
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID};
			ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadScene( "FieldMapUI", false, true);
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
		}
		
		public void OnClick_NextStage()
		{
			Debug.Log("##[Info]## 다음 스테이지 버튼 연결");
			LobbyInfo.NextLobbyPage = UIWndMgr.GetPageName(BASE_PAGE.FieldMap);
			LobbyInfo.NextLobbyPopup = UIWndMgr.GetPopupName(BASE_POPUP.StartStage);
			// The current spot is switched first so that GetCurrSpot in the parameter list returns
			// the next spot.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot( _nextSpotIndex);
			LobbyInfo.NextLobbyPopupParamList = new object[]{
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(),
				_nextQuestInfo,
				_nextStageIndex};
				
			ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadScene( "FieldMapUI", false, true);
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
		}
		
		public void OnClick_GambleHammer()
		{
			// Hands the reward lists and next-stage target to the parent; the next-stage fields
			// hold defaults when chackShowButton found none.
			_uiParent.ShowResultGambleHammer(ListAddItem, ListAddItem_Jewel, ListAddItem_Equip, _nextSpotIndex, _nextQuestInfo, _nextStageIndex);
		}
		
		public void OnClick_ToFieldmap()
		{
			// 필드맵으로 가는 것이므로 false를 줘서 결과창에 튕김 이벤트를 초기화한다
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsShowInspectByStageFailed = false;
			MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonToFieldMap();
		}
		
		public void OnClick_GambleHammerBtnLock()
		{
			// OK-only message box with no callback, shown from the lock overlay.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(
				Singleton<DataMgr>.Inst.GetStringNameData(106046), MODAL_TYPE.OK, null);
		}
	
	/// <summary>
	/// Estimates the gamble-hammer rate from the item count and drop-table weights, then refreshes
	/// the remaining gamble count from the server. Missing stage data logs and returns early. A
	/// null or error reply is reported and leaves the hammer-count widgets unchanged.
	/// </summary>
	private void showGambleInfo()
	{
		// 3. 결과창 처리할 작업 : GetItemMgr().GetItemInfoListByDeductMyInven로부터 얻어온 적재물 정보에서 겜블 해머 정보 처리
		int rangeLCount = (int)(this._countOfGetItems / 3.0f); // 중간값의 하한(out-of-range)
		int rangeRCount = (int)(this._countOfGetItems / 1.5f); // 중간값의 상한(boundary)
		SpotInfo_Client spotInfoClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		StageData stageData = Singleton<DataMgr>.Inst.GetStageData(spotInfoClient.StageID);
		if(stageData == null)
		{
			Debug.Log(Text.Str("##[Error] Not Find StageData : ", spotInfoClient.StageID));
			return;
		}
		StageDropData stageDropData = Singleton<DataMgr>.Inst.GetStageDropData(stageData.StageDropData_Index);
		
		ItemPocketData pocketData = null;
		float wieghtSum1 = 0.0f;
		float wieghtSum2 = 0.0f;
		
		// 분모 반환 (pocketdata의 rate max 합)
		CharacterSlot selectedSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;
		// Classes other than these three leave pocketData null, so wieghtSum1 stays 0 and the rate
		// comes out 0 when the shared pocket has weight.
		switch(selectedSlot.Data.CharacterClass)
		{
		case CharacterClass.Lambast:
			pocketData = Singleton<DataMgr>.Inst.GetItemPocketData( stageDropData.GHRare_PocketIndexForLambast);
			break;
		case CharacterClass.Phaedra:
			pocketData = Singleton<DataMgr>.Inst.GetItemPocketData( stageDropData.GHRare_PocketIndexForPhaedra);
			break;
		case CharacterClass.Reaper:
			pocketData = Singleton<DataMgr>.Inst.GetItemPocketData( stageDropData.GHRare_PocketIndexForReaper);
			break;
		}
		if(pocketData != null)
		{
			for(int sgi=0; sgi<pocketData.StructItemGroup.Length; sgi++)
			{
				// Groups with ItemIndex 0 are skipped and add no weight.
				if(pocketData.StructItemGroup[sgi].ItemIndex == 0)
					continue;
				wieghtSum1 += pocketData.StructItemGroup[sgi].Rate_Max;
			}
		}
		
		pocketData = Singleton<DataMgr>.Inst.GetItemPocketData( stageDropData.GHRare_PocketIndex);
		if(pocketData != null)
		{
			for(int sgi=0; sgi<pocketData.StructItemGroup.Length; sgi++)
			{
				if(pocketData.StructItemGroup[sgi].ItemIndex == 0)
					continue;
				wieghtSum2 += pocketData.StructItemGroup[sgi].Rate_Max;
			}
		}
		
		// The class pocket's share of the combined Rate_Max weights, in percent, times the mean of
		// the two bounds. For example, 3 items give bounds 1 and 2 (mean 1.5), and weights 30 and
		// 70 give 30% × 1.5 = 45.0%. If both sums are 0, the division yields NaN.
		float wieghtSum = (wieghtSum1 / (wieghtSum1 + wieghtSum2) * 100.0f) * ((rangeLCount + rangeRCount)/2f);
		_gainItemCount.text = _countOfGetItems.ToString("#,0");
		_gambleRate.text = wieghtSum.ToString("F1") + "%";
		
		// 겜블해머 데이터 갱신 시도
		Res_GambleHammer_GetInfo recvPacket;
		recvPacket = NetModule.GambleHammer_GetInfo();
		if(recvPacket == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
			return;
		}
		if( recvPacket.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( recvPacket.mResult);
			return;
		}
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount = recvPacket.mRemainGambleCnt;
		// With at least one remaining gamble the count label is shown; otherwise the ruby icon is
		// shown instead.
		bool hammerToo = (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount >= 1);
		_lblGambleHammerCount.enabled = hammerToo;
		_lblGambleHammerCount.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RemainGambleCount.ToString();
		_sprGambleRuby.enabled = !hammerToo;
	}
	
	/// <summary>
	/// Drops every serialized and cached reference. ListAddItem_Equip and ListAddItem_Jewel are the
	/// response's own list objects, so nulling their entries changes them for any other holder of
	/// those lists.
	/// </summary>
	private void OnDestroy()
	{
		_draggablePanel = null;
		_starGroup = null;
		_gainItemCount = null;
		_gambleRate = null;
		_curLv = null;
		_lvUpImg = null;
		_lvMaxImg = null;
		_expBar = null;
		_expTxt = null;
		_gainExp = null;
		_killCount = null;
		_multiKillCount = null;
		_comboCount = null;
		_clearTime = null;
		_rank2 = null;
		if(_sprRank2Star != null)
		{
			for(int i=0; i<_sprRank2Star.Length; i++)
			{
				_sprRank2Star[i] = null;
			}
		}
		_sprRank2Star = null;
		_lblrank2Text = null;
		_sprRank2Gold = null;
		_lblrank2Gold = null;
		_rank3 = null;
		if(_sprRank3Star != null)
		{
			for(int i=0; i<_sprRank3Star.Length; i++)
			{
				_sprRank3Star[i] = null;
			}
		}
		_sprRank3Star = null;
		_lblrank3Text = null;
		_sprRank3Ruby = null;
		_lblrank3Ruby = null;
		_goRetryStage = null;
		_goNextStage = null;
		_lblGambleHammerCount = null;
		_sprGambleRuby = null;
		if(ListAddItem != null)
		{
			for(int i=0; i<ListAddItem.Count; i++)
			{
				ListAddItem[i] = null;
			}
		}
		ListAddItem = null;
		if(ListAddItem_Jewel != null)
		{
			for(int i=0; i<ListAddItem_Jewel.Count; i++)
			{
				ListAddItem_Jewel[i] = null;
			}
		}
		ListAddItem_Jewel = null;
		if(ListAddItem_Equip != null)
		{
			for(int i=0; i<ListAddItem_Equip.Count; i++)
			{
				ListAddItem_Equip[i] = null;
			}
		}
		ListAddItem_Equip = null;
		_uiParent = null;
		if(_showRewardItemList != null)
		{
			for(int i=0; i<_showRewardItemList.Count; i++)
			{
				_showRewardItemList[i] = null;
			}
		}
		_showRewardItemList = null;
		_nextQuestInfo = null;
		if(_listOpenContentDetailInfo != null)
		{
			for(int i=0; i<_listOpenContentDetailInfo.Count; i++)
			{
				_listOpenContentDetailInfo[i] = null;
			}
		}
		_listOpenContentDetailInfo = null;
	}

	/// <summary>
	/// Plain item record whose mCnt starts at 1.
	/// </summary>
	public class ResultItemInfo
	{
		public long mIdx;
		public int mID;
		public ItemType Type;
		public short mCnt = 1;
	}
}
