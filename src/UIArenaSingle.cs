/*
 * Init fetches the player's arena info from the server, stores the browsing counts in the shared
 * UserInfo, shows them, and binds the ranker list, which then calls delegate_Ranker for each row.
 * ShowPlayerDetailInfo makes a second server call for one ranker. In both server calls, a null
 * response shows the disconnect box and a nonzero result shows the server error, and the method
 * then stops without changing the view.
 */
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

/// <summary>
/// The arena of single fights: the ranking of the players (a row opens that player's details), the
/// searching points left today with their charge, and the season's rewards.
/// </summary>
public class UIArenaSingle : BasePopup
{
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelRankerList;

	[SerializeField]
	private UILabel _lblSearchingPoint;

	private List<PVP_RankerInfo> _rankers;

	private void OnDestroy()
	{
		_dragPanelRankerList = null;
		_lblSearchingPoint = null;
		_rankers = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		Res_PVP_GetMyInfo res = NetModule.PVP_GetMyInfo();
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return false;
		}
		if (res.mResult != 0)
		{
			ShowServerErrorMessageBox(res.mResult);
			return false;
		}
		UserInfo userInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		// The counts are stored in UserInfo first because onRefreshPVPTicket and
		// OnClick_ChargeSearchingPoint read them from there, not from the response.
		userInfo.ArenaMaxBrowsingCount = res.mMaxBrowsingCount;
		userInfo.ArenaRemainBrowsingCount = res.mRemainBrowsingCount;
		userInfo.ArenaRemainResetTicketcount = res.mRemainResetTicketcount;
		onRefreshPVPTicket();
		_rankers = res.mListRanker;
		_dragPanelRankerList.Init(_rankers.Count, delegate_Ranker);
		return true;
	}

	private void delegate_Ranker(UIListItem item, int index)
	{
		// The row is hidden first and shown only after it is filled, so an out-of-range index or a
		// row without the info component stays hidden.
		item.Target.SetActive(false);
		if (index < 0 || index >= _rankers.Count)
		{
			return;
		}
		UIArenaRankerSimpleInfo component = item.Target.GetComponent<UIArenaRankerSimpleInfo>();
		if (component == null)
		{
			return;
		}
		PVP_RankerInfo ranker = _rankers[index];
		PCData pcData = Singleton<DataMgr>.Inst.GetPCData(ranker.mCharID);
		// A character ID with no PC data shows CharacterClass.None.
		component.Init(this, index, ranker.mRanking, ranker.mRankMove, ranker.mBadgeID, (pcData != null) ? pcData.CharacterClass : CharacterClass.None, ranker.mUserName, ranker.mPoint);
		item.Target.SetActive(true);
	}

	/// <summary>
	/// The details of the player of that ranking row.
	/// </summary>
	public void ShowPlayerDetailInfo(int index)
	{
		// The index is checked against the ranker list before any server call is made.
		if (index < 0 || index >= _rankers.Count)
		{
			return;
		}
		Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(_rankers[index].mUserIdx);
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return;
		}
		if (res.mResult != 0)
		{
			ShowServerErrorMessageBox(res.mResult);
			return;
		}
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.UserDetailInfo, new object[] { res.mOtherUserInfo });
	}

	/// <summary>
	/// Sent to all open screens once the searching points were charged.
	/// </summary>
	private void onRefreshPVPTicket()
	{
		UserInfo userInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		_lblSearchingPoint.text = Text.Str(userInfo.ArenaRemainBrowsingCount, "/", userInfo.ArenaMaxBrowsingCount);
	}

	public void OnClick_ChargeSearchingPoint()
	{
		// The remaining reset ticket count from UserInfo is passed as the popup's parameter.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.ArenaChargeSearchingPoint, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ArenaRemainResetTicketcount);
	}

	public void OnClick_SeasonReward()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.ArenaSeasonReward);
	}
}
