/// <summary>
/// Stage kinds listed by name; NONE comes first, so its value is zero.
/// </summary>
public enum STAGE_TYPE
{
    NONE,
    Normal,
    DailyDungeon,
    InfiniteTower,
    PVP,
    PVP_PERSONAL,
    PVP_PLUNDER,
    CorpsBattle,
    CorpsBattleBoss,
    WorldBoss,
}
