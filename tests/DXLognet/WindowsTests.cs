using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DXLog.net;
using DXLogDAL;
using DralaZa.SpectrumSource;
using Tests.DralaZa;
using Tests.DXLognetDXC;
using Xunit;

namespace Tests.DXLognet
{
    /// <summary>
    /// The Windows menu on an open log with QSOs: each tool window opens from its item, and the
    /// open windows come back at their place when the log is opened again.
    /// </summary>
    [Collection("Config")]
    public partial class WindowsTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private string Log => Path.Combine(_dir, "contest.dxn");

        public WindowsTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            DALSQLMain dal = new DALSQLMain(Log);
            dal.WriteHeader(new DALHeader { ContestName = "CQ-WW-CW", Callsign = "DL1AAA" });
            dal.Close();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        private FrmMain Start()
        {
            FrmMain main = new FrmMain(new[] { Log });
            main.Show();
            Application.DoEvents();
            return main;
        }

        // Starts the program on a new VHF-QRB-LOC log from JO62QM.
        private FrmMain StartVHF()
        {
            string vhf = Path.Combine(_dir, "vhf.dxn");
            DALSQLMain dal = new DALSQLMain(vhf);
            dal.WriteHeader(new DALHeader { ContestName = "VHF-QRB-LOC", Callsign = "DL1AAA", GridSquare = "JO62QM" });
            dal.Close();
            FrmMain main = new FrmMain(new[] { vhf });
            main.Show();
            Application.DoEvents();
            return main;
        }

        private static ToolStripMenuItem Item(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                if (item.Name == name)
                    return item;
                ToolStripMenuItem inner = Item(item.DropDownItems, name);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        private static void Click(FrmMain main, string item)
        {
            Item(main.MainMenuStrip.Items, item).PerformClick();
            Application.DoEvents();
        }

        private static Form Window(FrmMain main, string name) => main.MdiChildren.FirstOrDefault(f => f.Name == name && f.Visible);

        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        private static bool Until(Func<bool> condition)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition() && sw.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }

        // The settings file, before the main window reads it.
        private void Settings(params object[] keyValues)
        {
            Directory.CreateDirectory(Path.Combine(_dir, "DXLog.net", "Database"));
            ConfigFile.Config.Initialize(Path.Combine(_dir, "DXLog.net", "DXLog.net.exe.config"));
            for (int i = 0; i < keyValues.Length; i += 2)
                ConfigFile.Config.Save((string)keyValues[i], keyValues[i + 1]);
        }

