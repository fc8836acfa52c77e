/*
 * Popup list base that exposes the current sort type; subclasses fill entries in Init.
 */
using UnityEngine;

public class GallevioUISortPopupList : UIPopupList
{
	protected SORT_TYPE _curSortType;

	public SORT_TYPE CurSortType
	{
		get
		{
			return _curSortType;
		}
	}
	
	public virtual void Init(int startIndex, DelegatePopupListChange fnChange)
	{
	}
}
