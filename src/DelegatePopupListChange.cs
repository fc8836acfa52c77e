/// <summary>
/// A callback that receives a SORT_TYPE value and returns nothing.
/// </summary>
public delegate void DelegatePopupListChange(SORT_TYPE sortType);
