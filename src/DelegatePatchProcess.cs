/// <summary>
/// A callback that receives a text and a float progress value.
/// </summary>
public delegate void DelegatePatchProcess(string str, float progress);
