/// <summary>
/// Login result callback: vid, uid, did, session token, OS type byte, device name.
/// </summary>
public delegate void OnLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did);
