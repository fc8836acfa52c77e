// Stand-in for the game's servers: starts and stops the HTTPS side (version check, patch files) and
// the TCP side (game protocol), both bound to loopback only.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace GameServer
{
    public sealed class Server
    {
        HttpSide _http;
        TcpSide _tcp;

        public int HttpPort { get; private set; }
        public int TcpPort { get; private set; }
        public string DataDir { get; private set; }
        public GameCalls Calls { get; private set; }

        // The HTTP side's TLS certificate, which the host is to trust.
        public X509Certificate2 Certificate
        {
            get { return _http.Certificate; }
        }

        // Port 0 takes a free loopback port.
        public static Server Start(int httpPort, int tcpPort, string dataDir)
        {
            Server server = new Server();
            server.DataDir = dataDir;
            server.Calls = new GameCalls(dataDir);
            // the TCP side is bound first, so the free port taken for the HTTP side is another one
            server._tcp = new TcpSide(tcpPort, server.Calls);
            server.TcpPort = server._tcp.Port;
            server.HttpPort = httpPort != 0 ? httpPort : FreePort();
            server._http = new HttpSide(server.HttpPort, server.TcpPort, dataDir);
            return server;
        }

        public void Stop()
        {
            _http.Stop();
            _tcp.Stop();
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // The repository's data/ folder, looked for upwards from here and from the program.
        public static string FindDataDir()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string candidate = Path.Combine(d.FullName, "data");
                    if (File.Exists(Path.Combine(candidate, "GameData.tables"))) return candidate;
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "data");
        }
    }
}
