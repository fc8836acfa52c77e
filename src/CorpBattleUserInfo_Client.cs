/// <summary>
/// Wraps a net-module CorpBattleUser with a Number that starts at 1.
/// </summary>
internal class CorpBattleUserInfo_Client
{
	public masquerade_netmodule.CorpBattleUser User;

	public int Number = 1;
}
