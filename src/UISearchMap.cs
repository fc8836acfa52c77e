using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

/// <summary>
/// The search map: friends are sent out on a region's search for the gold their levels cost, the
/// results are confirmed into the account, a running search is finished at once for rubies, and
/// resting friends are woken. Its rows (UIButtonSearchMap, UISearchMapUserSimpleInfo,
/// UISearchMapResultSimpleInfo) report to it; a friend lost in a bar leaves a UIMissingUserButton.
/// </summary>
public class UISearchMap : BasePopup
{
	/// <summary>
	/// One button per region, in Theme order from Rekluse.
	/// </summary>
	[SerializeField] private UIButtonSearchMap[] _searchMapButtons;
	[SerializeField] private UILabel _lblRegionName;
	[SerializeField] private UILabel _lblCost;
	[SerializeField] private UILabel _lblRemainTime;
	[SerializeField] private UIDraggableRecyclePanel _dragPanelHunterList;
	[SerializeField] private UIDraggableRecyclePanel _dragPanelResultList;
	[SerializeField] private UIMissingUserButton _missingUserButton;

	private List<HunterDetailInfo> _listUsers = new List<HunterDetailInfo>();
	private List<SearchUserInfo> _listResults = new List<SearchUserInfo>();
	// The searches sent out and not yet confirmed, as the server holds them, and when their remaining
	// times were given.
	private List<SearchMap_Dispatch_Result> _listDispatch = new List<SearchMap_Dispatch_Result>();
	private float _saveRemainRealTime;
	private SearchData _searchData;
	private bool _isRequest;

