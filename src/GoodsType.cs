/// <summary>
/// Lists goods kinds, which are two ticket types, between None (0) and Max (3).
/// </summary>
public enum GoodsType
{
	None,
	RandomBoxTicket,
	GambleHammerTicket,
	Max
}
