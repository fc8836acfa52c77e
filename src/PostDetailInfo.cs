using masquerade_netmodule;

/// <summary>
/// A post as the mail box shows it: the server's post, its sender's class (0 for the game) and its
/// gift, and the real time at which the remaining time was received (SaveRemainRealTime).
/// </summary>
public class PostDetailInfo
{
	public Post_Info PostInfo;
	public CharacterClass CharClass;
	public byte mGiftType;
	public int mItemIndex;
	public int mAmount;
	public byte mTakeItem;
	public float SaveRemainRealTime;
}
