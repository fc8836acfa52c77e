/// <summary>
/// Lists the two chest grades, Normal (0) and Rare (1), then Max (2).
/// </summary>
public enum ChestGrade
{
	Normal,
	Rare,
	Max
}
