using System.Collections.Generic;

/// <summary>
/// A social network friend or a received invite, as the SDK reports it.
/// </summary>
public class HiveFriendInfo
{
    public string FacebookID;
    public string NickName;
    public string ProfileImageURL;
    public string Country;
    public bool MessageBlocked;
    public string Message;
    public string CreateTime;
    public List<NameInfo> AppList;
    public List<NameInfo> FromList;
    public List<NameInfo> ToList;
}
