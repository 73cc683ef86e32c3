using DXLComm;
using Xunit;

namespace Tests.DXLComm
{
    public class NetworkMsgTXStatusTests
    {
        [Fact]
        public void StatusMessageRoundTripKeepsFields()
        {
            var msg = new NetworkMsgTXStatus { StationID = "RUN1", Version = "1", Transmit = "1", Interlock = "0",
                Callsign1 = "DL1ABC", Callsign2 = "K1XX", Serial1 = "12", Serial2 = "13", MessageID = "F1", MessageText = "CQ TEST" };
            msg.CreateStruct();
            byte[] bytes = msg.StructToByteArray(msg._structStatusInfo);
            Assert.Equal(500, bytes.Length);

            var back = new NetworkMsgTXStatus();
            back.GetHeaderFromStructure(bytes);
            Assert.Equal("RUN1", back.StationID);
            Assert.Equal("DL1ABC", back.Callsign1);
            Assert.Equal("13", back.Serial2);
            Assert.Equal("CQ TEST", back.MessageText);
        }
    }
}
