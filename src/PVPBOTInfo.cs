/// <summary>
/// The bot fought in a base battle when no player defends it.
/// </summary>
public class PVPBOTInfo
{
}
