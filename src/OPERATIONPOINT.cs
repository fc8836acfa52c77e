/// <summary>
/// Operation points: NONE is 0 and Max, the last member, is 1.
/// </summary>
public enum OPERATIONPOINT
{
	NONE = 0,
	Max,
}
