using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DralaZa;
using DXLog.net;
using DXLogDAL;
using Tests.DralaZa;
using Xunit;

namespace Tests.DXLognet
{
    /// <summary>
    /// Operating and Commands menus and the toolbar's radio buttons, through the main window as
    /// Program.Main creates it, with a Kenwood radio played on a socat pseudo-terminal pair.
    /// </summary>
    [Collection("Config")]
    public class OperatingTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private string Log => Path.Combine(_dir, "contest.dxn");

        public OperatingTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            Directory.CreateDirectory(Path.Combine(_dir, "DXLog.net"));
            ConfigFile.Config.Initialize(Path.Combine(_dir, "DXLog.net", "DXLog.net.exe.config"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// A Kenwood radio: FA/FB/MD set its VFOs and mode, IF;/FA;/FB;/MD; read them.
        /// </summary>
        internal sealed class Kenwood
        {
            public long FreqA = 14025000, FreqB = 14025000;
            public char Mode = '3';
            public bool Split;

            public byte[] Reply(byte[] data)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string cmd in Encoding.ASCII.GetString(data).Split(';'))
                {
                    if (cmd.StartsWith("FA") && cmd.Length > 2) FreqA = long.Parse(cmd.Substring(2));
                    else if (cmd.StartsWith("FB") && cmd.Length > 2) FreqB = long.Parse(cmd.Substring(2));
                    else if (cmd.StartsWith("MD") && cmd.Length > 2) Mode = cmd[2];
                    else if (cmd.StartsWith("FT") && cmd.Length > 2) Split = cmd[2] == '1';
                    else if (cmd == "IF") sb.Append("IF" + FreqA.ToString("D11") + "     +0000000000" + Mode + "0000000;");
                    else if (cmd == "FA") sb.Append("FA" + FreqA.ToString("D11") + ";");
                    else if (cmd == "FB") sb.Append("FB" + FreqB.ToString("D11") + ";");
                    else if (cmd == "MD") sb.Append("MD" + Mode + ";");
                }
                return Encoding.ASCII.GetBytes(sb.ToString());
            }
        }

        // The port settings as Options ▸ interfaces stores them.
        internal static void ConfigurePort(int n, string portName, string device, Hashtable add)
        {
            ConfigFile.Config.Save("COMPort" + n + "Name", portName);
            ConfigFile.Config.Save("COMPort" + n + "Device", device);
            ConfigFile.Config.Save("COMPort" + n + "Enable", true);
            ConfigFile.Config.SaveXML("COMPort" + n + "Add", add);
        }

        /// <summary>
        /// Runs test on the started main window whose radio 1 is a fake Kenwood on a serial pair.
        /// </summary>
        private void WithKenwood(Action<FrmMain, Kenwood> test)
        {
            using (FakeRadio radio = FakeRadio.Serial())
            {
                Kenwood kenwood = new Kenwood();
                radio.Reply = kenwood.Reply;
                ConfigurePort(1, radio.PortName, "Radio 1", new Hashtable { { "RadioType", "Kenwood" } });
                FrmMain main = Start();
                try
                {
                    test(main, kenwood);
                }
                finally
                {
                    main.Close();
                }
            }
        }

        private FrmMain Start()
        {
            FrmMain main = new FrmMain(new string[0]);
            main.Show();
            Application.DoEvents();
            if (!File.Exists(Log))
            {
                DALSQLMain dal = new DALSQLMain(Log);
                dal.WriteHeader(new DALHeader { ContestName = "CQ-WW-CW", Callsign = "DL1AAA" });
                dal.Close();
            }
            Assert.True(main.OpenContestFile(Log));
            return main;
        }

        private static void Click(FrmMain main, string item)
        {
            ((ToolStripItem)typeof(FrmMain).GetField(item, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(main)).PerformClick();
        }

        private static bool Checked(FrmMain main, string item)
        {
            return ((ToolStripMenuItem)typeof(FrmMain).GetField(item, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(main)).Checked;
        }

        private static bool Until(Func<bool> condition)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                if (condition())
                    return true;
                Thread.Sleep(10);
            }
            return condition();
        }

