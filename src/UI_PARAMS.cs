/// <summary>
/// Places of a popup's parameters (paramList) as the mine screens read them.
/// </summary>
public enum UI_PARAMS
{
	IDX_0 = 0,
	IDX_1 = 1,
	IDX_2 = 2,
}
