/*
 * Shows a two-tab corps battle popup: one tab lists rank rows the player can summon a battle from,
 * the other lists battles fetched from the server into the lobby manager's shared list. Init loads
 * the rank rows, fetches and sorts the battle list, then picks a tab. Each tab switch rebinds that
 * tab's recycle panel through a per-row callback and refreshes both tab badges. Summoning calls
 * the server, fetches the list again and moves to the playing tab. Leaving a tab or closing the
 * popup hands the badge manager the list it needs.
 */
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

public class UICorpsBattle : BasePopup
{
	/// <summary>
	/// None means no tab has been shown yet, so whichever tab handler runs first builds its panel
	/// fully.
	/// </summary>
	public enum TabType
	{
		None,
		TAB_Summon,
		TAB_Playing
	}

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanel_CorpsBattleSummon;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanel_CorpsBattlePlaying;

	[SerializeField]
	private UIToggle _toggleCorpsBattleSummon;

	[SerializeField]
	private UIToggle _toggleCorpsBattlePlaying;

	[SerializeField]
	private GameObject _goBadgeCorpsBattleSummon;

	[SerializeField]
	private GameObject _goBadgeCorpsBattlePlaying;

	private TabType _curTabType;

	/// <summary>
	/// Summonable rank rows from the data manager, loaded once and kept across Init calls; a row's
	/// index here is both its summon panel index and the index onSummonCorpsBattle receives.
	/// </summary>
	private List<CorpsBattleRankData> _summonkList;

	/// <summary>
	/// Time.unscaledTime recorded when the battle list was last fetched; each playing row receives
	/// it together with its entry.
	/// </summary>
	public float _saveRemainRealTime;

	private void OnDestroy()
	{
		_dragPanel_CorpsBattlePlaying = null;
		_dragPanel_CorpsBattleSummon = null;
	}

