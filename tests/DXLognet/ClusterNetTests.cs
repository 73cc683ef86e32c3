using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DXLComm;
using DXLog.net;
using DXLog.net.BandMap;
using DXLog.net.DX_Ceed;
using Tests.DXLognetDXC;
using Xunit;

namespace Tests.DXLognet
{
    /// <summary>
    /// The main window's DX cluster and station network: a cluster on 127.0.0.1, and the other
    /// station ("RUN2") as a UDPCommunicator on 127.255.255.255.
    /// </summary>
    [Collection("Config")]
    public class ClusterNetTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly FakeCluster _cluster = new FakeCluster(
            $"DX de K1ABC:     14025.0  DL1XYZ       CW 599                      {DateTime.UtcNow:HHmm}Z",
            "DX de W1BAD-#:   10110.0  UA1AAA       CW 20 dB 22 WPM CQ          1200Z");
        private readonly int _port;
        private readonly List<NetworkMessage> _heard = new List<NetworkMessage>();
        private UDPCommunicator _station;
        private FrmMain _main;

        public ClusterNetTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
                _port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        public void Dispose()
        {
            _main?.Close();
            _station?.SignalStopListen.Set();
            _cluster.Dispose();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Settings and cluster list, a log of the first contest, the window started with it, and
        /// the other station listening.
        /// </summary>
        private void Start(params object[] keyValues)
        {
            var settings = new Dictionary<string, object>
            {
                { "NetworkEnabled", true }, { "NetworkIPAddress", "127.255.255.255" }, { "NetworkPort", _port },
                { "NetworkStationID", "RUN1" }, { "DXCDefault", "Test cluster" }
            };
            for (int i = 0; i < keyValues.Length; i += 2)
                settings[(string)keyValues[i]] = keyValues[i + 1];
            string dir = Path.Combine(_dir, "DXLog.net");
            Directory.CreateDirectory(Path.Combine(dir, "Database"));
            File.WriteAllText(Path.Combine(dir, "Database", "dxclist_custom.txt"), $"Test cluster;127.0.0.1;{_cluster.Port}\n");
            File.WriteAllText(Path.Combine(dir, "DXLog.net.exe.config"), "<?xml version=\"1.0\"?><configuration><appSettings>"
                + string.Concat(settings.Select(s => $"<add key=\"{s.Key}\" value=\"{s.Value}\" />")) + "</appSettings></configuration>");
            string log = Path.Combine(_dir, "contest.dxn");
            _main = FrmMainTests.Start();
            FrmMainTests.CreateLog(_main, log);
            Assert.True(_main.OpenContestFile(log));
            _main.ContestDataProvider.Radio1_FreqA = 14020;

            _station = new UDPCommunicator("127.255.255.255", _port, true);
            _station.UdpDataReceived += data =>
            {
                var msg = new NetworkMessage();
                msg.GetMessageFromStructure(data);
                if (msg.MsgSender != "RUN2")
                    lock (_heard)
                        _heard.Add(msg);
            };
        }

        private void Send(string type, object payload, string destination = "ALL")
        {
            _station.SendUdpData(new NetworkMsgProcessor().PrepareMessage(type, 1, "RUN2", destination, payload));
        }

        private static bool WaitFor(Func<bool> condition, int ms = 3000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        private NetworkMessage Heard(string type)
        {
            lock (_heard)
                return _heard.FirstOrDefault(m => m.MsgType == type);
        }

        private T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);

        private void Click(string itemName)
        {
            IEnumerable<ToolStripItem> All(ToolStripItemCollection items) =>
                items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? All(d.DropDownItems) : Enumerable.Empty<ToolStripItem>()));
            All(_main.MainMenuStrip.Items).Single(i => i.Name == itemName).PerformClick();
        }

        private List<DXCDataTableData> Spots() => Get<List<DXCDataTableData>>(_main, "_dxcTable");

        [Fact]
        public void SpotLineFromTheLocalClusterShowsOnTheBandMap()
        {
            Start();
            _main.ShowWindow("FrmBandMap1");
            Click("dxcConnectDefaultToolStripMenuItem");
            Assert.Equal("LOGIN DL1AAA", _cluster.Received.Take());
            Assert.True(WaitFor(() => Spots().Any(s => s.Callsign == "DL1XYZ")));
            var bandMap = (FrmBandMap)Application.OpenForms["FrmBandMap1"];
            Assert.True(WaitFor(() => Get<List<BandmapSpot>>(bandMap, "_bmSpotList").Any(s => s.Callsign == "DL1XYZ" && s.Freq_kHz == 14025.0)));
            DXCDataTableData spot = Spots().Single(s => s.Callsign == "DL1XYZ");
            Assert.Equal("20", spot.Band);
            Assert.Equal("K1ABC", spot.Sender);
            // the standard policy keeps to the contest's bands: 30 m is none
            Assert.DoesNotContain(Spots(), s => s.Callsign == "UA1AAA");
        }

        [Fact]
        public void QSOsGoBothWaysBetweenTheStations()
        {
            Start();
            FrmMainTests.Enter(_main, "K1ZZ");
            Assert.True(WaitFor(() => Heard("QSO") != null));
            var qso = new DXQSO(_main.ContestDataProvider.activeContest);
            qso.GetHeaderFromStructure(Heard("QSO").MsgData);
            Assert.Equal("K1ZZ", qso.Callsign);
            Assert.Equal("RUN1", qso.OriginStnID);

            var other = new DXQSO(_main.ContestDataProvider.activeContest) { Callsign = "OH2BH", Band = "20", Mode = "CW", QSOTime = DateTime.UtcNow, OriginStnID = "RUN2" };
            Send("QSO", other);
            Assert.True(WaitFor(() => _main.ContestDataProvider.QSOList.Any(q => q.Callsign == "OH2BH")));
            Assert.Equal(2, _main.ContestDataProvider.QSOList.Count);
            // a received QSO is not sent on again
            Thread.Sleep(200);
            lock (_heard)
                Assert.Single(_heard, m => m.MsgType == "QSO");
        }

        [Fact]
        public void GabTextReachesTheOtherStationAndBack()
        {
            Start();
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.OfType<FrmSendGAB>().FirstOrDefault();
                if (f == null) return;
                answer.Stop();
                f.Controls.Find("txtMsg", true)[0].Text = "QRV 20m?";
                ((Button)f.Controls.Find("btnSend", true)[0]).PerformClick();
            };
            answer.Start();
            Click("sendGABToolStripMenuItem");
            Assert.True(WaitFor(() => Heard("GAB") != null));
            var txt = new NetworkMsgTxt();
            txt.GetHeaderFromStructure(Heard("GAB").MsgData);
            Assert.Equal("QRV 20m?", txt.MsgTxt);

            Send("GAB", new NetworkMsgTxt { MsgTxt = "yes" });
            Assert.True(WaitFor(() => Application.OpenForms["FrmGAB"] is FrmGAB gab && gab.MsgList.Any(m => m.MsgSender == "RUN2" && m.MsgText == "yes")));
        }

        [Fact]
        public void ClusterLineFromTheClusterProgramBecomesASpot()
        {
            Start();
            Send("DXR", new NetworkMsgTxt { MsgTxt = "DX de OH2XX:     21010.0  OH2AA        CW 20 dB 22 WPM CQ          1200Z" });
            Assert.True(WaitFor(() => Spots().Any(s => s.Callsign == "OH2AA" && s.Band == "15")));
        }

        [Theory]
        [InlineData(0, true, false)]
        [InlineData(1, false, false)]
        [InlineData(2, true, true)]
        public void SpotPolicyFiltersTheSpots(int policy, bool otherContestBand, bool outsideContestBands)
        {
            // standard: the contest's bands; current: the radios' bands; complete: every spot
            Start("DXCSpotPolicy", policy);
            _main.ContestDataProvider.ActiveR1Band = "20";
            _main.ContestDataProvider.ActiveR2Band = "20";
            foreach (string line in new[] {
                "DX de K1ABC:     7010.0   JA1ZZZ       CW                          1202Z",
                "DX de K1ABC:     10110.0  UA1AAA       CW                          1201Z",
                "DX de K1ABC:     14025.0  DL1XYZ       CW 599                      1200Z" })
                Send("DXR", new NetworkMsgTxt { MsgTxt = line });
            Assert.True(WaitFor(() => Spots().Any(s => s.Callsign == "DL1XYZ")));
            Assert.Equal(otherContestBand, Spots().Any(s => s.Callsign == "JA1ZZZ"));
            Assert.Equal(outsideContestBands, Spots().Any(s => s.Callsign == "UA1AAA"));
        }

        [Fact]
        public void InterlockBlocksTheSecondTransmitter()
        {
            Start("SoftwareInterlock", true);
            // the other station asks for the transmitter and gets it
            Send("BRQ", new NetworkMsgTXReq { StationID = "RUN2", Radio = "1", RequestID = "R1" });
            Assert.True(WaitFor(() => Heard("BOK") != null));
            Assert.Equal("RUN2", Heard("BOK").MsgDestination);

            // first one wins: this station neither keys nor asks while blocked
            _main.SendCW("F1", "TEST", 1, false);
            Thread.Sleep(300);
            Application.DoEvents();
            Assert.Null(Heard("BRQ"));
            Assert.False(Get<CWKeyerWrapper>(_main, "_cwKeyer").Active);

            // freed, it asks before keying
            Send("BUN", new NetworkMsgTXReq { StationID = "RUN2", Radio = "1", RequestID = "R1" });
            Assert.True(WaitFor(() => !Get<bool>(_main, "_interlock_MeBlocked")));
            _main.SendCW("F1", "TEST", 1, false);
            Assert.True(WaitFor(() => Heard("BRQ") != null));
        }

        [Fact]
        public void LogSynchronisationFetchesAMissingQSOOnce()
        {
            Start();
            FrmMainTests.Enter(_main, "K1ZZ");
            Click("synchronizeLogToolStripMenuItem");
            Assert.True(WaitFor(() => Heard("SRQ") != null));

            // RUN2 holds its QSO 7, which this station lacks: asked for with SSQ, then logged
            Send("SRP", new NetworkMsgSynch { StationID = "RUN2", QSOCount = "1", QSOID = "7" }, "RUN1");
            Assert.True(WaitFor(() => Heard("SSQ") != null));
            var ssq = new NetworkMsgSynch();
            ssq.GetHeaderFromStructure(Heard("SSQ").MsgData);
            Assert.Equal("7", ssq.QSOID);
            var missing = new DXQSO(_main.ContestDataProvider.activeContest) { Callsign = "OH2BH", Band = "20", Mode = "CW", QSOTime = DateTime.UtcNow, OriginStnID = "RUN2", OriginIDQSO = 7 };
            Send("QSO", missing, "RUN1");
            Send("QSO", missing, "RUN1");
            Assert.True(WaitFor(() => _main.ContestDataProvider.QSOList.Any(q => q.Callsign == "OH2BH")));
            Thread.Sleep(200);
            Application.DoEvents();
            Assert.Equal(2, _main.ContestDataProvider.QSOList.Count);

            // a known QSO is not asked for again; RUN2's own request gets this station's QSO
            lock (_heard)
                _heard.Clear();
            Send("SRP", new NetworkMsgSynch { StationID = "RUN2", QSOCount = "1", QSOID = "7" }, "RUN1");
            Send("SRQ", new NetworkMsgSynchReq { StationID = "RUN2", QSOCount = "1" });
            Assert.True(WaitFor(() => Heard("SRP") != null));
            Assert.Null(Heard("SSQ"));
            var srp = new NetworkMsgSynch();
            srp.GetHeaderFromStructure(Heard("SRP").MsgData);
            Send("SSQ", new NetworkMsgSynch { StationID = "RUN2", QSOCount = "", QSOID = srp.QSOID }, "RUN1");
            Assert.True(WaitFor(() => Heard("QSO") != null));
            var qso = new DXQSO(_main.ContestDataProvider.activeContest);
            qso.GetHeaderFromStructure(Heard("QSO").MsgData);
            Assert.Equal("K1ZZ", qso.Callsign);
            Assert.Equal("RUN2", Heard("QSO").MsgDestination);
        }

        [Theory]
        [InlineData("DX de K1ABC:     14025.0  DL1XYZ       CW 599                      1200Z", "K1ABC", 14025.0, "DL1XYZ", "CW 599", "CW")]
        [InlineData("DX de W1BAD-#:   7010.5   UA1AAA       RTTY 20 dB                 2359Z", "W1BAD-#", 7010.5, "UA1AAA", "RTTY 20 dB", "RTTY")]
        [InlineData("DX de OH2XX-5:   28495    JA1ZZ/P      tnx qso                     0001Z", "OH2XX-5", 28495.0, "JA1ZZ/P", "tnx qso", "")]
        public void SpotLinesAreParsed(string text, string sender, double freq, string call, string comment, string mode)
        {
            DXCLine line = DXCLine.FromClusterLine(text);
            Assert.Equal(sender, line.Sender);
            Assert.Equal(freq, line.Freq_kHz);
            Assert.Equal(call, line.Callsign);
            Assert.Equal(comment, line.Comment);
            Assert.Equal(mode, line.Mode);
            Assert.True(line.UTC <= DateTime.UtcNow.AddMinutes(5) && line.UTC > DateTime.UtcNow.AddDays(-1).AddMinutes(-5));
        }

        [Theory]
        [InlineData("DL1AAA de FAKE-1 >")]
        [InlineData("WWV de W0MU <18Z> :   SFI=150, A=5, K=1")]
        [InlineData("To ALL de K1ABC: hello")]
        public void OtherClusterLinesAreNoSpots(string text)
        {
            Assert.Null(DXCLine.FromClusterLine(text));
        }
    }
}
