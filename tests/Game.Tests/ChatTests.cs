/*
 * Tests the chat window against a game server started on loopback, with the served game data
 * loaded by the shared fixture. The constructor places GameMgr with an empty UserInfo and then
 * GameUIMgr, and reaches the window through GameUIMgr's private field. Each test starts a server,
 * signs accounts in through NetModule and sends by filling the private input and calling the
 * submit handler. It then checks either the rows on screen or what the server returns to a chosen
 * session.
 */
using System.Collections.Generic;
using System.Reflection;
using GameServer;
using masquerade_netmodule;
using UnityEngine;
using Xunit;

/// <summary>
/// The chat window (UIChat under GameUIMgr, as the Start scene holds it) against the server
/// stand-in on free loopback ports, with the served game data.
/// </summary>
public class ChatTests : IClassFixture<DataMgrFixture>
{
    readonly GameUIMgr _ui;
    readonly UIChat _chat;

    public ChatTests(DataMgrFixture data)
    {
        EngineLoop.Place("GameMgr", typeof(GameMgr), null);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo = new UserInfo();
        _ui = EngineLoop.Place("GameUIMgr", typeof(GameUIMgr), null).GetComponent<GameUIMgr>();
        // The window has no public accessor here, so it is read from GameUIMgr's private field by
        // reflection.
        _chat = Field<UIChat>(_ui, "_uiChat");
    }

    /// <summary>
    /// Reads a private instance field by name; a wrong name makes GetField return null and the
    /// GetValue call throw, and a wrong T fails at the cast.
    /// </summary>
    static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    // Signs in (a new account on the first time) under that name and returns the session.
    static string SignIn(string name)
    {
        // The same name always gives the same ids, so signing in again under it reuses that
        // account.
        NetModule.General_Login_Hive("vid_" + name, "uid_" + name, "token", 1, "test device", "did", 1);
        NetModule.ChangeUserName(name, null);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo = NetModule.General_GetUserInfo();
        // Each sign-in replaces the NET session, so callers keep the returned session to act as
        // that user later.
        return NetModule.NET().Session;
    }

    void Send(string message)
    {
        // past the minimum gap between two sends
        EngineLoop.Wait((float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHAT_INPUT_LIMIT_TIME) + 1f);
        Field<UIInput>(_chat, "_inputChat").value = message;
        _chat.OnSubmit_SendMessage();
    }

    // The lines that the open tab's rows show.
    List<string> Rows()
    {
        List<string> texts = new List<string>();
        foreach (UIScrollChatLabel row in _chat.GetComponentsInChildren<UIScrollChatLabel>())
        {
            texts.Add(row.LabelContent.text);
        }
        return texts;
    }

    static Server StartServer()
    {
        // Ports of 0 let the system pick free ones; the client is then pointed at the server's TCP
        // port on loopback.
        Server server = Server.Start(0, 0, Server.FindDataDir());
        NetModule.ServerIP = "127.0.0.1";
        NetModule.ServerPort = server.TcpPort;
        return server;
    }

    [Fact]
    public void ASentLineComesBackInTheWindowUnderTheSendersName()
    {
        Server server = StartServer();
        try
        {
            SignIn("Alice");
            _ui.ShowChat();
            _chat.OnClick_TabNormal();
            Send("hello all");
            _ui.CheckStartRequestChat();
            // Waits one update interval past the start of chat requests, so the sent line has been
            // fetched into the rows.
            EngineLoop.Wait(_chat.IntervalChatUpdate + 1f);

            Assert.Contains(Rows(), t => t.EndsWith("[u]Alice[/u]:hello all"));
            Assert.Contains(Rows(), t => t.EndsWith("You are in channel 1."));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void AWhisperReachesTheNamedUserOnly()
    {
        Server server = StartServer();
        try
        {
            // The first two accounts are signed in only for their sessions; the third signs in
            // last, so the whisper goes out under its session.
            string bob = SignIn("Bob");
            string carol = SignIn("Carol");
            SignIn("Alice");
            _ui.ShowChat();
            _chat.OnClick_TabWhisper();
            Field<UIInput>(_chat, "_inputWhisperUser").value = "Bob";
            Send("psst bob");
            // The window's own request is reused to poll as the other users by swapping the
            // session.
            Req_Chat_GetMessage req = _chat.GetReq_Chat_GetMessage();

            NetModule.NET().Session = carol;
            // The uninvolved account gets nothing, while the named one gets exactly the one
            // whisper.
            Assert.Empty(NetModule.GetMessageByChat(req).mChatList);
            NetModule.NET().Session = bob;
            ChatInfo line = Assert.Single(NetModule.GetMessageByChat(req).mChatList);
            Assert.Equal((short)eCHAT_TYPE.WHISPER, line.mChatType);
            Assert.Equal("Alice", line.mUserName);
            Assert.Equal("psst bob", line.mMessage);
        }
        finally
        {
            server.Stop();
        }
    }
}
