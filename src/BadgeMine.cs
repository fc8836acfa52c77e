/// <summary>
/// Holds a long mine index and a byte mine type, with no behaviour.
/// </summary>
public class BadgeMine
{
	public long mMineIdx;
	public byte mMineType;
}
