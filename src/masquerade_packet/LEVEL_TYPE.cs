namespace masquerade_packet
{
	// The difficulty a daily dungeon was started at (GameMgr.DailyDungeonGameStartLevel).
	public enum LEVEL_TYPE
	{
		NORMAL = 1,
		HARD = 2,
		FREAK = 3,
	}
}
