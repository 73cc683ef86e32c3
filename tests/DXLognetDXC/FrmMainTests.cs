using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ConfigFile;
using DXLComm;
using DXLog.net;
using DXLog.net.DXC;
using Xunit;
using FrmMain = DXLog.net.DXC.FrmMain;

namespace Tests.DXLognetDXC
{
    /// <summary>
    /// The DX cluster client as a user runs it: its settings in a temporary folder (XDG_CONFIG_HOME),
    /// two fake clusters on 127.0.0.1 and a logging station on a free UDP port (broadcast 127.255.255.255).
    /// The window's handlers are called as its controls call them.
    /// </summary>
    [Collection("Config")]
    public class FrmMainTests : IDisposable
    {
        private static readonly string[] Lines =
        {
            "Hello DL1AAA",
            "DX de K1ABC:     14025.0  DL1XYZ       CW 599                      1200Z",
            "DX de K1ABC:     14025.1  DL1XYZ       CW 599 dupe                 1200Z",
            "DX de W1BAD-#:   7010.0   UA1AAA       CW 20 dB 22 WPM CQ          1200Z",
            "DX de OH2XX:     21010.0  OH2AA        CW 20 dB 22 WPM CQ          1200Z",
            "DX de OH2XX:     21010.0  UA9BAN       CW 20 dB 22 WPM CQ          1200Z",
            "CC11^3525.0^JA1ZZZ^13-Dec-2026^1200Z^CW^OK1RR-#^^^1.2.3.4~",
            "DL1AAA de FAKE-1 >",
        };
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly FakeCluster _cluster = new FakeCluster(Lines);
        private readonly FakeCluster _cluster2 = new FakeCluster(Lines);
        private readonly int _port;
        private readonly List<string> _heard = new List<string>();
        private UDPCommunicator _station;
        private FrmMain _frm;

