/// <summary>
/// One user in a mine's friend or raider list: the user as the server sent it, the class of the
/// character in use, whether the row is chosen, what keeps the user from being sent
/// (HunterInfoStatus), the hunting cost, the rest time left, and for a raider the fight's result
/// and how long ago it was.
/// </summary>
public class HunterDetailInfo
{
	public masquerade_netmodule.UserInfo Info;
	public CharacterClass CharClass;
	public bool IsSelect;
	public byte UserStatus;
	public int CostHunting;
	public int mRemainRestTime;
	public byte BattleResult;
	public int PastTime;
}
