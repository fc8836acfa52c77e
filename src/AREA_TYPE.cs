/// <summary>
/// The area tier of a field map: the last digit of a spot index.
/// </summary>
public enum AREA_TYPE : byte
{
	LOW = 0,
	MIDDLE = 1,
	HIGH = 2,
}
