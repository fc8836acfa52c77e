/// <summary>
/// Where the player is: the scene that Loading loads for it.
/// </summary>
public enum MYSPACE
{
    NONE,
    Title,
    Lobby,
    FieldMap,
    InGame,
}
