using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's objects and the game's singletons are static: test classes that load the game data
// or build scenes must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The lobby's window layer as LobbyMgr.Start sets it up (UIWndMgr on the window root), with the
/// managers the popups and message boxes reach, over the served game data.
/// </summary>
public class LobbyWindowFixture : DataMgrFixture
{
    public LobbyWindowFixture()
    {
        EngineLoop.Place("GameMgr", typeof(GameMgr), null);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo = new UserInfo();
        EngineLoop.Place("GameUIMgr", typeof(GameUIMgr), null);
        EngineLoop.Place("UI Root", typeof(UIRoot), null);
        EngineLoop.Place("UI Root/LobbyMgr", typeof(LobbyMgr), null);
        EngineLoop.Place("UIWndMgr", typeof(UIWndMgr), null);
        EngineLoop.Place("ResourceMgr", typeof(ResourceMgr), null);
        MonoBehaviourSingleton<UIWndMgr>.Inst.Initialize(GameObject.Find("UI Root").transform);
    }
}

public class PopupFrameworkTests : IClassFixture<LobbyWindowFixture>
{
    readonly LobbyMgr _lobby = MonoBehaviourSingleton<LobbyMgr>.Inst;

    public PopupFrameworkTests(LobbyWindowFixture fixture)
    {
        // no page is shown here (a game run before may have left one)
        LobbyInfo.CurrLobbyPage = string.Empty;
        _lobby.CloseAllPopup();
    }

    [Fact]
    public void APopupOpenedByEnumAndByNameIsOneObjectThatClosesEitherWay()
    {
        _lobby.OpenUIPopup(BASE_POPUP.ChangeFrame);
        BasePopup popup = _lobby.GetUIPopupBy(BASE_POPUP.ChangeFrame);
        Assert.IsType<UIPopupChangeFrame>(popup);
        Assert.Same(popup, _lobby.GetUIPopupBy("UIPopupChangeFrame"));
        Assert.True(_lobby.IsShowUIPopupBy("UIPopupChangeFrame"));
        // its list shows a row per frame of the data, with the frame's name
        Assert.Equal(new[] { "Bronze frame", "Silver frame" }, Texts(popup.gameObject, "_lblName"));

        _lobby.CloseUIPopup("UIPopupChangeFrame");
        Assert.False(_lobby.IsShowUIPopupBy("UIPopupChangeFrame"));
        Assert.False(_lobby.IsExistOpenPopup());

        _lobby.OpenUIPopup("UIPopupChangeFrame");
        Assert.Same(popup, _lobby.GetUIPopupBy("UIPopupChangeFrame"));
        Assert.True(popup.gameObject.activeSelf);
        _lobby.CloseUIPopup(BASE_POPUP.ChangeFrame);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void PopupsStackInDepthBandsAndTheBackKeyClosesTheTopOne()
    {
        _lobby.OpenUIPopup(BASE_POPUP.ChangeFrame);
        _lobby.OpenUIPopup("UIInfiniteTowerGoldBoxDetailInfo", 500);
        _lobby.OpenUIPopup(BASE_POPUP.ArenaChargeSearchingPoint, 3);

        Assert.Equal("UIArenaChargeSearchingPoint", _lobby.GetPopupTypeByStackPopupIndex(0));
        Assert.Equal("UIPopupChangeFrame", _lobby.GetPopupTypeByStackPopupIndex(2));
        Assert.Equal(100, Depth("UIPopupChangeFrame"));
        Assert.Equal(200, Depth("UIInfiniteTowerGoldBoxDetailInfo"));
        Assert.Equal(300, Depth("UIArenaChargeSearchingPoint"));

        _lobby.OnClick_ExitByFirstPopup();
        Assert.False(_lobby.IsShowUIPopupBy("UIArenaChargeSearchingPoint"));
        Assert.Equal("UIInfiniteTowerGoldBoxDetailInfo", _lobby.GetPopupTypeByStackPopupIndex(0));
        Assert.Equal(200, Depth("UIInfiniteTowerGoldBoxDetailInfo"));

        // a popup lower in the stack closes with the ones above it
        _lobby.CloseUIPopup(BASE_POPUP.ChangeFrame);
        Assert.False(_lobby.IsExistOpenPopup());
        Assert.False(_lobby.IsShowUIPopupBy("UIInfiniteTowerGoldBoxDetailInfo"));

        // opened again, the first popup takes the first band again
        _lobby.OpenUIPopup(BASE_POPUP.InfiniteTowerGoldBoxDetailInfo, 100);
        Assert.Equal(100, Depth("UIInfiniteTowerGoldBoxDetailInfo"));
    }

    [Fact]
    public void TheVIPPopupListsEveryLevelAndMarksThePlayersOwn()
    {
        _lobby.OpenUIPopup("UIPopupVIPLevel");
        BasePopup popup = _lobby.GetUIPopupBy("UIPopupVIPLevel");
        Assert.True(_lobby.IsShowUIPopupBy("UIPopupVIPLevel"));
        Assert.Equal(new[] { "VIP 0", "VIP 1", "VIP 2" }, Texts(popup.gameObject, "_lblName"));
        Assert.Equal(new[] { "0", "100", "500" }, Texts(popup.gameObject, "_lblNeedExp"));
        UIVIPLevelSimpleInfo[] rows = popup.GetComponentsInChildren<UIVIPLevelSimpleInfo>();
        Assert.True(rows[0].transform.Find("_goCurrent").gameObject.activeSelf);
        Assert.False(rows[1].transform.Find("_goCurrent").gameObject.activeSelf);

        _lobby.OnClick_ExitByFirstPopup();
        Assert.False(_lobby.IsExistOpenPopup());
    }

    [Fact]
    public void MessageBoxesShowTheirTextsAndAnswerThroughTheirButtons()
    {
        GameUIMgr ui = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst;
        UIMsgBox box = ui.GetComponentInChildren<UIMsgBox>(true);
        List<MSGBOX_RESULT> answers = new List<MSGBOX_RESULT>();

        ui.ShowServerErrorMessageBox(90003, answers.Add);
        Assert.True(box.gameObject.activeSelf);
        Assert.Contains("This account is signed in on another device.", Texts(box.gameObject, null));
        box.OnButtonConfirm();
        Assert.False(box.gameObject.activeSelf);

        ui.ShowMessageBox(99997, MODAL_TYPE.YESNO, answers.Add);
        Assert.Contains("The connection to the server was lost.", Texts(box.gameObject, null));
        box.OnButtonNo();
        Assert.Equal(new[] { MSGBOX_RESULT.YES, MSGBOX_RESULT.NO }, answers);

        // the back key with no popup open asks whether to quit
        _lobby.OnClick_ExitByFirstPopup();
        Assert.True(box.gameObject.activeSelf);
        Assert.Contains("Quit the game?", Texts(box.gameObject, null));
        box.OnButtonNo();
        Assert.False(box.gameObject.activeSelf);
    }

    int Depth(string popupName)
    {
        return _lobby.GetUIPopupBy(popupName).GetComponent<UIPanel>().depth;
    }

    static string[] Texts(GameObject go, string labelName)
    {
        List<string> texts = new List<string>();
        foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
        {
            if (labelName == null || label.name == labelName)
                texts.Add(label.text);
        }
        return texts.ToArray();
    }
}
