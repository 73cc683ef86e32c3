using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DXLComm;
using Xunit;

namespace Tests.DXLComm
{
    public class TelnetTests
    {
        [Fact]
        public void TelnetClientSendsAndReceivesALine()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string serverGot = null;
            var server = new Thread(() =>
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    var reader = new StreamReader(c.GetStream(), Encoding.ASCII);
                    serverGot = reader.ReadLine();
                    byte[] reply = Encoding.ASCII.GetBytes("Hello " + serverGot + "\r\n");
                    c.GetStream().Write(reply, 0, reply.Length);
                    Thread.Sleep(500);
                }
            });
            server.Start();
            var received = new StringBuilder();
            var gotReply = new ManualResetEvent(false);
            var client = new TelnetClientComm("127.0.0.1", port);
            // as the ON4KST window does: take the bytes under the buffer lock
            client.DataReceived += () =>
            {
                lock (client.RecBuffer)
                {
                    received.Append(Encoding.ASCII.GetString(client.RecBuffer, 0, client.RecBufOffSet));
                    client.RecBufOffSet = 0;
                }
                if (received.ToString().EndsWith("\n")) gotReply.Set();
            };
            try
            {
                client.SendData(Encoding.ASCII.GetBytes("OH2XYZ\r\n"));
                Assert.True(gotReply.WaitOne(3000));
                Assert.Equal("OH2XYZ", serverGot);
                Assert.Equal("Hello OH2XYZ\r\n", received.ToString());
            }
            finally
            {
                client.Disconnect();
                server.Join(3000);
                listener.Stop();
            }
        }

        [Fact]
        public void ClusterLogsInDeliversSpotLinesSendsCommandAndReportsDisconnect()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string login = null, command = null;
            var server = new Thread(() =>
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    var reader = new StreamReader(s, Encoding.ASCII);
                    // IAC WILL ECHO before the prompt, which has no line end
                    byte[] prompt = new byte[] { 255, 251, 1 };
                    s.Write(prompt, 0, 3);
                    byte[] text = Encoding.ASCII.GetBytes("Welcome\r\nPlease enter your call: ");
                    s.Write(text, 0, text.Length);
                    login = reader.ReadLine();
                    text = Encoding.ASCII.GetBytes("Hello " + login + "\r\nDX de K1ABC:     14025.0  DL1XYZ       CW 599                      1200Z\n");
                    s.Write(text, 0, text.Length);
                    command = reader.ReadLine();
                    reader.ReadLine(); // until the client closes
                }
            });
            server.Start();

            var lines = new System.Collections.Generic.List<string>();
            var connected = new ManualResetEvent(false);
            var spot = new ManualResetEvent(false);
            var disconnected = new ManualResetEvent(false);
            var dxc = new DXCluster("Local", "127.0.0.1", port, "N0CALL", null, false);
            dxc.ConnectedEvent += d => connected.Set();
            dxc.DisconnectedEvent += (d, isReconnecting) => { if (!isReconnecting) disconnected.Set(); };
            // as the cluster program does: take the complete lines out of RecBuffer
            dxc.NewDataReceivedEvent += d =>
            {
                while (d.RecBuffer.IndexOf('\r') >= 0)
                {
                    lock (d.RecBuffer)
                    {
                        int linepos = d.RecBuffer.IndexOf('\r');
                        lines.Add(d.RecBuffer.Substring(0, linepos));
                        d.RecBuffer = d.RecBuffer.Substring(linepos + 1);
                    }
                    if (lines[lines.Count - 1].StartsWith("DX de")) spot.Set();
                }
            };
            try
            {
                Assert.True(connected.WaitOne(3000), "no ConnectedEvent");
                Assert.True(spot.WaitOne(3000), "no spot line");
                Assert.Equal("N0CALL", login);
                Assert.Equal(new[] { "Welcome", "Please enter your call: Hello N0CALL", "DX de K1ABC:     14025.0  DL1XYZ       CW 599                      1200Z" }, lines);

                dxc.SendToCluster("SH/DX");
                dxc.Disconnect(false);
                Assert.True(disconnected.WaitOne(3000));
                Assert.True(server.Join(3000));
                Assert.Equal("SH/DX", command);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
