using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzDebugTests
{
    readonly ITestOutputHelper _out;
    public ZzDebugTests(ITestOutputHelper o) { _out = o; }
    [Fact]
    public void Dump()
    {
        using (Play play = new Play())
        {
            play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1", "input UITitle._inputNickName Alice", "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
            GameObject root = GameObject.Find("UI Root");
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
                if (t.parent != null && t.parent.name == "_wndRoot") _out.WriteLine(t.name + " active=" + t.gameObject.activeSelf);
            _out.WriteLine("complete=" + MonoBehaviourSingleton<LobbyMgr>.Inst.IsComplete);
            var f = typeof(LobbyMgr).GetField("_uiPageCityMenu", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance);
            var page = f.GetValue(MonoBehaviourSingleton<LobbyMgr>.Inst) as UnityEngine.Component;
            _out.WriteLine("citymenu field: " + (page == null ? "null" : page.name + " " + page.gameObject.activeSelf + " parent " + page.transform.parent.name));
            foreach (var e in EngineLoop.Exceptions) _out.WriteLine(e.ToString());
        }
    }
}
