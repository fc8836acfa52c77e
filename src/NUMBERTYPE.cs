/// <summary>
/// Number kinds: INT is 0 and PERCENT follows as 1.
/// </summary>
public enum NUMBERTYPE
{
	INT = 0,
	PERCENT,
}
