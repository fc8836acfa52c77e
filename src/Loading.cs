using System.Collections;
using UnityEngine;

/// <summary>
/// Moves between scenes behind the loading cover. The cover comes down by itself once the new
/// scene is in, except in the lobby, whose LobbyMgr takes it down when its pages are ready.
/// </summary>
public class Loading : ImmortalMonoBehaviourSingleton<Loading>
{
    public const string TitleSceneName = "Title";
    public const string LobbySceneName = "Lobby";

    public void LoadScene(string sceneName)
    {
        LoadScene(sceneName, false, false);
    }

    public void LoadScene(string sceneName, bool isShowLoading, bool isFade)
    {
        if (isShowLoading)
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowLoading();
        Application.LoadLevel(sceneName);
        if (isShowLoading && sceneName != LobbySceneName)
            StartCoroutine(hideLoadingAfterLoad(sceneName));
    }

    /// <summary>
    /// MYSPACE.Title goes back to the title; the lobby and the field map are both in the lobby
    /// scene, whose LobbyMgr shows the page for the player's space.
    /// </summary>
    public void LoadLobby(MYSPACE mySpace, Theme theme)
    {
        LoadLobby(mySpace, theme, true);
    }

    public void LoadLobby(MYSPACE mySpace, Theme theme, bool isShowLoading)
    {
        LoadLobby(mySpace, theme, isShowLoading, false);
    }

    public void LoadLobby(MYSPACE mySpace, Theme theme, bool isShowLoading, bool isFade)
    {
        LoadScene(mySpace == MYSPACE.Title ? TitleSceneName : LobbySceneName, isShowLoading, isFade);
    }

    public void LoadLobby(MYSPACE mySpace, Theme theme, bool isShowLoading, OPERATIONPOINT operationPoint, int tutorialID, bool isFade, bool isRepeat)
    {
        LoadLobby(mySpace, theme, isShowLoading, isFade);
    }

    /// <summary>
    /// Enters a battle: the stage's background scene, whose InGameMain puts in the stage art of
    /// prefabName.
    /// </summary>
    public void LoadStage(string sceneName, string prefabName, bool isShowLoading = false, OPERATIONPOINT operationPoint = OPERATIONPOINT.Max, int tutorialID = 0)
    {
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = MYSPACE.InGame;
        ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StagePrefabName = prefabName;
        LoadScene(sceneName, isShowLoading, false);
    }

    private IEnumerator hideLoadingAfterLoad(string sceneName)
    {
        while (Application.loadedLevelName != sceneName)
            yield return null;
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
    }
}