        [Fact]
        public void EntryLineFollowsTheRadioAndBandUpOrATypedFrequencyTunesIt()
        {
            using (FakeRadio radio = FakeRadio.Serial())
            {
                Kenwood kenwood = new Kenwood();
                radio.Reply = kenwood.Reply;
                ConfigurePort(1, radio.PortName, "Radio 1", new Hashtable { { "RadioType", "Kenwood" } });
                ConfigFile.Config.Save("Radio1PoolRate", 90);
                FrmMain main = Start();
                try
                {
                    DXQSO qso() => main.panelQSO.GetLogEntryLine(10).ActualQSO;
                    Assert.True(Until(() => qso().Frequency_kHz == 14025m && qso().Band == "20"));

                    // The operator turns the dial to 40 m.
                    kenwood.FreqA = 7012000;
                    Assert.True(Until(() => qso().Frequency_kHz == 7012m && main.ContestDataProvider.ActiveR1Band == "40"));

                    // Commands ▸ band ▸ up: 40 m → 20 m, on the radio too.
                    Click(main, "bandupToolStripMenuItem");
                    Assert.Equal("20", qso().Band);
                    Assert.True(Until(() => kenwood.FreqA >= 14000000 && kenwood.FreqA <= 14350000));
                    Assert.True(Until(() => qso().Frequency_kHz == kenwood.FreqA / 1000m));

                    // The toolbar's band down.
                    Click(main, "tsbBandDown");
                    Assert.True(Until(() => kenwood.FreqA >= 7000000 && kenwood.FreqA <= 7300000 && qso().Band == "40"));

                    // A frequency typed into the callsign field tunes the radio; nothing is logged.
                    qso().Callsign = "21025.5";
                    main.handleKeyCommand("SAVE_QSO", main.panelQSO.GetLogEntryLine(10).Name, "txtCallSign");
                    Assert.True(Until(() => kenwood.FreqA == 21025500 && qso().Band == "15"));
                    Assert.Empty(main.ContestDataProvider.QSOList);
                    Assert.Equal(string.Empty, qso().Callsign);
                }
                finally
                {
                    main.Close();
                }
            }
        }

