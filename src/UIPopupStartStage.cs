/*
 * Shows the pre-battle popup for one stage and starts it. Init reads the spot, an optional quest
 * and the stage ID, then fills the name, description, stamina cost and recommended stats. For main
 * stages it also fills the stars and combo reward, and for every stage the class-specific reward
 * list and the repeat-battle button. OnGameStart checks stamina, inventory and goods caps before
 * RealGameStart, which asks the server to start main and sub stages and hands the stage's scene to
 * the loader. _stageData, _targetStageID and _questInfoClient are set in Init and read by the
 * start and repeat handlers, so Init must succeed first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupStartStage : BasePopup
{
	//Start + NGUI
	[SerializeField] private UILabel _lblStageName;
	[SerializeField] private UILabel _lblStageDesc;
	[SerializeField] private UISprite _sprStageDescBG;
	[SerializeField] private GameObject _goDifficult;
	[SerializeField] private UILabel _recommandAttack;
	[SerializeField] private UILabel _myAttack;
	[SerializeField] private UILabel _recommandArmor;
	[SerializeField] private UILabel _myArmor;
	[SerializeField] private UILabel _noticeEquipEnhance;
	[SerializeField] private UILabel _lblStaminaCost;
	[SerializeField] private UIStarGroup _clearLevel;
	[SerializeField] private GameObject _goRepeatBattleBtn;
	[SerializeField] private UISprite _sprRepeatBattleDisable; //ビギナー等持ってない場合に出す。
	[SerializeField] private UIToggle _toggleTabClearReward;			//Tabで切り替え
	[SerializeField] private UIToggle _toggleTabGambleHammerReward;		//Tabで切り替え
	[SerializeField] private UIGrid _gridRewardItemIcon;
	/// <summary>
	/// Passed by ref to GlobalFunction.ShowAcquireItemList, which may replace it; it is null until
	/// the first list is shown.
	/// </summary>
	private List<UIGameItemSimpleIconInfo> _listRewardItem;				//Goods or Item or Equip SimpleIcon
	[SerializeField] private GameObject _goComboReward;
	[SerializeField] private GameObject _goComboRewardContent;
	[SerializeField] private UICtrlStageCombo _uiCtrlStageCombo;		//Goods or Item or Equip に関わらず動作
	[SerializeField] private UIGameItemSimpleIconInfo _itemIconCombo;
	[SerializeField] private UISprite _sprComboRewardBlock;
	[SerializeField] private GameObject _goGold;
	[SerializeField] private GameObject _goExp;
	//End + NGUI

	private QuestInfo_Client _questInfoClient;

	private int _targetStageID;
	private StageData _stageData;
	private ItemPocketData _itemPocketData;
	private ItemPocketData _itemPocketDataByGambleHammer;
	/// <summary>
	/// Re-entry guard for RealGameStart: set before the server request and cleared once it answers,
	/// for main and sub stages only.
	/// </summary>
	private bool _isOnClick_OnGameStart;

	/// <summary>
	/// Serialized layout defaults that the Inspector can override; the two difficulty positions
	/// default to the origin.
	/// </summary>
	[SerializeField] private int		_mainSpot_WidthStoryText = 600;
	[SerializeField] private int		_mainSpot_WidthStoryBG = 630;
	[SerializeField] private Vector3	_mainSpot_PosDifficult = Vector3.zero;
	[SerializeField] private int   		_subSpot_WidthStoryText = 1100;
	[SerializeField] private int		_subSpot_WidthStoryBG = 1142;
	[SerializeField] private Vector3	_subSpot_PosDifficult = Vector3.zero;
	
	/// <summary>
	/// Whether repeat battle may start; checkAutoRepeat sets it to false and recomputes it on every
	/// Init.
	/// </summary>
	private bool _isRepeatBattle = true;

	/// <summary>
	/// paramList holds spot info, quest info (which may be null) and the stage ID as an int. A null
	/// spot, a stage ID of 0 or unknown stage data returns false. Any exception, such as a list
	/// shorter than three entries or a non-int ID, is logged and also returns false.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try // UIのせいで落ちるときがある
		{
			SpotInfo_Client spotInfoClient = (paramList[0] != null) ? (SpotInfo_Client)paramList[0] : null;
			if (spotInfoClient == null)
				return false;
			
			_questInfoClient = (QuestInfo_Client)paramList[1];
			
			_targetStageID = (int)paramList[2];
			if (_targetStageID == 0)
				return false;
			
			_stageData = Singleton<DataMgr>.Inst.GetStageData(_targetStageID);
			if (_stageData == null)
				return false;

			
			//リピートバトルの場合：リピートモードを設定しておく。
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle == true)
			{
				// When GameMgr is already in repeat mode, repeat battle restarts for this stage
				// before any UI is filled.
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StartRepeatBattle(_stageData);
			}			
			
			//ここからNGUIの情報をセット
			_toggleTabClearReward.gameObject.SetActive(true);
			// The clear-reward tab always starts selected. The gamble hammer tab is shown only
			// when the stage enables it.
			_toggleTabClearReward.value = true;
			_toggleTabGambleHammerReward.gameObject.SetActive(_stageData.EnableGH);

			if (_stageData.StageType == STAGETYPE.MAIN) // add episode title to stage title
			{
				// Main stages prefix the episode and stage numbers, e.g. StageNo1 3 and StageNo2 5
				// put "[3-5] " before the name.
				_lblStageName.text = string.Format("[{0}-{1}] {2}", spotInfoClient.Data.StageNo1, spotInfoClient.Data.StageNo2, Singleton<DataMgr>.Inst.GetStringNameData(_stageData.StringIndex));
			}
			else
			{
				_lblStageName.text = Singleton<DataMgr>.Inst.GetStringNameData(_stageData.StringIndex);	
			}
			
			_lblStageDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(_stageData.StringIndex);			
			// The cost shown is try plus clear stamina, the same sum OnGameStart compares with
			// Stamina, e.g. TryAP 2 and ClearAP 4 cost 6.
			_lblStaminaCost.text = Text.Str(new object[] { "x ", _stageData.TryAP + _stageData.ClearAP });

			// _goGold and _goExp are optional, and each is shown only for its matching spot type.
			if(_goGold != null)
				_goGold.SetActive(spotInfoClient.Data.SpotType == SPOTTYPE.MAIN_GOLD);

			if(_goExp != null)
				_goExp.SetActive(spotInfoClient.Data.SpotType == SPOTTYPE.MAIN_EXP);

			setDifficult(); //ステージ推奨設定だけなので、処理済みキャラのデータを視認するだけでOK。
			// Main stages show the clear stars with the 2- and 3-star time limits and the spot's
			// clear level, plus the combo panel and the narrower widths (600 and 630 by default).
			if (_stageData.StageType == STAGETYPE.MAIN)
			{
				NGUITools.SetActive(_clearLevel.gameObject, true);
				_clearLevel.SetClearTime(_stageData.ClearTime_2Star, _stageData.ClearTime_3Star);
				_clearLevel.ShowStar(spotInfoClient.Info.mClearLevel);

				comboReward(_stageData);

				// This runs after comboReward, so the combo frame stays visible even when
				// comboReward hid its content.
				_goComboReward.SetActive(true);

				//position change - change pos
				_goDifficult.transform.localPosition = _mainSpot_PosDifficult;
				_lblStageDesc.width = _mainSpot_WidthStoryText;
				_sprStageDescBG.width = _mainSpot_WidthStoryBG;
			}
			else
			{
				// Other stage types hide the stars and combo panel and widen the description (1100
				// and 1142 by default).
				NGUITools.SetActive(_clearLevel.gameObject, false);
				_goComboReward.SetActive(false);

				//position change - origin Pos
				_goDifficult.transform.localPosition = _subSpot_PosDifficult;
				_lblStageDesc.width = _subSpot_WidthStoryText;
				_sprStageDescBG.width = _subSpot_WidthStoryBG;
			}
			
						
			//報酬アイテム表示（クリア報酬、ガンブル報酬）
			int index = 0;
			// Picks the per-class entry of StructDROP and StructFREEGH: 0 by default, 1 for
			// Phaedra, 2 for Reaper, so a Reaper reads StructDROP[2].
			if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Phaedra)
			{
				index = 1;
			}
			else if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Reaper)
			{
				index = 2;
			}
			
			_itemPocketData = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructDROP[index].Drop_PocketIndex);
			_itemPocketDataByGambleHammer = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructFREEGH[index].FreeGH_PocketIndex);			
			// The clear-reward list is shown first to match the selected tab.
			updateUIforDesireItemList(_itemPocketData, 8);
			
			// Must come after _stageData is set, because checkAutoRepeat reads its StageType.
			checkAutoRepeat();
			
			return true;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	//Stage Combo Reward
	private bool isShowComboReward(StageData stageData)
	{
		// Returns true as soon as any ComboGoal entry is non-zero; an empty or all-zero array
		// means no combo reward.
		for(int i=0;i<stageData.ComboGoal.Length; i++)
		{
			if( stageData.ComboGoal[i] != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// With no goal, only the content is hidden. Otherwise the panel is shown, with the block
	/// sprite when GetCurrSpotByComboClear returns 1. The progress control is shown only if
	/// InitStageCombo accepts the stage. The reward icon comes from the stage's reward type, amount
	/// and item index.
	/// </summary>
	private void comboReward(StageData stageData)
	{
		if (isShowComboReward(stageData) == false)
		{
			_goComboRewardContent.SetActive(false);
			return;
		}
		_goComboReward.SetActive(true);
		_goComboRewardContent.SetActive(true);

		_sprComboRewardBlock.gameObject.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpotByComboClear() == 1? true:false);

		//コンボゴールが最後まで行ったかを見ることで、progBarも表示する。
		if(_uiCtrlStageCombo != null)
		{
			int comboIndex = 0;
			if (_uiCtrlStageCombo.InitStageCombo (_stageData, 
			                                     ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpotByComboClear() == 1? true:false,
			                                     ref comboIndex) == true) 
			{
				_uiCtrlStageCombo.gameObject.SetActive (true);
			} 
			else 
			{
				_uiCtrlStageCombo.gameObject.SetActive (false);
			}
		}
				
		_itemIconCombo.InitByRewardType(stageData.RewardType, stageData.ComboReward_Amount, 0, stageData.ComboReward_ItemIndex);
	}
	//Stage Combo Reward

	private void setDifficult()
	{
		// Reads the active character's attack and armor after ApplyEquippedItemsToCharProp runs
		// with no character and -1 IDs. UIPopupUserCompare makes the same call after evaluating
		// another user.
		ItemMgr.ApplyEquippedItemsToCharProp(null, -1, -1, null, null);
		float attackPower = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false, false, false);
		float armor = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false, false, false);

		_myAttack.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK, attackPower);
		_myArmor.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR, armor);

		if (_stageData != null)
		{
			// Recommended ranges are compared with the rounded own values, e.g. attack 1234.6
			// becomes 1235. The two minimums also feed the enhancement hint.
			GameUIMgr.SetCPTextWithColor(ref _recommandAttack, _stageData.RecommendedAttack_Min, _stageData.RecommendedAttack_Max, Mathf.RoundToInt(attackPower));
			GameUIMgr.SetCPTextWithColor(ref _recommandArmor, _stageData.RecommendedArmor_Min, _stageData.RecommendedArmor_Max, Mathf.RoundToInt(armor));
			_noticeEquipEnhance.text = GameUIMgr.GetCommentEnhanceGuide(_stageData.RecommendedAttack_Min, Mathf.RoundToInt(attackPower), _stageData.RecommendedArmor_Min, Mathf.RoundToInt(armor));
		}
		else
		{
			_recommandAttack.text	= string.Empty;
			_recommandArmor.text	= string.Empty;
			_noticeEquipEnhance.text = string.Empty;

		}
	}

	/// <summary>
	/// Reruns only setDifficult when the popup is back on top; the rest of the UI is left as it
	/// was.
	/// </summary>
	public override void OnTop()
	{
		setDifficult();
	}

	/// <summary>
	/// Does nothing for a missing pocket, leaving the previous icons on screen. Otherwise it
	/// rebuilds the icons from the pocket's item groups and repositions the grid.
	/// </summary>
	private void updateUIforDesireItemList(ItemPocketData itemPocketData, int limitCnt = 8)
	{
		if (itemPocketData == null)
			return;
		
		GlobalFunction.ShowAcquireItemList(8, _gridRewardItemIcon.transform, ref _listRewardItem, itemPocketData.StructITEMGROUP);

		_gridRewardItemIcon.Reposition();
	}

	/// <summary>
	/// Both tab handlers swap the shared icon grid between the clear pocket and the gamble hammer
	/// pocket loaded in Init.
	/// </summary>
	public void OnClick_ClearRewardItemInfo()
	{
		updateUIforDesireItemList(_itemPocketData, 8);
	}

	public void OnClick_GambleHammerRewardItemInfo()
	{
		updateUIforDesireItemList(_itemPocketDataByGambleHammer, 8);
	}

	public void OnGameStart()
	{
		// The checks run in order and any failure stops the start. First, stamina below the try
		// plus clear cost (a cost of 6 with Stamina 5 shows the shortage box); then a full
		// inventory; then gold or ruby at their cap.
		if (_stageData.TryAP + _stageData.ClearAP > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxStaminaInSufficient();
			return;
		}

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() == true)
		{
			return;
		}

		// When this returns true, the start waits on the message box; deleCheckFullGoods starts
		// the stage only on YES.
		if(GlobalFunction.CheckFullGoodsByContentAction(new DelegateMsgBoxResult(deleCheckFullGoods), new REWARDTYPE[]{REWARDTYPE.GOLD, REWARDTYPE.RUBY} ))
		{
			return;
		}

		RealGameStart();		
	}

	private void deleCheckFullGoods(MSGBOX_RESULT result)
	{
		if(result == MSGBOX_RESULT.YES_BTN)
		{
			RealGameStart();
		}
		return;
	}
	
	/// <summary>
	/// Public and also reached from the goods dialog, so the flag blocks a second request while one
	/// is running.
	/// </summary>
	public void RealGameStart ()
	{
		if (_isOnClick_OnGameStart)
			return;
		_isOnClick_OnGameStart = true;
		// Only these two types call the server, sending quest index 0 when no quest is attached;
		// other types go straight to the local setup and loading.
		if (_stageData.StageType == STAGETYPE.MAIN || _stageData.StageType == STAGETYPE.SUB)
		{
			// Only main and sub stages ask the server to start. On success the server's drop list
			// and remaining stamina replace the local ones, and an earlier stage's pickups are let go.
			masquerade_netmodule.Res_Stage_StartGame res = NetModule.Stage_StartGame(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data.Index, _targetStageID, (_questInfoClient != null ? _questInfoClient.Data.Index : 0));
			// Cleared before the result is checked, so a failed or disconnected request can be
			// retried. For other stage types the flag stays set, and later calls on this instance
			// return at once.
			_isOnClick_OnGameStart = false;
			if (res == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			if (res.mResult != (int)ERROR_TYPE.ERROR_OK)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
				return;
			}
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ListDropItemInfo = res.mlistDropItem;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().DropItemList.Clear();
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = res.mStamina;
		}
		// Set for every stage type before loading; QuestID stays -1 without a quest.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().StageID = _targetStageID;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.Normal;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.QuestID = -1;
		if (_questInfoClient != null)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.QuestID = _questInfoClient.Data.Index;
		}

		int iTutorialID = 0;
		// Only stage 1-1 passes a tutorial ID to the loader; every other stage passes 0.
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsCurrSpotByStageNo(1, 1) == true)
		{
			iTutorialID = 10014; //Next Tutorial 14 - UIMGR script
		}
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(_stageData.BackGroundScene_Name, _stageData.Prefap_Name, true, OPERATIONPOINT.Max, iTutorialID);
	}
	
	/// <summary>
	/// Returns with repeat disallowed when either reference is missing.
	/// </summary>
	private void checkAutoRepeat()
	{
		// Button and mark are hidden when the server formula is 0, the stage is a tutorial, or the
		// current spot is unknown or not a main spot.
		_isRepeatBattle = false;

		if(_goRepeatBattleBtn == null || _sprRepeatBattleDisable == null)
		{
			return;
		}
		
		//formula db - server data
		if(Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.BREPEATBATTLE) == 0)
		{
			_goRepeatBattleBtn.SetActive(false);
			_sprRepeatBattleDisable.gameObject.SetActive(false);
			return;
		}

		if(_stageData.StageType == STAGETYPE.TUTORIAL)
		{
			// hide
			_goRepeatBattleBtn.SetActive(false);
			_sprRepeatBattleDisable.gameObject.SetActive(false);
			return;
		}

		//get current spot
		SpotInfo_Client spotInfoClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		// The button follows the player's current spot in GameMgr, not the spot passed to Init.
		if(spotInfoClient == null || spotInfoClient.Info == null)
		{
			_goRepeatBattleBtn.SetActive(false);
			_sprRepeatBattleDisable.gameObject.SetActive(false);
			return;
		}	
		SpotData spotData = Singleton<DataMgr>.Inst.GetSpotData(spotInfoClient.Info.mSpotID);

		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(spotData.SpotType) == false)
		{
			//メインスポットではない場合・・・。非表示
			_goRepeatBattleBtn.SetActive(false);
			_sprRepeatBattleDisable.gameObject.SetActive(false);
			return;
		}

		//Case : Main Stage
		_isRepeatBattle = true;

		_goRepeatBattleBtn.SetActive(true);
		// On a main spot the button shows, but repeat is allowed only above clear level 2. Level 2
		// shows the disable mark; level 3 hides it.
		if(spotInfoClient.Info.mClearLevel <= 2)
		{
			_isRepeatBattle = false;
		}

		//リピート用無効マークは条件を満たしていない場合のみ表示
		_sprRepeatBattleDisable.gameObject.SetActive(!_isRepeatBattle);		
	}

	/// <summary>
	/// Shows a message and stops when checkAutoRepeat did not allow repeat.
	/// </summary>
	public void OnClick_RepeatBattle()
	{
		if(!_isRepeatBattle)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(104032, MODAL_TYPE.OK);
			return;
		}		
		
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StartRepeatBattle(_stageData);
	}

	private void refreshUI()
	{
	}

	private void onChangePresetCP(int cp)
	{
	}

	/// <summary>
	/// Drops the references to scene objects and data, clearing each list entry before the list
	/// itself.
	/// </summary>
	private void OnDestroy()
	{
		_lblStageName = null;
		_lblStageDesc = null;
		_sprStageDescBG = null;
		_goDifficult = null;
		_recommandAttack = null;
		_myAttack = null;
		_recommandArmor = null;
		_myArmor = null;
		_noticeEquipEnhance = null;
		_lblStaminaCost = null;
		_clearLevel = null;
		_goRepeatBattleBtn = null;
		_sprRepeatBattleDisable = null;
		_toggleTabClearReward		= null;		
		_toggleTabGambleHammerReward	= null;		
		_gridRewardItemIcon	= null;
	
		if(_listRewardItem != null)
		{
			for(int i=0; i< _listRewardItem.Count; i++)
			{
				_listRewardItem[i] = null;
			}
		}
		_listRewardItem	= null;


		_goComboReward		= null;		
		_goComboRewardContent = null;
		_uiCtrlStageCombo		= null;		
		_itemIconCombo		= null;		
		_sprComboRewardBlock	= null;		
		
		_questInfoClient = null;
		_stageData = null;		
		_itemPocketData = null;
		_itemPocketDataByGambleHammer = null;
	}
}
