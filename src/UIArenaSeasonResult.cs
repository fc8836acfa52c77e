/*
 * Popup that shows the end-of-season arena result from the server's confirm-reward response:
 * division, ranking with a top-percent figure, arena points, a new-record marker and a scrolling
 * reward list. Init takes the response and the count of ranked players, rebuilds _rewardList and
 * hands its count to the recycle panel. The panel then calls delegate_Reward for each row, which
 * fills that row from the list by index. Init returns false when the response is null or when any
 * step throws; in the second case the exception is reported through the crash report wrapper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIArenaSeasonResult : BasePopup
{
	/// <summary>
	/// One row of the reward list: a display name and an amount.
	/// </summary>
	[System.Serializable]
	public struct UIArenaSeasonResultRewardData
	{
		public string Name;

		public int Count;

		public UIArenaSeasonResultRewardData(string name, int count)
		{
			Name = name;
			Count = count;
		}
	}

	[SerializeField]
	private UILabel _divisionLabel;

	[SerializeField]
	private UILabel _rankingLabel;

	[SerializeField]
	private UILabel _arenaPointLabel;

	[SerializeField]
	private UILabel _newRecordLabel;

	[SerializeField]
	private UILabel _newRecordRewardLabel;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelRewardList;

	/// <summary>
	/// Kept between calls to Init and cleared each time, so the row callbacks read the latest
	/// rewards.
	/// </summary>
	private List<UIArenaSeasonResultRewardData> _rewardList;

	private void OnDestroy()
	{
		_divisionLabel = null;
		_rankingLabel = null;
		_arenaPointLabel = null;
		_newRecordLabel = null;
		_newRecordRewardLabel = null;
		_dragPanelRewardList = null;
		_rewardList = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_isFakePage = false;
			// paramList[0] must be the response and paramList[1] a boxed int; a wrong type or a
			// missing entry throws, and the catch below handles it.
			masquerade_netmodule.Res_PVP_ConfirmReward res_PVP_ConfirmReward = (masquerade_netmodule.Res_PVP_ConfirmReward)paramList[0];
			if (res_PVP_ConfirmReward == null)
			{
				return false;
			}
			int rankedCount = (int)paramList[1];
			if (_rewardList == null)
			{
				_rewardList = new List<UIArenaSeasonResultRewardData>();
			}
			else
			{
				_rewardList.Clear();
			}
			// String 102171 serves as a format, with the group id filling its first placeholder.
			_divisionLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102171), res_PVP_ConfirmReward.mGroupID);
			// Percentile from rank within a field of rankedCount players; e.g. rankedCount 200,
			// rank 10 gives 100 - (int)(100 * 190/200) = 100 - 95 = 5, shown as "10 (5%)". A zero
			// rankedCount makes the float division yield NaN or infinity, so the cast result is
			// unspecified, not an exception.
			int topPercent = 100 - (int)(100f * ((float)(rankedCount - res_PVP_ConfirmReward.mSeasonRanking) / (float)rankedCount));
			_rankingLabel.text = Text.Str(res_PVP_ConfirmReward.mSeasonRanking.ToString(), " (", topPercent, "%)");
			_arenaPointLabel.text = res_PVP_ConfirmReward.mPoint.ToString();
			// A new record is a season ranking number below the best one on record, for example 8
			// against 12.
			bool isNewRecord = res_PVP_ConfirmReward.mSeasonRanking < res_PVP_ConfirmReward.mHistoryuTopRanking;
			NGUITools.SetActive(_newRecordLabel.gameObject, isNewRecord);
			NGUITools.SetActive(_newRecordRewardLabel.gameObject, isNewRecord);
			if (isNewRecord)
			{
				_rewardList.Add(new UIArenaSeasonResultRewardData(Singleton<DataMgr>.Inst.GetStringNameData(102252), res_PVP_ConfirmReward.mAddArenaPoint));
			}
			_rewardList.Add(new UIArenaSeasonResultRewardData(Singleton<DataMgr>.Inst.GetStringNameData(102252), res_PVP_ConfirmReward.mAddRuby));
			_rewardList.Add(new UIArenaSeasonResultRewardData(Singleton<DataMgr>.Inst.GetStringNameData(102255), res_PVP_ConfirmReward.mAddArenaPoint));
			for (int i = 0; i < res_PVP_ConfirmReward.mListRewardItem.Count; i++)
			{
				_rewardList.Add(new UIArenaSeasonResultRewardData(Singleton<DataMgr>.Inst.GetItemName(res_PVP_ConfirmReward.mListRewardItem[i].mRewardItemID), res_PVP_ConfirmReward.mListRewardItem[i].mRewardItemCount));
			}
			// The panel is cleared first so no rows from an earlier Init remain.
			_dragPanelRewardList.RemoveAll();
			if (_rewardList.Count > 0)
			{
				_dragPanelRewardList.Init(_rewardList.Count, delegate_Reward);
			}
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	private void delegate_Reward(UIListItem item, int index)
	{
		// An index outside _rewardList leaves the row untouched.
		if (index >= 0 && _rewardList.Count > index)
		{
			UIArenaSeasonResultSimpleInfo component = item.Target.GetComponent<UIArenaSeasonResultSimpleInfo>();
			// Rows without the result info component are left as they are.
			if (!(component == null))
			{
				component.gameObject.SetActive(true);
				component.Init(_rewardList[index].Name, _rewardList[index].Count);
			}
		}
	}
}
