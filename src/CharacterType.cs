/// <summary>
/// Separates player and non-player characters; None is 0 and Max is 3.
/// </summary>
public enum CharacterType
{
	None,
	PC,
	NPC,
	Max
}
