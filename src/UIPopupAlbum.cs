using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mask album: a row per mask the player knows (owned, or shown by its pieces) with its skins
/// up to the star grade reached; choosing a skin opens the mask's album page at that grade.
/// </summary>
public class UIPopupAlbum : BasePopup
{
	[SerializeField] private UIDraggableRecyclePanel _maskListPanel;

	private List<MaskItem_Client> _maskList;

	private void OnDestroy()
	{
		_maskListPanel = null;
		_maskList = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_isFakePage = false;

			_maskList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaskItemList();
			_maskList.Sort((a, b) => a.Data.Index.CompareTo(b.Data.Index));
			_maskListPanel.Init(_maskList.Count, delegateMaskInfo);

			return true;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	private void delegateMaskInfo(UIListItem item, int index)
	{
		if (item == null || item.Target == null || index < 0 || index >= _maskList.Count)
			return;

		UIAlbumMaskListSimpleInfo maskInfo = item.Target.GetComponent<UIAlbumMaskListSimpleInfo>();
		if (maskInfo == null)
			return;

		item.Target.SetActive(true);
		MaskItem_Client mask = _maskList[index];
		maskInfo.Init(mask.Data.Index, mask.IsLock ? 0 : mask.StarGrade, onSelectMask);
	}

	private void onSelectMask(int maskId, int starGrade)
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.AlbumMaskInfo, maskId, starGrade);
	}
}
