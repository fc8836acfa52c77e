/// <summary>
/// The game's own sender of posts: its class number (no character class) and its face sprite.
/// </summary>
public static class GM_INDEX
{
	public const int GM_NORMAL = 0;
	public const string GM_NORMAL_FACE = "face_gm";
}
