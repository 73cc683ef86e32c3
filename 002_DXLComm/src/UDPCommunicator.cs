using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DXLComm
{
    /// <summary>
    /// One UDP socket on a port: it sends to ip:port (normally a broadcast address) and, when
    /// listening, hands every datagram that arrives on the port to UdpDataReceived. Several
    /// programs on one machine share the port (address reuse), and a broadcast reaches all of
    /// them, the sender included.
    /// </summary>
    public class UDPCommunicator
    {
        public delegate void UdpDataReceivedDelegate(byte[] udpData);
        public event UdpDataReceivedDelegate UdpDataReceived;

        /// <summary>
        /// Set to end the receive thread; it closes the socket and then sets SignalListeningStopped.
        /// </summary>
        public ManualResetEvent SignalStopListen = new ManualResetEvent(false);
        public ManualResetEvent SignalListeningStopped = new ManualResetEvent(false);

        private readonly UdpClient _udpClient;
        private readonly IPEndPoint _remoteEndPoint;

        public UDPCommunicator(string ip, int port, bool listen)
        {
            _remoteEndPoint = new IPEndPoint(IPAddress.Parse(ip), port);
            _udpClient = new UdpClient();
            _udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _udpClient.EnableBroadcast = true;
            if (!listen)
            {
                SignalListeningStopped.Set();
                return;
            }
            _udpClient.Client.Bind(new IPEndPoint(IPAddress.Any, port));
            Thread listenThread = new Thread(Listen) { IsBackground = true, Name = "UDP listener " + port };
            listenThread.Start();
        }

        public void SendUdpData(byte[] data)
        {
            _udpClient.Send(data, data.Length, _remoteEndPoint);
        }

        private void Listen()
        {
            while (!SignalStopListen.WaitOne(0))
            {
                try
                {
                    // Waits at most 100 ms, so a stop request is seen soon.
                    if (!_udpClient.Client.Poll(100000, SelectMode.SelectRead))
                        continue;
                    IPEndPoint sender = null;
                    byte[] data = _udpClient.Receive(ref sender);
                    UdpDataReceived?.Invoke(data);
                }
                catch
                {
                    // A bad datagram or a failing handler must not end the listener.
                }
            }
            _udpClient.Close();
            SignalListeningStopped.Set();
        }
    }
}
