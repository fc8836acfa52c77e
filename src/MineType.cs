/// <summary>
/// A mine's state (MineInfo.mMineType): 0 held and not dug, 1 being dug, 2 dug to its end.
/// </summary>
public enum MineType
{
	MINING_HOLD = 0,
	MINING_DOING = 1,
	MINING_END = 2,
}
