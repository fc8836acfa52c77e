/// <summary>
/// Result codes; SUCCESS is 0, which is also the enum's default value.
/// </summary>
public enum RESULT_CODE
{
	SUCCESS = 0,
}
