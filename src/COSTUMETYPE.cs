/// <summary>
/// Costume kind, cast from the Int32 that CostumeData.Read gives Type.
/// </summary>
public enum COSTUMETYPE
{
	NORMAL = 0,
	MASK,
	EVENT,
}
