using System;
using System.IO;
using System.Text;
using GameServer;
using Host;

/// <summary>
/// The program as a player starts it: the server stand-in on free loopback ports, and the host with
/// start settings that point at it and a data folder of its own, taking the host's commands.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly Server Server;
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
    Runner _host;

    readonly bool _ownServer;

    public Play() : this(null)
    {
    }

    // Another device: its own data folder, on the given server.
    public Play(Server server)
    {
        _ownServer = server == null;
        Server = server ?? Server.Start(0, 0, Server.FindDataDir());
        Directory.CreateDirectory(DataPath);
        string settings = Path.Combine(DataPath, "start.settings");
        File.WriteAllBytes(Path.Combine(DataPath, "server.cer"), Server.Certificate.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Cert));
        File.WriteAllLines(settings, new[]
        {
            "GameServer_IP=127.0.0.1",
            "GameServer_Port=" + Server.TcpPort,
            "CDNServer_URL=127.0.0.1:" + Server.HttpPort,
            "CDNServer_Certificate=" + Path.Combine(DataPath, "server.cer"),
        });
        _host = Runner.Start(settings, DataPath);
    }

    // Runs the command lines in order and returns what they print.
    public string Do(params string[] commands)
    {
        StringBuilder output = new StringBuilder();
        foreach (string command in commands) output.Append(_host.Execute(command));
        return output.ToString();
    }

    // Closes the offers that the lobby entry opens over the city (LobbyMgr.ShowBanner) as a player
    // does: the back key on the top one and yes to its question, until none is open.
    public string CloseOffers()
    {
        StringBuilder output = new StringBuilder();
        while (MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup())
            output.Append(Do("click LobbyMgr.OnClick_ExitByFirstPopup", "click UIMsgBox.OnButtonYes", "wait 1"));
        return output.ToString();
    }

    // Starts the program again on the same data folder, as a second start of the same device.
    public void Restart()
    {
        _host = Runner.Start(Path.Combine(DataPath, "start.settings"), DataPath);
    }

    public void Dispose()
    {
        if (_ownServer) Server.Stop();
    }
}
