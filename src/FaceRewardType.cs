/// <summary>
/// Lists face reward sources, Normal and Event, between None (0) and Max (3).
/// </summary>
public enum FaceRewardType
{
	None,
	Normal,
	Event,
	Max
}
