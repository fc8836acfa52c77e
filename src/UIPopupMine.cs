/*
 * Popup listing mines. Init fetches the list from the server into LobbyMgr's shared
 * Res_Mine_GetList, drops null entries, sorts it, and binds its count to a recycle panel whose
 * slots delegateMineInfo fills. Init returns false when the fetch returns null. On exit the mine
 * badge is updated and UIPopupSearch is asked to refresh before this popup closes.
 */
using System;
using UnityEngine;

public class UIPopupMine : BasePopup
{
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelMineList;

	private void OnDestroy()
	{
		_dragPanelMineList = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			refreshMineList();
			if (MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList == null)
			{
				return false;
			}
			return true;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	private void delegateMineInfo(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);
		// Slots outside the list stay hidden, as do slots whose UIScrollMineInfo is missing or
		// whose Init returns false.
		if (slotIndex >= 0 && slotIndex < MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo.Count)
		{
			UIScrollMineInfo component = item.Target.GetComponent<UIScrollMineInfo>();
			if (!(component == null))
			{
				if (component.Init(base.gameObject, MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo[slotIndex]))

				{
					item.Target.SetActive(true);
				}
			}
		}
	}

	private void refreshMineList()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList = NetModule.Mine_GetList();
		if (MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList == null)
		{
			return;
		}
		// The loop walks backwards so that RemoveAt does not skip the entry that shifts into the
		// removed slot.
		for (int i = MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo.Count - 1; i >= 0; i--)
		{
			if (MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo[i] == null)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo.RemoveAt(i);
			}
		}
		// Type 2 sorts first and type 1 last, with other types in ascending order between them,
		// e.g. types [1,3,2,0] become [2,0,3,1].
		MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo.Sort(delegate(masquerade_netmodule.MineInfo a, masquerade_netmodule.MineInfo b)
		{
			if (a.mMineType == 1 && b.mMineType != 1)
			{
				return 1;
			}
			if (a.mMineType != 1 && b.mMineType == 1)
			{
				return -1;
			}
			if (a.mMineType == 2 && b.mMineType != 2)
			{
				return -1;
			}
			return (a.mMineType != 2 && b.mMineType == 2) ? 1 : a.mMineType.CompareTo(b.mMineType);
		});
		_dragPanelMineList.Init(MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo.Count, delegateMineInfo);
	}

	public override void OnClick_Exit()
	{
		Singleton<UIBadgeMgr>.Inst.AddMineList();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupSearch", "onRefreshUI");
		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		}
	}
}
