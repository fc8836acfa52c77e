/*
 * Fetches three friend lists from the server (friends, requests received, recommended players),
 * sorts them by the sort drop-down and fills one recycle panel per list. The social network
 * friends fill a fourth panel from a callback, and the invite reward rows come from static data
 * rather than the server. Rows call back with their list index; the handlers look up the user in
 * the matching list, send the request and, after a change, fetch all three lists again so that the
 * indexes match the server. Every NetModule answer goes through isSuccess, which shows the error
 * box itself.
 */
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// The friends popup: the player's friends (send a gift, details, delete), the friend requests it
/// received (accept, deny, details), the players recommended to it (ask as a friend, details) and
/// its social network friends to invite to the game with the invite rewards. The rows report their
/// list index.
/// </summary>
public class UIPopupFriends : BasePopup
{
	[SerializeField] UIDraggableRecyclePanel _dragPnl_FriendList = null;
	[SerializeField] UIDraggableRecyclePanel _dragPnl_ReqFriendList = null;
	[SerializeField] UIDraggableRecyclePanel _dragPnl_PromoteFriendList = null;
	[SerializeField] UIDraggableRecyclePanel _dragPnl_SNSInviteList = null;
	[SerializeField] UIDraggableRecyclePanel _dragPnl_SNSInviteRewardList = null;
	[SerializeField] GallevioFriendSortType _friendSortType = null;

