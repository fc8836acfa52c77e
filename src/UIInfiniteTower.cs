/*
 * Runs the infinite tower popup. Init pulls the player's tower position, tickets and recharge time
 * from the server, then InitFloorInfoList fetches friends' positions, builds a floor-keyed table
 * from DataMgr's tower list and fills a recycled scroll list with the top floor first. Each floor
 * row that gets set up subscribes to _onChangeFloor, so RefreshFloorInfo can move the selection
 * highlight while it updates the floor, gold chest and recommended-power labels. A coroutine
 * started in Init and stopped in OnClosePopup ticks once a second toward the next free ticket.
 * OnClick_Start checks the floor, ticket and inventory rules before it asks the server to start a
 * stage and loads the stage scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIInfiniteTower : BasePopup
{
	public delegate void DelegateChangeFloor(int selectedFloor);

	public DefaultDelegate DeleOnShow;
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelFloorList;
	[SerializeField]
	private UILabel _floorLabel;
	[SerializeField]
	private UILabel _ticketCountLabel;
	[SerializeField]
	private UILabel _remainRechargeTime;
	[SerializeField]
	private UILabel _goldChestValueLabel;
	[SerializeField]
	private GameObject _lockGoldChest;
	[SerializeField]
	private UILabel _recommendedPowerLabel;
	[SerializeField]
	private UIPanel _friendListPanel;
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelFriendList;
	[SerializeField]
	private UIGameSkillPreset _skillPreset;
	private List<masquerade_netmodule.Infinite_FriendInfo> _friendList;
	private Dictionary<int, InfiniteTowerData> _infiniteTowerDataDic;
	/// <summary>
	/// Friends grouped by the floor their tower position maps to. It is rebuilt on each
	/// InitFloorInfoList and read by row setup and by the friend list panel.
	/// </summary>
	private Dictionary<int, List<masquerade_netmodule.Infinite_FriendInfo>> _friendDicByFloor;
	/// <summary>
	/// Handle to the ticket countdown, kept so OnClosePopup can stop it.
	/// </summary>
	private Coroutine _CountDownRemainTimeAddTicket;
	/// <summary>
	/// Floor whose friends the friend list panel is showing. It stays -1 until ShowFriendList picks
	/// a floor.
	/// </summary>
	private int _selectedFriendListFloor = -1;
	/// <summary>
	/// Seconds left until the next ticket is granted locally. The server seeds it, and the
	/// countdown coroutine decrements it once per tick.
	/// </summary>
	private int _remainTimeAddTicket;
	private int _selectedFloor;
	/// <summary>
	/// Blocks a second start request while one is already running.
	/// </summary>
	private bool _isOnClick_Start;
	/// <summary>
	/// False while InitFloorInfoList rebuilds the list, which lets row setup fire the selection
	/// event when the selected floor's row is first created.
	/// </summary>
	private bool _isDoneInitFloorList;

	/// <summary>
	/// Raised with the newly selected floor; each floor row subscribes so it can toggle its own
	/// highlight.
	/// </summary>
	private event DelegateChangeFloor _onChangeFloor;

	/// <summary>
	/// Drops the references to serialized widgets and cached data when the popup is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		this.DeleOnShow = null;
		this._dragPanelFloorList = null;
		this._floorLabel = null;
		this._ticketCountLabel = null;
		this._remainRechargeTime = null;
		this._goldChestValueLabel = null;
		this._lockGoldChest = null;
		this._recommendedPowerLabel = null;
		this._friendListPanel = null;
		this._dragPanelFriendList = null;
		this._skillPreset = null;
		if (this._friendList != null)
		{
			for (int i = 0; i < this._friendList.Count; i++)
			{
				this._friendList[i] = null;
			}
		}
		this._friendList = null;
		if (this._infiniteTowerDataDic != null)
		{
			List<int> list = new List<int>(this._infiniteTowerDataDic.Keys);
			for (int i = 0; i < list.Count; i++)
			{
				this._infiniteTowerDataDic[list[i]] = null;
			}
			list = null;
		}
		this._infiniteTowerDataDic = null;
		this._friendDicByFloor = null;
		this._CountDownRemainTimeAddTicket = null;
		this._onChangeFloor = null;
	}

	/// <summary>
	/// Returns false after showing a disconnect box or a server error box when the tower info
	/// request fails. Any exception is logged and also gives false.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		bool result;
		try
		{
			masquerade_netmodule.Res_InfiniteTop_GetMyInfo res_InfiniteTop_GetMyInfo = NetModule.InfiniteTop_GetMyInfo();
			if (res_InfiniteTop_GetMyInfo == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
				result = false;
			}
			else if (res_InfiniteTop_GetMyInfo.mResult != 0)
			{
				base.ShowServerErrorMessageBox(res_InfiniteTop_GetMyInfo.mResult);
				result = false;
			}
			else
			{
				// The server reports a stage ID, and the tower data for that ID gives the current
				// floor, which also becomes the first selection. If no data matches, the stored
				// current floor and _selectedFloor keep their earlier values.
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerPositionSpotID = res_InfiniteTop_GetMyInfo.mPositionStageID;
				InfiniteTowerData infiniteTowerData = Singleton<DataMgr>.Inst.GetInfiniteTowerData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerPositionSpotID);
				if (infiniteTowerData != null)
				{
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor = infiniteTowerData.Floor;
					this._selectedFloor = infiniteTowerData.Floor;
				}
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount = res_InfiniteTop_GetMyInfo.mTicketCount;
				this.onRefreshTicketCount();
				this._remainTimeAddTicket = res_InfiniteTop_GetMyInfo.mRemainTimeAddTicket;
				this._skillPreset.Init(-1);
				// _selectedFloor must already be set here, because row setup compares each floor
				// with it to draw the highlight.
				this.InitFloorInfoList();
				// Started after the ticket count and remaining seconds are stored, because the
				// coroutine reads both on its first tick.
				this._CountDownRemainTimeAddTicket = base.StartCoroutine(this.processRemainTimeAddTicket());
				if (this.DeleOnShow != null)
				{
					this.DeleOnShow();
				}
				result = true;
			}
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// UI 팝업을 끝낼때 호출 되는 함수
	/// </summary>
	public override void OnClosePopup()
	{
		// Stopping the countdown keeps it from writing to the label after the popup closes.
		if (null != this._CountDownRemainTimeAddTicket)
		{
			base.StopCoroutine(this._CountDownRemainTimeAddTicket);
			this._CountDownRemainTimeAddTicket = null;
		}
	}

	public override void OnBackFromTop()
	{
	}

	/// <summary>
	/// The preset's CurPresetCP is read by RefreshFloorInfo to choose the recommended-power text.
	/// </summary>
	public override void OnTop()
	{
		this._skillPreset.RefreshUI();
	}

	/// <summary>
	/// With no tickets, this shows a notice. Otherwise it asks for confirmation and continues in
	/// delegate_OpenGoldChest.
	/// </summary>
	public void OnClick_GoldChest()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount <= 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130006), MODAL_TYPE.OK, null, false);
			return;
		}
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130007), MODAL_TYPE.YESNO, new DelegateMsgBoxResult(this.delegate_OpenGoldChest), false);
	}

	/// <summary>
	/// Acts on YES alone: it sends the gold box request and hands a successful response to
	/// processOpenGoldChest.
	/// </summary>
	private void delegate_OpenGoldChest(MSGBOX_RESULT result)
	{
		if (result != MSGBOX_RESULT.YES)
		{
			return;
		}
		masquerade_netmodule.Res_InfiniteTop_UseGoldbox res_InfiniteTop_UseGoldbox = NetModule.InfiniteTop_UseGoldbox();
		if (res_InfiniteTop_UseGoldbox == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return;
		}
		if (res_InfiniteTop_UseGoldbox.mResult != 0)
		{
			base.ShowServerErrorMessageBox(res_InfiniteTop_UseGoldbox.mResult);
			return;
		}
		base.StartCoroutine(this.processOpenGoldChest(res_InfiniteTop_UseGoldbox));
	}

	/// <summary>
	/// Waits one second, then opens the gold box popup with the gold gained. The gain is computed
	/// before UserInfo.Gold is overwritten; for example, 1000 held and 1500 remaining gives 500.
	/// The ticket count and the countdown then take the server's values.
	/// </summary>
	private IEnumerator processOpenGoldChest(masquerade_netmodule.Res_InfiniteTop_UseGoldbox res)
	{
		yield return new WaitForSeconds(1f);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.InfiniteTowerGoldBoxDetailInfo, new object[]
		{
			res.mRemainGold - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold
		});
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount = res.mRemainTicket;
		this.onRefreshTicketCount();
		this._remainTimeAddTicket = res.mRemainTimeAddTicket;
		yield break;
	}

	public void OnClick_Start()
	{
		// Only the current floor can be started. A floor below it shows one notice and a floor
		// above it shows another.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor > this._selectedFloor)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130004), MODAL_TYPE.OK, null, false);
			return;
		}
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor < this._selectedFloor)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130005), MODAL_TYPE.OK, null, false);
			return;
		}
		// The ticket cost comes from a formula keyed by the current floor, which equals the
		// selected floor once the checks above pass.
		int ticketCost = (int)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(Formula.Infinite_Ticket_Use, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor);
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount < ticketCost)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(130006), MODAL_TYPE.OK, null, false);
			return;
		}
		// A full inventory ends the click here, and this method shows no message for it.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			return;
		}
		if (this._isOnClick_Start)
		{
			return;
		}
		// The flag is set and cleared around the request call, so a second click that arrives
		// while the request runs returns early.
		this._isOnClick_Start = true;
		masquerade_netmodule.Res_InfiniteTop_StartStage res_InfiniteTop_StartStage = NetModule.InfiniteTop_StartStage();
		this._isOnClick_Start = false;
		if (res_InfiniteTop_StartStage == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
		}
		else if (res_InfiniteTop_StartStage.mResult != 0)
		{
			base.ShowServerErrorMessageBox(res_InfiniteTop_StartStage.mResult);
		}
		else if (!this._infiniteTowerDataDic.ContainsKey(this._selectedFloor))
		{
			// The server accepted the start but the floor has no local data, so only a warning is
			// logged and no ticket is deducted.
			Debug.LogWarning("##[Warning] Not found infiniteTowerData " + this._selectedFloor + "Floor");
		}
		else
		{
			InfiniteTowerData infiniteTowerData = this._infiniteTowerDataDic[this._selectedFloor];
			// Tickets are deducted locally by the computed cost; the start response is not read
			// for a new count.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount -= ticketCost;
			this.onRefreshTicketCount();
			this._skillPreset.ApplyPreset();
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = res_InfiniteTop_StartStage.mPlaySessionKey;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.SpecialStageNextContinueNeedRuby = res_InfiniteTop_StartStage.mContinueNeedRuby;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.InfiniteTower;
			// The drop list is cleared before the scene and prefab named by the floor data are
			// loaded.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().DropItemList.Clear();
			ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(infiniteTowerData.BackGroundScene_Name, infiniteTowerData.Prefap_Name, true);
		}
	}

	/// <summary>
	/// Formats the current and maximum ticket counts into string 130014.
	/// </summary>
	private void onRefreshTicketCount()
	{
		this._ticketCountLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130014), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Infinite_Ticket_Limit);
	}

	/// <summary>
	/// Ticks once a second for the popup's lifetime. Below the ticket limit it shows minutes and
	/// seconds and counts down; at zero it adds a ticket and resets to
	/// Infinite_Ticket_Recovery_Period. For example, 125 seconds shows 02 and 05. At or above the
	/// limit the timer stops moving and string 109015 is shown instead.
	/// </summary>
	private IEnumerator processRemainTimeAddTicket()
	{
		while (true)
		{
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Infinite_Ticket_Limit)
			{
				// The ticket is granted on the tick after the value reaches zero, and the refilled
				// period is shown and decremented in that same tick.
				if (this._remainTimeAddTicket <= 0)
				{
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerTicketCount++;
					this.onRefreshTicketCount();
					this._remainTimeAddTicket = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Infinite_Ticket_Recovery_Period);
				}
				// Values under 10 are padded to two digits, so 7 minutes and 3 seconds show as 07
				// and 03.
				int minutes = this._remainTimeAddTicket / 60;
				int seconds = this._remainTimeAddTicket % 60;
				this._remainRechargeTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130013), (minutes >= 10) ? minutes.ToString() : ("0" + minutes), (seconds >= 10) ? seconds.ToString() : ("0" + seconds));
				this._remainTimeAddTicket--;
			}
			else
			{
				this._remainRechargeTime.text = Singleton<DataMgr>.Inst.GetStringNameData(109015);
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Fetches friends' tower positions and rebuilds both lookup tables, then sets up the floor
	/// scroll list again. On a failed request it shows an error box, leaves the old tables and list
	/// in place, and leaves _isDoneInitFloorList false.
	/// </summary>
	public void InitFloorInfoList()
	{
		this._isDoneInitFloorList = false;
		masquerade_netmodule.Res_InfiniteTop_GetFriendsInfo res_InfiniteTop_GetFriendsInfo = NetModule.InfiniteTop_GetFriendsInfo();
		if (res_InfiniteTop_GetFriendsInfo == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
		}
		else if (res_InfiniteTop_GetFriendsInfo.mResult != 0)
		{
			base.ShowServerErrorMessageBox(res_InfiniteTop_GetFriendsInfo.mResult);
		}
		else
		{
			if (this._friendDicByFloor == null)
			{
				this._friendDicByFloor = new Dictionary<int, List<masquerade_netmodule.Infinite_FriendInfo>>();
			}
			else
			{
				this._friendDicByFloor.Clear();
			}
			// Friend buckets are keyed 0 to count-1 of the tower data list. A friend is added when
			// their floor matches one of those keys, and friends whose stage ID has no tower data
			// are skipped.
			for (int i = 0; i < Singleton<DataMgr>.Inst.InfiniteTowerDataList.Count; i++)
			{
				this._friendDicByFloor.Add(i, new List<masquerade_netmodule.Infinite_FriendInfo>());
			}
			InfiniteTowerData infiniteTowerData = null;
			for (int j = 0; j < res_InfiniteTop_GetFriendsInfo.mFriendList.Count; j++)
			{
				infiniteTowerData = Singleton<DataMgr>.Inst.GetInfiniteTowerData(res_InfiniteTop_GetFriendsInfo.mFriendList[j].mPositionStageID);
				if (infiniteTowerData != null)
				{
					if (this._friendDicByFloor.ContainsKey(infiniteTowerData.Floor))
					{
						this._friendDicByFloor[infiniteTowerData.Floor].Add(res_InfiniteTop_GetFriendsInfo.mFriendList[j]);
					}
				}
			}
			if (this._infiniteTowerDataDic == null)
			{
				this._infiniteTowerDataDic = new Dictionary<int, InfiniteTowerData>();
			}
			else
			{
				this._infiniteTowerDataDic.Clear();
			}
			// Keyed by Floor. Dictionary.Add throws on a duplicate floor, and Init's catch turns
			// that into a false result.
			for (int k = 0; k < Singleton<DataMgr>.Inst.InfiniteTowerDataList.Count; k++)
			{
				this._infiniteTowerDataDic.Add(Singleton<DataMgr>.Inst.InfiniteTowerDataList[k].Floor, Singleton<DataMgr>.Inst.InfiniteTowerDataList[k]);
			}
			this._dragPanelFloorList.RemoveAll();
			// Rows are filled lazily through delegate_SetFloorInfo as the recycle panel shows
			// them.
			this._dragPanelFloorList.Init(this._infiniteTowerDataDic.Count, new UIDraggableRecyclePanel.ChangeIndexDelegate(this.delegate_SetFloorInfo), null);
			// Rows run from the top floor down. With 50 floors, current floor 3 maps to index 47,
			// which is scrolled into view.
			int index = this._infiniteTowerDataDic.Count - ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor;
			this._dragPanelFloorList.ViewItemByIndex(index);
			// Selects the current floor so the side labels match it. If that floor has no data,
			// the labels keep their old text.
			if (this._infiniteTowerDataDic.ContainsKey(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor))
			{
				this.RefreshFloorInfo(this._infiniteTowerDataDic[ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor].Index);
			}
			this._isDoneInitFloorList = true;
		}
	}

	/// <summary>
	/// Fills one floor row. The index turns back into a floor as count minus index, so index 0 is
	/// the highest floor. A row counts as cleared when it is below the current floor and as locked
	/// when it is above it.
	/// </summary>
	private void delegate_SetFloorInfo(UIListItem item, int index)
	{
		UIInfiniteTowerFloorSimpleInfo component = item.Target.GetComponent<UIInfiniteTowerFloorSimpleInfo>();
		if (component == null)
		{
			return;
		}
		int floor = Singleton<DataMgr>.Inst.InfiniteTowerDataList.Count - index;
		if (!this._infiniteTowerDataDic.ContainsKey(floor))
		{
			return;
		}
		InfiniteTowerData infiniteTowerData = this._infiniteTowerDataDic[floor];
		if (infiniteTowerData == null)
		{
			return;
		}
		component.gameObject.SetActive(true);
		component.Init(this, infiniteTowerData, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor > infiniteTowerData.Floor, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor < infiniteTowerData.Floor, infiniteTowerData.Floor == this._selectedFloor, (!this._friendDicByFloor.ContainsKey(infiniteTowerData.Floor)) ? null : this._friendDicByFloor[infiniteTowerData.Floor]);
		// Each setup call adds this row's handler to the selection event.
		_onChangeFloor += new DelegateChangeFloor(component.OnChangedFloor);
		// During the first build, reaching the selected floor's row fires the event so the rows
		// already subscribed update their highlight.
		if (!this._isDoneInitFloorList && infiniteTowerData.Floor == this._selectedFloor)
		{
			this._onChangeFloor(this._selectedFloor);
		}
	}

	/// <summary>
	/// Takes a tower data key, not a floor number, and makes that data's floor the selection,
	/// notifying every subscribed row. It does nothing if no data matches.
	/// </summary>
	public void RefreshFloorInfo(int index)
	{
		InfiniteTowerData infiniteTowerData = Singleton<DataMgr>.Inst.GetInfiniteTowerData(index);
		if (infiniteTowerData == null)
		{
			return;
		}
		this._floorLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130001), infiniteTowerData.Floor);
		this._selectedFloor = infiniteTowerData.Floor;
		this._onChangeFloor(this._selectedFloor);
		this._goldChestValueLabel.text = Singleton<DataMgr>.Inst.GetFormulaValueByLevel(Formula.Infinite_Gold_Box_Reward, infiniteTowerData.Floor).ToString();
		// A power below RecommendedCP_Min, above RecommendedCP_Max or inside the range picks one
		// of three strings. For example, with a range of 1000 to 2000, a power of 2000 counts as
		// inside.
		if (this._skillPreset.CurPresetCP < infiniteTowerData.RecommendedCP_Min)
		{
			this._recommendedPowerLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(104028);
		}
		else if (this._skillPreset.CurPresetCP > infiniteTowerData.RecommendedCP_Max)
		{
			this._recommendedPowerLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(104026);
		}
		else
		{
			this._recommendedPowerLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(104027);
		}
	}

	public void OnClick_CloseFriendList()
	{
		NGUITools.SetActive(this._friendListPanel.gameObject, false);
	}

	/// <summary>
	/// Opens the friend panel for a floor. A floor without a bucket is ignored, and the panel stays
	/// as it was.
	/// </summary>
	public void ShowFriendList(int floor)
	{
		if (!this._friendDicByFloor.ContainsKey(floor))
		{
			return;
		}
		this._selectedFriendListFloor = floor;
		this._dragPanelFriendList.RemoveAll();
		this._dragPanelFriendList.Init(this._friendDicByFloor[this._selectedFriendListFloor].Count, new UIDraggableRecyclePanel.ChangeIndexDelegate(this.delegate_SetFriendInfo), null);
		NGUITools.SetActive(this._friendListPanel.gameObject, true);
	}

	/// <summary>
	/// Fills one row of the friend panel from the bucket of the floor chosen in ShowFriendList.
	/// </summary>
	private void delegate_SetFriendInfo(UIListItem item, int index)
	{
		if (!this._friendDicByFloor.ContainsKey(this._selectedFriendListFloor))
		{
			return;
		}
		if (0 > index && 0 >= this._friendDicByFloor[this._selectedFriendListFloor].Count)
		{
			return;
		}
		UIInfiniteTowerFriendSimpleInfo component = item.Target.GetComponent<UIInfiniteTowerFriendSimpleInfo>();
		if (component == null)
		{
			return;
		}
		component.gameObject.SetActive(true);
		component.Init(this._friendDicByFloor[this._selectedFriendListFloor][index]);
	}
}
