/// <summary>
/// Holds a long battle index and a byte status, with no behaviour.
/// </summary>
public class BadgeCorpsBattle
{
	public long mCorpBattleIdx;
	public byte mStatus;
}
