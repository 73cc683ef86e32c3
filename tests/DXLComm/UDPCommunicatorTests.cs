using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DXLComm;
using Xunit;

namespace Tests.DXLComm
{
    public class UDPCommunicatorTests
    {
        private static int FreePort()
        {
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        [Fact]
        public void BroadcastReachesEveryStationOnThePortAndOwnMessageIsFilteredBySender()
        {
            int port = FreePort();
            var stations = new[] { "RUN1", "RUN2", "DXCLUSTER" };
            var accepted = new List<string>();
            var heard = new CountdownEvent(stations.Length);
            var comms = new List<UDPCommunicator>();
            foreach (string id in stations)
            {
                var comm = new UDPCommunicator("127.255.255.255", port, true);
                string myId = id;
                // as the programs do: read the envelope, drop what the station sent itself
                comm.UdpDataReceived += data =>
                {
                    var msg = new NetworkMessage();
                    msg.GetMessageFromStructure(data);
                    lock (accepted)
                        if (msg.MsgSender != myId)
                            accepted.Add(myId + "<" + msg.MsgSender + ":" + msg.MsgType);
                    heard.Signal();
                };
                comms.Add(comm);
            }
            try
            {
                var txt = new NetworkMsgTxt { MsgTxt = "DX de K1ABC: 14025.0 DL1XYZ" };
                txt.CreateStruct();
                var msg = new NetworkMessage { MsgType = "DXR", MsgSender = "DXCLUSTER", MsgDestination = "ALL", MsgID = "1" };
                msg.MsgData = txt.StructToByteArray(txt._structTxt);
                msg.CreateStruct();
                comms[2].SendUdpData(msg.StructToByteArray(msg._structNetworkMsg));

                Assert.True(heard.Wait(3000), "not every station heard the broadcast");
                accepted.Sort();
                Assert.Equal(new[] { "RUN1<DXCLUSTER:DXR", "RUN2<DXCLUSTER:DXR" }, accepted);
            }
            finally
            {
                foreach (var comm in comms)
                    comm.SignalStopListen.Set();
            }
            foreach (var comm in comms)
                Assert.True(comm.SignalListeningStopped.WaitOne(2000));
        }
    }
}
