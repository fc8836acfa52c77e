/*
 * Lists every VIP level in a recycling scroll panel. Init loads the VIP data list and gives the
 * panel its count and a fill callback. delegateVIPLevelInfo then binds whichever row object the
 * panel hands it to the entry at that index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIPopupVIPLevel : BasePopup
{	
	//Start - NGUI
	[SerializeField] private UIDraggableRecyclePanel _vipLevelPanel;
	//End - NGUI

	private List<VIPData> _vipLevelList;

	private void OnDestroy()
	{
		_vipLevelPanel = null;
		_vipLevelList = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_isFakePage = false;
			
			_vipLevelList = Singleton<DataMgr>.Inst.GetVIPDataList();
			if (_vipLevelList == null)
			{
				return false;	
			}

			_vipLevelPanel.Init(_vipLevelList.Count, delegateVIPLevelInfo);

			return true;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	/// <summary>
	/// Rows without a target or a UIVIPLevelSimpleInfo component are left untouched.
	/// </summary>
	private void delegateVIPLevelInfo(UIListItem item, int index)
	{
		if (item == null || item.Target == null)
			return;
		
		UIVIPLevelSimpleInfo vipLevelItemInfo = item.Target.GetComponent<UIVIPLevelSimpleInfo>();
		if (vipLevelItemInfo == null)
			return;
		
		item.Target.SetActive(true);	
		vipLevelItemInfo.Init(_vipLevelList[index]);
	}
}
