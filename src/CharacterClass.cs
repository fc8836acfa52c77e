/// <summary>
/// Lists character classes from None to Max, which has the implicit value 6.
/// </summary>
public enum CharacterClass
{
	None,
	NPC,
	Lambast,
	Phaedra,
	Reaper,
	Common,
	Max
}
