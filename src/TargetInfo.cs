/// <summary>
/// A character that a skill's target search found.
/// </summary>
public class TargetInfo
{
	public CommonChar Obj;
}
