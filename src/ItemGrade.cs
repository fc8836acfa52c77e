/// <summary>
/// Ranks item grades from Normal (1) to Legendary (5); Max is 6.
/// </summary>
public enum ItemGrade
{
	None,
	Normal,
	Rare,
	Unique,
	Hero,
	Legendary,
	Max
}
