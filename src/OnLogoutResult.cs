/// <summary>
/// Parameterless callback for a logout result; handlers receive no data with it.
/// </summary>
public delegate void OnLogoutResult();
