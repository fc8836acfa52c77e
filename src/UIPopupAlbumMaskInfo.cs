/*
 * Album popup for one mask. It lists the mask's equipment slots at the given grade, and swaps the
 * mask detail panel for an equipment detail panel when an item is picked. Init,
 * delegateSelectEquipment and OnClick_CloseEquipInfo each set one panel active and the other
 * inactive. _maskId from Init is reused when the equipment panel opens.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// UI Popup album mask info.
/// </summary>
public class UIPopupAlbumMaskInfo : BasePopup
{

	#region SerializeField

	[SerializeField]
	private UIMaskDetailInfo		_uiMaskDetailInfo		= null;

	[SerializeField]
	private UIAlbumMaskDetailInfo	_uiAlbumMaskDetailInfo	= null;
	[SerializeField]
	private UIAlbumEquipDetailInfo	_uiAlbumEquipDetailInfo	= null;

	#endregion


	#region Private

	private int						_maskId						= 0;
	#endregion


	#region Mono
	private void OnDestroy()
	{
		_uiMaskDetailInfo		= null; 

		_uiAlbumMaskDetailInfo	= null; 
		_uiAlbumEquipDetailInfo	= null; 
	}
	#endregion


	#region Public

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_isFakePage				= false;

			// paramList must hold the mask id, then the maximum grade, both as boxed ints.
			_maskId					= (int)paramList[0];
			int maxGrade			= (int)paramList[1];
			
			MaskData maskData		= Singleton<DataMgr>.Inst.GetMaskData(_maskId);
			if(maskData == null)
			{
				return false;
			}

			List<int> itemIdList	= null;
			// Only the first NoofSlot slots are taken, bounded by the slot array. Each equipment
			// id is converted to its version for maxGrade. With no slots, the list stays null.
			for(int i = 0; i < maskData.StructSlotGroup.Length && i < maskData.NoofSlot; ++i)
			{
				if(itemIdList == null)
				{
					itemIdList			= new List<int>();
				}
				itemIdList.Add(GlobalFunction.GetChangedItemStarLevel(maskData.StructSlotGroup[i].Slot_EquipmentIndex, maxGrade));
			}
			_uiMaskDetailInfo.Init(_maskId, itemIdList, delegateSelectEquipment);

			_uiAlbumMaskDetailInfo.gameObject.SetActive(true);
			_uiAlbumMaskDetailInfo.Init(_maskId, maxGrade);

			_uiAlbumEquipDetailInfo.gameObject.SetActive(false);

			return true;
		}
		catch(System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	#endregion


	#region Private

	/// <summary>
	/// Called back by the mask detail panel with the picked equipment id.
	/// </summary>
	private void delegateSelectEquipment(int equipItemId)
	{
		_uiAlbumMaskDetailInfo.gameObject.SetActive(false);
		_uiAlbumEquipDetailInfo.gameObject.SetActive(true);
		_uiAlbumEquipDetailInfo.Init(_maskId, equipItemId);
	}
	#endregion


	#region OnClick
	public void OnClick_CloseEquipInfo()
	{
		_uiAlbumEquipDetailInfo.gameObject.SetActive(false);
		_uiAlbumMaskDetailInfo.gameObject.SetActive(true);
	}
	#endregion

}
