/*
 * A row of the corps battle list. Init fills it from a server CorpBattleInfo and its
 * CorpsBattleData and picks what to show by mStatus. Update counts the remaining time down each
 * frame. The two click handlers open the start or reward popup. Status 1 shows progress and the
 * entry cost, status 3 the boss message, statuses 2 and 4 the reward button without a timer, and
 * any other status the timer with another button text.
 */
using System;
using UnityEngine;

public class UICorpsInfo : UIScrollListBase
{
	[SerializeField]
	private UILabel _lblCorpsName;

	[SerializeField]
	private UILabel _lblLevel;

	[SerializeField]
	private UILabel _lblRemainTime;

	[SerializeField]
	private GameObject _grpProgress;

	[SerializeField]
	private UIProgressBar _progressRate;

	[SerializeField]
	private UILabel _lblProgressText;

	[SerializeField]
	private UILabel _lblDiscoverer;

	[SerializeField]
	private GameObject _appearBossMsg;

	[SerializeField]
	private GameObject _grpCost;

	[SerializeField]
	private GameObject _grpFree;

	[SerializeField]
	private GameObject _grpRewardBoss;

	[SerializeField]
	private UILabel _lblRubyCost;

	[SerializeField]
	private UILabel _lblBtnText;

	[SerializeField]
	private UISprite _sprBossImage;

	[SerializeField]
	private UISprite _sprClearImage;

	[SerializeField]
	private GameObject _newImage;

	private GameObject _parentUI;

	private float _remainTime;

	private masquerade_netmodule.CorpBattleInfo _corpsBattleInfo;

	private void OnDestroy()
	{
		_lblCorpsName = null;
		_lblLevel = null;
		_lblRemainTime = null;
		_grpProgress = null;
		_progressRate = null;
		_lblProgressText = null;
		_lblDiscoverer = null;
		_appearBossMsg = null;
		_grpCost = null;
		_grpFree = null;
		_grpRewardBoss = null;
		_lblRubyCost = null;
		_lblBtnText = null;
		_sprBossImage = null;
		_sprClearImage = null;
		_newImage = null;
		_parentUI = null;
		_corpsBattleInfo = null;
	}

	public bool Init(GameObject parentUI, masquerade_netmodule.CorpBattleInfo corpsBattleInfo, bool isNew)
	{
		try
		{
			_parentUI = parentUI;
			_corpsBattleInfo = corpsBattleInfo;
			// When the battle ID has no table data, Init returns false with the parent and info
			// already stored but the visuals unfilled.
			CorpsBattleData corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(_corpsBattleInfo.mCorpBattleID);
			if (corpsBattleData == null)
			{
				return false;
			}
			_newImage.gameObject.SetActive(isNew);
			NPCData nPCData = Singleton<DataMgr>.Inst.GetNPCData(corpsBattleData.BossIndex);
			// String 112103 is used as a format whose placeholder takes the boss NPC's name, or an
			// empty string when the NPC is unknown.
			_lblCorpsName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112103), (nPCData != null) ? Singleton<DataMgr>.Inst.GetStringNameData(nPCData.StringIndex) : string.Empty);
			_sprBossImage.spriteName = corpsBattleData.ResourceName;
			_lblLevel.text = Singleton<DataMgr>.Inst.GetStringNameData(corpsBattleData.RankStringIndex);
			_grpProgress.SetActive(_corpsBattleInfo.mStatus == 1);
			_appearBossMsg.SetActive(_corpsBattleInfo.mStatus == 3);
			if (_corpsBattleInfo.mStatus == 1)
			{
				_sprBossImage.gameObject.SetActive(_corpsBattleInfo.mRemainNPCCnt > 0);
				_sprClearImage.gameObject.SetActive(_corpsBattleInfo.mRemainNPCCnt <= 0);
				// The bar shows the remaining NPCs over the total, so 3 left of 10 gives 0.3.
				_progressRate.value = (float)_corpsBattleInfo.mRemainNPCCnt / corpsBattleData.MonsterNumber;

				_lblProgressText.text = Text.Str(_corpsBattleInfo.mRemainNPCCnt, "/", corpsBattleData.MonsterNumber);
			}
			else
			{
				_sprBossImage.gameObject.SetActive(true);
				_sprClearImage.gameObject.SetActive(false);
			}
			_lblDiscoverer.text = _corpsBattleInfo.mOwnerNickname;
			// Update treats this as seconds and counts it down.
			_remainTime = _corpsBattleInfo.mRemainTime;
			if (_corpsBattleInfo.mStatus == 1)
			{
				_lblRemainTime.gameObject.SetActive(true);
				// A mFirstJoin of 0 shows the cost group with the formula's ruby price, and any
				// other value shows the free group.
				_grpCost.SetActive(_corpsBattleInfo.mFirstJoin == 0);
				_grpFree.SetActive(_corpsBattleInfo.mFirstJoin != 0);
				_grpRewardBoss.SetActive(false);
				if (_corpsBattleInfo.mFirstJoin == 0)
				{
					_lblRubyCost.text = Singleton<DataMgr>.Inst.GetFormulaValue(Formula.BattleCorps_Replay_Ruby).ToString("#,0");
				}
			}
			else if (_corpsBattleInfo.mStatus == 2 || _corpsBattleInfo.mStatus == 4)
			{
				_lblRemainTime.gameObject.SetActive(false);
				_grpCost.SetActive(false);
				_grpFree.SetActive(false);
				_grpRewardBoss.SetActive(true);
				_lblBtnText.text = Singleton<DataMgr>.Inst.GetStringNameData(112108);
			}
			else
			{
				// Status 3 and any unlisted status reach this branch.
				_lblRemainTime.gameObject.SetActive(true);
				_grpCost.SetActive(false);
				_grpFree.SetActive(false);
				_grpRewardBoss.SetActive(true);
				_lblBtnText.text = Singleton<DataMgr>.Inst.GetStringNameData(112123);
			}
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	private void Update()
	{
		// The countdown stops once the time reaches zero or below, and the label keeps its last
		// text.
		if (_remainTime > 0f)
		{
			_remainTime -= Time.deltaTime;
			if (_remainTime >= 3600f)
			{
				// From an hour up, the time shows as whole hours rounded up, so 5400 s shows 2.
				// Below an hour it shows as whole minutes rounded up, so 90 s shows 2.
				_lblRemainTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112105), (int)Math.Ceiling(_remainTime / 3600f));
			}
			else
			{
				_lblRemainTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112106), (int)Math.Ceiling(_remainTime / 60f));
			}
		}
	}

	public void OnClick_FreeClear()
	{
		if (!(_parentUI == null))
		{
			// Statuses 1 and 3 open the start popup. Other statuses open the reward popup, and
			// only while the inventory is not full.
			if (_corpsBattleInfo.mStatus == 1 || _corpsBattleInfo.mStatus == 3)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.CorpsBattleStart, _corpsBattleInfo);
			}
			else if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.CorpsBattleReward, _corpsBattleInfo.mCorpBattleID, _corpsBattleInfo.mCorpBattleIdx);
			}
		}
	}

	public void OnClick_CostClear()
	{
		// Unlike OnClick_FreeClear, this opens the start popup for any status and without the
		// parent check.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.CorpsBattleStart, _corpsBattleInfo);
	}
}
