/// <summary>
/// Parameterless callback for a UI request; handlers receive no data with it.
/// </summary>
public delegate void OnRequestUI();
