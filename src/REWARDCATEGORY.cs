/// <summary>
/// Reward categories; NONE, value 0, is the only member and the default.
/// </summary>
public enum REWARDCATEGORY
{
	NONE = 0,
}
