using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests.DXLognetDXC
{
    /// <summary>
    /// A DX cluster on 127.0.0.1: asks for the call (prompt without line end), then sends its lines
    /// and records every line it gets, "LOGIN call" first, from each connection.
    /// </summary>
    public class FakeCluster : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly string[] _lines;
        public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public FakeCluster(params string[] lines)
        {
            _lines = lines;
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is InvalidOperationException)
            {
                // the listener was stopped
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream s = client.GetStream();
                    var reader = new StreamReader(s, Encoding.ASCII);
                    Write(s, "Welcome\r\nlogin: ");
                    Received.Add("LOGIN " + reader.ReadLine());
                    foreach (string line in _lines)
                        Write(s, line + "\r\n");
                    string cmd;
                    while ((cmd = reader.ReadLine()) != null)
                        Received.Add(cmd);
                }
            }
            catch (IOException)
            {
            }
        }

        private static void Write(NetworkStream s, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            s.Write(b, 0, b.Length);
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