        public FrmMainTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
                _port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        public void Dispose()
        {
            if (_frm != null)
            {
                foreach (DXCluster dxc in Get<List<DXCluster>>("dxclusterConnList").ToList())
                    dxc?.Disconnect(false);
                // what the clusters sent last is shown before the window goes
                WaitFor(() => false, 200);
                _frm.networkUDPCommunicator.SignalStopListen.Set();
                _frm.Close();
                _frm.Dispose();
            }
            _station?.SignalStopListen.Set();
            _cluster.Dispose();
            _cluster2.Dispose();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The settings file and the user's cluster list, as the program finds them after a first start.
        /// </summary>
        private void Settings(params object[] keyValues)
        {
            var settings = new Dictionary<string, object>
            {
                { "UserCallsign", "DL1AAA" }, { "Cluster1", "Test cluster" },
                { "NetworkIPAddress", "127.255.255.255" }, { "NetworkPort", _port }, { "NetworkStationID", "DXCLUSTER" }
            };
            for (int i = 0; i < keyValues.Length; i += 2)
                settings[(string)keyValues[i]] = keyValues[i + 1];
            string dir = Path.Combine(_dir, "DXLog.net");
            Directory.CreateDirectory(Path.Combine(dir, "Database"));
            File.WriteAllText(Path.Combine(dir, "Database", "dxclist_custom.txt"),
                $"Test cluster;127.0.0.1;{_cluster.Port}\nSecond cluster;127.0.0.1;{_cluster2.Port}\n");
            File.WriteAllText(Path.Combine(dir, "DXLog.net.DXC.exe.config"), "<?xml version=\"1.0\"?><configuration><appSettings>"
                + string.Concat(settings.Select(s => $"<add key=\"{s.Key}\" value=\"{s.Value}\" />")) + "</appSettings></configuration>");
        }

        private void Start(params object[] keyValues)
        {
            Settings(keyValues);
            _frm = new FrmMain();
            _frm.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// The logging station: hears the DX cluster client's messages.
        /// </summary>
        private void Listen()
        {
            _station = new UDPCommunicator("127.255.255.255", _port, true);
            _station.UdpDataReceived += data =>
            {
                var msg = new NetworkMessage();
                msg.GetMessageFromStructure(data);
                if (msg.MsgSender != "DXCLUSTER")
                    return;
                var txt = new NetworkMsgTxt();
                txt.GetHeaderFromStructure(msg.MsgData);
                lock (_heard)
                    _heard.Add(msg.MsgType + " " + txt.MsgTxt);
            };
        }

        private void Send(string type, object payload, string destination = "ALL")
        {
            _station.SendUdpData(new NetworkMsgProcessor().PrepareMessage(type, 1, "RUN1", destination, payload));
        }

        private List<string> Heard()
        {
            lock (_heard)
                return _heard.ToList();
        }

        private static bool WaitFor(Func<bool> done, int ms = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                if (sw.ElapsedMilliseconds > ms)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// The cluster got the login, and the tab shows all it sent.
        /// </summary>
        private void LoggedIn(FakeCluster cluster, int tab, string call = "DL1AAA")
        {
            Assert.Equal("LOGIN " + call, Next(cluster));
            Assert.True(WaitFor(() => Ctl<RichTextBox>("rtbRX" + tab).Text.Contains(Lines[7])), "the tab shows not all lines");
        }

        private static string Next(FakeCluster cluster)
        {
            string line = null;
            Assert.True(WaitFor(() => cluster.Received.TryTake(out line)), "the cluster got nothing");
            return line;
        }

        /// <summary>
        /// Answers the next modal window (a dialog or a message box) once it is open.
        /// </summary>
        private static void OnModal<T>(Action<T> answer) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal);
                if (form == null)
                    return;
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        private T Get<T>(string field)
        {
            return (T)typeof(FrmMain).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(_frm);
        }

        private object Call(string method, params object[] args)
        {
            return typeof(FrmMain).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_frm, args);
        }

        private T Ctl<T>(string name) where T : Control
        {
            return (T)_frm.Controls.Find(name, true).Single();
        }

        private void Menu(string item)
        {
            Get<ToolStripMenuItem>(item).PerformClick();
        }

        [Fact]
        public void StartShowsTheSavedButtonsTabsAndClusters()
        {
            Start("MaxTabNumber", 2, "ButtonLabel3", "WWV", "Cluster2", "Second cluster", "TrackingStation2", "RUN1");

            Assert.Equal("DXLog.net DX cluster client", _frm.Text);
            Assert.Equal(2, Ctl<TabControl>("tabControl1").TabCount);
            Assert.Equal("WWV", Ctl<Button>("btnCmd3").Text);
            Assert.Equal("Custom 4", Ctl<Button>("btnCmd4").Text);
            Assert.Equal("Test cluster", Ctl<ComboBox>("cbDXC1").Text);
            Assert.Equal("Second cluster", Ctl<ComboBox>("cbDXC2").Text);
            Assert.Equal(new[] { "Test cluster", "Second cluster" }, Ctl<ComboBox>("cbDXC2").Items.Cast<string>().Take(2));
            Assert.Equal("RUN1", Ctl<Label>("lbStation2").Text);
            Assert.Equal("None", Ctl<Label>("lbStation1").Text);
        }

        [Fact]
        public void ConnectWithoutCallsignIsRefusedUntilUserDataSetsIt()
        {
            Start("UserCallsign", "");
            string shown = null;
            OnModal<Form>(f => { shown = f.Text; f.Close(); });
            Ctl<Button>("btnConn1").PerformClick();
            Assert.Equal("Error", shown);
            Assert.True(Ctl<Button>("btnConn1").Enabled);

            OnModal<FrmUserData>(f => { f.Controls["txtCallsign"].Text = "DL2BBB"; f.DialogResult = DialogResult.OK; });
            Menu("userDataToolStripMenuItem");
            Assert.Equal("DL2BBB", Config.Read("UserCallsign", ""));
            Ctl<Button>("btnConn1").PerformClick();
            LoggedIn(_cluster, 1, "DL2BBB");
        }

        [Fact]
        public void ConnectedTabShowsTheClusterLinesAndForwardsEachToTheStations()
        {
            Start();
            Listen();
            Ctl<Button>("btnConn1").PerformClick();
            LoggedIn(_cluster, 1);
            Assert.True(WaitFor(() => Heard().Count == Lines.Length + 1));
            var expected = new[] { "Welcome", "login: " + Lines[0] }.Concat(Lines.Skip(1)).Select(l => "DXR " + l);
            Assert.Equal(expected, Heard());
            Assert.Contains(Lines[6], Ctl<RichTextBox>("rtbRX1").Text);
            Assert.Equal("Test cluster", Ctl<TabControl>("tabControl1").TabPages[0].Text);

            Ctl<Button>("btnDisc1").PerformClick();
            Assert.Equal("Not connected", Ctl<TabControl>("tabControl1").TabPages[0].Text);
            Assert.True(Ctl<Button>("btnConn1").Enabled);
            Assert.Null(Get<List<DXCluster>>("dxclusterConnList")[0]);
        }

        [Fact]
        public void CommandButtonsAndTheTextBoxSendToTheCluster()
        {
            Start("ButtonCommand2", "SH/DX/50");
            Ctl<Button>("btnConn1").PerformClick();
            LoggedIn(_cluster, 1);

            Call("BtnCmd_MouseDown", Ctl<Button>("btnCmd2"), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.Equal("SH/DX/50", Next(_cluster));

            // right click edits the button
            OnModal<FrmButtonConfig>(f => { f.Controls["txtLabel"].Text = "WWV"; f.Controls["txtCommand"].Text = "SH/WWV"; f.DialogResult = DialogResult.OK; });
            Call("BtnCmd_MouseDown", Ctl<Button>("btnCmd3"), new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
            Assert.Equal("WWV", Ctl<Button>("btnCmd3").Text);
            Assert.Equal("SH/WWV", Config.Read("ButtonCommand3", ""));
            Call("BtnCmd_MouseDown", Ctl<Button>("btnCmd3"), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.Equal("SH/WWV", Next(_cluster));

            TextBox txtSend = Ctl<TextBox>("txtSend1");
            txtSend.Text = "sh/dx 5";
            Call("TxtSend_KeyDown", txtSend, new KeyEventArgs(Keys.Return));
            Assert.Equal("sh/dx 5", Next(_cluster));
            Assert.Equal("", txtSend.Text);
            Assert.Contains("sh/dx 5", Ctl<RichTextBox>("rtbRX1").Text);
        }

        [Fact]
        public void NewTabConnectAllTabsAndRemoveLastTab()
        {
            Start();
            TabControl tabs = Ctl<TabControl>("tabControl1");
            Menu("newTabToolStripMenuItem");
            Assert.Equal(2, tabs.TabCount);
            Assert.Equal(2, Config.Read("MaxTabNumber", 1));
            Ctl<ComboBox>("cbDXC2").SelectedItem = "Second cluster";
            Assert.Equal("Second cluster", Config.Read("Cluster2", ""));

            Menu("connectAllTabsToolStripMenuItem");
            LoggedIn(_cluster, 1);
            LoggedIn(_cluster2, 2);
            Assert.Equal("Second cluster", tabs.TabPages[1].Text);
            Assert.False(Ctl<Button>("btnConn2").Enabled);

            tabs.SelectedIndex = 1;
            // the removed tab's connection stays open (the program keeps it): the test ends it
            DXCluster second = Get<List<DXCluster>>("dxclusterConnList")[1];
            Menu("removeTabToolStripMenuItem");
            Assert.Equal(1, tabs.TabCount);
            Assert.Equal(1, Config.Read("MaxTabNumber", 0));
            Assert.False(Config.Exists("Cluster2"));
            second.Disconnect(false);
        }

        [Fact]
        public void BlacklistAndIgnoreDuplicatesKeepSpotsFromTheStations()
        {
            Start();
            Listen();
            OnModal<FrmBlacklist>(f =>
            {
                ((CheckBox)f.Controls["chkBlacklist"]).Checked = true;
                f.Controls["txtCalls"].Text = "OH2*";
                f.Controls["txtSpotters"].Text = "W1BAD";
                f.DialogResult = DialogResult.OK;
            });
            Menu("blacklistingToolStripMenuItem");
            Menu("ignoreDuplicateSpotsToolStripMenuItem");
            Assert.True(Config.Read("BlacklistEnabled", false));
            Assert.True(Config.Read("IgnoreDuplicates", false));

            Ctl<Button>("btnConn1").PerformClick();
            Assert.True(WaitFor(() => Heard().Contains("DXR " + Lines[7])));
            var expected = new[] { "Welcome", "login: " + Lines[0], Lines[1], Lines[5], Lines[6], Lines[7] }.Select(l => "DXR " + l);
            Assert.Equal(expected, Heard());
        }

        [Fact]
        public void SpotAndTalkCommandsOfTheStationsReachTheTabsWithClusterCmd()
        {
            Start("MaxTabNumber", 2, "Cluster2", "Second cluster", "ClusterCommands2", true);
            Listen();
            Menu("connectAllTabsToolStripMenuItem");
            LoggedIn(_cluster, 1);
            LoggedIn(_cluster2, 2);

            Send("DXS", new NetworkMsgTxt { MsgTxt = "DX 14025.0 K1ABC 599" });
            Send("DXT", new NetworkMsgTxt { MsgTxt = "TALK K1ABC tnx" });
            Assert.Equal("DX 14025.0 K1ABC 599", Next(_cluster2));
            Assert.Equal("TALK K1ABC tnx", Next(_cluster2));
            Assert.Empty(_cluster.Received);
        }

        [Theory]
        [InlineData("ALL", true)]
        [InlineData("DXCLUSTER", true)]
        [InlineData("SRV", false)]   // this client is no server
        [InlineData("RUN2", false)]
        public void StationCommandsFollowTheirDestination(string destination, bool reaches)
        {
            Start("ClusterCommands1", true);
            Listen();
            Ctl<Button>("btnConn1").PerformClick();
            LoggedIn(_cluster, 1);

            Send("DXS", new NetworkMsgTxt { MsgTxt = "DX 14025.0 K1ABC 599" }, destination);
            Send("DXT", new NetworkMsgTxt { MsgTxt = "TALK K1ABC end" });
            if (reaches)
                Assert.Equal("DX 14025.0 K1ABC 599", Next(_cluster));
            Assert.Equal("TALK K1ABC end", Next(_cluster));
        }

        [Fact]
        public void FrequencyChangeOfTheTrackedStationRetunesTheSkimmer()
        {
            Start("TrackingStation1", "RUN1", "SkimmerCommands1", true);
            Listen();
            Ctl<Button>("btnConn1").PerformClick();
            LoggedIn(_cluster, 1);

            Send("STI", new NetworkMsgStatusInfo { StationID = "RUN1", Band = "20", Mode = "CW", Radio1Freq = "14030.5" });
            Assert.Equal("SKIMMER/LO_FREQ 14096000", Next(_cluster));
            // same centre, and a station nobody tracks: nothing is sent
            Send("STI", new NetworkMsgStatusInfo { StationID = "RUN1", Band = "20", Mode = "CW", Radio1Freq = "14031.0" });
            Send("STI", new NetworkMsgStatusInfo { StationID = "RUN2", Band = "80", Mode = "CW", Radio1Freq = "3510.0" });
            Send("STI", new NetworkMsgStatusInfo { StationID = "RUN1", Band = "40", Mode = "CW", Radio1Freq = "7012.0" });
            Assert.Equal("SKIMMER/LO_FREQ 7096000", Next(_cluster));
        }

        [Theory]
        [InlineData("DX de W1BAD-#:   7010.0   UA1AAA       CW 20 dB 22 WPM CQ          1207Z", 7010.0, "UA1AAA", "W1BAD", 7)]
        [InlineData("CC11^3525.5^JA1ZZZ^13-Dec-2026^1207Z^CW^OK1RR-#^^^1.2.3.4~", 3525.5, "JA1ZZZ", "OK1RR", 7)]
        public void SpotLinesOfBothFormatsAreRead(string line, double kHz, string call, string spotter, int minute)
        {
            Start("IgnoreDuplicates", true);
            Assert.True((bool)Call("Process_cluster_line", line));
            DXCSpot spot = Assert.Single(Get<List<DXCSpot>>("dxcSpotList"));
            Assert.Equal(kHz, spot.Freq_kHz);
            Assert.Equal(call, spot.Callsign);
            Assert.Equal(spotter, spot.Sender);
            Assert.Equal(minute, spot.UTC.Minute);
        }

        [Theory]
        [InlineData("DL*", "DL1ABC", true)]
        [InlineData("DL*", "XDL1ABC", false)]
        [InlineData("K1?BC", "K1ABC", true)]
        [InlineData("K1?BC", "K1AABC", false)]
        [InlineData("W1AW OH2*", "W1AWX", false)]
        [InlineData("W1AW OH2*", "OH2XX", true)]
        public void BlacklistPatternsMatchWholeCalls(string patterns, string call, bool match)
        {
            Start();
            var regex = (Regex)Call("CreateBlacklistRegex", new object[] { patterns.Split(' ') });
            Assert.Equal(match, regex.IsMatch(call));
        }

        [Theory]
        [InlineData(1, 192, "20", 14150.0, 14096)]  // fixed on bandwidth/2
        [InlineData(2, 192, "20", 14150.0, 14150)]  // same as the station
        [InlineData(3, 192, "20", 14150.0, 14144)]  // steps of bandwidth/4 up to the station
        [InlineData(3, 48, "40", 7001.0, 7024)]     // not below band start + bandwidth/2
        [InlineData(1, 96, "5650", 5760100.0, 5760048)]
        public void TrackingCentreModes(int mode, int bandwidth, string band, double kHz, double centre)
        {
            Start("TrackingStation1", "RUN1", "SkimmerCommands1", true, "TrackingCenter", mode, "SkimmerBW", bandwidth);
            // a tab whose cluster is not reached
            Get<List<DXCluster>>("dxclusterConnList")[0] = new DXCluster("Test cluster", "127.0.0.1", _port, "DL1AAA", null, false);
            Call("CheckFreqDiff", "RUN1", "", 0.0, band, kHz);
            Assert.Equal(centre, Get<List<double>>("centerFrequency")[0]);
        }

        private static string CC11(double kHz, string call, string time)
        {
            return $"CC11^{kHz.ToString(CultureInfo.InvariantCulture)}^{call}^13-Dec-2026^{time}Z^CW^K1ABC-#^^^~";
        }

        [Theory]
        [InlineData("DL1XYZ", 14025.2, "1201", false)]
        [InlineData("DL1XYZ", 14024.8, "1159", false)]
        [InlineData("DL1XYZ", 14025.4, "1200", true)]
        [InlineData("DL1XYZ", 14025.0, "1202", true)]
        [InlineData("DL2XYZ", 14025.0, "1200", true)]
        public void DuplicateIsTheSameCallWithin120SecondsAndUnder300Hz(string call, double kHz, string time, bool forwarded)
        {
            Start("IgnoreDuplicates", true);
            Assert.True((bool)Call("Process_cluster_line", CC11(14025.0, "DL1XYZ", "1200")));
            Assert.Equal(forwarded, (bool)Call("Process_cluster_line", CC11(kHz, call, time)));
        }
    }
}
