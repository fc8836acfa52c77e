/// <summary>
/// Lists battle types; the last member, Max, has the implicit value 6.
/// </summary>
public enum BattleType
{
	None,
	Aggressive,
	Defensive,
	AggressiveParty,
	DefensivePart,
	NonBattle,
	Max
}