        // A left click at height y of the band map (30 pixels a kHz, the radio's frequency in the middle).
        private static void ClickBandMap(FrmBandMap map, int y)
        {
            Control panel = Find<Control>(map, "kPanelTabPageBandMap");
            panel.Refresh();
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 100, panel.ClientSize.Height / 2 + y, 0) });
            Application.DoEvents();
        }

        [Fact]
        public void EachToolWindowOpensFromItsMenuItemOnTheOpenLog()
        {
            FrmMain main = Start();
            try
            {
                LogQSOs(main, "K1ZZ", "DL2ABC");
                string[] windows = { "FrmRate", "FrmBandMap1", "FrmBandMap2", "FrmSpectrumParams1", "FrmSpectrumParams2", "FrmCheckNPlusOne1", "FrmCheckNPlusOne2",
                    "FrmWkdGridsquares", "FrmSP1", "FrmPartner", "FrmOpInfo", "FrmQTCEditor", "FrmAntSelector1", "FrmAntSelector2",
                    "FrmAntController1", "FrmAntController2", "FrmAntRotor1", "FrmAntRotor2" };
                foreach (string w in windows)
                {
                    Click(main, "win" + w);
                    Assert.True(Window(main, w) != null, w);
                    Assert.True(Item(main.MainMenuStrip.Items, "win" + w).Checked, w);
                }
                // A second click brings the open window forward instead of opening another.
                Click(main, "winFrmRate");
                Assert.Single(main.MdiChildren, f => f.Name == "FrmRate");
                // The band-change window belongs to multi-operator logs: on this single-operator
                // log it closes itself and the program goes on.
                Click(main, "winFrmBandChangeInfo");
                Assert.Null(Window(main, "FrmBandChangeInfo"));
                // The map shades the grid squares of the log's QSOs on the map bitmap.
                Assert.NotNull(((PictureBox)Window(main, "FrmWkdGridsquares").Controls.Find("wkdgridPictureBox", true).Single()).Image);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void OpenWindowsComeBackAtTheirPlaceWhenTheLogReopens()
        {
            FrmMain main = Start();
            try
            {
                Click(main, "winFrmRate");
                Click(main, "winFrmOpInfo");
                Window(main, "FrmRate").Location = new Point(123, 45);
                // Closed by the user: stays closed.
                Window(main, "FrmOpInfo").Close();
                main.CloseContestFile();
                Assert.Empty(main.MdiChildren);

                Assert.True(main.OpenContestFile(Log));
                Application.DoEvents();
                Assert.Equal(new Point(123, 45), Window(main, "FrmRate").Location);
                Assert.Null(Window(main, "FrmOpInfo"));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void WindowMenuSetsFontColoursTitleBarAndSizeAndTheLogKeepsThem()
        {
            FrmMain main = Start();
            try
            {
                Click(main, "winFrmBandMap1");
                KForm map = (KForm)Window(main, "FrmBandMap1");
                ToolStripItemCollection menu = map.ContextMenuStrip.Items;
                Item(menu, "tsmi_fontsize12").PerformClick();
                // Serif switches between Courier New and the program's own font.
                string font = Item(menu, "serifToolStripMenuItem").Checked ? "Consolas" : "Courier New";
                Item(menu, "serifToolStripMenuItem").PerformClick();
                Item(menu, "tbColorGreenToolStripMenuItem").PerformClick();
                Item(menu, "fixWindowSizeToolStripMenuItem").PerformClick();
                // The colour picker: the background's swatch made navy, then OK.
                var answer = new System.Windows.Forms.Timer { Interval = 50 };
                answer.Tick += (s, e) =>
                {
                    FrmFormColorPicker picker = Application.OpenForms.OfType<FrmFormColorPicker>().FirstOrDefault();
                    if (picker == null) return;
                    answer.Stop();
                    picker._colorValues[0] = Color.Navy;
                    Find<Button>(picker, "btnOK").PerformClick();
                };
                answer.Start();
                Item(menu, "colorsToolStripMenuItem").PerformClick();
                answer.Dispose();

                for (int pass = 0; pass < 2; pass++)
                {
                    Assert.Equal(12f, Find<DataGridView>(map, "kGridViewTabPageList").Font.Size);
                    Assert.Equal(Color.Navy.ToArgb(), Find<Control>(map, "kPanelTabPageBandMap").BackColor.ToArgb());
                    Assert.Equal(FormBorderStyle.FixedToolWindow, map.FormBorderStyle);
                    Assert.Equal(new object[] { font, (byte)12, "2", (short)1 }, new object[] { map.FormLayout.FontName, map.FormLayout.FontSize, map.FormLayout.TitleBarColor, map.FormLayout.FixedSize });
                    // The log keeps the window's layout: it comes back so when the log reopens.
                    main.CloseContestFile();
                    Assert.True(main.OpenContestFile(Log));
                    Application.DoEvents();
                    map = (KForm)Window(main, "FrmBandMap1");
                }
            }
            finally
            {
                main.Close();
            }
        }

        private static void LogQSOs(FrmMain main, params string[] calls)
        {
            foreach (string call in calls)
            {
                UCQSO line = main.CurrentEntryLine;
                line.ActualQSO.Callsign = call;
                main.handleKeyCommand("SAVE_QSO", line.Name, "txtCallSign");
            }
        }

        // QSOs on a band, logged at the time of logging.
        private static void LogQSOsOn(FrmMain main, string band, params string[] calls)
        {
            foreach (string call in calls)
            {
                main.CurrentEntryLine.ActualQSO.Band = band;
                main.CurrentEntryLine.ActualQSO.QSOTime = DateTime.UtcNow;
                LogQSOs(main, call);
            }
        }

        private static void Pump(int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // A pixel of about the colour within two pixels of x, y.
        private static bool Near(Bitmap map, int x, int y, Color color)
        {
            for (int dx = -2; dx <= 2; dx++)
                for (int dy = -2; dy <= 2; dy++)
                {
                    Color c = map.GetPixel(x + dx, y + dy);
                    if (Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 90)
                        return true;
                }
            return false;
        }

        [Fact]
        public void WorldMapMarksTheOwnStationAndTheEntryLinesCountryWithTheShortPathBetween()
        {
            FrmMain main = Start();
            try
            {
                LogQSOsOn(main, "40", "JA1ABC");
                LogQSOsOn(main, "20", "G3TXF");
                main.Controls.OfType<ToolStrip>().Single(t => t.Name == "mainToolbar").Items["tsbWorldMap"].PerformClick();
                Application.DoEvents();
                Find<TextBox>(main.CurrentEntryLine, "txtCallSign").Text = "K1ZZ";
                Application.DoEvents();
                Bitmap map = (Bitmap)Find<PictureBox>(Window(main, "FrmWorldMap"), "worldMapPictureBox").Image;
                // Two pixels a degree from 180°W and 90°N: DL (51°N 10°E) and K (37.5°N 91.7°W);
                // the great circle between them passes 56.8°N 48.9°W, north of the straight line.
                Assert.True(Near(map, 380, 78, Color.Red));
                Assert.True(Near(map, 177, 105, Color.Blue));
                Assert.True(Near(map, 262, 66, Color.Yellow));
                Assert.False(Near(map, 262, 91, Color.Yellow));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void AzimuthStatisticsCountTheLogsQSOsPerBeamHeadingAndFollowNewQSOs()
        {
            FrmMain main = Start();
            try
            {
                // From DL: K 303°, JA 40°, G 289°, VK 81°; OH is not in the country file.
                LogQSOsOn(main, "40", "K1ZZ", "JA1ABC");
                LogQSOsOn(main, "20", "G3TXF", "VK2XX", "OH2BH");
                Click(main, "winFrmAzimuthStatistics");
                Func<IEnumerable<string>> columns = () => Find<System.Windows.Forms.DataVisualization.Charting.Chart>(Window(main, "FrmAzimuthStatistics"), "Chart")
                    .Series[0].Points.Where(p => p.YValues[0] > 0).Select(p => p.AxisLabel + " " + p.YValues[0]);
                Assert.Equal(new[] { "30 1", "60 1", "270 1", "300 1" }, columns());
                LogQSOsOn(main, "20", "K1AR");
                Assert.True(Until(() => columns().Contains("300 2")));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void AzimuthStatisticsOfAVHFLogCountTheHeadingsToTheQSOsLocators()
        {
            FrmMain main = StartVHF();
            try
            {
                // From JO62QM: JO80AA 145°, JO31AA 255°, JN69AA 194° (the country centres: SP 80°, DL 0°, OK 103°).
                foreach (string[] q in new[] { new[] { "SP6ABC", "JO80AA" }, new[] { "DL2ABC", "JO31AA" }, new[] { "OK1ABC", "JN69AA" } })
                {
                    UCQSO line = main.CurrentEntryLine;
                    line.ActualQSO.Band = "144";
                    line.ActualQSO.Rcvd = "599 1";
                    line.ActualQSO.RecInfo = q[1];
                    LogQSOs(main, q[0]);
                }
                Assert.Equal(3, main.ContestDataProvider.QSOList.Count);
                Click(main, "winFrmAzimuthStatistics");
                Assert.Equal(new[] { "120 1", "180 1", "240 1" }, Find<System.Windows.Forms.DataVisualization.Charting.Chart>(Window(main, "FrmAzimuthStatistics"), "Chart")
                    .Series[0].Points.Where(p => p.YValues[0] > 0).Select(p => p.AxisLabel + " " + p.YValues[0]));
            }
            finally
            {
                main.Close();
            }
        }

        [Theory]
        [InlineData(80, 10, 0)]
        [InlineData(80, 9, 11)]
        [InlineData(51, 40, 2)]
        [InlineData(-23.7, 132.33, 2)]
        [InlineData(37.53, -91.67, 10)]
        public void AzimuthSectorsAreThirtyDegreesFromNorthAndLeaveOutQSOsOfUnknownCountry(double lat, double lon, int sector)
        {
            // The country file counts longitudes west positive.
            global::DXLogCalculators.DXCC own = new global::DXLogCalculators.DXCC { Latitude = 51, Longitude = -10 };
            DXQSO[] log = { new DXQSO(null) { QSODXCC = new global::DXLogCalculators.DXCC { Latitude = (decimal)lat, Longitude = (decimal)-lon } }, new DXQSO(null) };
            int[] expected = new int[12];
            expected[sector] = 1;
            Assert.Equal(expected, FrmAzimuthStatistics.CountSectors(log, own));
            Assert.Equal(new int[12], FrmAzimuthStatistics.CountSectors(log, null));
        }

        [Fact]
        public void BandLimitWindowShowsForEachLimitedBandTheTimeUntilAQSOIsAllowed()
        {
            FrmMain main = Start();
            try
            {
                main.ContestDataProvider.activeContest.bandMinLimits.AddRange(new[] { new BandMinLimits("40;180;5"), new BandMinLimits("20;60;2") });
                LogQSOsOn(main, "40", "K1ZZ");
                LogQSOsOn(main, "20", "G3TXF");
                Click(main, "winFrmBandLimitQSY");
                Form window = Window(main, "FrmBandLimitQSY");
                Assert.Matches(@"^40: QSO in 4:[45]\d$", Find<Label>(window, "lbBand0").Text);
                Assert.Matches(@"^20: QSO in 1:[45]\d$", Find<Label>(window, "lbBand1").Text);
                Assert.Equal(Color.Red.ToArgb(), Find<Label>(window, "lbBand0").ForeColor.ToArgb());
            }
            finally
            {
                main.Close();
            }
        }

        [Theory]
        [InlineData(new[] { 1800, 120 }, false, false, "160: QSO in 3:00")]
        [InlineData(new[] { 1200, 360 }, true, false, "160: QSO allowed, 160:00 left")]
        [InlineData(new[] { 10770, 600 }, true, true, "160: QSO allowed, 0:30 left")]
        [InlineData(new[] { 10860, 600 }, false, false, "160: time is up")]
        [InlineData(new int[0], true, false, "160: QSO allowed")]
        public void BandLimitAllowsAQSOWithinTheMaximumFromTheBandsFirstQSOAndAfterTheWaitSinceItsLast(int[] secondsAgo, bool allowed, bool lastMinute, string text)
        {
            DateTime now = new DateTime(2026, 12, 14, 12, 0, 0, DateTimeKind.Utc);
            List<DXQSO> log = secondsAgo.Select(s => new DXQSO(null) { Band = "160", QSOTime = now.AddSeconds(-s) }).ToList();
            log.Insert(0, new DXQSO(null) { Band = "80", QSOTime = now.AddSeconds(-60) });
            BandMinLimits limit = new BandMinLimits("160;180;5");
            BandLimitDataInfo info = limit.Evaluate(log, now);
            Assert.Equal(new object[] { "160", allowed, lastMinute, text }, new object[] { info.Band, info.QSOAllowed, info.LastMinute, info.InfoText });
            // The band's first and last QSO and the log's last, whatever band.
            Assert.Equal(secondsAgo.Length == 0 ? null : (DateTime?)now.AddSeconds(-secondsAgo[0]), limit.Timers.FirstQSO?.QSOTime);
            Assert.Equal(secondsAgo.Length == 0 ? null : (DateTime?)now.AddSeconds(-secondsAgo.Last()), limit.Timers.LastBandQSO?.QSOTime);
            Assert.Equal("80", limit.Timers.LastQSO.Band);
        }

        [Fact]
        public void RadioAntStatusShowsEachPolledRadioAndTheAntennasItHolds()
        {
            using (FakeRadio radio = FakeRadio.Serial())
            using (OperatingTests.AntennaServer server = new OperatingTests.AntennaServer())
            {
                radio.Reply = new OperatingTests.Kenwood { FreqA = 7012000, FreqB = 7012000 }.Reply;
                // Radio 1 (ID 1) holds the Yagi, radio 2 (ID 2) the dipole.
                server.UsedBy[0] = 1;
                server.UsedBy[1] = 2;
                Settings("Radio1PoolRate", 90, "AntennaServerEnabled", true, "AntennaServerAddress", "127.0.0.1:" + server.Port);
                OperatingTests.ConfigurePort(1, radio.PortName, "Radio 1", new Hashtable { { "RadioType", "Kenwood" } });
                FrmMain main = Start();
                try
                {
                    Click(main, "winFrmRadioAntStatus");
                    Label status = Find<Label>(Window(main, "FrmRadioAntStatus"), "lbStatus");
                    Assert.True(Until(() => System.Text.RegularExpressions.Regex.IsMatch(status.Text, @"^Radio 1 +7012\.0 kHz +40 CW\r?\n  RX Yagi  TX Yagi\r?\nRadio 2 .*\r?\n  RX Dipole  TX Dipole$")), status.Text);
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Fact]
        public void SSBBargraphShowsTheRecordersTwoLevels()
        {
            FrmMain main = Start();
            try
            {
                Click(main, "winFrmSSBBargraph");
                Click(main, "winFrmContestRecorder");
                Form recorder = Window(main, "FrmContestRecorder");
                Find<Button>(recorder, "btnRecord").PerformClick();
                // The stand-in sound card records a tone at a quarter of full scale on both channels.
                float[] levels = (float[])typeof(FrmSSBBargraph).GetField("_levels", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Window(main, "FrmSSBBargraph"));
                Assert.True(Until(() => levels.All(l => l > 0.2 && l < 0.3)), string.Join(" ", levels));
                Find<Button>(recorder, "btnRecord").PerformClick();
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void ContestRecorderRecordsToAnMP3FileAndPlaysItFromTheSelectedQSO()
        {
            FrmMain main = Start();
            try
            {
                LogQSOsOn(main, "40", "K1ZZ");
                Click(main, "winFrmContestRecorder");
                Form recorder = Window(main, "FrmContestRecorder");
                Label status = Find<Label>(recorder, "lbStatus");
                Find<Button>(recorder, "btnRecord").PerformClick();
                Pump(1200);
                LogQSOsOn(main, "20", "G3TXF");
                Pump(1200);
                Assert.StartsWith("Recording DL1AAA_CQ-WW-CW_", status.Text);
                Find<Button>(recorder, "btnRecord").PerformClick();
                Assert.Equal("Not recording", status.Text);
                Assert.Single(Directory.GetFiles(main.LogFileDirectory, "DL1AAA_CQ-WW-CW_*.mp3"));

                // G3TXF was logged during the recording: it plays from there, and pauses.
                main.panelQSO.GotoQSO(2);
                Find<Button>(recorder, "btnPlay").PerformClick();
                Assert.Contains("Playing 00:00:0", status.Text);
                Find<Button>(recorder, "btnPause").PerformClick();
                Assert.Equal("Resume", Find<Button>(recorder, "btnPause").Text);
                Find<Button>(recorder, "btnStop").PerformClick();
                // K1ZZ was logged before it.
                main.panelQSO.GotoQSO(1);
                Find<Button>(recorder, "btnPlay").PerformClick();
                Assert.EndsWith("No recording of the QSO with K1ZZ", status.Text);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void StatisticsChartShowsTheLogsQSOsPerHour()
        {
            FrmMain main = Start();
            try
            {
                LogQSOs(main, "K1ZZ", "DL2ABC", "G3TXF");
                Click(main, "winFrmStatistics");
                var chart = (System.Windows.Forms.DataVisualization.Charting.Chart)Find<Control>(Window(main, "FrmStatistics"), "flp1").Controls["Chart"];
                // One column per hour of the log: the hour and its QSOs.
                Assert.Equal(main.ContestDataProvider.QSOList.GroupBy(q => q.QSOTime.ToString("HH")).Select(g => g.Key + " " + g.Count()),
                    chart.Series[0].Points.Where(p => p.YValues[0] > 0).Select(p => p.AxisLabel + " " + p.YValues[0]));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void OperatorStatisticsChartCountsEachOperatorsQSOs()
        {
            FrmMain main = Start();
            try
            {
                LogQSOs(main, "K1ZZ", "DL2ABC");
                Click(main, "winFrmOperatorStatistics");
                var chart = Find<System.Windows.Forms.DataVisualization.Charting.Chart>(Window(main, "FrmOperatorStatistics"), "operatorStatisticsChart");
                Assert.Equal(new[] { "DL1AAA 2" }, chart.Series["ALL"].Points.Select(p => p.AxisLabel + " " + p.YValues[0]));
            }
            finally
            {
                main.Close();
            }
        }

        [Theory]
        [InlineData("DL1ABC", new[] { "DL1ABD", "DL1BBC" })]
        [InlineData("DL1AB", new[] { "DL1ABC", "DL1ABD" })]
        [InlineData("OH2BHX", new[] { "OH2BH" })]
        [InlineData("QQ9QQQ", new[] { "[UNIQUE]" })]
        public void CheckNPlusOneListsTheMasterSCPCallsOneLetterAwayFromTheTypedCall(string typed, string[] calls)
        {
            FrmMain main = Start();
            try
            {
                Click(main, "winFrmCheckNPlusOne1");
                var list = Find<BrightIdeasSoftware.ObjectListView>(Window(main, "FrmCheckNPlusOne1"), "listView1");
                Find<TextBox>(main.CurrentEntryLine, "txtCallSign").Text = typed;
                Assert.True(Until(() => list.Objects != null && list.Objects.Cast<SCPCall>().Select(c => c.Callsign).SequenceEqual(calls)));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void OptionsMoveTheOpenWindowsOutAndBackHideTheToolbarAndRestoreTheWindowsPlaces()
        {
            FrmMain main = Start();
            try
            {
                Click(main, "winFrmRate");
                Point place = Window(main, "FrmRate").Location;
                // Floating: the window leaves the main window and stays owned by it; MDI: back in.
                Click(main, "windowFloatingToolStripMenuItem");
                Form rate = Application.OpenForms["FrmRate"];
                Assert.True(rate.Visible && rate.MdiParent == null && rate.Owner == main);
                Click(main, "windowMDIToolStripMenuItem");
                Assert.NotNull(Window(main, "FrmRate"));

                ToolStrip toolbar = main.Controls.OfType<ToolStrip>().Single(t => t.Name == "mainToolbar");
                Click(main, "toolbarToolStripMenuItem");
                Assert.False(toolbar.Visible);
                Assert.False(ConfigFile.Config.Read("ShowToolbar", true));

                Window(main, "FrmRate").Location = new Point(300, 200);
                Click(main, "restoreWindowsPositionsToolStripMenuItem");
                Assert.Equal(place, Window(main, "FrmRate").Location);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void ToolbarButtonsOpenTheirWindows()
        {
            FrmMain main = Start();
            try
            {
                ToolStrip toolbar = main.Controls.OfType<ToolStrip>().Single(t => t.Name == "mainToolbar");
                foreach (string[] button in new[] { new[] { "tsbRate", "FrmRate" }, new[] { "tsbNPlusOne", "FrmCheckNPlusOne1" }, new[] { "tsbGab", "FrmGAB" },
                    new[] { "tsbDXCluster", "FrmDXCluster" }, new[] { "tsbDXCAnn", "FrmDXCAnn" } })
                {
                    toolbar.Items[button[0]].PerformClick();
                    Application.DoEvents();
                    Assert.True(Window(main, button[1]) != null, button[0]);
                }
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void BandMapFollowsTheRadioShowsTheClusterSpotsAndAClickTunesToASpot()
        {
            string Spot(string freq, string call) => $"DX de K1ABC:     {freq}  {call}       CW                          {DateTime.UtcNow:HHmm}Z";
            using (FakeRadio radio = FakeRadio.Serial())
            using (FakeCluster cluster = new FakeCluster(Spot("14022.0", "DL1XYZ"), Spot("14027.5", "OH2BH ")))
            {
                OperatingTests.Kenwood kenwood = new OperatingTests.Kenwood { FreqA = 7012000, FreqB = 7012000 };
                radio.Reply = kenwood.Reply;
                Settings("Radio1PoolRate", 90, "DXCDefault", "Test cluster");
                OperatingTests.ConfigurePort(1, radio.PortName, "Radio 1", new Hashtable { { "RadioType", "Kenwood" } });
                File.WriteAllText(Path.Combine(_dir, "DXLog.net", "Database", "dxclist_custom.txt"), $"Test cluster;127.0.0.1;{cluster.Port}\n");
                FrmMain main = Start();
                try
                {
                    Click(main, "winFrmBandMap1");
                    FrmBandMap map = (FrmBandMap)Window(main, "FrmBandMap1");
                    Label freqA = Find<Label>(map, "lbFreqA");
                    Assert.True(Until(() => freqA.Text == "7012.0"));
                    Click(main, "dxcConnectDefaultToolStripMenuItem");
                    Assert.True(Until(() => cluster.Received.Contains("LOGIN DL1AAA")));

                    // The radio goes to 20 m: the map follows it and lists the band's spots.
                    kenwood.FreqA = 14025000;
                    Assert.True(Until(() => freqA.Text == "14025.0"));
                    Find<TabControl>(map, "tabControl1").SelectedIndex = 1;
                    DataGridView list = Find<DataGridView>(map, "kGridViewTabPageList");
                    Assert.True(Until(() => list.Rows.Count == 2));
                    Assert.Equal(new[] { "14022.0 +DL1XYZ", "14027.5 +OH2BH" }, list.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + " " + r.Cells[2].Value));
                    Find<TabControl>(map, "tabControl1").SelectedIndex = 0;

                    // A click on OH2BH, 2.5 kHz above the radio, tunes the radio there and puts
                    // the call on the entry line.
                    ClickBandMap(map, 75);
                    Assert.True(Until(() => kenwood.FreqA == 14027500));
                    Assert.Equal("OH2BH", main.CurrentEntryLine.ActualQSO.Callsign);
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Fact]
        public void BandMapShowsTheSpectrumOfTheRadiosSourceWithTheCarrierAtItsFrequencyAlsoAfterConfigureInterfaces()
        {
            // Radio 1 at 14.020 MHz with the SpyServer stand-in, whose receiver hears a carrier at
            // 14.025 MHz.
            using (FakeRadio radio = FakeRadio.Serial())
            {
                radio.Reply = new OperatingTests.Kenwood { FreqA = 14020000, FreqB = 14020000 }.Reply;
                Settings("Radio1PoolRate", 90);
                OperatingTests.ConfigurePort(1, radio.PortName, "Radio 1", new Hashtable { { "RadioType", "Kenwood" }, { "SpectrumType", "SpyServer" },
                    { "Spectrum_SpyServer_StartSS1", "false" }, { "Spectrum_SpyServer_IPaddr1", "127.0.0.1" } });
                FrmMain main = Start();
                try
                {
                    Click(main, "winFrmBandMap1");
                    FrmBandMap map = (FrmBandMap)Window(main, "FrmBandMap1");
                    Assert.True(Until(() => Find<Label>(map, "lbFreqA").Text == "14020.0"));
                    Item(map.ContextMenuStrip.Items, "spectrumToolStripMenuItem").PerformClick();

                    // The map's spectrum line covers the shown range, the carrier's peak at 14.025 MHz.
                    FieldInfo lineField = typeof(FrmBandMap).GetField("_spectrumLine", BindingFlags.Instance | BindingFlags.NonPublic);
                    Assert.True(Until(() => lineField.GetValue(map) != null));
                    SignalData range = (SignalData)typeof(FrmBandMap).GetField("_sigData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(map);
                    Assert.True(range.Lo_Hz < 14020000 && range.Hi_Hz > 14025000);
                    var shown = new SpectrumSourceTests.Capture { Data = ((float[])lineField.GetValue(map)).Select(v => (byte)(v * 255)).ToArray(), Low = range.Lo_Hz, High = range.Hi_Hz };
                    Assert.InRange(shown.Peak(), shown.BinOf(14025000) - 3, shown.BinOf(14025000) + 3);

                    // The Spectrum check is kept with the window: the log opened again shows it.
                    main.CloseContestFile();
                    Assert.True(main.OpenContestFile(Log));
                    map = (FrmBandMap)Window(main, "FrmBandMap1");
                    Assert.True(Item(map.ContextMenuStrip.Items, "spectrumToolStripMenuItem").Checked);
                    Assert.True(Until(() => lineField.GetValue(map) != null));

                    // Options > Configure interfaces > OK with no change: the new source's frames are shown.
                    main.BeginInvoke(new Action(() => Application.OpenForms.OfType<FrmInterfaces>().First().btnOK.PerformClick()));
                    Click(main, "configureInterfacesToolStripMenuItem");
                    Pump(500);
                    lineField.SetValue(map, null);
                    Assert.True(Until(() => lineField.GetValue(map) != null));
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Theory]
        [InlineData(14027.5, 0, false, true)]
        [InlineData(14023.0, 20, false, true)]
        [InlineData(14023.0, 40, false, false)]
        [InlineData(14023.0, 40, true, true)]
        [InlineData(14023.0, 70, true, false)]
        [InlineData(14040.0, 0, false, false)]
        public void BandMapPlacesSpotsByFrequencyAndDropsThemAfterTheirLifetime(double kHz, int minutesOld, bool ownSpot, bool shown)
        {
            // Cluster spots live 30 minutes, the log's own 60; 30 pixels a kHz around the radio's
            // frequency, so 14040 is beyond the map.
            Settings("BandMap_LifetimeDXC", 30, "BandMap_LifetimeOP", 60);
            FrmMain main = Start();
            try
            {
                main.ContestDataProvider.Radio1_FreqA = 14025;
                Click(main, "winFrmBandMap1");
                FrmBandMap map = (FrmBandMap)Window(main, "FrmBandMap1");
                List<DXCDataTableData> spots = (List<DXCDataTableData>)typeof(FrmMain).GetField("_dxcTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                lock (spots)
                {
                    spots.Add(new DXCDataTableData { Callsign = "OH2BH", Frequency_kHz = kHz, Band = "20", Mode = "CW", UTC = DateTime.UtcNow.AddMinutes(-minutesOld), Sender = ownSpot ? "DL1AAA" : "K1ABC", Comment = "" });
                    spots.Add(new DXCDataTableData { Callsign = "DL1XYZ", Frequency_kHz = kHz + 1, Band = "20", Mode = "CW", UTC = DateTime.UtcNow, Sender = "K1ABC", Comment = "" });
                }
                map.RefreshBandMap(false);
                ClickBandMap(map, (int)Math.Round((kHz - 14025) * 30));
                Assert.Equal(shown ? "OH2BH" : "", main.CurrentEntryLine.ActualQSO.Callsign);
            }
            finally
            {
                main.Close();
            }
        }
    }
}
