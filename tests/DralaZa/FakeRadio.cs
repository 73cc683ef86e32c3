using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DralaZa;

namespace Tests.DralaZa
{
    /// <summary>
    /// A radio on the far end of a socat pseudo-terminal pair (or of a TCP connection): it
    /// collects what the program sends and answers each chunk through Reply.
    /// </summary>
    public sealed class FakeRadio : IDisposable
    {
        public string PortName;
        public int TcpPort;
        public Func<byte[], byte[]> Reply = data => null;
        private readonly List<byte> _received = new List<byte>();
        private readonly string _dir;
        private Process _socat;
        private Stream _stream;
        private Stream _out;
        private TcpListener _listener;
        private volatile bool _running = true;

        public static FakeRadio Serial()
        {
            var radio = new FakeRadio(true);
            return radio;
        }

        public static FakeRadio Tcp()
        {
            return new FakeRadio(false);
        }

        private FakeRadio(bool serial)
        {
            if (serial)
            {
                _dir = Path.Combine(Path.GetTempPath(), "fakeradio" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(_dir);
                PortName = Path.Combine(_dir, "app");
                string radioSide = Path.Combine(_dir, "radio");
                _socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + radioSide + " pty,raw,echo=0,link=" + PortName) { UseShellExecute = false });
                for (int i = 0; i < 200 && !(File.Exists(radioSide) && File.Exists(PortName)); i++)
                    Thread.Sleep(10);
                // one stream per direction: Mono's FileStream shares one buffer between reads and
                // writes and would send what it read back out
                _stream = new FileStream(radioSide, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                _out = new FileStream(radioSide, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                new Thread(ReadLoop) { IsBackground = true }.Start();
            }
            else
            {
                _listener = new TcpListener(IPAddress.Loopback, 0);
                _listener.Start();
                TcpPort = ((IPEndPoint)_listener.LocalEndpoint).Port;
                new Thread(() =>
                {
                    try
                    {
                        TcpClient client = _listener.AcceptTcpClient();
                        _stream = client.GetStream();
                        ReadLoop();
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// The port settings of a radio on this fake, as PortConfiguration stores them.
        /// </summary>
        public PortConfiguration Config(string radioType, Hashtable more = null)
        {
            var pc = new PortConfiguration();
            pc.COMPortName[0] = PortName ?? "TCP";
            pc.COMPortDevice[0] = "Radio 1";
            pc.COMPortEnable[0] = true;
            var info = new Hashtable { { "RadioType", radioType } };
            if (PortName == null)
            {
                info["IPAddr"] = "127.0.0.1";
                info["Port"] = TcpPort.ToString();
            }
            if (more != null)
                foreach (DictionaryEntry e in more)
                    info[e.Key] = e.Value;
            pc.COMPortAdd[0] = info;
            return pc;
        }

        private void ReadLoop()
        {
            byte[] buf = new byte[1024];
            try
            {
                int n;
                while (_running && (n = _stream.Read(buf, 0, buf.Length)) > 0)
                {
                    byte[] chunk = new byte[n];
                    Array.Copy(buf, chunk, n);
                    lock (_received)
                        _received.AddRange(chunk);
                    byte[] answer = Reply(chunk);
                    if (answer != null && answer.Length > 0)
                        Send(answer);
                }
            }
            catch (Exception) { }
        }

        public void Send(byte[] data)
        {
            Stream s = _out ?? _stream;
            s.Write(data, 0, data.Length);
            s.Flush();
        }

        public byte[] Received
        {
            get { lock (_received) return _received.ToArray(); }
        }

        public string ReceivedText
        {
            get { return System.Text.Encoding.ASCII.GetString(Received); }
        }

        public void Clear()
        {
            lock (_received) _received.Clear();
        }

        /// <summary>
        /// Waits up to 3 s for the condition.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 3000)
            {
                if (condition())
                    return true;
                Thread.Sleep(10);
            }
            return condition();
        }

        public void Dispose()
        {
            _running = false;
            try { _stream?.Close(); _out?.Close(); } catch (Exception) { }
            try { _listener?.Stop(); } catch (Exception) { }
            if (_socat != null)
            {
                try { _socat.Kill(); _socat.WaitForExit(1000); } catch (Exception) { }
            }
            if (_dir != null)
                try { Directory.Delete(_dir, true); } catch (Exception) { }
        }
    }
}
