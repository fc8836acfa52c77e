/*
 * Mine list popup. refreshMineList fetches the mines from the server, sorts them and sizes the
 * recycle panel, whose callback builds a UIMineInfo for each visible slot. Init fails when the
 * fetch returns null, and closing tells the city menu page to refresh.
 */
using System;
using UnityEngine;

public class UIMine : BasePopup
{
	public DefaultDelegate DeleOnShow;
	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelMineList;
	private masquerade_netmodule.Res_Mine_GetList _mineList;

	private void OnDestroy()
	{
		this._dragPanelMineList = null;
		this._mineList = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		bool result;
		try
		{
			// refreshMineList leaves _mineList null when the request fails, which the check below
			// relies on.
			this.refreshMineList();
			if (this._mineList == null)
			{
				result = false;
			}
			else
			{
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
	/// Hides the slot first and shows it again when the index is in range and UIMineInfo.Init
	/// succeeds.
	/// </summary>
	private void delegateMineInfo(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);
		if (slotIndex < 0 || slotIndex >= this._mineList.mlistMineInfo.Count)
		{
			return;
		}
		UIMineInfo component = item.Target.GetComponent<UIMineInfo>();
		if (component == null)
		{
			return;
		}
		if (!component.Init(base.gameObject, this._mineList.mlistMineInfo[slotIndex]))

		{
			return;
		}
		item.Target.SetActive(true);
	}

	private void refreshMineList()
	{
		this._mineList = NetModule.Mine_GetList();
		if (this._mineList == null)
		{
			return;
		}
		// Type 2 sorts first and type 1 last, with other types in ascending order between them.
		// For example, types 1, 3, 2, 0 sort to 2, 0, 3, 1.
		this._mineList.mlistMineInfo.Sort((masquerade_netmodule.MineInfo a, masquerade_netmodule.MineInfo b) => (a.mMineType != 1 || b.mMineType == 1) ? ((a.mMineType == 1 || b.mMineType != 1) ? ((a.mMineType != 2 || b.mMineType == 2) ? ((a.mMineType == 2 || b.mMineType != 2) ? a.mMineType.CompareTo(b.mMineType) : 1) : -1) : -1) : 1);
		this._dragPanelMineList.Init(this._mineList.mlistMineInfo.Count, new UIDraggableRecyclePanel.ChangeIndexDelegate(this.delegateMineInfo), null);
	}

	public override void OnClick_Exit()
	{
		// Notifies the city menu page before the popup closes.
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BASE_PAGE.CityMenu, "onRefreshMineInfo", null);
		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		}
	}
}
