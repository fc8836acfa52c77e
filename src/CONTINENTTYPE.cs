/// <summary>
/// Continent kinds; NONE is 0, the value of an unset field.
/// </summary>
public enum CONTINENTTYPE
{
	NONE = 0,
	LERAD,
}
