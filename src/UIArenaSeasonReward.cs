/*
 * Lists the personal arena's season reward groups. Init loads the arena data and binds the
 * recycled list to the number of groups, and the list then calls delegate_SeasonReward for each
 * row it shows. Any exception in Init is logged and Init returns false.
 */
using System;
using UnityEngine;

public class UIArenaSeasonReward : BasePopup
{
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelRewardList;

	private ArenaData _arenaData;

	private void OnDestroy()
	{
		_dragPanelRewardList = null;
		_arenaData = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_isFakePage = false;
			if (_arenaData == null)
			{
				_arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPType.Personal);
			}
			if (_arenaData == null)
			{
				return false;
			}
			_dragPanelRewardList.Init(_arenaData.StructRewardGroup.Length, delegate_SeasonReward);
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	private void delegate_SeasonReward(UIListItem item, int index)
	{
		// An index outside the reward groups leaves the row as it was rather than hiding it.
		if (index >= 0 && _arenaData.StructRewardGroup.Length > index)
		{
			UIArenaRewardSimpleInfo component = item.Target.GetComponent<UIArenaRewardSimpleInfo>();
			if (!(component == null))
			{
				component.gameObject.SetActive(true);
				component.Init(_arenaData.StructRewardGroup[index]);
			}
		}
	}
}
