/// <summary>
/// Kind of a field-map spot, read into SpotData.SpotType; NONE is zero.
/// </summary>
public enum SPOTTYPE
{
	NONE = 0,
	MAIN,
	MAIN_GOLD,
	MAIN_EXP,
}
