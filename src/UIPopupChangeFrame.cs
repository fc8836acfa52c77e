/*
 * Shows a popup for choosing a character frame. Init loads the normal common-class frame entries
 * and sizes the recycling drag panel to their count. delegateFrameInfo then fills each visible
 * list item from that list by index. selectFrameSimpleInfo sends the chosen frame, along with the
 * current badge remainder, to the server. On success it stores the combined badge ID locally,
 * tells the city page to refresh and closes the popup.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIPopupChangeFrame : BasePopup
{
	[SerializeField] private UIDraggableRecyclePanel	_dragPanelFrameList;
	private List<FaceData>		_listFrames;
	/// <summary>
	/// Guards selectFrameSimpleInfo against re-entry while the server call is in progress.
	/// </summary>
	private bool				_isSelectFrameSimpleInfo = false;

	private void OnDestroy()
	{
		_dragPanelFrameList = null;

		if (_listFrames != null)
		{
			for (int i = 0; i < _listFrames.Count; ++i)
				_listFrames[i] = null;
		}
		_listFrames = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_isFakePage = false;

			// 선택 정보
			_listFrames = Singleton<DataMgr>.Inst.GetFaceDataBy(FaceCategory.Frame, FaceRewardType.Normal, CharacterClass.Common);

			// 스크롤 리스트
			_dragPanelFrameList.Init(_listFrames.Count, delegateFrameInfo);

			return true;
		}
		catch (Exception e)
		{
			// Any exception during setup is reported and makes Init return false.
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	//====================================================
	//	delegate method
	//====================================================
	private void delegateFrameInfo(UIListItem item, int index)
	{
		// The item is hidden first, so an out-of-range index or a missing control leaves it
		// hidden.
		item.Target.SetActive(false);

		if (index < 0 || index >= _listFrames.Count)
			return;

		UIGameFrameSimpleInfo control = item.Target.GetComponent<UIGameFrameSimpleInfo>();
		if (control == null) return;

		// A frame is usable when its index does not exceed the user's PC_Frame value.
		bool canActive = (_listFrames[index].Index <= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PC_Frame);
		control.Init(gameObject, _listFrames[index].ResourceName, Singleton<DataMgr>.Inst.GetStringNameData(_listFrames[index].StringIndex), canActive);

		item.Target.SetActive(true);
	}

	private void selectFrameSimpleInfo(int index)
	{
		if (_isSelectFrameSimpleInfo)
			return;

		_isSelectFrameSimpleInfo = true;

		// The badge ID keeps a remainder below 1000 alongside the frame index. For example, 2005 %
		// 1000 gives 5, so choosing frame 3000 later stores 3005.
		int badgeValue = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID % 1000;

		// Check Server Value
        var res = NetModule.SetBadgeID(_listFrames[index].Index, badgeValue);

		// The flag is cleared as soon as the call returns, so a failed response still allows
		// another selection.
		_isSelectFrameSimpleInfo = false;
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(99997,
							MODAL_TYPE.OK, null, false);
			return;
		}

		// Not OK
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null, false, false);
			return;
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID = _listFrames[index].Index + badgeValue;

		// UIPageCity 특정한 명령어를 준다
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BASE_PAGE.City, "onRefreshFrameInfo", null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
	}
}
