using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DXLog.net;
using DXLogDAL;
using DralaZa;
using Xunit;

namespace Tests.DXLognet
{
    /// <summary>
    /// The CW messages of a running log: the main window as Program.Main creates it, radio 1's
    /// port keying CW on RTS (the port stays closed, COMPort keeps the levels asked for), and a
    /// CQ-WW-CW log whose F1 is "CQ $MYCALL".
    /// </summary>
    [Collection("Config")]
    public class MessagesTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly FrmMain _main;

        public MessagesTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            string configDir = Directory.CreateDirectory(Path.Combine(_dir, "DXLog.net")).FullName;
            ConfigFile.Config.Initialize(Path.Combine(configDir, "DXLog.net.exe.config"));
            ConfigFile.Config.Save("COMPort1Name", "/nonexistent/ttyS99");
            ConfigFile.Config.Save("COMPort1Device", "Radio 1");
            ConfigFile.Config.Save("COMPort1Enable", true);
            ConfigFile.Config.SaveXML("COMPort1Add", new Hashtable { { "CW", "RTS" }, { "PTT", "DTR" } });
            ConfigFile.Config.Save("CWSpeed1", 50);
            ConfigFile.Config.Save("LoadContestAtStartup", false);

            string log = Path.Combine(_dir, "contest.dxn");
            DALSQLMain dal = new DALSQLMain(log);
            dal.WriteHeader(new DALHeader { ContestName = "CQ-WW-CW", Callsign = "K1A", Exchange = "05", CWMessage1 = "CQ $MYCALL", CWMessage2 = "$RST $EXCHANGE" });
            dal.Close();
            _main = new FrmMain(new[] { log });
            _main.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            _main.Close();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        private ToolStripMenuItem Item(string name)
        {
            return Find(_main.MainMenuStrip.Items, name);
        }

