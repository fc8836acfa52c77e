/// <summary>
/// Separates face entries from frame entries; None is 0 and Max is 3.
/// </summary>
public enum FaceCategory
{
	None,
	Face,
	Frame,
	Max
}
