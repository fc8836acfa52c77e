/*
 * Shows an achievement name as a fading tooltip that closes when its alpha tween ends, and on
 * click opens the achievement popup in the lobby. show, OnClick and OnClose share _isShowing, so
 * one plate stays up until OnClose clears it.
 */
using System;
using UnityEngine;

public class UITooltipAchievementNamePlate : MonoBehaviour
{
    [SerializeField]
    private TweenAlpha _tweenAlpha;

    [SerializeField]
    private UILabel _lblContent;

    private AchievementInfo_Client _curAchievementInfo;

    private bool _isShowing;

    /// <summary>
    /// Returns false for missing info or data, a missing tween, or a running tutorial, but returns
    /// true even when show ignores the call because a plate is already up.
    /// </summary>
    public bool AddNamePlate(GameObject parentUI, AchievementInfo_Client achievementInfo)
    {
        try
        {
            if (achievementInfo == null || achievementInfo.Data == null)
            {
                return false;
            }

            if (_tweenAlpha == null)
            {
                return false;
            }

            if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing())
            {
                return false;
            }

            show(achievementInfo);
            return true;
        }
        catch (System.Exception ect)
        {
            CrashReportToolWrapper.LogHandledException(ect);
            return false;
        }
    }

    private void show(AchievementInfo_Client achievementInfo)
    {
        if (_isShowing)
        {
            return;
        }

        _isShowing = true;
        _curAchievementInfo = achievementInfo;

        _lblContent.text = Singleton<DataMgr>.Inst.GetStringNameData(_curAchievementInfo.Data.Index);

        gameObject.SetActive(true);
        _tweenAlpha.value = 1;
        _tweenAlpha.enabled = true;
        _tweenAlpha.ResetToForwardBeginning();
        // The true argument adds OnClose as a one-shot listener, which is removed after it fires
        // once.
        EventDelegate.Add(_tweenAlpha.onFinished, OnClose, true);
    }

    /// <summary>
    /// Outside the lobby or during a tutorial the click is ignored and the plate stays up;
    /// otherwise it opens the popup when info is set, then closes the plate.
    /// </summary>
    public void OnClick()
    {
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby())
        {
            return;
        }

        if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing())
        {
            return;
        }

        if (_curAchievementInfo != null)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupAchievement", _curAchievementInfo);
        }
        OnClose();
    }

    public void OnClose()
    {
        _isShowing = false;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        _tweenAlpha = null;
        _lblContent = null;
        _curAchievementInfo = null;
    }
}
