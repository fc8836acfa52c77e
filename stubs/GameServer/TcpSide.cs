// Stand-in for the game server's protocol port: on loopback, reads one JSON request per line and
// writes one JSON answer per line (GameCalls), one thread per connection.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public sealed class TcpSide
    {
        readonly TcpListener _listener;
        readonly GameCalls _calls;

        public TcpSide(int port, GameCalls calls)
        {
            _calls = calls;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        // The port listened on (the one the system chose when 0 was asked for).
        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Stop()
        {
            _listener.Stop();
        }

        void Accept()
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
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n" };
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        writer.WriteLine(_calls.Answer(line));
                        writer.Flush();
                    }
                }
                catch (IOException e)
                {
                    Console.Error.WriteLine("tcp: " + e.Message);
                }
            }
        }
    }
}
