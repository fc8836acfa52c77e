/*
 * Sort popup for items with star grade, level and CP orders, each ascending and descending. Init
 * stores the caller's callback, routes the popup's change event to OnChangeSortType, rebuilds the
 * six entries and selects startIndex. Each change records the chosen SORT_TYPE in _curSortType and
 * then hands it to the callback.
 */
using UnityEngine;

public class GallevioItemSortType : GallevioUISortPopupList 
{
	private DelegatePopupListChange _fnChange;
	//--------------------------------------------------------------------------------
	public override void Init(int startIndex, DelegatePopupListChange fnChange)
	{
		_fnChange = fnChange;
		// The list reports its change to OnChangeSortType, so choosing the start entry below sorts
		// once through fnChange.
		EventDelegate.Set(onChange, OnChangeSortType);
		
		Clear();
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_star_acc), SORT_TYPE.StarGrade_Ascending);		
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_star_desc), SORT_TYPE.StarGrade_Descending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_lv_acc), SORT_TYPE.ItemLevel_Ascending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_lv_desc), SORT_TYPE.ItemLevel_Descending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_cp_acc), SORT_TYPE.MetaInfo_Ascending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(BASE_STRING.sort_cp_desc), SORT_TYPE.MetaInfo_Descending);

		CurIndex = startIndex;
	}
	//--------------------------------------------------------------------------------
	public void OnChangeSortType()
	{
		// Nothing happens without a callback or when UIPopupList.current, the popup raising the
		// change, is unset.
		if (_fnChange != null && UIPopupList.current)
		{
			_curSortType = (SORT_TYPE)UIPopupList.current.data;
			_fnChange((SORT_TYPE)UIPopupList.current.data);
		}
	}
	//--------------------------------------------------------------------------------
}
