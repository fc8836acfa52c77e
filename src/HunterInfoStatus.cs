/// <summary>
/// What keeps a friend from being sent out (the search map and mine lists' user status): 0 free;
/// 1 and any other value resting; 2 on a raid, 3 on a corps raid, 4 in a corps battle.
/// </summary>
public enum HunterInfoStatus
{
	Normal = 0,
	Raid = 2,
	GuildRaid = 3,
	GuildBattle = 4,
}
