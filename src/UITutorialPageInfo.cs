/// <summary>
/// A page of a tutorial. No tutorial steps exist in this code; only the root kind that a tutorial
/// condition (ExceptionActionByCondition) names is kept.
/// </summary>
public class UITutorialPageInfo
{
	/// <summary>
	/// The UI root that a tutorial page hangs under; the code names no member of it.
	/// </summary>
	public enum RootType
	{
	}
}
