/*
 * Shows the reward result of a finished corps battle. Init takes a battle id and a receive index,
 * fills three labels with the boss name and claims the reward from the server. It then updates
 * gold, lists the reward items and lists attendees by kill count, scrolling toward the current
 * user's row. Each attendee row gets a shared rank and its share of the battle's monster count.
 * Closing returns to the corps battle popup.
 */
using masquerade_netmodule;
using UnityEngine;

public class UICorpsBattleReward : BasePopup
{
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelCharList;

	[SerializeField]
	private UILabel _lblTitle;

	[SerializeField]
	private UILabel _lblCorpsName;

	[SerializeField]
	private UILabel _lblCorpsMsg;

	[SerializeField]
	private UIGrid _gridParentRewardItem;

	private System.Collections.Generic.List<UIGameItemSimpleIconInfo> _listRewardItem;

	private CorpsBattleData _corpsBattleData;

	/// <summary>
	/// Server reward response kept for the row callback, which reads the attendee list after Init
	/// has sorted it.
	/// </summary>
	private Res_CorpsBattle_RewardGame _resRewardCorpBattle;

	private void OnDestroy()
	{
		_dragPanelCharList = null;
		_lblTitle = null;
		_lblCorpsName = null;
		_lblCorpsMsg = null;
		_corpsBattleData = null;
		_resRewardCorpBattle = null;
	}

	/// <summary>
	/// paramList[0] must be a boxed int battle id and paramList[1] a boxed long; a wrong count or
	/// type throws, and the catch logs it before Init returns false.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_isFakePage = false;
			int baseid = (int)paramList[0];
			long recvIdx = (long)paramList[1];
			_corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(baseid);
			NPCData boss = Singleton<DataMgr>.Inst.GetNPCData(_corpsBattleData.BossIndex);
			// When the boss is missing, all three labels get an empty name.
			_lblTitle.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112115), (boss != null) ? Singleton<DataMgr>.Inst.GetStringNameData(boss.StringIndex) : string.Empty);
			_lblCorpsName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112130), (boss != null) ? Singleton<DataMgr>.Inst.GetStringNameData(boss.StringIndex) : string.Empty);
			_lblCorpsMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112116), (boss != null) ? Singleton<DataMgr>.Inst.GetStringNameData(boss.StringIndex) : string.Empty);
			_resRewardCorpBattle = NetModule.CorpsBattle_RewardGame(recvIdx);
			if (_resRewardCorpBattle == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}
			if (_resRewardCorpBattle.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_resRewardCorpBattle.mResult);
				return false;
			}
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _resRewardCorpBattle.mRemainGold;
			GlobalFunction.ShowRewardItemList(3, _gridParentRewardItem.transform, ref _listRewardItem, _resRewardCorpBattle.mItemVersion, _resRewardCorpBattle.mListAddItem_Equip, _resRewardCorpBattle.mListAddItem, _resRewardCorpBattle.mNewMask);
			_gridParentRewardItem.Reposition();
			// Orders attendees by kill count, highest first. List.Sort is unstable, so attendees
			// with equal kills can come out in any order.
			_resRewardCorpBattle.mlistAttendUser.Sort(delegate(CorpBattleUser a, CorpBattleUser b)
			{
				if (a.mKillCount > b.mKillCount)
				{
					return -1;
				}
				return (a.mKillCount != b.mKillCount) ? 1 : 0;
			});
			_dragPanelCharList.Init(_resRewardCorpBattle.mlistAttendUser.Count, delegateCharList);
			long myUserIdx = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx;
			int index = _resRewardCorpBattle.mlistAttendUser.FindIndex((CorpBattleUser data) => data.mUserIdx == myUserIdx);
			// Scrolls only when the user's row is past position 4, aiming four rows earlier: index
			// 7 views item 3. A user who is not in the list gives -1, so no scroll happens.
			if (index > 4)
			{
				index -= 4;
				_dragPanelCharList.ViewItemByIndex(index);
			}
			return true;
		}
		catch (System.Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
		return false;
	}

	/// <summary>
	/// Hides the row first so that an index past the attendee list or a failed component Init
	/// leaves it hidden.
	/// </summary>
	private void delegateCharList(UIListItem item, int index)
	{
		item.Target.SetActive(false);
		if (index >= _resRewardCorpBattle.mlistAttendUser.Count)
		{
			return;
		}
		UIScrollCorpsBattlePartyUser partyUser = item.Target.GetComponent<UIScrollCorpsBattlePartyUser>();
		if (!(partyUser == null))
		{
			int rank = index;
			// Ties share the rank of the first row with the same kill count: kills 10, 8, 8, 8 show
			// ranks 1, 2, 2, 2.
			while (rank > 0 && _resRewardCorpBattle.mlistAttendUser[rank - 1].mKillCount == _resRewardCorpBattle.mlistAttendUser[index].mKillCount)
			{
				rank--;
			}
			// The third argument is the kill share as a float; 15 kills of 60 monsters gives 0.25.
			if (!partyUser.Init(rank + 1, _resRewardCorpBattle.mlistAttendUser[index], (float)_resRewardCorpBattle.mlistAttendUser[index].mKillCount / _corpsBattleData.MonsterNumber))

			{
				return;
			}
			item.Target.SetActive(true);
		}
	}

	/// <summary>
	/// Closes every popup, reopens the corps battle popup and runs the auto-equip and boss-tooltip
	/// checks, but only when a lobby manager exists.
	/// </summary>
	public override void OnClick_Exit()
	{
		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseAllPopup();
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UICorpsBattle");
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipBoss();
		}
	}
}
