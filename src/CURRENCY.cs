/// <summary>
/// Fixed integer codes for currency kinds, with Max one past the last.
/// </summary>
public enum CURRENCY
{
    NONE = 0,
    RUBY = 1,
    GOLD = 2,
    CASH = 3,
    TOPAZ = 4,
    GUILDPOINT = 5,
    FRIENDSHIPPOINT = 6,
    CORPSBATTLETICKET = 7,
    SUBSCRIPTION = 8,
    EVENT_MONEY = 9,
    Max = 10
}