	List<masquerade_netmodule.UserInfo> _friends = new List<masquerade_netmodule.UserInfo>();
	List<masquerade_netmodule.UserInfo> _reqFriends = new List<masquerade_netmodule.UserInfo>();
	List<masquerade_netmodule.UserInfo> _promoteFriends = new List<masquerade_netmodule.UserInfo>();
	List<HiveFriendDetailInfo> _hiveFriends = new List<HiveFriendDetailInfo>();
	List<InviteRewardData> _inviteRewards = new List<InviteRewardData>();

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		// The sort type must be set before refreshLists, because sortLists reads it.
		_friendSortType.Init(0, SORT_TYPE.MetaInfo_Ascending);
		// A new choice only sorts again and rebuilds the panels; nothing is fetched from the
		// server.
		EventDelegate.Set(_friendSortType.onChange, sortLists);
		refreshLists();
		// The social network list is filled in callBack_HiveFriends, not here.
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Friends_Hive(callBack_HiveFriends);
		_inviteRewards = Singleton<DataMgr>.Inst.GetInviteRewardDataList(SNSType.Hive);
		_dragPnl_SNSInviteRewardList.Init(_inviteRewards.Count, delegate_SNSInviteRewardItem);
		return true;
	}

	void refreshLists()
	{
		// The || chain stops at the first failure, so later requests are not sent. Lists fetched
		// before that failure hold their new contents, but the panels are not rebuilt.
		if (!requestList(NetModule.Friend_GetLinkList(), ref _friends)
			|| !requestList(NetModule.Friend_GetRequestList(), ref _reqFriends)
			|| !requestList(NetModule.Friend_GetRecommendList(), ref _promoteFriends))
		{
			return;
		}
		sortLists();
	}

	/// <summary>
	/// Sorts the three lists as the sort drop-down says and lists them again: by combat power, or by
	/// the last sign-in, the oldest first when ascending (the longest time since it).
	/// </summary>
	void sortLists()
	{
		SORT_TYPE sortType = _friendSortType.GetCurSortType();
		// The array holds the three fields' own list objects, and List.Sort works in place, so the
		// fields end up sorted.
		foreach (List<masquerade_netmodule.UserInfo> list in new[] { _friends, _reqFriends, _promoteFriends })
		{
			list.Sort((a, b) =>
			{
				switch (sortType)
				{
					case SORT_TYPE.MetaInfo_Descending: return b.mMetaData.CompareTo(a.mMetaData);
					case SORT_TYPE.Connection_Ascending: return b.mPassConnectTime.CompareTo(a.mPassConnectTime);
					// Descending puts the smallest time first: 10 comes before 300.
					case SORT_TYPE.Connection_Descending: return a.mPassConnectTime.CompareTo(b.mPassConnectTime);
					// Covers MetaInfo_Ascending and any other sort type.
					default: return a.mMetaData.CompareTo(b.mMetaData);
				}
			});
		}
		// The panels are rebuilt after sorting, so row index i refers to the i-th entry in the
		// sorted order.
		_dragPnl_FriendList.Init(_friends.Count, delegate_FriendItem);
		_dragPnl_ReqFriendList.Init(_reqFriends.Count, delegate_ReqFriendItem);
		_dragPnl_PromoteFriendList.Init(_promoteFriends.Count, delegate_PromoteFriendItem);
	}

	/// <summary>
	/// False, after the box that tells why, when the answer is missing or an error.
	/// </summary>
	static bool isSuccess(masquerade_netmodule.ResBase res)
	{
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return false;
		}
		return true;
	}

	/// <summary>
	/// The request and recommend calls are passed here too, so they must return this type. On
	/// success the field points to the answer's list; on failure it keeps its old list.
	/// </summary>
	static bool requestList(Res_Friend_GetLinkList res, ref List<masquerade_netmodule.UserInfo> list)
	{
		if (!isSuccess(res))
		{
			return false;
		}
		list = res.mListUserInfo;
		return true;
	}

	static CharacterClass classOf(masquerade_netmodule.UserInfo userInfo)
	{
		PCData pc = Singleton<DataMgr>.Inst.GetPCData(userInfo.mUsingCharacterID);
		// A character ID missing from the data gives CharacterClass.None.
		return (pc != null) ? pc.CharacterClass : CharacterClass.None;
	}

	void delegate_FriendItem(UIListItem item, int index)
	{
		item.Target.GetComponent<UIFriendGameSimpleInfo>().Init(gameObject, _friends[index], classOf(_friends[index]), true, false, _friendSortType.GetCurSortType());
	}

	void delegate_ReqFriendItem(UIListItem item, int index)
	{
		item.Target.GetComponent<UIReqFriendSimpleInfo>().Init(this, index, _reqFriends[index], classOf(_reqFriends[index]), true, false, _friendSortType.GetCurSortType());
	}

	void delegate_PromoteFriendItem(UIListItem item, int index)
	{
		item.Target.GetComponent<UIPromoteFriendSimpleInfo>().Init(this, index, _promoteFriends[index], classOf(_promoteFriends[index]), true, _friendSortType.GetCurSortType());
	}

	void delegate_SNSInviteItem(UIListItem item, int index)
	{
		item.Target.GetComponent<UIFriendSNSInviteSimpleInfo>().Init(this, _hiveFriends[index], (int)SNSType.Hive);
	}

	/// <summary>
	/// No call of this code tells which invite rewards were given, so none shows as taken.
	/// </summary>
	void delegate_SNSInviteRewardItem(UIListItem item, int index)
	{
		item.Target.GetComponent<UIFriendSNSInviteRewardSimpleInfo>().Init(gameObject, _inviteRewards[index], false);
	}

	void SendGiftTo(int index)
	{
		// The gift goes to a single friend as a one-item list; only the friend point is taken from
		// the answer.
		Res_Friend_GiveGift res = NetModule.Friend_GiveGift(new List<long> { _friends[index].mUserIdx });
		if (isSuccess(res))
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = res.mRemainFriendPoint;
		}
	}

	void ShowDetailInfo(int index)
	{
		showDetailInfo(_friends[index]);
	}

	void selectGameFriend(int index)
	{
		showDetailInfo(_friends[index]);
	}

	void DeleteFriend(int index)
	{
		if (isSuccess(NetModule.Friend_DeleteLink(_friends[index].mUserIdx)))
		{
			// The lists are fetched again so that the rows and indexes match the server after the
			// change.
			refreshLists();
		}
	}

	public void AcceptReqFriend(int index)
	{
		if (isSuccess(NetModule.Friend_AcceptLink(_reqFriends[index].mUserIdx)))
		{
			refreshLists();
		}
	}

	public void DenyReqFriend(int index)
	{
		if (isSuccess(NetModule.Friend_DenyLink(_reqFriends[index].mUserIdx)))
		{
			refreshLists();
		}
	}

	public void ShowReqDetailInfo(int index)
	{
		showDetailInfo(_reqFriends[index]);
	}

	public void AddPromoteFriend(int index)
	{
		if (isSuccess(NetModule.Friend_RequestLink(_promoteFriends[index].mUserIdx)))
		{
			refreshLists();
		}
	}

	public void ShowPromoteDetailInfo(int index)
	{
		showDetailInfo(_promoteFriends[index]);
	}

	void showDetailInfo(masquerade_netmodule.UserInfo userInfo)
	{
		// The other user's full info is fetched first; if that fails, no popup opens.
		Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(userInfo.mUserIdx);
		if (isSuccess(res))
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo", new object[] { res.mOtherUserInfo });
		}
	}

	void callBack_HiveFriends(VelraRia.Parameter arg, VelraRia.Error err)
	{
		_hiveFriends.Clear();
		// An error, or an answer without "friends", leaves the list empty, and the panel shows
		// zero rows.
		if (err == null && arg.ContainsKey("friends"))
		{
			// Once "friends" is present, "invited" is read as well; friends are matched to it by
			// nickname.
			List<string> invited = (List<string>)arg["invited"];
			foreach (HiveFriendInfo info in (List<HiveFriendInfo>)arg["friends"])
			{
				_hiveFriends.Add(new HiveFriendDetailInfo { Info = info, IsRequestInvite = invited.Contains(info.NickName) });
			}
		}
		_dragPnl_SNSInviteList.Init(_hiveFriends.Count, delegate_SNSInviteItem);
	}

	void onClickHiveInviteMessage(int index)
	{
		// The entry is taken before the call so that the callback marks that same object. On an
		// error, nothing changes.
		HiveFriendDetailInfo friend = _hiveFriends[index];
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Invite_Hive(friend.Info, delegate(VelraRia.Parameter arg, VelraRia.Error err)
		{
			if (err == null)
			{
				friend.IsRequestInvite = true;
				// Refresh redraws the rows without changing their count.
				_dragPnl_SNSInviteList.Refresh();
			}
		});
	}

	/// <summary>
	/// Signed in to the social network while the popup is open: its friends are listed again.
	/// </summary>
	void successFacebookLogin()
	{
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Sns_Friends_Hive(callBack_HiveFriends);
	}
}
