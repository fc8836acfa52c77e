/// <summary>
/// What a post carries (Post_Info.mGiftType); GOLD to ARENA are the goods with icons of their own.
/// </summary>
public enum GiftType : byte
{
	NONE = 0,
	GOLD = 1,
	RUBY = 2,
	FRIENDSHIPPOINT = 3,
	ACTIONPOINT = 4,
	ARENA = 5,
	STATUE_SKIN = 12,
	EMBLEM = 13,
}
