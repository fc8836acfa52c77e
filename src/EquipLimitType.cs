/// <summary>
/// Lists what can limit equipping an item; None is 0 and Max is 4.
/// </summary>
public enum EquipLimitType
{
	None,
	CharacterLevel,
	Stage,
	Archievement,
	Max
}
