/// <summary>
/// Reward kinds of the int-coded tables. The kinds RewardType also has keep its numbers, so a cast
/// between the two keeps the meaning.
/// </summary>
public enum REWARDTYPE
{
	NONE = 0,
	ITEM = 1,
	GOLD = 2,
	RUBY = 3,
	ACTIONPOINT = 5,
	FRIENDSHIPPOINT = 6,
	VIPEXP = 7,
	GACHA = 10,
	TOPAZ = 11,
	EVENT_MONEY = 12,
}
