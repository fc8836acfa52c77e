using UnityEngine;

/// <summary>
/// Flags the game keeps on the device in PlayerPrefs.
/// </summary>
public class PlayerPrefsMgr
{
    private const string KEY_FIRST_SELECT_CLASS = "FirstSelectClass";

    /// <summary>
    /// True until the player has changed class once on this device.
    /// </summary>
    public bool IsFirstSelectClass()
    {
        return PlayerPrefs.GetInt(KEY_FIRST_SELECT_CLASS, 1) == 1;
    }

    public void WriteFirstSelectClass()
    {
        PlayerPrefs.SetInt(KEY_FIRST_SELECT_CLASS, 0);
    }
}
