/// <summary>
/// Object kinds; NONE is 0, the default of a new value.
/// </summary>
public enum OBJECTTYPE
{
	NONE = 0,
	GET_COSTUME,
}
