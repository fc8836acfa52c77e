/// <summary>
/// String-table ids of the sort captions, passed to DataMgr.GetStringNameData without a cast.
/// </summary>
public static class BASE_STRING
{
	public const int sort_star_acc = 119001;
	public const int sort_star_desc = 119002;
	public const int sort_lv_acc = 119003;
	public const int sort_lv_desc = 119004;
	public const int sort_cp_acc = 119005;
	public const int sort_cp_desc = 119006;
	public const int sort_connection_acc = 119007;
	public const int sort_connection_desc = 119008;
}
