using System;
using System.Net.Sockets;
using System.Threading;

namespace DXLComm
{
    /// <summary>
    /// A plain telnet connection: the constructor connects (and throws when it cannot), a thread
    /// appends every received byte, telnet control sequences taken out, to RecBuffer at
    /// RecBufOffSet and raises DataReceived. The handler runs on that thread, takes the bytes under
    /// lock (RecBuffer) and may replace RecBuffer and RecBufOffSet.
    /// </summary>
    public class TelnetClientComm
    {
        public delegate void DataReceivedDelegate();
        public event DataReceivedDelegate DataReceived;

        /// <summary>
        /// Raised on the receive thread when the other side closes the connection or it fails,
        /// not after Disconnect.
        /// </summary>
        internal event Action ConnectionLost;

        public byte[] RecBuffer = new byte[40960];
        public int RecBufOffSet = 0;

        private const byte IAC = 255, SB = 250, SE = 240, WILL = 251, DONT = 254;

        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private volatile bool _closing = false;

        public TelnetClientComm(string host, int port)
        {
            _client = new TcpClient();
            _client.Connect(host, port);
            _stream = _client.GetStream();
            Thread receiveThread = new Thread(Receive) { IsBackground = true, Name = "Telnet " + host + ":" + port };
            receiveThread.Start();
        }

        public void SendData(byte[] data)
        {
            _stream.Write(data, 0, data.Length);
        }

        public void Disconnect()
        {
            _closing = true;
            _client.Close();
        }

        private void Receive()
        {
            byte[] data = new byte[4096];
            while (true)
            {
                int count;
                try
                {
                    count = _stream.Read(data, 0, data.Length);
                }
                catch
                {
                    count = 0;
                }
                if (count <= 0)
                    break;
                count = StripTelnetCodes(data, count);
                if (count == 0)
                    continue;
                lock (RecBuffer)
                {
                    // Nobody took the bytes yet (no handler): the buffer grows.
                    if (RecBufOffSet + count > RecBuffer.Length)
                        Array.Resize(ref RecBuffer, Math.Max(RecBuffer.Length * 2, RecBufOffSet + count));
                    Array.Copy(data, 0, RecBuffer, RecBufOffSet, count);
                    RecBufOffSet += count;
                }
                DataReceived?.Invoke();
            }
            if (!_closing)
            {
                _client.Close();
                ConnectionLost?.Invoke();
            }
        }

        /// <summary>
        /// Takes telnet commands (IAC ...) out of the first count bytes of data in place and
        /// returns how many bytes are left; IAC IAC stands for one 255 byte. A sequence split
        /// between two reads is not recognised.
        /// </summary>
        internal static int StripTelnetCodes(byte[] data, int count)
        {
            int o = 0;
            int i = 0;
            while (i < count)
            {
                if (data[i] != IAC)
                {
                    data[o++] = data[i++];
                }
                else if (i + 1 < count && data[i + 1] == IAC)
                {
                    data[o++] = IAC;
                    i += 2;
                }
                else if (i + 1 < count && data[i + 1] == SB)
                {
                    // Subnegotiation runs to IAC SE.
                    i += 2;
                    while (i < count && !(data[i] == SE && data[i - 1] == IAC))
                        i++;
                    i++;
                }
                else if (i + 1 < count && data[i + 1] >= WILL && data[i + 1] <= DONT)
                {
                    i += 3;
                }
                else
                {
                    i += 2;
                }
            }
            return o;
        }
    }
}
