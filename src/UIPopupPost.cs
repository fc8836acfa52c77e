using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// The mail box: the received posts from users and from the game (read, take the gift, delete; an
/// expired post leaves the list), and a post to write to the friends picked in the friend list.
/// </summary>
public class UIPopupPost : BasePopup
{
	[SerializeField] UIDraggableRecyclePanel _dragPnl_PostList = null;
	[SerializeField] UIDraggableRecyclePanel _dragPnl_FriendList = null;
	[SerializeField] UIInput _inputTitle = null;
	[SerializeField] UIInput _inputMessage = null;

	List<PostDetailInfo> _posts = new List<PostDetailInfo>();
	List<masquerade_netmodule.UserInfo> _friends = new List<masquerade_netmodule.UserInfo>();
	List<long> _receivers = new List<long>();

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		refreshPostList();
		Res_Friend_GetLinkList resFriend = NetModule.Friend_GetLinkList();
		if (isSuccess(resFriend))
		{
			_friends = resFriend.mListUserInfo;
			_receivers.Clear();
			_dragPnl_FriendList.Init(_friends.Count, delegate_FriendItem);
		}
		return true;
	}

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
	/// The received posts of both boxes; the city's count of unread posts follows them.
	/// </summary>
	void refreshPostList()
	{
		Res_Post_GetList resUser = NetModule.Post_GetListUser(1);
		Res_Post_GetList resSystem = NetModule.Post_GetListSystem(1);
		if (!isSuccess(resUser) || !isSuccess(resSystem))
		{
			return;
		}
		_posts.Clear();
		foreach (Post_Info info in resUser.mListPost)
		{
			addPost(info);
		}
		foreach (Post_Info info in resSystem.mListPost)
		{
			addPost(info);
		}
		_dragPnl_PostList.Init(_posts.Count, delegate_PostItem);
		updatePostBadge();
	}

	void addPost(Post_Info info)
	{
		PCData pc = Singleton<DataMgr>.Inst.GetPCData(info.mCharID);
		_posts.Add(new PostDetailInfo
		{
			PostInfo = info,
			CharClass = (pc != null) ? pc.CharacterClass : CharacterClass.None,
			mGiftType = info.mGiftType,
			mItemIndex = info.mItemIndex,
			mAmount = info.mAmount,
			mTakeItem = info.mTakeItem,
			SaveRemainRealTime = Time.unscaledTime,
		});
	}

	void updatePostBadge()
	{
		LobbyInfo.General_CityInfo.mNonReadPostCnt = _posts.FindAll(post => post.PostInfo.mReadPost == 0 || (post.mGiftType != 0 && post.mTakeItem == 0)).Count;
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
	}

	void delegate_PostItem(UIListItem item, int index)
	{
		item.Target.GetComponent<UIScrollPostContent>().Init(gameObject, _posts[index]);
	}

	void delegate_FriendItem(UIListItem item, int index)
	{
		PCData pc = Singleton<DataMgr>.Inst.GetPCData(_friends[index].mUsingCharacterID);
		item.Target.GetComponent<UIScrollPostUserInfo>().Init(this, _friends[index], (pc != null) ? pc.CharacterClass : CharacterClass.None, _receivers.Contains(_friends[index].mUserIdx));
	}

	/// <summary>
	/// The message of the post in a box; the post counts as read.
	/// </summary>
	void onClickPostRead(int index)
	{
		Res_Post_Read res = NetModule.Post_Read(_posts[index].PostInfo.mPostIdx);
		if (!isSuccess(res))
		{
			return;
		}
		_posts[index].PostInfo.mReadPost = 1;
		_dragPnl_PostList.Refresh();
		updatePostBadge();
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(res.mMessage, MODAL_TYPE.OK, null, false);
	}

	void onClickPostReward(int index)
	{
		PostDetailInfo post = _posts[index];
		Res_Post_ReceiveGift res = NetModule.Post_ReceiveGift(new List<long> { post.PostInfo.mPostIdx });
		if (!isSuccess(res))
		{
			return;
		}
		UserInfo user = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		user.Gold = res.mRemainGold;
		user.Ruby = res.mRemainRuby;
		user.Topaz = res.mRemainTopaz;
		user.FriendPoint = res.mRemainFriendPoint;
		user.Stamina = res.mRemainStamina;
		user.EventMoney = res.mRemainEventMoney;
		post.mTakeItem = 1;
		post.PostInfo.mTakeItem = 1;
		post.PostInfo.mReadPost = 1;
		_dragPnl_PostList.Refresh();
		updatePostBadge();
	}

	void onClickBtnDelete(int index)
	{
		if (isSuccess(NetModule.Post_Delete(_posts[index].PostInfo.mPostIdx)))
		{
			refreshPostList();
		}
	}

	/// <summary>
	/// An expired post leaves the list (the server no longer lists it).
	/// </summary>
	void onClickDeletePostByTimeEnd(int index)
	{
		if (index < _posts.Count)
		{
			_posts.RemoveAt(index);
			_dragPnl_PostList.Refresh(_posts.Count);
			updatePostBadge();
		}
	}

	public void OnClick_FriendSlot(UIScrollPostUserInfo slot)
	{
		slot.OnSelectFriend(toggleReceiver(slot.ListItem.Index));
	}

	public void OnClick_FriendSlot(UIPostMakeMessageSimpleInfo slot)
	{
		slot.OnSelectFriend(toggleReceiver(slot.ListItem.Index));
	}

	bool toggleReceiver(int index)
	{
		long userIdx = _friends[index].mUserIdx;
		if (_receivers.Remove(userIdx))
		{
			return false;
		}
		_receivers.Add(userIdx);
		return true;
	}

	/// <summary>
	/// Sends the title and message typed to the friends picked; they are unpicked once it is sent.
	/// </summary>
	public void OnClick_SendPost()
	{
		if (isSuccess(NetModule.Post_Send(_inputTitle.value, _inputMessage.value, new List<long>(_receivers))))
		{
			_receivers.Clear();
			_inputTitle.value = string.Empty;
			_inputMessage.value = string.Empty;
			_dragPnl_FriendList.Refresh();
		}
	}
}
