/// <summary>
/// Holds the protocol's Result codes; SUCC, value 0, is the only one.
/// </summary>
public static class Protocol
{
	public enum Result
	{
		SUCC = 0,
	}
}