	void OnDestroy()
	{
		_searchMapButtons = null;
		_lblRegionName = null;
		_lblCost = null;
		_lblRemainTime = null;
		_dragPanelHunterList = null;
		_dragPanelResultList = null;
		_missingUserButton = null;
		_listUsers = null;
		_listResults = null;
		_listDispatch = null;
		_searchData = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			// A region newly opened flashes once, until the search has been entered.
			bool twinkle = Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_SEARCH);
			for (int i = 0; i < _searchMapButtons.Length; i++)
			{
				_searchMapButtons[i].Init();
				if (Singleton<DataMgr>.Inst.GetSearchDataByRegion((Theme)(i + 1)) != null)
					_searchMapButtons[i].Open(twinkle);
			}
			_missingUserButton.gameObject.SetActive(false);
			_listResults.Clear();
			_dragPanelResultList.Init(0, delegateResultInfo);
			return refreshHunterList();
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	void Update()
	{
		if (_listDispatch == null || _listDispatch.Count == 0)
		{
			_lblRemainTime.text = string.Empty;
			return;
		}
		float remainTime = Util.GetRemainTimeByRealTime(_listDispatch[0].mRemainTime, _saveRemainRealTime);
		_lblRemainTime.text = 0f < remainTime ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime) : string.Empty;
	}

	/// <summary>
	/// Rebuilds the friend list, those free to go first; a mine's defender or a friend out on a
	/// search is busy, one back from a search rests. The searches under way come with it.
	/// </summary>
	private bool refreshHunterList()
	{
		_listUsers.Clear();
		Res_SearchMap_GetListUnableFriend resUnable = NetModule.SearchMap_GetListUnableFriend();
		Res_Friend_GetLinkList resFriends = resUnable != null && resUnable.mResult == 0 ? NetModule.Friend_GetLinkList() : null;
		if (!checkResult(resUnable) || !checkResult(resFriends))
		{
			_dragPanelHunterList.RemoveAll();
			return false;
		}
		_listDispatch = resUnable.mlistDispatchResult;
		_saveRemainRealTime = Time.unscaledTime;
		for (int i = 0; i < resFriends.mListUserInfo.Count; i++)
		{
			PCData data = Singleton<DataMgr>.Inst.GetPCData(resFriends.mListUserInfo[i].mUsingCharacterID);
			EXPData expData = Singleton<DataMgr>.Inst.GetExpData(resFriends.mListUserInfo[i].mLevel);
			if (data == null || expData == null)
				continue;
			HunterDetailInfo hunter = new HunterDetailInfo { Info = resFriends.mListUserInfo[i], CharClass = data.CharacterClass, CostHunting = expData.SearchMoney };
			SearchMap_UnableFriend unable = resUnable.mlistUnableUsingFriend.Find(u => u.mFriendUserIdx == hunter.Info.mUserIdx);
			if (unable != null)
			{
				hunter.UserStatus = unable.mStatus;
				hunter.mRemainRestTime = unable.mRemainRestTime;
			}
			_listUsers.Add(hunter);
		}
		_listUsers.Sort((a, b) => (a.UserStatus == 0) == (b.UserStatus == 0) ? b.Info.mAttack.CompareTo(a.Info.mAttack) : (a.UserStatus == 0 ? -1 : 1));
		_dragPanelHunterList.Init(_listUsers.Count, delegateHunterInfo);
		refreshCost();
		return true;
	}

	private void refreshCost()
	{
		int cost = 0;
		_listUsers.FindAll(u => u.IsSelect).ForEach(u => cost += u.CostHunting);
		_lblCost.text = cost.ToString("#,0");
	}

	/// <summary>
	/// A null answer is the lost connection; an error code shows the server's box.
	/// </summary>
	private bool checkResult(masquerade_netmodule.ResBase res)
	{
		if (res == null)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
		else if (res.mResult != 0)
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
		return res != null && res.mResult == 0;
	}

	private void delegateHunterInfo(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(slotIndex >= 0 && slotIndex < _listUsers.Count);
		if (!item.Target.activeSelf)
			return;
		HunterDetailInfo hunter = _listUsers[slotIndex];
		string metaInfo = hunter.UserStatus == 1 ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(hunter.mRemainRestTime) : hunter.CostHunting.ToString("#,0");
		item.Target.GetComponent<UISearchMapUserSimpleInfo>().Init(gameObject, hunter.Info.mBadgeID, hunter.CharClass, hunter.Info.mLevel, hunter.Info.mNickname, metaInfo, hunter.UserStatus, hunter.IsSelect);
	}

	private void delegateResultInfo(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(slotIndex >= 0 && slotIndex < _listResults.Count);
		if (item.Target.activeSelf)
			item.Target.GetComponent<UISearchMapResultSimpleInfo>().Init(gameObject, _listResults[slotIndex]);
	}

	/// <summary>
	/// A free friend is sent along or taken back, up to the search's member limit.
	/// </summary>
	private void selectListItem(int index)
	{
		if (index < 0 || index >= _listUsers.Count)
			return;
		if (!_listUsers[index].IsSelect && _listUsers.FindAll(u => u.IsSelect).Count >= (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Search_Member_Max))
			return;
		_listUsers[index].IsSelect = !_listUsers[index].IsSelect;
		_dragPanelHunterList.Refresh();
		refreshCost();
	}

	private void ShowDetailInfo(int index)
	{
		if (_isRequest || index < 0 || index >= _listUsers.Count)
			return;
		_isRequest = true;
		Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(_listUsers[index].Info.mUserIdx);
		_isRequest = false;
		if (checkResult(res))
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo", res.mOtherUserInfo);
	}

	#region UI EVENT

	public void OnClick_SelectSearchMap(Theme region)
	{
		int index = (int)region - 1;
		if (index >= 0 && index < _searchMapButtons.Length && _searchMapButtons[index].IsDiabledArea)
			return;
		_searchData = Singleton<DataMgr>.Inst.GetSearchDataByRegion(region);
		for (int i = 0; i < _searchMapButtons.Length; i++)
			_searchMapButtons[i].Select(i == index);
		_lblRegionName.text = _searchData != null ? Singleton<DataMgr>.Inst.GetStringNameData(_searchData.Index) : string.Empty;
	}

	/// <summary>
	/// Sends the chosen friends to the chosen region; each search's end is registered as a push.
	/// </summary>
	public void OnClick_Dispatch()
	{
		List<SearchMap_Dispatch> searchMapList = _listUsers.FindAll(u => u.IsSelect).ConvertAll(u => new SearchMap_Dispatch { mSearchMapID = _searchData != null ? _searchData.Index : 0, mSearchMapUserIdx = u.Info.mUserIdx });
		if (_isRequest || _searchData == null || searchMapList.Count == 0)
			return;
		_isRequest = true;
		Res_SearchMap_Dispatch res = NetModule.SearchMap_Dispatch(searchMapList);
		_isRequest = false;
		if (!checkResult(res))
			return;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;
		for (int i = 0; i < res.mlistDispatchResult.Count; i++)
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushRegister(PUSHTYPE.SEARCHRESULT, res.mlistDispatchResult[i]);
		refreshHunterList();
	}

	public void OnClick_CompleteImmediately()
	{
		if (_isRequest || _listDispatch.Count == 0)
			return;
		_isRequest = true;
		Res_SearchMap_CompleteDispatchImmediately res = NetModule.SearchMap_CompleteDispatchImmediately(_listDispatch[0].mSearchMapIdx);
		_isRequest = false;
		if (!checkResult(res))
			return;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushUnRegister(_listDispatch[0].mSearchMapID);
		_listDispatch[0].mRemainTime = 0;
	}

	/// <summary>
	/// Confirms every search sent out: the results are shown and put into the account, and a friend
	/// lost in a bar or a monster's den leaves the button that looks for him.
	/// </summary>
	public void OnClick_ConfirmResult()
	{
		if (_isRequest || _listDispatch.Count == 0)
			return;
		_isRequest = true;
		Res_SearchMap_ConfirmResult res = NetModule.SearchMap_ConfirmResult(_listDispatch.ConvertAll(d => d.mSearchMapIdx));
		_isRequest = false;
		if (!checkResult(res))
			return;
		for (int i = 0; i < _listDispatch.Count; i++)
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushUnRegister(_listDispatch[i].mSearchMapID);
		_listDispatch.Clear();
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(res.mItemVersion, res.mListAddItem_Equip, res.mListAddItem_Jewel, res.mListAddItem);
		_listResults = res.mlistSearchUserInfo;
		_dragPanelResultList.Init(_listResults.Count, delegateResultInfo);
		if (_listResults.Exists(r => r.mResult == 21 || r.mResult == 22))
		{
			GameObject button = _missingUserButton.gameObject.Spawn();
			button.transform.parent = transform;
			button.SetActive(true);
		}
		refreshHunterList();
	}

	public void OnClick_WakeupRestUser()
	{
		List<long> wakeupUserList = _listUsers.FindAll(u => u.UserStatus == 1).ConvertAll(u => u.Info.mUserIdx);
		if (_isRequest || wakeupUserList.Count == 0)
			return;
		_isRequest = true;
		masquerade_netmodule.ResBase res = NetModule.SearchMap_Wakeup_RestUser(wakeupUserList);
		_isRequest = false;
		if (checkResult(res))
			refreshHunterList();
	}

	#endregion
}
