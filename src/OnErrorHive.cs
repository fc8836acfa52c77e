/// <summary>
/// Callback taking a VelraRia.Error.Code error and a message text.
/// </summary>
public delegate void OnErrorHive(VelraRia.Error.Code error, string msg);