        private static ToolStripMenuItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
                if ((item.Name == name ? item : Find(item.DropDownItems, name)) is ToolStripMenuItem found)
                    return found;
            return null;
        }

        /// <summary>
        /// Clicks a message item and returns what the keyer sent and how often the key line went
        /// down.
        /// </summary>
        private Tuple<string, int> Send(string itemName)
        {
            StringBuilder sent = new StringBuilder();
            ManualResetEvent finished = new ManualResetEvent(false);
            global::CWKeyer.CWKey.CharSent onChar = (c, radio) => { lock (sent) sent.Append(c); };
            global::CWKeyer.CWKey.MessageFinished onFinished = () => finished.Set();
            _main._cwKeyer.Keyer.CharSentEvent += onChar;
            _main._cwKeyer.Keyer.MessageFinishedEvent += onFinished;
            COMPort port = _main.COMMainProvider._com[0];
            int keyDowns = 0;
            bool sampling = true;
            Thread sampler = new Thread(() =>
            {
                bool last = false;
                while (sampling)
                {
                    if (port.RTS && !last)
                        keyDowns++;
                    last = port.RTS;
                    Thread.SpinWait(20);
                }
            });
            sampler.Start();
            try
            {
                Item(itemName).PerformClick();
                Assert.True(finished.WaitOne(10000));
            }
            finally
            {
                sampling = false;
                sampler.Join();
                _main._cwKeyer.Keyer.CharSentEvent -= onChar;
                _main._cwKeyer.Keyer.MessageFinishedEvent -= onFinished;
            }
            return Tuple.Create(sent.ToString().Trim(), keyDowns);
        }

        [Fact]
        public void F1KeysTheKeyLineWithItsMacrosExpanded()
        {
            Tuple<string, int> f1 = Send("msgF1ToolStripMenuItem");
            Assert.Equal("CQ K1A", f1.Item1);
            // The key line went down for it (its timing is BitKey's, tested there).
            Assert.True(f1.Item2 > 0);

            // The exchange's number is abbreviated as chosen: leading zeros as T, and the RST is
            // the QSO's default.
            Assert.Equal("599 T5", Send("msgF2ToolStripMenuItem").Item1);
        }

        /// <summary>
        /// Answers the next modal window of type T as the operator would, then clicks its button.
        /// </summary>
        private static void Answer<T>(Action<T> fill, string button) where T : Form
        {
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
            answer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form == null || !form.Visible)
                    return;
                answer.Stop();
                fill(form);
                ((Button)form.Controls.Find(button, true).Single()).PerformClick();
            };
            answer.Start();
        }

        [Fact]
        public void AnEditedMessageIsSentNextTime()
        {
            Answer<FrmCWMessage>(f => f.Controls.OfType<TextBox>().Single().Text = "TEST $MYCALL", "btnOK");
            Item("modifyStandardMessagesToolStripMenuItem").PerformClick();

            Assert.Equal("TEST $MYCALL", _main.ContestDataProvider.dalHeader.CWMessage1);
            Assert.Equal("TEST K1A", Send("msgF1ToolStripMenuItem").Item1);
        }

        private void Log(string callsign, string rcvd)
        {
            UCQSO line = _main.CurrentEntryLine;
            line.ActualQSO.Callsign = callsign;
            line.ActualQSO.Rcvd = rcvd;
            _main.handleKeyCommand("SAVE_QSO", line.Name, "txtCallSign");
        }

        [Fact]
        public void QTCGroupsAreNumberedSentReceivedAndSavedWithTheLog()
        {
            string log = Path.Combine(_dir, "wae.dxn");
            DALSQLMain dal = new DALSQLMain(log);
            dal.WriteHeader(new DALHeader { ContestName = "WAE-CW", Callsign = "DL1A" });
            dal.Close();
            Assert.True(_main.OpenContestFile(log));
            Log("OK1AA", "599 12");
            Log("OK1BB", "599 7");
            Log("UA1CC", "599 30");

            // To UA1CC: the two other QSOs, as group 1 of 2.
            QTC group = _main.BuildQTCGroup("UA1CC");
            Assert.Equal(new[] { "OK1AA 12 1/2", "OK1BB 7 1/2" }, group.QTCList.Select(d => d.QTCCallsign + " " + d.QTCSerial + " " + d.Group + "/" + d.Number));

            _main.CurrentEntryLine.ActualQSO.Callsign = "UA1CC";
            Answer<FrmQTCSend>(f => { }, "btnSave");
            Item("sendQTCToolStripMenuItem").PerformClick();
            Assert.Equal(2, _main.ContestDataProvider.activeContest.QTCSentList["UA1CC"].QTCList.Count);

            // A QSO goes out in one QTC only; the next group is number 2.
            Log("SP2DD", "599 4");
            Assert.Equal(new[] { "UA1CC 2/2", "SP2DD 2/2" }, _main.BuildQTCGroup("OK1BB").QTCList.Select(d => d.QTCCallsign + " " + d.Group + "/" + d.Number));
            Assert.Equal(new[] { "SP2DD 2/1" }, _main.BuildQTCGroup("UA1CC").QTCList.Skip(2).Select(d => d.QTCCallsign + " " + d.Group + "/" + d.Number));

            _main.CurrentEntryLine.ActualQSO.Callsign = "UA1CC";
            Answer<FrmQTCReceive>(f =>
            {
                f.Controls.Find("txtGRNum1", true)[0].Text = "7/1";
                f.Controls.Find("txtQTCTime1", true)[0].Text = "1201";
                f.Controls.Find("txtQTCCall1", true)[0].Text = "F5AA";
                f.Controls.Find("txtQTCSerial1", true)[0].Text = "123";
            }, "btnSave");
            Item("receiveQTCToolStripMenuItem").PerformClick();

            _main.CloseContestFile();
            Assert.True(_main.OpenContestFile(log));
            ContestDefinition cdef = _main.ContestDataProvider.activeContest;
            Assert.Equal(new[] { "OK1AA", "OK1BB" }, cdef.QTCSentList["UA1CC"].QTCList.Select(d => d.QTCCallsign));
            Assert.Equal("F5AA 123 7/1", cdef.QTCRecvList["UA1CC"].QTCList.Select(d => d.QTCCallsign + " " + d.QTCSerial + " " + d.Group + "/" + d.Number).Single());
        }

        [Fact]
        public void WithTheSuperSimulatorOnMessagesGoThereAndTheirCRLogsTheQSO()
        {
            _main.ContestDataProvider.dalHeader.CWMessagePLUS = "TU $CR";
            Item("enableContestSuperSimulatorToolStripMenuItem").PerformClick();
            Assert.True(Item("enableContestSuperSimulatorToolStripMenuItem").Checked);
            _main.CurrentEntryLine.ActualQSO.Callsign = "OK1AA";

            Item("msgPLUSToolStripMenuItem").PerformClick();
            for (int i = 0; i < 100 && _main.ContestDataProvider.QSOList.Count == 0; i++)
            {
                Thread.Sleep(20);
                Application.DoEvents();
            }
            Assert.Equal("OK1AA", _main.ContestDataProvider.QSOList.Single().Callsign);
            Assert.False(_main.COMMainProvider._com[0].RTS);
        }

        [Fact]
        public void ShiftFKeyInPhoneRecordsTheMessageInEachKeyerBoxUnderItsNumber()
        {
            _main.CloseContestFile();
            string[] boxes = { "EZMaster", "microHAM", "OTRSP" };
            Tests.DralaZa.FakeRadio[] fakes = boxes.Select(b => Tests.DralaZa.FakeRadio.Serial()).ToArray();
            for (int i = 0; i < boxes.Length; i++)
            {
                ConfigFile.Config.Save("COMPort" + (i + 2) + "Name", fakes[i].PortName);
                ConfigFile.Config.Save("COMPort" + (i + 2) + "Device", boxes[i]);
                ConfigFile.Config.Save("COMPort" + (i + 2) + "Enable", true);
            }
            FrmMain main = new FrmMain(new[] { Path.Combine(_dir, "contest.dxn") });
            try
            {
                main.Show();
                Application.DoEvents();
                main.ContestDataProvider.ActiveR1Mode = "SSB";
                foreach (Keys key in new[] { Keys.F3, Keys.Insert, Keys.Add })
                    main.MessageKeyDown(new KeyEventArgs(key | Keys.Shift));
                Thread.Sleep(300);
                // EZMaster records F1-F7 only; the others take INS as 8 and PLUS as 9 (after
                // what the boxes are told at start).
                Assert.EndsWith("\rDVKREC3\r", "\r" + fakes[0].ReceivedText);
                Assert.EndsWith("\rVR3\rVR8\rVR9\r", "\r" + fakes[1].ReceivedText);
                Assert.EndsWith("\rREC3\rREC8\rREC9\r", "\r" + fakes[2].ReceivedText);
            }
            finally
            {
                main.Close();
                foreach (Tests.DralaZa.FakeRadio fake in fakes)
                    fake.Dispose();
            }
        }

        [Fact]
        public void WithAWinKeyerTheFKeyMessageAndTheSpeedGoToIt()
        {
            _main.CloseContestFile();
            using (Tests.DralaZa.FakeRadio winKeyer = Tests.DralaZa.FakeRadio.Serial())
            {
                // The WinKeyer keys the text it gets and echoes each character; commands below
                // 0x20 take one byte (0x0A none). Speeds set with 0x02 are kept.
                StringBuilder keyed = new StringBuilder();
                var speeds = new System.Collections.Generic.List<int>();
                int command = -1, skip = 0;
                winKeyer.Reply = data =>
                {
                    var echo = new System.Collections.Generic.List<byte>();
                    foreach (byte b in data)
                    {
                        if (skip > 0)
                        {
                            skip--;
                            if (command == 0x02)
                                lock (speeds) speeds.Add(b);
                        }
                        else if (b < 0x20)
                            skip = (command = b) == 0x0A ? 0 : 1;
                        else
                        {
                            lock (keyed) keyed.Append((char)b);
                            echo.Add(b);
                        }
                    }
                    return echo.ToArray();
                };
                ConfigFile.Config.Save("COMPort2Name", winKeyer.PortName);
                ConfigFile.Config.Save("COMPort2Device", "WinKeyer");
                ConfigFile.Config.Save("COMPort2Enable", true);
                // A copy of the log of its own, away from the first window's.
                string log = Path.Combine(_dir, "winkeyer.dxn");
                File.Copy(Path.Combine(_dir, "contest.dxn"), log);
                FrmMain main = new FrmMain(new[] { log });
                try
                {
                    main.Show();
                    Application.DoEvents();
                    main.MessageKeyDown(new KeyEventArgs(Keys.F1));
                    Assert.True(Tests.DralaZa.FakeRadio.WaitFor(() => { lock (keyed) return keyed.ToString() == "CQ K1A"; }));
                    Assert.True(Tests.DralaZa.FakeRadio.WaitFor(() => !main._cwKeyer.Active));
                    Find(main.MainMenuStrip.Items, "cwspeedincreaseToolStripMenuItem").PerformClick();
                    Assert.True(Tests.DralaZa.FakeRadio.WaitFor(() => { lock (speeds) return speeds.LastOrDefault() == 52; }));
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Fact]
        public void AVoiceMessageRecordedForThreeSecondsPlaysThreeSecondsWithThePTTOn()
        {
            _main.CloseContestFile();
            ConfigFile.Config.Save("SoundCardEnabled", true);
            // A copy of the log of its own, away from the first window's.
            string log = Path.Combine(_dir, "voice.dxn");
            File.Copy(Path.Combine(_dir, "contest.dxn"), log);
            FrmMain main = new FrmMain(new[] { log });
            try
            {
                main.Show();
                Application.DoEvents();
                main.ContestDataProvider.ActiveR1Mode = "SSB";
                object dvk = typeof(FrmMain).GetField("_dvkPlayer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(main);
                Func<string, bool> state = name => (bool)dvk.GetType().GetProperty(name).GetValue(dvk);
                // The sound card hands its buffers back through the window's message loop.
                Func<Func<bool>, double> pumpWhile = condition =>
                {
                    var sw = System.Diagnostics.Stopwatch.StartNew();
                    while (condition() && sw.ElapsedMilliseconds < 8000)
                    {
                        Application.DoEvents();
                        Thread.Sleep(5);
                    }
                    return sw.Elapsed.TotalSeconds;
                };

                // Shift+F1 records F1 from the sound card (8 kHz, 16 bits) until Esc.
                main.MessageKeyDown(new KeyEventArgs(Keys.F1 | Keys.Shift));
                var recording = System.Diagnostics.Stopwatch.StartNew();
                pumpWhile(() => recording.ElapsedMilliseconds < 3000);
                main.EscStopKeying();
                pumpWhile(() => state("IsRecording"));
                string file = Directory.GetFiles(_dir, "*_F1.wav", SearchOption.AllDirectories).Single();
                Assert.InRange((new FileInfo(file).Length - 44) / 16000.0, 2.8, 3.3);

                // F1 plays it as long, with the radio's PTT line (DTR) on while it plays.
                COMPort port = main.COMMainProvider._com[0];
                main.MessageKeyDown(new KeyEventArgs(Keys.F1));
                Assert.True(state("IsPlaying"));
                Assert.True(port.DTR);
                Assert.InRange(pumpWhile(() => state("IsPlaying")), 2.8, 3.6);
                Assert.InRange(pumpWhile(() => port.DTR), 0, 0.3);

                // A second F1 while it plays starts it again with the PTT kept on; Esc releases it at once.
                main.MessageKeyDown(new KeyEventArgs(Keys.F1));
                var playing = System.Diagnostics.Stopwatch.StartNew();
                pumpWhile(() => playing.ElapsedMilliseconds < 300);
                main.MessageKeyDown(new KeyEventArgs(Keys.F1));
                pumpWhile(() => playing.ElapsedMilliseconds < 600);
                Assert.True(port.DTR && state("IsPlaying"));
                main.EscStopKeying();
                Assert.InRange(pumpWhile(() => port.DTR), 0, 0.3);

                // Carrier while it plays, and a message sent under the carrier, leave the carrier keyed down.
                ToolStripMenuItem carrier = Find(main.MainMenuStrip.Items, "carrierToolStripMenuItem");
                main.MessageKeyDown(new KeyEventArgs(Keys.F1));
                carrier.PerformClick();
                main.MessageKeyDown(new KeyEventArgs(Keys.F1));
                pumpWhile(() => state("IsPlaying"));
                pumpWhile(() => playing.ElapsedMilliseconds < 5000);
                Assert.True(port.DTR && carrier.Checked);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void SerialNumbersAreAbbreviatedAsChosen()
        {
            var cases = new[]
            {
                Tuple.Create("cwnotAbbreviatedToolStripMenuItem", "5NN 0109", "5NN 0109"),
                Tuple.Create("cwhalfAbbreviatedToolStripMenuItem", "0109", "T109"),
                Tuple.Create("cwhalfAbbreviatedToolStripMenuItem", "000", "TTT"),
                Tuple.Create("cwabbreviatedToolStripMenuItem", "0109", "T1TN"),
                Tuple.Create("cwproabbreviatedToolStripMenuItem", "5NN 0159", "ENN TAEN"),
            };
            foreach (var c in cases)
            {
                Item(c.Item1).PerformClick();
                Assert.Equal(c.Item3, _main.CWAbbrev(c.Item2));
            }
            // The custom table, as typed in its editor: pairs applied in order.
            Answer<FrmCWMessage>(f => f.Controls.OfType<TextBox>().Single().Text = "0=O;1=A;A9=X", "btnOK");
            Item("setCustomAbbreviationTableToolStripMenuItem").PerformClick();
            Item("cwCustomabbreviatedToolStripMenuItem").PerformClick();
            Assert.Equal("XO", _main.CWAbbrev("190"));
            Item("useOInsteadTForZeroToolStripMenuItem").PerformClick();
            Item("cwabbreviatedToolStripMenuItem").PerformClick();
            Assert.Equal("O1ON", _main.CWAbbrev("0109"));
            // One choice at a time.
            Assert.False(Item("cwproabbreviatedToolStripMenuItem").Checked);
        }

        [Fact]
        public void TheRepeatLoopSendsF1AgainAfterTheInterval()
        {
            System.Collections.Generic.List<DateTime> finished = new System.Collections.Generic.List<DateTime>();
            global::CWKeyer.CWKey.MessageFinished onFinished = () => { lock (finished) finished.Add(DateTime.UtcNow); };
            _main._cwKeyer.Keyer.MessageFinishedEvent += onFinished;
            try
            {
                Answer<FrmRepeatTimer>(f => f.Controls.Find("txtRptTime", true)[0].Text = "1.5", "btnOK");
                Item("repeatLoopToolStripMenuItem").PerformClick();
                for (int i = 0; i < 300 && finished.Count < 2; i++)
                {
                    Thread.Sleep(20);
                    Application.DoEvents();
                }
                Item("repeatLoopToolStripMenuItem").PerformClick();
                lock (finished)
                {
                    Assert.Equal(2, finished.Count);
                    Assert.True(finished[1] - finished[0] >= TimeSpan.FromSeconds(1.5));
                }
                Assert.Equal(1.5, ConfigFile.Config.Read("RepeatTime", 0.0));
            }
            finally
            {
                _main._cwKeyer.Keyer.MessageFinishedEvent -= onFinished;
            }
        }

        [Fact]
        public void QuickQSLSettingsAreKeptAfterARestart()
        {
            Answer<FrmQuickQSL>(f =>
            {
                ((CheckBox)f.Controls.Find("chkEnableFixed", true)[0]).Checked = true;
                ((NumericUpDown)f.Controls.Find("numQSO0", true)[0]).Value = 7;
                f.Controls.Find("txtCWLong", true)[0].Text = "TU $MYCALL TEST";
            }, "btnOK");
            Item("intelligentQuickQSLToolStripMenuItem").PerformClick();
            _main.Close();

            ConfigFile.Config.Initialize(Path.Combine(_dir, "DXLog.net", "DXLog.net.exe.config"));
            FrmMain main = new FrmMain(new[] { Path.Combine(_dir, "contest.dxn") });
            try
            {
                main.Show();
                string shown = null;
                Answer<FrmQuickQSL>(f => shown = ((CheckBox)f.Controls.Find("chkEnableFixed", true)[0]).Checked + " " + ((NumericUpDown)f.Controls.Find("numQSO0", true)[0]).Value + " " + f.Controls.Find("txtCWLong", true)[0].Text, "btnCancel");
                Find(main.MainMenuStrip.Items, "intelligentQuickQSLToolStripMenuItem").PerformClick();
                Assert.Equal("True 7 TU $MYCALL TEST", shown);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void MacroConditionsKeepTheTextOfTrueBrackets()
        {
            var cases = new[]
            {
                Tuple.Create("[CW]TU[ELSE]THANKS", "TU"),
                Tuple.Create("[PHONE]THANKS[ELSE]TU", "TU"),
                Tuple.Create("5NN [MODE = \"CW\"]14", "5NN 14"),
                Tuple.Create("[PHONE]A[CW]B[ELSE2]C", "BC"),
                Tuple.Create("[]ALWAYS", "ALWAYS"),
                Tuple.Create("TU [CW", "TU "),
                Tuple.Create("[NOSUCHVALUE]X", ""),
            };
            foreach (var c in cases)
                Assert.Equal(c.Item2, new ConditionalParser(_main, _main.ContestDataProvider).Resolve(c.Item1));
        }
    }
}