        // A key pressed in a field of an entry line, as the field gets it.
        private static void Key(UCQSO line, string field, Keys keys)
        {
            Control box = line.Controls.Find(field, true).Single();
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(keys) });
            Application.DoEvents();
        }

        [Fact]
        public void AnOpenedLogShowsWhatTheRadioIsOnWithTheReportOfItsMode()
        {
            WithKenwood((main, kenwood) =>
            {
                DXQSO qso() => main.panelQSO.GetLogEntryLine(10).ActualQSO;
                // The radio on 2 m USB while the CQ WW CW log is open.
                kenwood.FreqA = 144300000;
                kenwood.Mode = '2';
                Assert.True(Until(() => qso().Frequency_kHz == 144300m));

                // File ▸ Open of a VHF log, whose entry line starts on CW with 599.
                string vhf = Path.Combine(_dir, "vhf.dxn");
                DALSQLMain dal = new DALSQLMain(vhf);
                dal.WriteHeader(new DALHeader { ContestName = "VHF-QRB-LOC", Callsign = "DL1AAA" });
                dal.Close();
                Assert.True(main.OpenContestFile(vhf));
                Assert.True(Until(() => qso().Mode == "SSB" && qso().Frequency_kHz == 144300m));
                Assert.Equal("59", qso().Sent);
                Assert.StartsWith("59  ", qso().Rcvd);
            });
        }

        [Fact]
        public void CtrlEnterPutsTheCallOnTheBandMapAndClearsTheLineSpaceKeepsIt()
        {
            WithKenwood((main, kenwood) =>
            {
                UCQSO line = main.panelQSO.GetLogEntryLine(10);
                Assert.True(Until(() => line.ActualQSO.Frequency_kHz == 14025m));
                main.ShowWindow("FrmBandMap1");
                FrmBandMap map = Application.OpenForms.OfType<FrmBandMap>().Single();
                Func<string, bool> shown = call => ((List<global::DXLog.net.BandMap.BandmapSpot>)typeof(FrmBandMap).GetField("_bmSpotList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(map))
                    .Any(s => s.Callsign == call && s.Freq_kHz == 14025.0 && s.Sender == "DL1AAA");

                line.ActualQSO.Callsign = "K1ZZ";
                Key(line, "txtCallSign", Keys.Control | Keys.Return);
                Assert.True(Until(() => shown("K1ZZ")));
                Assert.Equal(string.Empty, line.ActualQSO.Callsign);

                // Space adds it too with Operating ▸ Bandmap add with SPACEBAR, and keeps the call.
                Click(main, "bandmapAddWithSPACEBARToolStripMenuItem");
                line.ActualQSO.Callsign = "W1AW";
                Key(line, "txtCallSign", Keys.Space);
                Assert.True(Until(() => shown("W1AW")));
                Assert.Equal("W1AW", line.ActualQSO.Callsign);
            });
        }

        [Fact]
        public void AltF2AndAltF1OnTheEntryLineStepTheBandAndTuneTheRadio()
        {
            WithKenwood((main, kenwood) =>
            {
                UCQSO line = main.panelQSO.GetLogEntryLine(10);
                Assert.True(Until(() => line.ActualQSO.Band == "20"));
                Key(line, "txtCallSign", Keys.Alt | Keys.F2);
                Assert.Equal("15", line.ActualQSO.Band);
                Assert.True(Until(() => kenwood.FreqA >= 21000000 && kenwood.FreqA <= 21450000));
                Key(line, "txtCallSign", Keys.Alt | Keys.F1);
                Key(line, "txtCallSign", Keys.Alt | Keys.F1);
                Assert.Equal("40", line.ActualQSO.Band);
                Assert.True(Until(() => kenwood.FreqA >= 7000000 && kenwood.FreqA <= 7300000));
            });
        }

        [Fact]
        public void InSO2VRadio2IsTheSecondVFOOfRadio1()
        {
            WithKenwood((main, kenwood) =>
            {
                Click(main, "techSO2VToolStripMenuItem");
                Assert.Equal(ContestData.Technique.SO2V, main.ContestDataProvider.OPTechnique);
                Assert.NotNull(main.panelQSO.GetLogEntryLine(11));

                main.SetFrequency(7030m, 2, "A");
                Assert.True(Until(() => kenwood.FreqB == 7030000));
                main.SetFrequency(3510m, 1, "A");
                Assert.True(Until(() => kenwood.FreqA == 3510000));
                Assert.Equal(7030000, kenwood.FreqB);
            });
        }

        [Fact]
        public void TechniqueFocusListenAndScenarioReachTheBoxAndAreKept()
        {
            using (FakeRadio otrsp = FakeRadio.Serial())
            {
                ConfigurePort(2, otrsp.PortName, "OTRSP", new Hashtable());
                FrmMain main = Start();
                try
                {
                    Assert.Null(main.panelQSO.GetLogEntryLine(11));
                    Click(main, "techSO2RToolStripMenuItem");
                    Assert.Equal(ContestData.Technique.SO2R, main.ContestDataProvider.OPTechnique);
                    Assert.NotNull(main.panelQSO.GetLogEntryLine(11));

                    Click(main, "tsbRadio2");
                    Assert.Equal(2, main.ContestDataProvider.FocusedRadio);
                    Assert.Equal(2, main.COMMainProvider.SelectedRadio);
                    Assert.True(Until(() => otrsp.ReceivedText.Contains("TX2\r")));

                    Click(main, "listenBothRadio");
                    Assert.Equal(COMMain.ListenMode.Stereo, main.COMMainProvider.Listen);
                    Assert.True(Until(() => otrsp.ReceivedText.EndsWith("RX1S\r")));
                    Click(main, "ListenFocusedRadio");
                    Assert.Equal(COMMain.ListenMode.OnlyRadio2, main.COMMainProvider.Listen);
                    Click(main, "tsbRadio1");
                    Assert.Equal(COMMain.ListenMode.OnlyRadio1, main.COMMainProvider.Listen);
                    Assert.True(Until(() => otrsp.ReceivedText.EndsWith("RX1\r")));

                    Click(main, "scenario3ToolStripMenuItem");
                    Assert.True(Checked(main, "scenario3ToolStripMenuItem"));
                    Assert.False(Checked(main, "scenario1ToolStripMenuItem"));
                    main.so2rScenarios[2].P_F1 = "CQ TEST";
                    main.so2rScenarios[2].S_FINSERT = "5NN";
                    main.SaveSO2Scenarios();
                }
                finally
                {
                    main.Close();
                }

                main = Start();
                try
                {
                    Assert.Equal(ContestData.Technique.SO2R, main.ContestDataProvider.OPTechnique);
                    Assert.True(Checked(main, "techSO2RToolStripMenuItem"));
                    Assert.True(Checked(main, "ListenFocusedRadio"));
                    Assert.True(Checked(main, "scenario3ToolStripMenuItem"));
                    Assert.Equal("CQ TEST", main.so2rScenarios[2].P_F1);
                    Assert.Equal("5NN", main.so2rScenarios[2].S_FINSERT);
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Fact]
        public void BandMapGrabsTheNextValidSpotAboveAndGoesToTheNextOccupiedBelow()
        {
            WithKenwood((main, kenwood) =>
            {
                DXQSO qso() => main.panelQSO.GetLogEntryLine(10).ActualQSO;
                Assert.True(Until(() => main.ContestDataProvider.Radio1_FreqA == 14025));
                DXCTable spots = (DXCTable)typeof(FrmMain).GetField("_dxcTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                foreach (var s in new[] { Tuple.Create("K1ZZ", 14020.0), Tuple.Create("W1AW", 14031.0), Tuple.Create("DL2BBB", 14040.0) })
                    spots.Add(new DXCDataTableData { Callsign = s.Item1, Frequency_kHz = s.Item2, Band = "20", Mode = "CW", Period = 1, UTC = DateTime.UtcNow });
                main.ShowWindow("FrmBandMap1");
                ((FrmBandMap)Application.OpenForms.OfType<FrmBandMap>().Single()).RefreshBandMap(false);
                Application.DoEvents();

                Click(main, "getFirstValidUpperSpotToolStripMenuItem");
                Assert.True(Until(() => kenwood.FreqA == 14031000 && qso().Callsign == "W1AW"));

                Click(main, "goToFirstLowerOccupiedFrequencyToolStripMenuItem");
                Assert.True(Until(() => kenwood.FreqA == 14020000));

                // Commands ▸ take a sked: the one due now, from the log.
                main.ContestDataProvider.LogFile.WriteSKED(new DALSQLSKED { Callsign = "OH2XX", SkedTime = DateTime.UtcNow.AddHours(3), Frequency = 3525, Mode = "CW", Comments = "" });
                main.ContestDataProvider.LogFile.WriteSKED(new DALSQLSKED { Callsign = "G4AAA", SkedTime = DateTime.UtcNow.AddMinutes(1), Frequency = 7005, Mode = "CW", Comments = "" });
                Click(main, "takeASkedToolStripMenuItem");
                Assert.True(Until(() => kenwood.FreqA == 7005000 && qso().Callsign == "G4AAA"));
            });
        }

        [Fact]
        public void StationTypeAndPeriodAndModeCommands()
        {
            FrmMain main = Start();
            try
            {
                Click(main, "stationTypeM");
                Assert.Equal("M", main.ContestDataProvider.StationType);
                Click(main, "changeStationTypeToolStripMenuItem");
                Assert.Equal("R", main.ContestDataProvider.StationType);
                Assert.True(Checked(main, "stationTypeR"));
                Assert.Equal("R", main.panelQSO.GetLogEntryLine(10).ActualQSO.Stn);

                // Operator login: the dialog is answered as a user would.
                main.BeginInvoke(new Action(() =>
                {
                    Form login = Application.OpenForms.Cast<Form>().First(f => f.Name == "FrmOperatorLogin");
                    login.Controls["cbOperator"].Text = "DL2CCC";
                    ((Button)login.Controls["btnOK"]).PerformClick();
                }));
                Click(main, "operatorLoginToolStripMenuItem");
                Assert.Equal("DL2CCC", main.ContestDataProvider.ActiveOperator);
                Assert.Equal("DL2CCC", main.panelQSO.GetLogEntryLine(10).ActualQSO.Operator);

                // The dupe time of a PER_MINUTE_DIFFERENCE contest.
                main.BeginInvoke(new Action(() =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().First(f => f.Name == "FrmDoubleQSOTime");
                    ((NumericUpDown)dialog.Controls["nudMinutes"]).Value = 30;
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                }));
                Click(main, "setDoubleQSOTimeDifferenceToolStripMenuItem");
                Assert.Equal(30, main.ContestDataProvider.activeContest.cdata.double_qso_minute_difference);
                main.ContestDataProvider.activeContest.cdata.double_qso = "PER_MINUTE_DIFFERENCE";
                DateTime t = DateTime.UtcNow;
                main.ContestDataProvider.AddQSO(new DXQSO(main.ContestDataProvider.activeContest) { Callsign = "K1ZZ", Band = "20", Mode = "CW", Period = 1, QSOTime = t.AddMinutes(-40) });
                Assert.Equal(0, main.ContestDataProvider.CheckDoubleQSO(0, "K1ZZ", 1, "20", "CW", "", "", t, true));
                Assert.NotEqual(0, main.ContestDataProvider.CheckDoubleQSO(0, "K1ZZ", 1, "20", "CW", "", "", t.AddMinutes(-20), true));

                // The toolbar's grab focus turns the option on.
                Click(main, "tsbGrabFocus");
                Assert.True(Checked(main, "enableGrabFocusToolStripMenuItem"));
                Assert.True(((ToolStripButton)typeof(FrmMain).GetField("tsbGrabFocus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).Checked);

                // CQ WW CW has one mode; mode up stays on it.
                Click(main, "modeupToolStripMenuItem");
                Assert.Equal("CW", main.panelQSO.GetLogEntryLine(10).ActualQSO.Mode);
            }
            finally
            {
                main.Close();
            }
        }

        // Answers the next dialog of the given name once it shows.
        private static void Answer(FrmMain main, string dialog, Action<Form> answer)
        {
            main.BeginInvoke(new Action(() => answer(Application.OpenForms.Cast<Form>().First(f => f.Name == dialog))));
        }

        [Fact]
        public void SplitPutsTheFrequencyOnTheOtherVFOAndTheRadioInSplit()
        {
            WithKenwood((main, kenwood) =>
            {
                Assert.True(Until(() => main.ContestDataProvider.Radio1_FreqA == 14025));
                Answer(main, "FrmSplitFrequency", f => { f.Controls["txtFrequency"].Text = "14030"; ((Button)f.Controls["btnOK"]).PerformClick(); });
                Click(main, "tsbSplit");
                Assert.True(Until(() => kenwood.FreqB == 14030000 && kenwood.Split));
                Assert.Equal(14025000, kenwood.FreqA);
            });
        }

        [Fact]
        public void PassFrequencyThenPassAStationSendsTheCallToTheOtherRadio()
        {
            FrmMain main = Start();
            try
            {
                Click(main, "techSO2RToolStripMenuItem");
                double freq = main.ContestDataProvider.FocusedRadioFreq;
                // The pass frequency of the band, as the dialog offers it: the radio's.
                Answer(main, "FrmPassFrequency", f => ((Button)f.Controls["btnOK"]).PerformClick());
                Click(main, "passFrequencyForAnyBandToolStripMenuItem");
                main.CurrentEntryLine.ActualQSO.Callsign = "K1ZZ";
                Click(main, "passAStationToolStripMenuItem");
                Assert.True(Until(() => main.panelQSO.GetLogEntryLine(11).ActualQSO.Callsign == "K1ZZ"));
                Assert.Equal(freq, main.ContestDataProvider.Radio2_FreqA);
            }
            finally
            {
                main.Close();
            }
        }

        /// <summary>
        /// Radio 1 keys CW on RTS and PTT on DTR of a port that stays closed (COMPort keeps the
        /// levels asked for).
        /// </summary>
        private FrmMain StartKeying()
        {
            ConfigurePort(1, "/nonexistent/ttyS99", "Radio 1", new Hashtable { { "CW", "RTS" }, { "PTT", "DTR" } });
            ConfigFile.Config.Save("CWSpeed1", 50);
            return Start();
        }

        [Fact]
        public void CWKeyboardKeysWhatIsTyped()
        {
            FrmMain main = StartKeying();
            StringBuilder sent = new StringBuilder();
            global::CWKeyer.CWKey.CharSent onChar = (c, radio) => { lock (sent) sent.Append(c); };
            main._cwKeyer.Keyer.CharSentEvent += onChar;
            try
            {
                Click(main, "cwKeyboardModeToolStripMenuItem");
                FrmCWKeyboard keyboard = Application.OpenForms.OfType<FrmCWKeyboard>().Single();
                MethodInfo keyPress = typeof(FrmCWKeyboard).GetMethod("txtInput_KeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (char c in "tu")
                    keyPress.Invoke(keyboard, new object[] { null, new KeyPressEventArgs(c) });
                Assert.True(Until(() => { lock (sent) return sent.ToString().Replace(" ", "") == "TU"; }));
            }
            finally
            {
                main._cwKeyer.Keyer.CharSentEvent -= onChar;
                main.Close();
            }
        }

        [Fact]
        public void CarrierKeysDownUntilClickedAgainOrEsc()
        {
            FrmMain main = StartKeying();
            try
            {
                COMPort port = main.COMMainProvider._com[0];
                Click(main, "carrierToolStripMenuItem");
                Assert.True(port.RTS && port.DTR);
                Click(main, "carrierToolStripMenuItem");
                Assert.False(port.RTS || port.DTR);
                // Esc after radio 2 took the focus releases radio 1, which the carrier keyed.
                Click(main, "carrierToolStripMenuItem");
                Click(main, "techSO2RToolStripMenuItem");
                main.FocusRadio(2);
                main.EscStopKeying();
                Assert.False(port.RTS || port.DTR);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void AntennaTurnsToTheCallShortAndLongPathAndStops()
        {
            using (UdpClient rotator = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                rotator.Client.ReceiveTimeout = 3000;
                FrmMain main = Start();
                try
                {
                    main.PSTRotator.AntData.Add(new RotatorData(main.ContestDataProvider.ActiveR12Band, 0, 0, "127.0.0.1", ((IPEndPoint)rotator.Client.LocalEndPoint).Port, false, "PSTROTATOR"));
                    IPEndPoint from = null;
                    Func<string> received = () => Encoding.ASCII.GetString(rotator.Receive(ref from));
                    main.CurrentEntryLine.ActualQSO.Callsign = "JA1AA";
                    Click(main, "turnAntennaToLoggedCallShortPathToolStripMenuItem");
                    string shortPath = received();
                    Assert.Matches("^<PST><AZIMUTH>[0-9]+</AZIMUTH></PST>$", shortPath);
                    int azimuth = int.Parse(shortPath.Substring(14, shortPath.IndexOf("</") - 14));
                    // From Germany Japan lies to the north-east.
                    Assert.InRange(azimuth, 10, 80);
                    Click(main, "turnAntennaToLoggedCallLongPathToolStripMenuItem");
                    Assert.Equal("<PST><AZIMUTH>" + (azimuth + 180) + "</AZIMUTH></PST>", received());
                    Click(main, "stopAntennaToolStripMenuItem");
                    Assert.Equal("<PST><STOP>1</STOP></PST>", received());
                    // The rotor window asks PST Rotator where the antenna points.
                    main.ShowWindow("FrmAntRotor1");
                    Assert.Equal("<PST>AZ?</PST>", received());
                }
                finally
                {
                    main.Close();
                }
            }
        }

        /// <summary>
        /// An antenna server on 127.0.0.1 with three antennas in every list: LIST answers them
        /// with the radio ID holding each, SELECT gives one to a radio ID.
        /// </summary>
        internal sealed class AntennaServer : IDisposable
        {
            public readonly List<string> Received = new List<string>();
            public readonly int[] UsedBy = new int[3];
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            public AntennaServer()
            {
                _listener.Start();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                            using (TcpClient client = _listener.AcceptTcpClient())
                            using (StreamReader r = new StreamReader(client.GetStream()))
                            using (StreamWriter w = new StreamWriter(client.GetStream()) { AutoFlush = true })
                            {
                                string[] cmd = r.ReadLine().Split(';');
                                lock (Received)
                                    Received.Add(string.Join(";", cmd));
                                if (cmd[0] == "SELECT")
                                    UsedBy[int.Parse(cmd[3])] = int.Parse(cmd[2]);
                                w.WriteLine(cmd[0] == "LIST" ? string.Join(";", new[] { "Yagi", "Dipole", "Vertical" }.Select((a, i) => a + "=" + UsedBy[i])) : "OK");
                            }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() => _listener.Stop();
        }

        [Fact]
        public void AntennaSelectionTakesTheNextFreeAntennaOnTheAntennaServer()
        {
            using (AntennaServer server = new AntennaServer())
            {
                ConfigFile.Config.Save("AntennaServerEnabled", true);
                ConfigFile.Config.Save("AntennaServerAddress", "127.0.0.1:" + server.Port);
                FrmMain main = Start();
                try
                {
                    // Another station holds the Yagi: radio 1 (ID 1) gets the dipole.
                    server.UsedBy[0] = 7;
                    Click(main, "antSelectorChangeTXToolStripMenuItem");
                    lock (server.Received)
                        Assert.Equal(new[] { "LIST;TX", "SELECT;TX;1;1" }, server.Received);
                    Assert.Equal(1, server.UsedBy[1]);
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Theory]
        [InlineData("USB", "SSB")]
        [InlineData("LSB", "SSB")]
        [InlineData("CWR", "CW")]
        [InlineData("CW", "CW")]
        [InlineData("RTTY", null)]
        public void RadioModeToContestMode(string catMode, string mode)
        {
            Assert.Equal(mode, FrmMain.ContestMode(new[] { "CW", "SSB" }, catMode));
        }
    }
}
