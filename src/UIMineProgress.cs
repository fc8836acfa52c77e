/*
 * Shows the progress popup for one mine: the defending user, the gold, ruby and item haul, the
 * time left and the users who raided it. Init takes the mine from its first parameter and fetches
 * live status through refreshMineStatus. Update calls that fetch again near each minute mark, and
 * on every frame once the local countdown runs out, until a reply marks the mine ended. Each
 * successful fetch in Update is followed by refreshPlundererList, which rebuilds the rows that the
 * recycle panel fills through delegatePlundererInfo. OnClick_OK either closes the popup or, for an
 * ended mine, claims the haul from the server.
 */
using UnityEngine;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIMineProgress : BasePopup
{
	[SerializeField] private UILabel _lblMineName;
	[SerializeField] private UILabel _lblStatus;
	
	[SerializeField] private GameObject _grpEmptySlot;
	[SerializeField] private GameObject _grpDefenseUser;
	[SerializeField] private UISprite _sprDefenseUserFrame;
	[SerializeField] private UISprite _sprDefenseUserImg;
	[SerializeField] private UILabel _lblDefenseUserLv;
	[SerializeField] private UILabel _lblDefenseUserName;
	[SerializeField] private UILabel _lblDefenseUserMetaInfo;
	
	[SerializeField] private UILabel _lblGetGoodsText;
	[SerializeField] private UILabel _lblGold;
	[SerializeField] private UILabel _lblRuby;
	[SerializeField] private UILabel _lblConsumeTime;
	
	[SerializeField] private UISprite _sprFinish;

	[SerializeField] private GameObject _grpItem;
	[SerializeField] private UISprite _sprItemImg;
	[SerializeField] private UILabel _lblItemName;

	[SerializeField] private UILabel _lblListEmptyMsg;
	[SerializeField] private UIDraggableRecyclePanel _dragPanelFriendList;

	/// <summary>
	/// Supplied by Init; refreshMineStatus sets its mMineType to ended when the server reports no
	/// time left, and every view state below is chosen from that field.
	/// </summary>
	private MineInfo _mineInfo = null;
	/// <summary>
	/// Latest server reply; Init, Update and refreshPlundererList read it, so a successful
	/// refreshMineStatus must fill it first.
	/// </summary>
	private Res_Mine_ViewStatusInfo _viewMineStatus = null;

	private MineData _mineData = null;

	/// <summary>
	/// Counted down locally each frame and overwritten by the server's value on every status fetch.
	/// </summary>
	private float _remainTime = 0f;
	private List<HunterDetailInfo> _listPlunderer = new List<HunterDetailInfo>();

	/// <summary>
	/// Guards the dig-end request in OnClick_OK against re-entry while it runs.
	/// </summary>
	private bool _isOnClick_OK = false;

	void OnDestroy()
	{
		_lblMineName = null;
		_lblStatus = null;

		_grpEmptySlot = null;
		_grpDefenseUser = null;
		_sprDefenseUserFrame = null;
		_sprDefenseUserImg = null;
		_lblDefenseUserLv = null;
		_lblDefenseUserName = null;
		_lblDefenseUserMetaInfo = null;

		_lblGetGoodsText = null;
		_lblGold = null;
		_lblRuby = null;
		_lblConsumeTime = null;

		_sprFinish = null;

		_grpItem = null;
		_sprItemImg = null;
		_lblItemName = null;

		_lblListEmptyMsg = null;
		_dragPanelFriendList = null;
		if (_listPlunderer != null)
		{
			for (int i = 0; i < _listPlunderer.Count; ++i)
				_listPlunderer[i] = null;
		}
		_listPlunderer = null;
		_mineInfo = null;
		_viewMineStatus = null;
	}
	
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			// Any exception here or below, such as a missing or wrong-typed parameter, lands in
			// the catch and makes Init return false.
			_mineInfo = (MineInfo)paramList[0];

			_mineData = Singleton<DataMgr>.Inst.GetMineData(_mineInfo.mMineID);

			SearchData searchData = Singleton<DataMgr>.Inst.GetSearchData(_mineInfo.mSearchMapID);

			// The status must be fetched before the labels below, since _viewMineStatus supplies
			// the remaining time and the plunderer list; on failure an error box has already been
			// shown.
			if (refreshMineStatus() == false)
				return false;
			
			_lblMineName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112406),
			                                  Singleton<DataMgr>.Inst.GetStringNameData(searchData.Index));

			showDefenseUser(_mineInfo.mineDefenserInfo.mUsingCharacterID, _mineInfo.mineDefenserInfo.mBadgeID, _mineInfo.mineDefenserInfo.mLevel,
			                _mineInfo.mineDefenserInfo.mNickname, _mineInfo.mineDefenserInfo.mMetaInfo);

			_lblGetGoodsText.text = Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112435);
			
			_sprFinish.gameObject.SetActive(_mineInfo.mMineType == (byte)MineType.MINING_END);

			// Repeats the assignment made inside refreshMineStatus, then formats it once so the
			// label is filled before the first Update.
			_remainTime = _viewMineStatus.mRemainTime;
			refreshRemainTime();

			refreshPlundererList();

			return true;
		}
		catch (System.Exception e)
		{
            CrashReportToolWrapper.LogHandledException(e);
		}
		
		return false;
	}

	void Update()
	{
		// An ended mine needs no countdown or further polling.
		if (_mineInfo.mMineType == (byte)MineType.MINING_END)
			return;
		
		if (_remainTime > 0)
		{
			_remainTime -= RealTime.deltaTime;
			refreshRemainTime();

			// True during the first second after each whole minute: at 120.8 seconds, 120.8 % 60
			// is 0.8, so the server is asked again and _remainTime takes its value. Any value
			// under one second also passes.
			if (_remainTime % 60f <= 1f)
			{
				if (refreshMineStatus() == true)
					refreshPlundererList();
			}
		}
		else
		{
			// Time has run out locally but the mine is not yet ended; the fetch repeats on each
			// frame until a reply marks the mine ended.
			if (refreshMineStatus() == true)
				refreshPlundererList();
		}
	}

	bool refreshMineStatus()
	{
		// Synchronous request whose reply object is returned directly; null is treated as a lost
		// connection.
		_viewMineStatus = NetModule.Mine_ViewStatusInfo(_mineInfo.mMineIdx);
		if (_viewMineStatus == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return false;
		}

		if (_viewMineStatus.mResult != (short)Protocol.Result.SUCC)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_viewMineStatus.mResult);
			return false;
		}
		
		_remainTime = _viewMineStatus.mRemainTime;
		// Zero or less from the server switches the mine to ended in place, which stops Update's
		// countdown from the next frame.
		if(_remainTime <= 0)
		{
			_mineInfo.mMineType = (byte)MineType.MINING_END;
			refreshRemainTime();
		}
		
		_lblStatus.text = Singleton<DataMgr>.Inst.GetStringNameData(_mineInfo.mMineType == (byte)MineType.MINING_DOING ? (int)StringTableID.STRING_NAME_112436 
		                                                            : (int)StringTableID.STRING_NAME_112421);

		if (_mineInfo.mMineType == (byte)MineType.MINING_DOING)
		{
			// Arguments are the gold dug so far and the mine's Gold value times 12, each with
			// group separators, so 12345 shows as 12,345 and a Gold of 500 as 6,000. Ruby below
			// uses the mine's Ruby value as it is.
			_lblGold.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112415),
			                              _viewMineStatus.mDiggingGold.ToString("#,0"), (_mineData.Gold * 12).ToString("#,0"));
			_lblRuby.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112416),
			                              _viewMineStatus.mDiggingRuby.ToString("#,0"), _mineData.Ruby.ToString("#,0"));
		}
		else if (_mineInfo.mMineType == (byte)MineType.MINING_END)
		{
			// Ended mines show only the collected amounts; any other mine type leaves both labels
			// as they were.
			_lblGold.text = _viewMineStatus.mDiggingGold.ToString("#,0");
			_lblRuby.text = _viewMineStatus.mDiggingRuby.ToString("#,0");
		}

		_grpItem.SetActive(_mineInfo.mMineType == (byte)MineType.MINING_END);

		if (_mineInfo.mMineType == (byte)MineType.MINING_END)
		{
			// For an ended mine the reply's material item is shown as its icon plus its name, an x
			// and the count.
			MaterialItemData materialData = Singleton<DataMgr>.Inst.GetMaterialItemData(_viewMineStatus.mAddItemID);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(materialData.ResourceName, ref _sprItemImg);
			_lblItemName.text = Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(materialData.StringIndex), "x", _viewMineStatus.mAddItemCount);
		}

		return true;
	}

	void clearDefenseUser()
	{
		// Shows the empty-slot group in place of the defender group.
		_grpEmptySlot.SetActive(true);
		_grpDefenseUser.SetActive(false);
	}
	
	void showDefenseUser(int charID, int badgeID, int level, string nickName, int metaInfo)
	{
		// Hides the empty slot and shows the defender's badge frame, character picture, level and
		// meta value.
		_grpEmptySlot.SetActive(false);
		_grpDefenseUser.gameObject.SetActive(true);

		GameUIMgr.SetFrameAndFace(badgeID, ref _sprDefenseUserFrame);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref _sprDefenseUserImg, charID);
		_lblDefenseUserLv.text = Text.Str("Lv ", level);
		_lblDefenseUserName.text = nickName;
		_lblDefenseUserMetaInfo.text = Text.Str(metaInfo);
	}

	void refreshPlundererList()
	{
		// Rebuilt from scratch on every call from the current _viewMineStatus, so the rows follow
		// the last successful fetch.
		_listPlunderer.Clear();

		PCData pcData = null;
		for (int i = 0; i < _viewMineStatus.mlistPlunderMineUser.Count; ++i)
		{
			HunterDetailInfo hunterInfo = new HunterDetailInfo();
			hunterInfo.Info = new masquerade_netmodule.UserInfo();
			hunterInfo.Info.mUserIdx = _viewMineStatus.mlistPlunderMineUser[i].mUserIdx;
			hunterInfo.Info.mUsingCharacterID = _viewMineStatus.mlistPlunderMineUser[i].mUsingCharacterID;
			hunterInfo.Info.mMetaData = _viewMineStatus.mlistPlunderMineUser[i].mMetaInfo;
			hunterInfo.Info.mLevel = _viewMineStatus.mlistPlunderMineUser[i].mLevel;
			hunterInfo.Info.mNickname = _viewMineStatus.mlistPlunderMineUser[i].mNickname;
			// The character class comes from the PC data for the used character ID; selection and
			// user status are fixed at false and 0 for every row.
			pcData = Singleton<DataMgr>.Inst.GetPCData(hunterInfo.Info.mUsingCharacterID);
			hunterInfo.CharClass = pcData.CharacterClass;
			hunterInfo.IsSelect = false;
			hunterInfo.UserStatus = 0;
			hunterInfo.BattleResult = _viewMineStatus.mlistPlunderMineUser[i].mWinLose;
			hunterInfo.PastTime = _viewMineStatus.mlistPlunderMineUser[i].mPastTime;
			_listPlunderer.Add(hunterInfo);
		}
		
		// Re-initializes the recycle panel with the new row count; the panel calls
		// delegatePlundererInfo to fill each slot.
		_dragPanelFriendList.Init(_listPlunderer.Count, this.delegatePlundererInfo,null);
		_lblListEmptyMsg.gameObject.SetActive(_listPlunderer.Count <= 0);
	}

	void delegatePlundererInfo(UIListItem item, int slotIndex)
	{
		// Hidden first, so a slot that is out of range, lacks a UIMineUserInfo, or whose Init
		// fails stays invisible.
		item.Target.SetActive(false);
		
		if (slotIndex < 0 || slotIndex >= _listPlunderer.Count)
			return;
		
		UIMineUserInfo comp = item.Target.GetComponent<UIMineUserInfo>();
		if (comp == null)
			return;
		
		// This popup's GameObject is passed as the parent, so row clicks come back here by
		// SendMessage; the mine type decides whether the row shows select controls or a battle
		// result.
		bool result = comp.Init(gameObject, _mineInfo.mMineType, _listPlunderer[slotIndex].CharClass, _listPlunderer[slotIndex].Info.mBadgeID,
		                        _listPlunderer[slotIndex].Info.mNickname, _listPlunderer[slotIndex].Info.mLevel,
		                        _listPlunderer[slotIndex].Info.mMetaData, _listPlunderer[slotIndex].UserStatus,
		                        _listPlunderer[slotIndex].IsSelect, _listPlunderer[slotIndex].BattleResult,
		                        _listPlunderer[slotIndex].PastTime);
		
		if (result == false)
			return;
		
		item.Target.SetActive(true);
	}

	void refreshRemainTime()
	{
		if (_remainTime > 0)
		{
			// Hours and minutes are both rounded up: a remainder just over one hour shows as 2
			// hours and 30 seconds as 1 minute; Max keeps the minute figure at least 1.
			if (_remainTime >= LobbyMgr.SECONDS_IN_AN_HOUR)
			{
				_lblConsumeTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112417),
				                                     (int)System.Math.Ceiling(_remainTime / (float)LobbyMgr.SECONDS_IN_AN_HOUR));
			}
			else
			{
				int mins = Mathf.Max(1, (int)System.Math.Ceiling(_remainTime / (float)LobbyMgr.SECONDS_IN_A_MINUTE));

				_lblConsumeTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112418),
				                                     mins);
			}
		}
		else
		{
			// No time left clears the label instead of showing zero.
			_lblConsumeTime.text = string.Empty;
		}
	}

	public void OnClick_OK()
	{
		// Nothing happens while the inventory is full, in either mine state.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() == true)
			return;
		
		if (_mineInfo.mMineType == (byte)MineType.MINING_DOING)
		{
			// A mine still digging has nothing to claim, so OK only closes the popup.
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		}
		else if (_mineInfo.mMineType == (byte)MineType.MINING_END)
		{
			// The flag is set only around the synchronous DigEnd call, so it blocks a second claim
			// only if OK is re-entered during that call.
			if (_isOnClick_OK == true)
				return;

			_isOnClick_OK = true;

			Res_Mine_DigEnd resMineDigEnd = NetModule.Mine_DigEnd(_mineInfo.mMineIdx);

			_isOnClick_OK = false;

			if (resMineDigEnd == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
				return;
			}
			if (resMineDigEnd.mResult != (short)Protocol.Result.SUCC)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resMineDigEnd.mResult);
				return;
			}

			// The reply carries the new totals, so gold and ruby are replaced, not added to; the
			// new items are handed to the item manager.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resMineDigEnd.mRemainRuby;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = resMineDigEnd.mRemainGold;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(resMineDigEnd.mItemVersion,
			                                                                               resMineDigEnd.mListAddItem_Equip,
			                                                                               resMineDigEnd.mListAddItem_Jewel,
			                                                                               resMineDigEnd.mListAddItem);

			// Closes first, then asks the Mine popup to run refreshMineList; DontRequireReceiver
			// means no error if it has no such method.
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Mine, "refreshMineList", SendMessageOptions.DontRequireReceiver);

			// Removes the stored preference keyed by this mine's index once its haul is claimed.
			PlayerPrefs.DeleteKey(Text.Str("UIMineBadge_", _mineInfo.mMineIdx));
		}
	}
}
