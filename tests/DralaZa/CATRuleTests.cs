using System;
using System.Collections.Generic;
using System.Reflection;
using DralaZa;
using DralaZa.CATTRX;
using Xunit;

namespace Tests.DralaZa
{
    /// <summary>
    /// The rules the drivers rest on: frame building and parsing of the protocol families, and
    /// choosing the driver by RadioID.
    /// </summary>
    public class CATRuleTests
    {
        [Fact]
        public void EveryRadioIdNamesOneDriverThatCanBeCreated()
        {
            var seen = new Dictionary<string, string>();
            var port = new COMPort(1, null, "/nonexistent/tty", "Radio 1", null, false, false);
            foreach (Type t in typeof(CATCommon).Assembly.GetTypes())
            {
                FieldInfo isRadio = t.GetField("IsRadioClass", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                FieldInfo id = t.GetField("RadioID", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (isRadio == null || !(bool)isRadio.GetValue(null) || id == null)
                    continue;
                string radioId = (string)id.GetValue(null);
                Assert.False(seen.ContainsKey(radioId), radioId + ": " + t.Name + " and " + (seen.ContainsKey(radioId) ? seen[radioId] : ""));
                seen[radioId] = t.Name;
                Assert.Equal(t, COMMain.FindRadioClass(radioId));
                // created by the RadioID, on a port that is not open
                Assert.NotNull(COMMain.CreateRadio(radioId, port));
            }
            Assert.True(seen.Count > 100);
        }

        [Theory]
        [InlineData(14074.5, new byte[] { 0x50, 0x74, 0x40, 0x01 })]
        [InlineData(7000.0, new byte[] { 0x00, 0x00, 0x70, 0x00 })]
        [InlineData(50313.01, new byte[] { 0x01, 0x13, 0x03, 0x05 })]
        public void YaesuFT1000FrequencyIsBcdLowPairFirst(double kHz, byte[] bcd)
        {
            Assert.Equal(bcd, CATD_YAESU_v10.FrequencyToBCD(kHz));
        }

        [Theory]
        [InlineData(14250.0, new byte[] { 0x01, 0x42, 0x50, 0x00 })]
        [InlineData(144174.0, new byte[] { 0x14, 0x41, 0x74, 0x00 })]
        public void YaesuFT817FrequencyIsBcdHighPairFirstAndReadsBack(double kHz, byte[] bcd)
        {
            Assert.Equal(bcd, CATD_YAESU_v11.FrequencyToBCD(kHz));
            Assert.Equal(kHz, CATD_YAESU_v11.BCDToFrequency(bcd, 0));
        }

        [Theory]
        [InlineData(0x00, "LSB")]
        [InlineData(0x01, "USB")]
        [InlineData(0x02, "CW")]
        [InlineData(0x82, "CWR")]
        [InlineData(0x05, "RTTY")]
        [InlineData(0x06, "")]
        public void YaesuFT1000RecordMode(byte code, string mode)
        {
            Assert.Equal(mode, CATD_YAESU_v10.ModeFromRecord(code));
        }

        [Fact]
        public void IcomFramesCarryAddressesAndBcdFrequencyLowPairFirst()
        {
            using (var radio = FakeRadio.Serial())
            {
                // each command is answered with OK, which releases the next one
                radio.Reply = d => new byte[] { 0xFE, 0xFE, 0xE0, 0x94, 0xFB, 0xFD };
                var main = new COMMain(radio.Config("ICOM IC-7300"));
                try
                {
                    CATCommon cat = main._radio1Object;
                    cat.SetVFOAFrequency(14345.0);
                    cat.SendCustomCommand(new byte[] { 0x1A, 0x05 });
                    // a frame of another radio and a broken frame are ignored
                    Assert.True(FakeRadio.WaitFor(() => radio.Received.Length == 19));
                    Assert.Equal(new byte[] { 0xFE, 0xFE, 0x94, 0xE0, 0x25, 0x00, 0x00, 0x50, 0x34, 0x14, 0x00, 0xFD,
                        0xFE, 0xFE, 0x94, 0xE0, 0x1A, 0x05, 0xFD }, radio.Received);
                    radio.Send(new byte[] { 0xFE, 0xFE, 0xE0, 0x98, 0x25, 0x00, 0x00, 0x00, 0x07, 0x00, 0x00, 0xFD, 0xFE, 0xFE, 0xE0, 0x94, 0x25, 0x00, 0xFD });
                    radio.Send(new byte[] { 0xFE, 0xFE, 0xE0, 0x94, 0x25, 0x01, 0x00, 0x00, 0x18, 0x21, 0x00, 0xFD });
                    Assert.True(FakeRadio.WaitFor(() => cat.VFOBFrequency == 21180.0));
                    Assert.Equal(14345.0, cat.VFOAFrequency);
                }
                finally { main.ClosePorts(); }
            }
        }
    }
}
