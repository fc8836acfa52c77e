/*
 * Sort popup for a friend list with CP and connection orders, each ascending and descending. Init
 * rebuilds the four entries, selects startIndex and stores a fallback type, which GetCurSortType
 * returns while the list has no entries.
 */
using UnityEngine;

public class GallevioFriendSortType : GallevioUISortPopupList
{
	public SORT_TYPE DefaultSortType = SORT_TYPE.MetaInfo_Ascending;
	//--------------------------------------------------------------------------------
	public void Init(int startIndex, SORT_TYPE defaultSortType)
	{
		Clear();
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_cp_acc), SORT_TYPE.MetaInfo_Ascending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_cp_desc), SORT_TYPE.MetaInfo_Descending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_connection_acc), SORT_TYPE.Connection_Ascending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_connection_desc), SORT_TYPE.Connection_Descending);
		
		CurIndex = startIndex;
		DefaultSortType = defaultSortType;
	}
	//--------------------------------------------------------------------------------
	public SORT_TYPE GetCurSortType()
	{
		if (itemData.Count <= 0)
		{
			return DefaultSortType;
		}
		else
		{
			// itemData holds the SORT_TYPE passed to AddItem for each entry, so index 1 yields
			// MetaInfo_Descending.
			return (SORT_TYPE)itemData[CurIndex];
		}
	}
}
