/// <summary>
/// An error enum whose single value, ERROR_OK, equals zero.
/// </summary>
public enum ERROR_TYPE
{
	ERROR_OK = 0,
}
