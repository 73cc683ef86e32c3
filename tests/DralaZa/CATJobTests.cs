using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DralaZa;
using Xunit;

namespace Tests.DralaZa
{
    /// <summary>
    /// The radio jobs as the program runs them: COMMain opens the configured port and creates
    /// the driver from the RadioID, the poll thread and the keyer call the driver and COMMain.
    /// </summary>
    public class CATJobTests
    {
        private static byte[] A(string s) => Encoding.ASCII.GetBytes(s);

        /// <summary>
        /// An IC-7300 (CI-V address 0x94) on 7025 kHz CW: answers frequency and mode reads of the
        /// VFOs, everything else with OK (FB).
        /// </summary>
        private static byte[] Icom7300(byte[] data)
        {
            var answer = new List<byte>();
            int start = 0;
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != 0xFD)
                    continue;
                byte[] f = new byte[i - start + 1];
                Array.Copy(data, start, f, 0, f.Length);
                start = i + 1;
                if (f.Length < 6 || f[2] != 0x94)
                    continue;
                answer.AddRange(new byte[] { 0xFE, 0xFE, 0xE0, 0x94 });
                if (f[4] == 0x25)
                    answer.AddRange(new byte[] { 0x25, f[5], 0x00, 0x50, 0x02, 0x07, 0x00 });
                else if (f[4] == 0x26)
                    answer.AddRange(new byte[] { 0x26, f[5], 0x03, 0x00, 0x01 });
                else
                    answer.Add(0xFB);
                answer.Add(0xFD);
            }
            return answer.ToArray();
        }

        [Fact]
        public void KenwoodPollReadsFrequencyModeAndSplit()
        {
            using (var radio = FakeRadio.Serial())
            {
                // IF reply: 14025.000 kHz, CW (3), VFO A, split on
                radio.Reply = d => Encoding.ASCII.GetString(d).Contains("IF;") ? A("IF00014025000     +000000000030010000;") : null;
                var main = new COMMain(radio.Config("Kenwood"));
                try
                {
                    CATCommon cat = main.RadioObject(1);
                    Assert.Equal("DralaZa.CATTRX.CAT_KENWOOD", cat.GetType().FullName);
                    cat.RequestVFOAFrequency();
                    Assert.True(FakeRadio.WaitFor(() => cat.VFOAFrequency == 14025.0));
                    Assert.Equal("CW", cat.VFOAMode);
                    Assert.True(cat.IsSplitMode);
                }
                finally { main.ClosePorts(); }
            }
        }

        [Fact]
        public void IcomPollReadsFrequencyAndMode()
        {
            using (var radio = FakeRadio.Serial())
            {
                radio.Reply = Icom7300;
                var main = new COMMain(radio.Config("ICOM IC-7300", new Hashtable { { "BaudRate", "19200" } }));
                try
                {
                    CATCommon cat = main._radio1Object;
                    cat.RequestVFOAFrequency();
                    cat.RequestVFOAMode();
                    Assert.True(FakeRadio.WaitFor(() => cat.VFOAFrequency == 7025.0 && cat.VFOAMode == "CW"));
                    // FE FE <radio> <controller> 25 00 FD: frequency of VFO A
                    Assert.Equal(new byte[] { 0xFE, 0xFE, 0x94, 0xE0, 0x25, 0x00, 0xFD }, radio.Received.AsSpanPrefix(7));
                }
                finally { main.ClosePorts(); }
            }
        }

        [Fact]
        public void YaesuPollReadsBothVFOsAndSplit()
        {
            using (var radio = FakeRadio.Serial())
            {
                radio.Reply = d =>
                {
                    var answer = new List<byte>();
                    for (int c = 4; c < d.Length; c += 5)
                    {
                    if (d[c] == 0x10)
                    {
                        // VFO A 14025 kHz CW, clarifier +100 Hz (160 steps); VFO B 14030 kHz USB
                        var update = new byte[32];
                        int a = (int)(14025000 / 0.625), b = (int)(14030000 / 0.625);
                        update[1] = (byte)(a >> 24); update[2] = (byte)(a >> 16); update[3] = (byte)(a >> 8); update[4] = (byte)a;
                        update[6] = 160; update[7] = 2;
                        update[17] = (byte)(b >> 24); update[18] = (byte)(b >> 16); update[19] = (byte)(b >> 8); update[20] = (byte)b;
                        update[23] = 1;
                        answer.AddRange(update);
                    }
                    else if (d[c] == 0xFA)
                        answer.AddRange(new byte[] { 0x01, 0, 0, 0, 0 });
                    }
                    return answer.ToArray();
                };
                var main = new COMMain(radio.Config("Yaesu FT-1000MKV", new Hashtable { { "BaudRate", "4800" }, { "StopBits", "2" } }));
                try
                {
                    CATCommon cat = main._radio1Object;
                    cat.RequestVFOAFrequency();
                    cat.RequestSplitStatus();
                    Assert.True(FakeRadio.WaitFor(() => cat.VFOBFrequency == 14030.0 && cat.IsSplitMode));
                    Assert.Equal(14025.0, cat.VFOAFrequency);
                    Assert.Equal("CW", cat.VFOAMode);
                    Assert.Equal("USB", cat.VFOBMode);
                    Assert.Equal(100, cat.RitOffSet);
                    cat.CloseComObjects();
                }
                finally { main.ClosePorts(); }
            }
        }

        [Fact]
        public void SetFrequencyModeSplitAndRitGoToTheRadio()
        {
            using (var radio = FakeRadio.Serial())
            {
                var main = new COMMain(radio.Config("Kenwood"));
                try
                {
                    CATCommon cat = main._radio1Object;
                    cat.SetVFOFrequency("A", 14030.5);
                    cat.SetVFOMode("A", "USB");
                    cat.SetSplitMode(true);
                    cat.SetRit(-120);
                    cat.SetSplitMode(false);
                    Assert.True(FakeRadio.WaitFor(() => radio.ReceivedText.EndsWith("FR0;FT0;")));
                    Assert.Equal("FA00014030500;MD2;FR0;FT1;RT1;RD00120;FR0;FT0;", radio.ReceivedText);
                    Assert.Equal(14030.5, cat.VFOAFrequency);
                    Assert.Equal(-120, cat.RitOffSet);
                }
                finally { main.ClosePorts(); }
            }
        }

        [Fact]
        public void PttByCatAndCwAndPttByPortLines()
        {
            using (var radio = FakeRadio.Serial())
            using (var keying = FakeRadio.Serial())
            {
                var pc = radio.Config("Kenwood", new Hashtable { { "PTT", "CAT" } });
                pc.COMPortName[1] = keying.PortName;
                pc.COMPortDevice[1] = "Radio 2";
                pc.COMPortEnable[1] = true;
                pc.COMPortAdd[1] = new Hashtable { { "PTT", "RTS" }, { "CW", "DTR" } };
                var main = new COMMain(pc);
                try
                {
                    main._radio1Object.SetVFOAMode("CW");
                    main.NM_SetCWPTTOn(1);
                    main.SetPTTOff(1);
                    Assert.True(FakeRadio.WaitFor(() => radio.ReceivedText == "MD3;TX;RX;"));

                    COMPort port2 = main._com[1];
                    main.NM_SetCWPTTOn(2);
                    main.NM_SetCWStatus(2, true);
                    Assert.True(port2.RTS && port2.DTR);
                    main.NM_SetCWStatus(2, false);
                    Assert.True(port2.RTS && !port2.DTR);
                    main.NM_SetCWStatusTotalOff(2, false);
                    Assert.False(port2.RTS || port2.DTR);
                    Assert.Equal("MD3;TX;RX;", radio.ReceivedText);
                }
                finally { main.ClosePorts(); }
            }
        }

        [Fact]
        public void RadioVoiceKeyerPlaysAndStops()
        {
            using (var radio = FakeRadio.Serial())
            {
                radio.Reply = Icom7300;
                var main = new COMMain(radio.Config("ICOM IC-7300", new Hashtable { { "InternalDVK", "1" } }));
                try
                {
                    CATCommon cat = main._radio1Object;
                    Assert.True(cat.InternalDVK && cat.HasDVK());
                    cat.PlayVoiceMessage(3);
                    Assert.True(cat.MessageIsPlaying);
                    cat.StopPlayingMessage();
                    byte[] play = { 0xFE, 0xFE, 0x94, 0xE0, 0x28, 0x00, 0x03, 0xFD };
                    byte[] stop = { 0xFE, 0xFE, 0x94, 0xE0, 0x28, 0x00, 0x00, 0xFD };
                    Assert.True(FakeRadio.WaitFor(() => radio.Received.Length == 16));
                    Assert.Equal(play, radio.Received.AsSpanPrefix(8));
                    Assert.Equal(stop, radio.Received.AsSpanSuffix(8));
                }
                finally { main.ClosePorts(); }
            }
        }

        [Fact]
        public void RadioOnTcpLogsOnThenPolls()
        {
            using (var radio = FakeRadio.Tcp())
            {
                radio.Reply = d =>
                {
                    string s = Encoding.ASCII.GetString(d);
                    if (s == "##CN;") return A("##CN1;");
                    if (s == "##ID00306op1secret;") return A("##ID1;");
                    if (s == "FA;") return A("FA00007012340;");
                    return null;
                };
                var main = new COMMain(radio.Config("Kenwood TS-890S", new Hashtable { { "UserName", "op1" }, { "Password", "secret" } }));
                try
                {
                    CATCommon cat = main._radio1Object;
                    Assert.True(main._com[0].IsOpen);
                    // the first request opens the session; it is polled again until logged on
                    FakeRadio.WaitFor(() =>
                    {
                        cat.RequestVFOAFrequency();
                        System.Threading.Thread.Sleep(50);
                        return cat.VFOAFrequency == 7012.34;
                    });
                    Assert.StartsWith("##CN;##ID00306op1secret;FA;", radio.ReceivedText);
                }
                finally { main.ClosePorts(); }
            }
        }

        [Fact]
        public void WinKeyerSendsCharactersAndEchoesOnlySentOnes()
        {
            using (var keyer = FakeRadio.Serial())
            {
                var pc = keyer.Config("");
                pc.COMPortDevice[0] = "WinKeyer";
                pc.COMPortAdd[0] = new Hashtable { { "BaudRate", "1200" } };
                var main = new COMMain(pc);
                var echoes = new List<byte>();
                main.WKYEchoReceivedEvent += b => { lock (echoes) echoes.Add(b); };
                try
                {
                    Assert.True(main.CWSmartActive);
                    main.SetBaseSpeed(1, 28);
                    main.NM_SendCWSmart(1, (byte)'T');
                    main.NM_SendCWSmart(1, (byte)'U');
                    // host open, speed 28, the characters
                    Assert.True(FakeRadio.WaitFor(() => keyer.Received.Length == 6));
                    Assert.Equal(new byte[] { 0x00, 0x02, 0x02, 28, (byte)'T', (byte)'U' }, keyer.Received);
                    // status (11xxxxxx) and speed pot (10xxxxxx) bytes are no echo
                    keyer.Send(new byte[] { 0xC4, (byte)'T', 0x85, (byte)'U', 0xC0 });
                    Assert.True(FakeRadio.WaitFor(() => { lock (echoes) return echoes.Count == 2; }));
                    Assert.Equal(new byte[] { (byte)'T', (byte)'U' }, echoes.ToArray());
                }
                finally { main.ClosePorts(); }
            }
        }

        [Fact]
        public void UnknownRadioIdGivesNoDriverButTheRadioPort()
        {
            using (var radio = FakeRadio.Serial())
            {
                var main = new COMMain(radio.Config("Nonexistent XY-1"));
                try
                {
                    Assert.Null(main.RadioObject(1));
                    Assert.True(main._com[0].IsOpen);
                }
                finally { main.ClosePorts(); }
            }
        }
    }

    internal static class ByteArrayExtensions
    {
        public static byte[] AsSpanPrefix(this byte[] a, int n)
        {
            byte[] r = new byte[Math.Min(n, a.Length)];
            Array.Copy(a, r, r.Length);
            return r;
        }

        public static byte[] AsSpanSuffix(this byte[] a, int n)
        {
            byte[] r = new byte[Math.Min(n, a.Length)];
            Array.Copy(a, a.Length - r.Length, r, 0, r.Length);
            return r;
        }
    }
}
