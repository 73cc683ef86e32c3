using System;
using System.Linq;
using System.Reflection;
using System.Text;
using DXLComm;
using Xunit;

namespace Tests.DXLComm
{
    public class NetworkMessageTests
    {
        /// <summary>
        /// Packs payload and envelope the way NetworkMsgProcessor.PrepareMessage does.
        /// </summary>
        private static byte[] Pack(string msgType, object payload, string structField)
        {
            Type t = payload.GetType();
            t.GetMethod("CreateStruct").Invoke(payload, null);
            object st = t.GetField(structField).GetValue(payload);
            var msg = new NetworkMessage { MsgType = msgType, MsgSender = "RUN1", MsgDestination = "ALL", MsgID = "42" };
            msg.MsgData = (byte[])t.GetMethod("StructToByteArray").Invoke(payload, new[] { st });
            msg.CreateStruct();
            return msg.StructToByteArray(msg._structNetworkMsg);
        }

        private static string TypeAt64(byte[] bytes)
        {
            return Encoding.Unicode.GetString(bytes, 64, 8).Replace("\0", "");
        }

        [Theory]
        [InlineData("QTC", typeof(NetworkQTC), "_structQTC")]
        [InlineData("SRQ", typeof(NetworkMsgSynchReq), "_structSynchReq")]
        [InlineData("SRQQ", typeof(NetworkMsgSynchQTCReq), "_structSynchQTCReq")]
        [InlineData("SRP", typeof(NetworkMsgSynch), "_structSynch")]
        [InlineData("SSQQ", typeof(NetworkMsgSynchQTC), "_structSynch")]
        [InlineData("STI", typeof(NetworkMsgStatusInfo), "_structStatusInfo")]
        [InlineData("TXS", typeof(NetworkMsgTXStatus), "_structStatusInfo")]
        [InlineData("ABT", typeof(NetworkMsgAbort), "_structAbort")]
        [InlineData("INF", typeof(NetworkMsgInfo), "_structInfo")]
        [InlineData("SKD", typeof(NetworkMsgSked), "_structSked")]
        [InlineData("BRQ", typeof(NetworkMsgTXReq), "_structTXReq")]
        [InlineData("NRQ", typeof(NetworkMsgNRReq), "_structNRReq")]
        [InlineData("PAR", typeof(NetworkPartnerMsg), "_structPartnerMsg")]
        [InlineData("DXR", typeof(NetworkMsgTxt), "_structTxt")]
        public void MessageOfEachFamilyRoundTripsWithTypeAtByte64(string msgType, Type payloadType, string structField)
        {
            object payload = Activator.CreateInstance(payloadType);
            FieldInfo[] fields = payloadType.GetFields().Where(f => f.FieldType == typeof(string)).ToArray();
            for (int i = 0; i < fields.Length; i++)
                fields[i].SetValue(payload, "v" + i);

            byte[] bytes = Pack(msgType, payload, structField);
            Assert.Equal(msgType, TypeAt64(bytes));

            var back = new NetworkMessage();
            back.GetMessageFromStructure(bytes);
            Assert.Equal(new[] { msgType, "RUN1", "ALL", "42" }, new[] { back.MsgType, back.MsgSender, back.MsgDestination, back.MsgID });
            object read = Activator.CreateInstance(payloadType);
            payloadType.GetMethod("GetHeaderFromStructure").Invoke(read, new object[] { back.MsgData });
            foreach (FieldInfo f in fields)
                Assert.Equal(f.GetValue(payload), f.GetValue(read));
        }

        [Fact]
        public void KeepAliveGoesInTheSmallEnvelopeWithTypeAtByte64()
        {
            var pm = new NetworkPartnerMsg { StationID = "S&P2", Callsign = "OH2XYZ", Band = "20", Mode = "CW", Frequency = "14012.5" };
            pm.CreateStruct();
            var ks = new NetworkSmallMessage { MsgType = "XXX", MsgSender = "S&P2", MsgDestination = "ALL", MsgID = "7" };
            ks.MsgData = pm.StructToByteArray(pm._structPartnerMsg);
            ks.CreateStruct();
            byte[] bytes = ks.StructToByteArray(ks._structNetworkMsg);
            Assert.True(bytes.Length < new NetworkMessage().StructSize);
            Assert.Equal("XXX", TypeAt64(bytes));

            var back = new NetworkSmallMessage();
            back.GetMessageFromStructure(bytes);
            var read = new NetworkPartnerMsg();
            read.GetHeaderFromStructure(back.MsgData);
            Assert.Equal("S&P2", back.MsgSender);
            Assert.Equal("OH2XYZ", read.Callsign);
            Assert.Equal("14012.5", read.Frequency);
        }

        [Fact]
        public void BufferShorterThanTheStructIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new NetworkMessage().GetMessageFromStructure(new byte[100]));
            Assert.Throws<ArgumentException>(() => new NetworkMsgStatusInfo().GetHeaderFromStructure(new byte[100]));
        }

        [Fact]
        public void FieldsLongerThanTheirFixedSizeAreCut()
        {
            var txt = new NetworkMsgTxt { MsgTxt = new string('A', 300) };
            var msg = new NetworkMessage { MsgType = "DXR", MsgSender = "A-VERY-LONG-STATION-ID", MsgDestination = "ALL", MsgID = "1" };
            txt.CreateStruct();
            // a payload longer than the envelope's 500 bytes is cut too
            msg.MsgData = txt.StructToByteArray(txt._structTxt).Concat(new byte[100]).ToArray();
            msg.CreateStruct();
            byte[] bytes = msg.StructToByteArray(msg._structNetworkMsg);

            var back = new NetworkMessage();
            back.GetMessageFromStructure(bytes);
            Assert.Equal("DXR", TypeAt64(bytes));
            Assert.Equal("A-VERY-LONG-STA", back.MsgSender);
            Assert.Equal(500, back.MsgData.Length);
            var read = new NetworkMsgTxt();
            read.GetHeaderFromStructure(back.MsgData);
            Assert.Equal(new string('A', 249), read.MsgTxt);
        }

        [Theory]
        [InlineData("14025.3", 14025.3)]
        [InlineData("", 0)]
        [InlineData("n/a", 0)]
        public void StatusRadio1FrequencyReadsAsKHz(string radio1Freq, double expected)
        {
            Assert.Equal(expected, new NetStatusInfo { Radio1Freq = radio1Freq }.Radio1FreqDouble);
        }
    }
}
