// Stand-in for the game's CDN: answers /version/version.gvs with the version list the launcher
// parses (this client's bundle version, the patch folder and the TCP side's address) and
// /patch/<file> with the patch files packed from data/.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public sealed class HttpSide
    {
        public const string BundleVersion = "1.0.0";

        readonly HttpListener _listener = new HttpListener();
        readonly int _tcpPort;
        readonly string _dataDir;

        public HttpSide(int port, int tcpPort, string dataDir)
        {
            _tcpPort = tcpPort;
            _dataDir = dataDir;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("http: " + e.Message);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            byte[] body = Body(path);
            if (body == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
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
