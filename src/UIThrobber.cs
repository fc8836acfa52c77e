using UnityEngine;

/// <summary>
/// Busy indicator with an optional message, shown over every screen while the game waits. One
/// instance is built on first Show from the in-APK prefab and kept across scenes.
/// </summary>
public class UIThrobber
{
    private GameObject _throbber;
    private UILabel _lblText;

    private void initThrobber()
    {
        GameObject throbberPrefab = Resources.Load<GameObject>("UI_inAPK/UIThrobber");
        _throbber = (GameObject)Object.Instantiate(throbberPrefab);
        Object.DontDestroyOnLoad(_throbber);
        _lblText = _throbber.transform.FindChild("lbl_text").GetComponent<UILabel>();
    }

    public void ShowThrobber(string msg = "")
    {
        if (_throbber == null)
        {
            initThrobber();
        }
        _throbber.SetActive(true);
        _lblText.text = msg;
    }

    public void HideThrobber()
    {
        if (_throbber != null)
        {
            _throbber.SetActive(false);
        }
    }
}
