/// <summary>
/// Marks a side as Friend or Enemy; None is 0 and Max is 3.
/// </summary>
public enum FactionType
{
	None,
	Friend,
	Enemy,
	Max
}
