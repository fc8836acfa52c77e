// Stand-in for the game's CDN, over TLS: answers /version/version.gvs with the version list the
// launcher parses (this client's bundle version, the patch folder and the TCP side's address) and
// /patch/<file> with the patch files packed from data/. Its certificate, for 127.0.0.1, is made at
// start; the host trusts it (WWW.TrustedCertificates).
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace GameServer
{
    public sealed class HttpSide
    {
        public const string BundleVersion = "1.0.0";

        public readonly X509Certificate2 Certificate = MakeCertificate();

        readonly TcpListener _listener;
        readonly int _tcpPort;
        readonly string _dataDir;

        public HttpSide(int port, int tcpPort, string dataDir)
        {
            _tcpPort = tcpPort;
            _dataDir = dataDir;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        static X509Certificate2 MakeCertificate()
        {
            using (ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                CertificateRequest request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
                SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
                names.AddIpAddress(IPAddress.Loopback);
                request.CertificateExtensions.Add(names.Build());
                using (X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30)))
                {
                    // a key that TLS can use on every system: the certificate read back from its PFX form
                    return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
                }
            }
        }

        void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(client));
            }
        }

        // One GET a connection: the request line's path, the headers read past, the answer, the close.
        void Answer(TcpClient client)
        {
            using (client)
            using (SslStream tls = new SslStream(client.GetStream()))
            {
                try
                {
                    tls.AuthenticateAsServer(Certificate);
                    StreamReader reader = new StreamReader(tls, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    byte[] body = request.Length > 1 ? Body(request[1].Split('?')[0]) : null;
                    byte[] head = Encoding.ASCII.GetBytes((body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0" : "HTTP/1.1 200 OK\r\nContent-Length: " + body.Length)
                        + "\r\nConnection: close\r\n\r\n");
                    tls.Write(head, 0, head.Length);
                    if (body != null) tls.Write(body, 0, body.Length);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("https: " + e.Message);
                }
            }
        }

        byte[] Body(string path)
        {
            if (path == "/version/version.gvs") return Encoding.UTF8.GetBytes(VersionList());
            if (path.StartsWith("/patch/", StringComparison.Ordinal)) return PatchFile(path.Substring("/patch/".Length));
            return null;
        }

        // The form the launcher parses: one entry per OS with the bundle versions it serves.
        string VersionList()
        {
            return "[{\"os\":\"android\",\"version\":[\"" + BundleVersion + "\"],\"kind\":\"dev\",\"cdn_url\":\"/patch/\","
                + "\"server_url\":\"127.0.0.1\",\"server_port\":\"" + _tcpPort + "\"}]";
        }

        // The bundle list (GlobalConst.AssetBundleListName) names the patch files by their path in
        // the client's bundle folder, with their hash and size; the game data is all they hold.
        byte[] PatchFile(string name)
        {
            if (name == "assets/resources/gamedata/GameData.bytes") return DataPacker.Pack(_dataDir, "GameData.tables");
            if (name == "assets/resources/gamedata/StringData.bytes") return DataPacker.Pack(_dataDir, "StringData.tables");
            if (name != "AssetBundleList.json") return null;
            StringBuilder list = new StringBuilder();
            foreach (string file in new[] { "assets/resources/gamedata/GameData.bytes", "assets/resources/gamedata/StringData.bytes" })
            {
                byte[] body = PatchFile(file);
                string hash = BitConverter.ToString(System.Security.Cryptography.MD5.HashData(body)).Replace("-", "").ToLowerInvariant();
                list.Append(list.Length == 0 ? "[" : ",").Append("{\"Path\":\"" + file + "\",\"Hash\":\"" + hash + "\",\"SizeData\":" + body.Length + "}");
            }
            return Encoding.UTF8.GetBytes(list.Append("]").ToString());
        }
    }
}
