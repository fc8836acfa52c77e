/// <summary>
/// How a list of items or friends is sorted, as the sort drop-downs offer it.
/// </summary>
public enum SORT_TYPE
{
	StarGrade_Ascending,
	StarGrade_Descending,
	ItemLevel_Ascending,
	ItemLevel_Descending,
	MetaInfo_Ascending,
	MetaInfo_Descending,
	Connection_Ascending,
	Connection_Descending,
}
