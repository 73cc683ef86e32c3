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
            _cleanup.ForEach(a => a());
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
            Assert.True(WaitFor(() => _cluster.Received.Contains("LOGIN DL1AAA")));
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

        [Fact]
        public void BandChangeGoesToTheOtherStationsAsStatus()
        {
            Start();
            string band = _main.ContestDataProvider.ActiveR1Band;
            _main.Controls.OfType<ToolStrip>().Single(t => t.Name == "mainToolbar").Items["tsbBandUp"].PerformClick();
            string newBand = _main.ContestDataProvider.ActiveR1Band, freq = _main.ContestDataProvider.Radio1_FreqA.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Assert.NotEqual(band, newBand);
            Assert.True(WaitFor(() => All<NetworkMsgStatusInfo>("STI", (o, d) => o.GetHeaderFromStructure(d)).Any(si => si.StationID == "RUN1" && si.Band == newBand && si.Radio1Freq == freq)));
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
            _main.SendCW("F1", "TEST TEST TEST TEST", 1, false);
            Assert.True(WaitFor(() => Heard("BRQ") != null));
            Assert.False(Keyer.Active);
            // granted, the message goes out
            NetworkMsgTXReq brq = Payload<NetworkMsgTXReq>("BRQ", (o, d) => o.GetHeaderFromStructure(d));
            Send("BOK", new NetworkMsgTXReq { StationID = "RUN2", Radio = "1", RequestID = brq.RequestID }, "RUN1");
            Assert.True(WaitFor(() => Keyer.Active));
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

        private T Payload<T>(string type, Action<T, byte[]> read) where T : new()
        {
            var o = new T();
            read(o, Heard(type).MsgData);
            return o;
        }

        private List<T> All<T>(string type, Action<T, byte[]> read) where T : new()
        {
            lock (_heard)
                return _heard.Where(m => m.MsgType == type).Select(m => { var o = new T(); read(o, m.MsgData); return o; }).ToList();
        }

        private CWKeyerWrapper Keyer => Get<CWKeyerWrapper>(_main, "_cwKeyer");

        /// <summary>
        /// A UDP listener on 127.0.0.1 as the broadcast address; returns the texts it got.
        /// </summary>
        private List<string> ListenToBroadcasts(out string address)
        {
            var texts = new List<string>();
            var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            address = "127.0.0.1:" + ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            new Thread(() =>
            {
                try
                {
                    IPEndPoint from = null;
                    while (true)
                    {
                        string text = System.Text.Encoding.UTF8.GetString(udp.Receive(ref from));
                        lock (texts)
                            texts.Add(text);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            _cleanup.Add(udp.Close);
            return texts;
        }

        private readonly List<Action> _cleanup = new List<Action>();

        [Fact]
        public void NumberServerGivesTheSerialOfTheAskingStation()
        {
            Start();
            // this station asks: the serial given by RUN2 becomes its entry line's, reserved
            Click("useNumberServerToolStripMenuItem");
            Assert.True(WaitFor(() => Heard("NRQ") != null));
            NetworkMsgNRReq nrq = Payload<NetworkMsgNRReq>("NRQ", (o, d) => o.GetHeaderFromStructure(d));
            Send("NRC", new NetworkMsgNRReq { StationID = "RUN2", Period = nrq.Period, Band = nrq.Band, Mode = nrq.Mode, Number = "57" }, "RUN1");
            DXQSO entry = _main.CurrentEntryLine.ActualQSO;
            Assert.True(WaitFor(() => entry.Nr == 57 && entry.NumberReserved));

            // without the option this station is the server: each request gets the next serial
            Click("useNumberServerToolStripMenuItem");
            lock (_heard)
                _heard.Clear();
            Send("NRQ", nrq);
            Assert.True(WaitFor(() => Heard("NRC") != null));
            Assert.Equal("RUN2", Heard("NRC").MsgDestination);
            lock (_heard)
                _heard.Clear();
            Send("NRQ", nrq);
            Assert.True(WaitFor(() => Heard("NRC") != null));
            Assert.Equal("2", Payload<NetworkMsgNRReq>("NRC", (o, d) => o.GetHeaderFromStructure(d)).Number);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AbortFromAnotherStationStopsSendingWhenAllowed(bool allowed)
        {
            Start("allowOtherStationsToAbortSendingToolStripMenuItem", allowed);
            _main.SendCW("F1", "TEST TEST TEST TEST", 1, false);
            Assert.True(WaitFor(() => Keyer.Active));
            Send("ABT", new NetworkMsgAbort { StationID = "RUN2", Radio = "1" });
            Assert.Equal(allowed, WaitFor(() => !Keyer.Active, allowed ? 3000 : 500));
            // Shift+Esc stops this station and asks the others to stop
            _main.SendAbortMessage();
            Assert.True(WaitFor(() => Heard("ABT") != null));
        }

        [Fact]
        public void TransmittingShowsOnTheOtherStations()
        {
            Start();
            FrmMainTests.Enter(_main, "K1ZZ");
            _main.SendCW("F1", "TEST", 1, false);
            Assert.True(WaitFor(() => All<NetworkMsgTXStatus>("TXS", (o, d) => o.GetHeaderFromStructure(d)).Any(t => t.StationID == "RUN1" && t.Transmit == "1" && t.MessageID == "F1" && t.MessageText == "TEST" && t.Serial1 == "2")));
            Assert.True(WaitFor(() => All<NetworkMsgTXStatus>("TXS", (o, d) => o.GetHeaderFromStructure(d)).Any(t => t.Transmit == "0"), 5000));

            // the other station's transmitter shows on the info line while it is on
            var message = Get<Label>(Get<FrmLog>(_main, "panelQSO"), "_message1");
            Send("TXS", new NetworkMsgTXStatus { StationID = "RUN2", Transmit = "1", MessageText = "CQ TEST" });
            Assert.True(WaitFor(() => message.Text == "RUN2 TX: CQ TEST"));
            Send("TXS", new NetworkMsgTXStatus { StationID = "RUN2", Transmit = "0" });
            Assert.True(WaitFor(() => message.Text == string.Empty));
        }

        [Fact]
        public void InfoSkedAndPartnerMessagesLandInTheirPlaces()
        {
            Start();
            _main.ShowWindow("FrmPartner");
            Send("INF", new NetworkMsgInfo { StationID = "RUN2", InfoText = "QRT 5 min" });
            Send("SKD", new NetworkMsgSked { StationID = "RUN2", Callsign = "JA1ZZ", SkedTime = "2026-12-13 23:30", Frequency = "7010.5", Mode = "CW", Comments = "LP" });
            Send("PAR", new NetworkPartnerMsg { StationID = "RUN2", Callsign = "OH2BH", Band = _main.ContestDataProvider.ActiveR12Band, Mode = "CW", Frequency = "14030.0", Slot = "B" });
            var message = Get<Label>(Get<FrmLog>(_main, "panelQSO"), "_message1");
            Assert.True(WaitFor(() => message.Text == "RUN2: QRT 5 min"));
            var dal = Get<global::DXLogDAL.DALSQLMain>(_main, "_dalMain");
            Assert.True(WaitFor(() => dal.ReadAllSkeds().Any(k => k.Callsign == "JA1ZZ" && k.Frequency == 7010.5 && k.SkedTime.Hour == 23)));
            Form partner = Application.OpenForms["FrmPartner"];
            Assert.True(WaitFor(() => partner.Controls.Find("lbReal2", true)[0].Text == "OH2BH"));
        }

        [Fact]
        public void CallTypedGoesToThePartnersSlot()
        {
            Start("Partner_RealTime", true);
            _main.ShowWindow("FrmPartner");
            Get<ToolStripMenuItem>(Application.OpenForms["FrmPartner"], "sendToSecondSlotToolStripMenuItem").PerformClick();
            _main.CurrentEntryLine.Controls["txtCallSign"].Text = "OH2BH";
            Assert.True(WaitFor(() => All<NetworkPartnerMsg>("PAR", (o, d) => o.GetHeaderFromStructure(d)).Any(p => p.StationID == "RUN1" && p.Callsign == "OH2BH" && p.Slot == "B")));
        }

        [Fact]
        public void QTCOfAnotherStationIsLoggedOnce()
        {
            Start();
            var qtc = new NetworkQTC { StationID = "RUN2", IDQTC = "3", Callsign = "DL1XYZ", Band = "20", Mode = "CW", Group = "1", Number = "10", QTCTime = "1201", QTCCallsign = "W1AW", QTCSerial = "123", Sent = "1" };
            Send("QTC", qtc);
            Send("QTC", qtc);
            ContestDefinition cdef = _main.ContestDataProvider.activeContest;
            Assert.True(WaitFor(() => cdef.QTCSentList.ContainsKey("DL1XYZ")));
            Thread.Sleep(200);
            Application.DoEvents();
            QTCData d = Assert.Single(cdef.QTCSentList["DL1XYZ"].QTCList);
            Assert.Equal("W1AW", d.QTCCallsign);
            Assert.Equal(10, d.Number);
            Assert.Single(Get<global::DXLogDAL.DALSQLMain>(_main, "_dalMain").ReadAllQTC());
            Assert.Empty(cdef.QTCRecvList);
        }

        [Fact]
        public void OptimisticInterlockKeysAtOnceAndStopsWhenRefused()
        {
            Start("SoftwareInterlock", true, "useOptimisticsInterlockBlockingToolStripMenuItem", true);
            _main.SendCW("F1", "TEST TEST TEST TEST", 1, false);
            Assert.True(WaitFor(() => Heard("BRQ") != null && Keyer.Active));
            NetworkMsgTXReq brq = Payload<NetworkMsgTXReq>("BRQ", (o, d) => o.GetHeaderFromStructure(d));
            Send("BNA", new NetworkMsgTXReq { StationID = "RUN2", Radio = "1", RequestID = brq.RequestID }, "RUN1");
            Assert.True(WaitFor(() => !Keyer.Active));
        }

        [Theory]
        [InlineData(true, "<call>K1ZZ</call>")]
        [InlineData(false, "<CALL:4>K1ZZ")]
        public void BroadcastsGoToTheConfiguredAddress(bool n1mm, string qsoText)
        {
            List<string> texts = ListenToBroadcasts(out string address);
            Start("BroadcastAddress", address, "qSOsToolStripMenuItem", true, "useN1MMQSOFormatToolStripMenuItem", n1mm, "antennaDirectionToolStripMenuItem", true);
            FrmMainTests.Enter(_main, "K1ZZ");
            _main.RotatorSetAzimuth("20", 1, null, string.Empty, 123, false);
            Assert.True(WaitFor(() => { lock (texts) return texts.Any(t => t.Contains(qsoText)) && texts.Any(t => t.Contains("<Azimuth>123</Azimuth>")); }));
        }

        [Fact]
        public void CallTypedWithSpaceGoesOutWithItsLookup()
        {
            List<string> texts = ListenToBroadcasts(out string address);
            Start("BroadcastAddress", address, "callsignOnSpaceOrTabToolStripMenuItem", true);
            Control call = _main.CurrentEntryLine.Controls["txtCallSign"];
            call.Text = "K1ZZ";
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(call, new object[] { new KeyEventArgs(Keys.Space) });
            // Germany to the United States: 303° on the short path
            Assert.True(WaitFor(() => { lock (texts) return texts.Any(t => t.Contains("<call>K1ZZ</call><countryprefix>K</countryprefix><country>United States</country><zone>05</zone><continent>NA</continent><beamheading>303<")); }));
        }

        [Fact]
        public void SpotIsCorrectedAndDeletedFromTheClusterWindow()
        {
            List<string> texts = ListenToBroadcasts(out string address);
            Start("BroadcastAddress", address, "sendSpotsToSmartSDRToolStripMenuItem1", true);
            Send("DXR", new NetworkMsgTxt { MsgTxt = "DX de OH2XX:     14010.0  OH2AA        CW 20 dB 22 WPM CQ          1200Z" });
            Assert.True(WaitFor(() => Spots().Any(s => s.Callsign == "OH2AA")));
            _main.ShowWindow("FrmDXCAnn");
            var list = (ListView)Application.OpenForms["FrmDXCAnn"].Controls.Find("lvSpots", true)[0];
            Assert.True(WaitFor(() => list.Items.Count == 1));
            list.Items[0].Selected = true;
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.OfType<FrmDXCSpotModify>().FirstOrDefault();
                if (f == null) return;
                answer.Stop();
                f.Controls.Find("txtCallsign", true)[0].Text = "OH2AB";
                ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
            };
            answer.Start();
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
            Assert.True(WaitFor(() => Spots().Any(s => s.Callsign == "OH2AB" && s.Frequency_kHz == 14010.0)));
            Assert.DoesNotContain(Spots(), s => s.Callsign == "OH2AA");
            // the program keeps the closed dialog undisposed; under Mono it stays in OpenForms
            Application.OpenForms.OfType<FrmDXCSpotModify>().ToList().ForEach(f => f.Dispose());

            Assert.True(WaitFor(() => list.Items.Count == 1 && list.Items[0].SubItems[2].Text == "OH2AB"));
            list.Items[0].Selected = true;
            Application.OpenForms["FrmDXCAnn"].ContextMenuStrip.Items["deleteSpotToolStripMenuItem"].PerformClick();
            Assert.True(WaitFor(() => !Spots().Any()));
            Assert.True(WaitFor(() => { lock (texts) return texts.Any(t => t.Contains("<action>delete</action><dxcall>OH2AB</dxcall>")); }));
        }

        [Fact]
        public void ON4KSTShowsTheReceivedLinesOneUnderAnother()
        {
            Start("ON4KSTHost", "127.0.0.1", "ON4KSTPort", _cluster.Port);
            _main.ShowWindow("FrmON4KST");
            var kst = (FrmON4KST)Application.OpenForms["FrmON4KST"];
            var box = (TextBox)kst.Controls["txtReceive"];
            // its Connect button acts on the mouse press
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(kst.Controls["btnConnect"], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            Assert.True(WaitFor(() => box.Text.EndsWith("login: ")));
            kst.SendText("DL1AAA\r\n");
            Assert.True(WaitFor(() => box.Lines.Any(l => l.StartsWith("DX de W1BAD"))));
            Assert.Equal("Welcome", box.Lines[0]);
            Assert.True(box.Multiline && box.ClientSize.Height > 10 * box.Font.Height);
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
