// Stand-in for the game's servers (not rebuilt): one program on loopback with an HTTPS port for the
// launcher's version check and the patch files, and a TCP port for the game protocol.
// Usage: dotnet run --project stubs/GameServer [-- --http PORT --tcp PORT --data DIR]
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int httpPort = 38080, tcpPort = 38081;
            string dataDir = Server.FindDataDir();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--http") httpPort = int.Parse(args[i + 1]);
                else if (args[i] == "--tcp") tcpPort = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataDir = args[i + 1];
            }
            Server server = Server.Start(httpPort, tcpPort, dataDir);
            // the certificate for the host to trust (host/start.settings: CDNServer_Certificate)
            string certificate = Path.Combine(dataDir, "server.cer");
            File.WriteAllBytes(certificate, server.Certificate.Export(X509ContentType.Cert));
            Console.WriteLine("game server stand-in: https 127.0.0.1:" + server.HttpPort + ", tcp 127.0.0.1:" + server.TcpPort + ", data " + dataDir + ", certificate " + certificate);
            Console.WriteLine("Ctrl+C stops it");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
