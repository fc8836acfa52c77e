/// <summary>
/// Ranks character grades from Rookie (0) through Boss (5); Max is 6.
/// </summary>
public enum CharacterGrade
{
	Rookie,
	Normal,
	Veteran,
	Elite,
	Ace,
	Boss,
	Max
}
