/*
 * Shows a popup for assigning a friend to defend a mine and for finishing a dig. Init fills the
 * labels from the mine and search tables. refreshUserList then merges two server replies into
 * _listUsers and feeds the recycle panel, whose per-slot callback delegateFriendInfo binds each
 * row. Picking a row through selectListItem fills the defender panel and stores
 * _selectedUserIndex, which both the row binding and OnClick_OK read. OnClick_OK branches on
 * mMineType: type 0 sends a dig start with the selected friend, and type 2 claims the reward after
 * the inventory and goods checks pass.
 */
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

public class UIPopupMineDefense : BasePopup
{
	[SerializeField]
	private UILabel _lblMineName;

	[SerializeField]
	private UILabel _lblDefenseUserInfo;

	[SerializeField]
	private GameObject _grpEmptySlot;

	[SerializeField]
	private GameObject _grpDefenseUser;

	[SerializeField]
	private UISprite _sprDefenseUserFrame;

	[SerializeField]
	private UISprite _sprDefenseUserImg;

	[SerializeField]
	private UILabel _lblDefenseUserLv;

	[SerializeField]
	private UILabel _lblDefenseUserName;

	[SerializeField]
	private UILabel _lblDefenseUserAttack;

	[SerializeField]
	private UILabel _lblDefenseUserArmor;

	[SerializeField]
	private UILabel _lblGold;

	[SerializeField]
	private UILabel _lblRuby;

	[SerializeField]
	private UILabel _lblConsumeTime;

	[SerializeField]
	private UISprite _sprFinish;

	[SerializeField]
	private UIButton _buttonOK;

	[SerializeField]
	private UILabel _buttonText;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelFriendList;

	/// <summary>
	/// One entry per friend whose character has PC data, kept in sorted display order; the panel's
	/// slot indexes index this list directly.
	/// </summary>
	private List<HunterDetailInfo> _listUsers = new List<HunterDetailInfo>();

	private MineInfo _mineInfo;

	/// <summary>
	/// -1 means no defender is chosen; Init and OnClick_ClearDefenseUser both reset it to this
	/// value.
	/// </summary>
	private int _selectedUserIndex = -1;

	private bool _isShowUserDetailInfo;

	/// <summary>
	/// Guards both the dig-start request in OnClick_OK and netMouduleReward against a nested call
	/// while a request is running; it is cleared as soon as the call returns, before the result is
	/// examined.
	/// </summary>
	private bool _isOnClick_OK;

