// The scenes the code loads, with the objects the code expects in them (by class name, so that a
// class not yet in the build is only reported). Each object is a blank placeholder: the missing art.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        // The stage scenes that Loading.LoadStage loads (the BackGroundScene_Name of the stage,
        // dungeon and tower tables): InGameMain puts the stage art and the player into them; the
        // in-game UI's touch area is the box of InGameUIHandler.
        static readonly string[] _stage = { "ResourceMgr:ResourceMgr", "DropItemEffectMgr:DropItemEffectMgr", "InputMgr:InputMgr",
            "UI Root:UIRoot", "UI Root/InGameUIHandler:InGameUIHandler", "UI Root/InGameUIHandler:BoxCollider",
            "UI Root/HPBarMgr:HPBarMgr", "UI Root/BuffTextMgr:BuffTextMgr", "InGameMain:InGameMain" };

        // "path:Class#Tag" (class and tag optional); a trailing "!" makes the object start hidden.
        static readonly Dictionary<string, string[]> _content = new Dictionary<string, string[]>
        {
            { "Start", new[] { "GameMgr:GameMgr", "HiveMgr:HiveMgr", "GameUIMgr:GameUIMgr", "AudioMgr:AudioMgr", "Loading:Loading",
                "StageMgr:StageMgr", "XignCodeMgr:XignCodeMgr", "GameLaunchTool:GameLaunchTool" } },
            { "Title", new[] { "UI Root:UIRoot", "UI Root/UITitle:UITitle", "UI Root/UITitle/_goLoginPanel!",
                "UI Root/UITitle/_goNickNameInputPanel!", "PatchMgr:PatchMgr" } },
            { "Lobby", new[] { "UI Root:UIRoot", "UIWndMgr:UIWndMgr", "ResourceMgr:ResourceMgr", "DeepLinkMgr:DeepLinkMgr", "GameCenterMgr:GameCenterMgr",
                "UINaviDepthMgr:UINaviDepthMgr", "LobbyChar1:LobbyChar#LobbyChar1", "LobbyChar2:LobbyChar#LobbyChar2",
                "LobbyChar3:LobbyChar#LobbyChar3", "CameraForRT:Camera#CameraForRT", "UI Root/LobbyMgr:LobbyMgr" } },
            { "FieldMapUI", new[] { "UI Root:UIRoot", "UIWndMgr:UIWndMgr", "ResourceMgr:ResourceMgr", "DeepLinkMgr:DeepLinkMgr", "UINaviDepthMgr:UINaviDepthMgr",
                "UI Root/LobbyMgr:LobbyMgr", "UI Root/UISceneFieldMap:UISceneFieldMap" } },
            { "Stage_EasternLerad", _stage },
            { "Dungeon_Gold", _stage },
            { "Tower", _stage },
        };

        public static void Register()
        {
            foreach (KeyValuePair<string, string[]> scene in _content)
            {
                string[] objects = scene.Value;
                EngineLoop.RegisterScene(scene.Key, () => Build(objects));
            }
        }

        static void Build(string[] objects)
        {
            foreach (string spec in objects)
            {
                bool hidden = spec.EndsWith("!");
                string tag = null, className = null, path = spec.TrimEnd('!');
                int hash = path.IndexOf('#');
                if (hash >= 0) { tag = path.Substring(hash + 1); path = path.Substring(0, hash); }
                int colon = path.IndexOf(':');
                if (colon >= 0) { className = path.Substring(colon + 1); path = path.Substring(0, colon); }
                Type type = className == null ? null : FindType(className);
                if (className != null && type == null) Console.Error.WriteLine("[host] scene object " + path + ": class " + className + " is not in the build");
                EngineLoop.Place(path, type, tag).SetActive(!hidden);
            }
        }

        public static Type FindType(string name)
        {
            foreach (Assembly a in new[] { Assembly.Load("Game"), typeof(GameObject).Assembly })
            {
                Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
                if (t != null) return t;
            }
            return null;
        }
    }
}
