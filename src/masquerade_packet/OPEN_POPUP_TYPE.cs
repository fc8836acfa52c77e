namespace masquerade_packet
{
	// What a popup reopened after a stage is opened on; the daily dungeon takes it as its dungeon
	// index, where 0 keeps the level last chosen for the day.
	public enum OPEN_POPUP_TYPE
	{
		DAILY_DUNGEON = 0,
	}
}
