/*
 * Tests the static NetModule client against a server started in-process on port 0 with a temp data
 * folder, so NetModule.ServerIP and ServerPort must be set before any call. The first test runs a
 * chain of sign-ins, nickname changes and dual-login checks. The second points the client at a
 * free port and expects null answers.
 */
using System.IO;
using GameServer;
using masquerade_netmodule;
using Xunit;

// NetModule against the server stand-in on free loopback ports.
public class NetModuleTests
{
    /// <summary>
    /// Only the vid varies. A new vid creates an account, and the same vid again signs that account
    /// back in.
    /// </summary>
    static Res_General_Login_Hive SignIn(string vid)
    {
        return NetModule.General_Login_Hive(vid, "uid_" + vid, "token", 1, "test device", "did", 1);
    }

    [Fact]
    public void LoginChainCreatesTheAccountAndStoresAFreeNickname()
    {
        Server server = Server.Start(0, 0, Path.GetTempPath());
        try
        {
            NetModule.ServerIP = "127.0.0.1";
            NetModule.ServerPort = server.TcpPort;

            // vid_other takes "Hunter" first, so vid_me's later attempt at "Hunter" is refused as
            // a name another account holds.
            Assert.Equal(1, SignIn("vid_other").mNewAccount);
            Assert.Equal(0, NetModule.ChangeUserName("Hunter", null).mResult);

            Res_General_Login_Hive login = SignIn("vid_me");
            Assert.Equal(0, login.mResult);
            Assert.Equal(1, login.mNewAccount);
            Res_General_GetUserInfo info = NetModule.General_GetUserInfo();
            Assert.Equal(0, info.mResult);
            Assert.Equal(string.Empty, info.mName);
            Assert.NotEqual(0, NetModule.ChangeUserName("", null).mResult);
            Assert.NotEqual(0, NetModule.ChangeUserName("Hunter", null).mResult);
            Assert.Equal(0, NetModule.ChangeUserName("Masker", null).mResult);
            // Kept so it can be put back after the second sign-in replaces it.
            string firstSession = NetModule.NET().Session;

            Assert.Equal(0, SignIn("vid_me").mNewAccount);
            Assert.Equal("Masker", NetModule.General_GetUserInfo().mName);
            Assert.False(NetModule.NET().fn_GetDualLogin());
            // Putting back the older session makes the server report a dual login, while the fresh
            // session from the re-sign-in reports none.
            NetModule.NET().Session = firstSession;
            Assert.True(NetModule.NET().fn_GetDualLogin());
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void WithTheServerDownEveryCallAnswersNull()
    {
        NetModule.ServerIP = "127.0.0.1";
        NetModule.ServerPort = Server.FreePort();

        Assert.Null(SignIn("vid_me"));
        Assert.Null(NetModule.General_GetUserInfo());
        Assert.False(NetModule.NET().fn_GetDualLogin());
    }
}