	/// <summary>
	/// Returns false when rank data is missing, the list fetch fails or an exception is thrown,
	/// which is logged first.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			if (paramList != null && paramList.Length > 0)
			{
				// paramList[0] must unbox to TabType or its underlying int; anything else throws
				// and Init returns false through the catch.
				_curTabType = (TabType)paramList[0];
			}
			if (_summonkList == null)
			{
				_summonkList = Singleton<DataMgr>.Inst.GetListCorpsBattleRankData();
			}
			if (_summonkList == null)
			{
				return false;
			}
			if (!netModuleCorpsBattle_GetList())
			{
				return false;
			}
			// If the current user owns any listed battle, the playing tab replaces the requested
			// tab.
			if (MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle.Find((CorpBattleInfo data) => data.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx) != null)
			{
				_curTabType = TabType.TAB_Playing;
			}
			switch (_curTabType)
			{
			case TabType.None:
			case TabType.TAB_Summon:
				// Resetting to None first is required because each handler returns at once when
				// the current tab already equals its target, so the panel would never be built.
				// Starting from None also skips the badge bookkeeping that runs when leaving a
				// real tab.
				_curTabType = TabType.None;
				OnClick_TabCorpsBattleSummon();
				break;
			case TabType.TAB_Playing:
				_curTabType = TabType.None;
				OnClick_TabCorpsBattlePlaying();
				break;
			}
			// Unity's Invoke finds the method by its name string after 0.1 s, so renaming
			// invokeCheckAutoEquipPopup means this call no longer reaches it.
			Invoke("invokeCheckAutoEquipPopup", 0.1f);
			return true;
		}
		catch (System.Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
		return false;
	}

	private void invokeCheckAutoEquipPopup()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
	}

	/// <summary>
	/// Shows a disconnected box on a null response or a server error box on a nonzero result,
	/// returning false for both. On success it replaces the lobby manager's shared list, sorts it
	/// in place and stores the ticket count and fetch time. The playing panel is not rebound here,
	/// so callers must do that to show the new list.
	/// </summary>
	private bool netModuleCorpsBattle_GetList()
	{
		Res_CorpsBattle_GetList res_CorpsBattle_GetList = NetModule.CorpsBattle_GetList();
		if (res_CorpsBattle_GetList == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		if (res_CorpsBattle_GetList.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_CorpsBattle_GetList.mResult);
			return false;
		}
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcCurrency", CURRENCY.CORPSBATTLETICKET);
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle = res_CorpsBattle_GetList.mCorpsBattleTicket;
		MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle = res_CorpsBattle_GetList.mListCorpBattleInfo;
		sortCorpsBattleList(MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle);
		_saveRemainRealTime = Time.unscaledTime;
		return true;
	}

	/// <summary>
	/// Summon panel row callback. The row is hidden first so that a recycled row stays hidden when
	/// its index is out of range, the component is missing or its Init fails.
	/// </summary>
	private void delegateCorpsBattleList(UIListItem item, int index)
	{
		item.Target.gameObject.SetActive(false);
		if (index < 0 || index >= _summonkList.Count)
		{
			return;
		}
		UIScrollCorpsBattleSummon component = item.Target.gameObject.GetComponent<UIScrollCorpsBattleSummon>();
		if (!(component == null) && component.Init(base.gameObject, _summonkList[index]))
		{
			item.Target.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Playing panel row callback with the same hide-first rule; it indexes the shared lobby list
	/// and passes the fetch time.
	/// </summary>
	private void delegatePlayingList(UIListItem item, int index)
	{
		item.Target.gameObject.SetActive(false);
		if (index < 0 || index >= MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle.Count)
		{
			return;
		}
		UIScrollCorpsBattlePlaying component = item.Target.gameObject.GetComponent<UIScrollCorpsBattlePlaying>();
		if (!(component == null) && component.Init(base.gameObject, MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle[index], _saveRemainRealTime))
		{
			item.Target.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sorts in place. The current user's own battles come first, ordered by mRemainTime ascending
	/// whatever their status. Other battles are grouped by mStatus in the order 1, 2, 3, then any
	/// other value, and ordered by mRemainTime ascending within a group. Example: others with
	/// status/remain 2/50, 1/90 and 1/30 end up as 1/30, 1/90, 2/50.
	/// </summary>
	private void sortCorpsBattleList(List<CorpBattleInfo> list)
	{
		list.Sort(delegate(CorpBattleInfo a, CorpBattleInfo b)
		{
			if (a.mOwnerUserIdx != ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx && b.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx)
			{
				return 1;
			}
			if (a.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx && b.mOwnerUserIdx != ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx)
			{
				return -1;
			}
			if (a.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx && b.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx)
			{
				return a.mRemainTime.CompareTo(b.mRemainTime);
			}
			// Past this point neither battle belongs to the user; a positive result places a after
			// b.
			if (b.mStatus == 1)
			{
				if (a.mStatus == 1)
				{
					return a.mRemainTime.CompareTo(b.mRemainTime);
				}
				if (a.mStatus == 2)
				{
					return 1;
				}
				if (a.mStatus == 3)
				{
					return 1;
				}
				return 1;
			}
			if (b.mStatus == 2)
			{
				if (a.mStatus == 1)
				{
					return -1;
				}
				if (a.mStatus == 2)
				{
					return a.mRemainTime.CompareTo(b.mRemainTime);
				}
				if (a.mStatus == 3)
				{
					return 1;
				}
				return 1;
			}
			if (b.mStatus == 3)
			{
				if (a.mStatus == 1)
				{
					return -1;
				}
				if (a.mStatus == 2)
				{
					return -1;
				}
				if (a.mStatus == 3)
				{
					return a.mRemainTime.CompareTo(b.mRemainTime);
				}
				return 1;
			}
			// b's status is outside 1 to 3, so a goes first unless its status is outside that
			// range as well.
			if (a.mStatus == 1 || a.mStatus == 2 || a.mStatus == 3)
			{
				return -1;
			}
			return a.mRemainTime.CompareTo(b.mRemainTime);
		});
	}

	/// <summary>
	/// Out-of-range indexes are ignored. The row's Rank is cast to byte, so a rank above 255 keeps
	/// only its low byte.
	/// </summary>
	private void onSummonCorpsBattle(int index)
	{
		if (index < 0 || index >= _summonkList.Count)
		{
			return;
		}
		Res_CorpsBattle_Open res_CorpsBattle_Open = NetModule.CorpsBattle_Open((byte)_summonkList[index].Rank);
		if (res_CorpsBattle_Open == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if (res_CorpsBattle_Open.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_CorpsBattle_Open.mResult);
			return;
		}
		// The ticket count is stored before the data lookups, so it is kept even when the returned
		// battle id has no data and the method stops early.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle = res_CorpsBattle_Open.mRemainCorpsBattleTicketCnt;
		CorpsBattleData corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(res_CorpsBattle_Open.mCorpsBattleID);
		if (corpsBattleData == null)
		{
			return;
		}
		// The rank name falls back to the numeric rank when no rank row matches; rank 3 then shows
		// as "3".
		string text = corpsBattleData.Rank.ToString();
		CorpsBattleRankData corpsBattleRankData = Singleton<DataMgr>.Inst.GetCorpsBattleRankData(corpsBattleData.Rank);
		if (corpsBattleRankData != null)
		{
			text = Singleton<DataMgr>.Inst.GetStringNameData(corpsBattleRankData.StringIndex);
		}
		NPCData nPCData = Singleton<DataMgr>.Inst.GetNPCData(corpsBattleData.BossIndex);
		// The confirmation box appears only when the boss NPC is found; template 112144 gets the
		// boss name as its first argument and the rank name as its second.
		if (nPCData != null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112144), Singleton<DataMgr>.Inst.GetStringNameData(nPCData.StringIndex), text), MODAL_TYPE.OK);
		}
		// The list is fetched again so the new battle appears. The switch rebinds the playing
		// panel only when the playing tab is not already current.
		netModuleCorpsBattle_GetList();
		OnClick_TabCorpsBattlePlaying();
	}

	/// <summary>
	/// Removes the expired entry from the shared list and rebinds the playing panel to the smaller
	/// count; index must be a valid list position or RemoveAt throws.
	/// </summary>
	private void onTimeEndCorpBattleInfo(int index)
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle.RemoveAt(index);
		_dragPanel_CorpsBattlePlaying.Init(MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle.Count, delegatePlayingList);
	}

	/// <summary>
	/// Coming from the playing tab, this first gives the badge manager the current playing list;
	/// clicking the tab that is already active does nothing.
	/// </summary>
	public void OnClick_TabCorpsBattleSummon()
	{
		if (_curTabType != TabType.TAB_Summon)
		{
			if (_curTabType == TabType.TAB_Playing)
			{
				Singleton<UIBadgeMgr>.Inst.AddCorpsBattlePlayingList(MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle);
			}
			_curTabType = TabType.TAB_Summon;
			_dragPanel_CorpsBattleSummon.gameObject.SetActive(true);
			_dragPanel_CorpsBattlePlaying.gameObject.SetActive(false);
			_toggleCorpsBattleSummon.value = true;
			_dragPanel_CorpsBattleSummon.Init(_summonkList.Count, delegateCorpsBattleList);
			checkTabBadge();
		}
	}

	/// <summary>
	/// Coming from the summon tab, this first clears the badge manager's rank list; clicking the
	/// tab that is already active does nothing.
	/// </summary>
	public void OnClick_TabCorpsBattlePlaying()
	{
		if (_curTabType != TabType.TAB_Playing)
		{
			if (_curTabType == TabType.TAB_Summon)
			{
				Singleton<UIBadgeMgr>.Inst.ClearCorpsBattleRankList();
			}
			_curTabType = TabType.TAB_Playing;
			_dragPanel_CorpsBattleSummon.gameObject.SetActive(false);
			_dragPanel_CorpsBattlePlaying.gameObject.SetActive(true);
			_toggleCorpsBattlePlaying.value = true;
			_dragPanel_CorpsBattlePlaying.Init(MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle.Count, delegatePlayingList);
			checkTabBadge();
		}
	}

	/// <summary>
	/// The summon-tab badge follows the badge manager's check over the playing list and is off when
	/// that list is null. The playing-tab badge shows while the rank count is above zero.
	/// </summary>
	private void checkTabBadge()
	{
		if (MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle != null)
		{
			_goBadgeCorpsBattleSummon.SetActive(Singleton<UIBadgeMgr>.Inst.CheckCorpsBattlePlaying(MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle));
		}
		else
		{
			_goBadgeCorpsBattleSummon.SetActive(false);
		}
		_goBadgeCorpsBattlePlaying.SetActive(Singleton<UIBadgeMgr>.Inst.GetCountCorpsBattleRank() > 0);
	}

	/// <summary>
	/// Does the same badge bookkeeping as leaving the current tab. It then restores the top menu's
	/// default currency, asks the challenge popup to recheck its badge and closes this popup; those
	/// three steps are skipped when there is no lobby manager.
	/// </summary>
	public override void OnClick_Exit()
	{
		if (_curTabType == TabType.TAB_Playing)
		{
			Singleton<UIBadgeMgr>.Inst.AddCorpsBattlePlayingList(MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle);
		}
		else if (_curTabType == TabType.TAB_Summon)
		{
			Singleton<UIBadgeMgr>.Inst.ClearCorpsBattleRankList();
		}
		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "showEtcDefaultCurrency");
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupChallenge", "corpBattleBadgeCheck");
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		}
	}
}