	private void OnDestroy()
	{
		_lblMineName = null;
		_lblDefenseUserInfo = null;
		_grpEmptySlot = null;
		_grpDefenseUser = null;
		_sprDefenseUserFrame = null;
		_sprDefenseUserImg = null;
		_lblDefenseUserLv = null;
		_lblDefenseUserName = null;
		_lblDefenseUserAttack = null;
		_lblDefenseUserArmor = null;
		_lblGold = null;
		_lblRuby = null;
		_lblConsumeTime = null;
		_sprFinish = null;
		_buttonOK = null;
		_buttonText = null;
		_dragPanelFriendList = null;
		if (_listUsers != null)
		{
			for (int i = 0; i < _listUsers.Count; i++)
			{
				_listUsers[i] = null;
			}
		}
		_listUsers = null;
		_mineInfo = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_selectedUserIndex = -1;
			_mineInfo = (MineInfo)paramList[0];
			// Only mine type 0 is accepted here; any other type makes Init fail.
			if (_mineInfo.mMineType != 0)
			{
				return false;
			}
			MineData mineData = Singleton<DataMgr>.Inst.GetMineData(_mineInfo.mMineID);
			SearchData searchData = Singleton<DataMgr>.Inst.GetSearchData(_mineInfo.mSearchMapID);
			_lblMineName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112406), Singleton<DataMgr>.Inst.GetStringNameData(searchData.Index));
			_lblDefenseUserInfo.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112411), (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.MINE_SEND_FRIENDSHIPPOINT));
			// Starts with an empty defender slot, which also disables the OK button until a row is
			// picked.
			clearDefenseUser();
			// The gold label shows twelve times the table value, e.g. Gold 150 gives "1,800"; the
			// "#,0" format adds group separators and drops decimals.
			_lblGold.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112408), (mineData.Gold * 12).ToString("#,0"));
			_lblRuby.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112409), mineData.Ruby.ToString("#,0"));
			_lblConsumeTime.text = Singleton<DataMgr>.Inst.GetStringNameData(112410);
			_sprFinish.gameObject.SetActive(false);
			// A failed list load fails Init as a whole; refreshUserList has already shown the
			// error box.
			if (!refreshUserList())
			{
				return false;
			}
			_buttonText.text = Singleton<DataMgr>.Inst.GetStringNameData(112434);
			return true;
		}
		catch (Exception ex)
		{
			// Any exception, such as a missing table row or a wrong parameter type, is logged and
			// Init reports failure.
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	private void clearDefenseUser()
	{
		_grpEmptySlot.SetActive(true);
		_grpDefenseUser.gameObject.SetActive(false);
		// Disabling the button and greying its label together mark OK as unavailable;
		// showDefenseUser undoes both.
		_buttonOK.enabled = false;
		_buttonText.color = Color.gray;
	}

	private void showDefenseUser(int badgeID, int charID, int level, string nickName, int attack, int armor)
	{
		_grpEmptySlot.SetActive(false);
		_grpDefenseUser.gameObject.SetActive(true);
		GameUIMgr.SetFrameAndFace(badgeID, ref _sprDefenseUserFrame);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref _sprDefenseUserImg, charID);
		_lblDefenseUserLv.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.", level.ToString(), string.Empty);
		_lblDefenseUserName.text = nickName;
		_lblDefenseUserAttack.text = attack.ToString();
		_lblDefenseUserArmor.text = armor.ToString();
		_buttonOK.enabled = true;
		_buttonText.color = Color.white;
	}

	private bool refreshUserList()
	{
		// Cleared first so that a failed request leaves no stale rows in the list.
		_listUsers.Clear();
		Res_SearchMap_GetListUnableFriend res_SearchMap_GetListUnableFriend = NetModule.SearchMap_GetListUnableFriend();
		if (res_SearchMap_GetListUnableFriend == null)
		{
			// Only failures of this first request empty the panel; failures of the friend-list
			// request below leave the panel as it was.
			_dragPanelFriendList.RemoveAll();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		if (res_SearchMap_GetListUnableFriend.mResult != 0)
		{
			_dragPanelFriendList.RemoveAll();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_SearchMap_GetListUnableFriend.mResult);
			return false;
		}
		Res_Friend_GetLinkList res_Friend_GetLinkList = NetModule.Friend_GetLinkList();
		if (res_Friend_GetLinkList == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		if (res_Friend_GetLinkList.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Friend_GetLinkList.mResult);
			return false;
		}
		PCData data = null;
		// Friends whose character ID has no PC data are skipped, so _listUsers can be shorter than
		// the server list.
		for (int i = 0; i < res_Friend_GetLinkList.mListUserInfo.Count; i++)
		{
			data = Singleton<DataMgr>.Inst.GetPCData(res_Friend_GetLinkList.mListUserInfo[i].mUsingCharacterID);
			if (data != null)
			{
				HunterDetailInfo hunterDetailInfo = new HunterDetailInfo();
				hunterDetailInfo.Info = res_Friend_GetLinkList.mListUserInfo[i];
				hunterDetailInfo.CharClass = data.CharacterClass;
				hunterDetailInfo.IsSelect = false;
				hunterDetailInfo.UserStatus = 0;
				hunterDetailInfo.CostHunting = 0;
				// Status defaults to 0; the first unable-list entry with the same user index
				// replaces the status and rest time, and any later duplicates are ignored.
				for (int j = 0; j < res_SearchMap_GetListUnableFriend.mlistUnableUsingFriend.Count; j++)
				{
					if (hunterDetailInfo.Info.mUserIdx == res_SearchMap_GetListUnableFriend.mlistUnableUsingFriend[j].mFriendUserIdx)
					{
						hunterDetailInfo.UserStatus = res_SearchMap_GetListUnableFriend.mlistUnableUsingFriend[j].mStatus;
						hunterDetailInfo.mRemainRestTime = res_SearchMap_GetListUnableFriend.mlistUnableUsingFriend[j].mRemainRestTime;
						break;
					}
				}
				_listUsers.Add(hunterDetailInfo);
			}
		}
		// Friends with status 0 sort first, then each group is ordered by attack, highest first.
		// Example: a (status 0, attack 50) against b (status 2, attack 90) returns -1, so a comes
		// first; for two status-0 friends with attack 50 and 90, the one with 90 comes first.
		_listUsers.Sort((HunterDetailInfo a, HunterDetailInfo b) => (a.UserStatus != 0 && b.UserStatus == 0) ? 1 : ((a.UserStatus != 0 || b.UserStatus == 0) ? b.Info.mAttack.CompareTo(a.Info.mAttack) : (-1)));
		_dragPanelFriendList.Init(_listUsers.Count, delegateFriendInfo);
		return true;
	}

	private void delegateFriendInfo(UIListItem item, int slotIndex)
	{
		// The row is hidden first, so an out-of-range slot, a missing component or a false return
		// from InitAsFriend all leave it hidden.
		item.Target.SetActive(false);
		if (slotIndex >= 0 && slotIndex < _listUsers.Count)
		{
			UIScrollMineUserInfo component = item.Target.GetComponent<UIScrollMineUserInfo>();
			if (component == null)
			{
				return;
			}
			// The selected flag is recomputed from _selectedUserIndex on every bind, which is why
			// each selection change calls Refresh on the panel.
			_listUsers[slotIndex].IsSelect = _selectedUserIndex == slotIndex;
			if (component.InitAsFriend(base.gameObject, _listUsers[slotIndex].CharClass, _listUsers[slotIndex].Info.mBadgeID, _listUsers[slotIndex].Info.mNickname, _listUsers[slotIndex].Info.mLevel, _listUsers[slotIndex].Info.mAttack, _listUsers[slotIndex].Info.mArmor, _listUsers[slotIndex].UserStatus, _listUsers[slotIndex].IsSelect, _listUsers[slotIndex].mRemainRestTime))

			{
				item.Target.SetActive(true);
			}
		}
	}

	private void selectListItem(int index)
	{
		// An out-of-range index is ignored and leaves the current selection untouched.
		if (index >= 0 && index < _listUsers.Count)
		{
			showDefenseUser(_listUsers[index].Info.mBadgeID, _listUsers[index].Info.mUsingCharacterID, _listUsers[index].Info.mLevel, _listUsers[index].Info.mNickname, _listUsers[index].Info.mAttack, _listUsers[index].Info.mArmor);
			_selectedUserIndex = index;
			_dragPanelFriendList.Refresh();
		}
	}

	private void viewUserDetailInfo(int index)
	{
		// The flag blocks a nested detail request while the network call is running.
		if (!_isShowUserDetailInfo)
		{
			_isShowUserDetailInfo = true;
			Res_General_GetOtherUserInfo res_General_GetOtherUserInfo = NetModule.General_GetOtherUserInfo(_listUsers[index].Info.mUserIdx);
			_isShowUserDetailInfo = false;
			if (res_General_GetOtherUserInfo == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			}
			else if (res_General_GetOtherUserInfo.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_General_GetOtherUserInfo.mResult);
			}
			else
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo", res_General_GetOtherUserInfo.mOtherUserInfo);
			}
		}
	}

	public void OnClick_ClearDefenseUser()
	{
		// Only type 0 mines have a defender slot to clear.
		if (_mineInfo.mMineType == 0)
		{
			clearDefenseUser();
			_selectedUserIndex = -1;
			_dragPanelFriendList.Refresh();
		}
	}

	public void OnClick_OK()
	{
		if (_mineInfo.mMineType == 0)
		{
			if (_isOnClick_OK)
			{
				return;
			}
			_isOnClick_OK = true;
			// Reads _listUsers at the selected index; the button is enabled only after
			// showDefenseUser has shown a row.
			Res_Mine_DigStart res_Mine_DigStart = NetModule.Mine_DigStart(_mineInfo.mMineIdx, _listUsers[_selectedUserIndex].Info.mUserIdx);
			_isOnClick_OK = false;
			if (res_Mine_DigStart == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			}
			else if (res_Mine_DigStart.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Mine_DigStart.mResult);
			}
			else
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
				// On success the popup closes and the other open popups are told to reload;
				// DontRequireReceiver keeps a missing handler from raising an error.
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMine", "refreshMineList", SendMessageOptions.DontRequireReceiver);
				if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UISearchMap"))
				{
					MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UISearchMap", "refreshHunterList", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		else if (_mineInfo.mMineType == 1)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		}
		else if (_mineInfo.mMineType == 2)
		{
			// Claiming stops if the inventory is full. The goods check takes deleCheckFullGoods as
			// its callback, and that callback claims the reward only when the yes button is
			// pressed.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() || GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, REWARDTYPE.GOLD, REWARDTYPE.RUBY))
			{
				return;
			}
			netMouduleReward();
		}
	}

	private void deleCheckFullGoods(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES_BUTTON)
		{
			netMouduleReward();
		}
	}

	private void netMouduleReward()
	{
		if (!_isOnClick_OK)
		{
			_isOnClick_OK = true;
			Res_Mine_DigEnd res_Mine_DigEnd = NetModule.Mine_DigEnd(_mineInfo.mMineIdx);
			_isOnClick_OK = false;
			if (res_Mine_DigEnd == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			}
			else if (res_Mine_DigEnd.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Mine_DigEnd.mResult);
			}
			else
			{
				// Local ruby and gold are overwritten with the server's remaining totals rather
				// than incremented.
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res_Mine_DigEnd.mRemainRuby;
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res_Mine_DigEnd.mRemainGold;
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMine", "refreshMineList", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
