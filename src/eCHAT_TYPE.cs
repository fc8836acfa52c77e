/// <summary>
/// The chat types of ChatInfo.mChatType, as UIChat reads them: a channel line, a guild line, a
/// whisper to the player, an operator notice and an equipment gain.
/// </summary>
public enum eCHAT_TYPE
{
	NORMAL = 1,
	GUILD = 101,
	WHISPER = 202,
	ADMINCHAT = 301,
	EQUIPITEM = 401,
}
