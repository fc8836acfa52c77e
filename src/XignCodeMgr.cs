using UnityEngine;

/// <summary>
/// Stand-in for the anti-cheat service wrapper: no anti-cheat service is linked, so starting and
/// finishing only record the user it runs for.
/// </summary>
public class XignCodeMgr : ImmortalMonoBehaviourSingleton<XignCodeMgr>
{
    private string _userID;

    public void StartXignCode(string userID)
    {
        _userID = userID;
        Debug.Log(Text.Str("XignCode started for ", userID));
    }

    public void Finished()
    {
        _userID = null;
    }
}
