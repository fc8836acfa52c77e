/// <summary>
/// Lists currency kinds from None (0) to Max (7).
/// </summary>
public enum Currency
{
	None,
	Ruby,
	Gold,
	Cash,
	ArenaPoint,
	GuildPoint,
	FriendShipPoint,
	Max
}
