/// <summary>
/// String-table ids that the launcher shows before any patch, so they come from the built-in string
/// set of DataMgr.LoadStringDataFromResources.
/// </summary>
public static class CONSTANT_STRING_TABLE
{
	public const int SERVER_INFOMATION_TITLE = 99980;
	public const int LOGGING_IN_TITLE = 99981;
}
