using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DXLog.net;
using DXLogDAL;
using Xunit;

namespace Tests.DXLognet
{
    /// <summary>
    /// The engine's data as a user meets it: File ▸ New with the shipped country file, scoring,
    /// the band-change window, default messages, the rate window and the locator of the VHF
    /// definition, through the menu, the entry line and the windows.
    /// </summary>
    [Collection("Config")]
    public class EngineDataTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly FrmMain _main;

        public EngineDataTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            _main = FrmMainTests.Start();
        }

        public void Dispose()
        {
            _main.Close();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        private ContestData Data => _main.ContestDataProvider;

        // Runs an action while a timer answers the modal dialogs it opens.
        private static void Answering(Action action, Action<Form> answer)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (dialog != null)
                    answer(dialog);
            };
            timer.Start();
            action();
            timer.Dispose();
        }

        // File ▸ New: the contest dialog filled with the call and contest, the file dialog answered.
        private void NewLog(string contest, string callsign, string file)
        {
            _main.ShowFileDialog = d => { d.FileName = Path.Combine(_dir, file); return DialogResult.OK; };
            ToolStripMenuItem item = (ToolStripMenuItem)typeof(FrmMain).GetField("newToolStripMenuItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(_main);
            bool filled = false;
            Answering(item.PerformClick, dialog =>
            {
                if (dialog is FrmContestConfiguration && !filled)
                {
                    filled = true;
                    ((ComboBox)dialog.Controls.Find("cmbContest", true)[0]).SelectedItem = contest;
                    dialog.Controls.Find("txtCallsign", true)[0].Text = callsign;
                    dialog.Controls.Find("txtDXCC", true)[0].Text = string.Empty;
                    // clicked after this tick: Mono fires no timer tick inside its own handler
                    dialog.BeginInvoke(new Action(((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick));
                }
                else
                    dialog.DialogResult = DialogResult.Cancel;
            });
            Application.DoEvents();
        }

        private void OpenLog(string contest, string callsign, string category, string grid = "")
        {
            string log = Path.Combine(_dir, "log.dxn");
            DALSQLMain dal = new DALSQLMain(log);
            dal.WriteHeader(new DALHeader { ContestName = contest, Callsign = callsign, ContestCategory = category, GridSquare = grid });
            dal.Close();
            Assert.True(_main.OpenContestFile(log));
        }

        // Typed on the entry line: a frequency (kHz) tunes it, a call is logged with its exchange.
        private void Enter(string callsign, string rcvd = "", string recInfo = "")
        {
            UCQSO line = _main.CurrentEntryLine;
            line.ActualQSO.Callsign = callsign;
            line.ActualQSO.Rcvd = rcvd == string.Empty ? line.ActualQSO.Rcvd : "599 " + rcvd;
            line.ActualQSO.RecInfo = recInfo;
            _main.handleKeyCommand("SAVE_QSO", line.Name, "txtCallSign");
        }

        private static string Text(Control parent, string name) => parent.Controls.Find(name, true)[0].Text;

        [Fact]
        public void NewLogTakesTheCountryOfTheCallFromTheShippedCountryFile()
        {
            NewLog("CQ-WPX-CW", "9A1AA", "9a.dxn");
            Assert.Equal(new[] { "9A", "9A" }, new[] { Data.dalHeader.DXCCPrefix, Data.activeContest.MyDXCC.MainPrefix });
            NewLog("CQ-WPX-CW", "S50A", "s5.dxn");
            Assert.Equal(new[] { "S5", "S5" }, new[] { Data.dalHeader.DXCCPrefix, Data.activeContest.MyDXCC.MainPrefix });
        }

        [Fact]
        public void WPXQSOWithinEuropeOn40mScoresOnePoint()
        {
            OpenLog("CQ-WPX-CW", "DL1ABC", "Single operator");
            Enter("7025");
            Enter("OK1ABC", "5");
            DXQSO q = Data.QSOList.Single();
            Assert.Equal(new object[] { "40", "EU", 1 }, new object[] { q.Band, q.QSODXCC.Continent, q.Points });
        }

        [Fact]
        public void MultiTwoLogOpensTheBandChangeWindowThatCountsTheChanges()
        {
            OpenLog("CQ-WW-CW", "DL1ABC", "Multi-operator, two transmitters");
            _main.ShowWindow("FrmBandChangeInfo");
            Form bc = _main.MdiChildren.Single(f => f.Name == "FrmBandChangeInfo");
            Assert.True(bc.Visible);
            Assert.Equal(new[] { "RUN 1", "8" }, new[] { Text(bc, "lxStationType1"), Text(bc, "lb_TimeOrBC1") });
            Enter("14025");
            Enter("K1ZZ", "05");
            Enter("21025");
            Enter("K1AR", "05");
            Assert.Equal(new[] { "15", "7" }, new[] { Text(bc, "lb_Band1"), Text(bc, "lb_TimeOrBC1") });
        }

        [Fact]
        public void AnEditedMessageIsInTheNextNewLogOfTheContest()
        {
            NewLog("CQ-WPX-CW", "9A1AA", "a.dxn");
            Answering(() => _main.MessageKeyDown(new KeyEventArgs(Keys.F2 | Keys.Shift)), dialog =>
            {
                if (!(dialog is FrmCWMessage))
                    return;
                dialog.Controls["txtMessage"].Text = "TU 5NN #";
                ((Button)dialog.Controls["btnOK"]).PerformClick();
            });
            NewLog("CQ-WPX-CW", "9A1AA", "b.dxn");
            Assert.Equal("b.dxn", Path.GetFileName(_main.Text));
            Assert.Equal("TU 5NN #", Data.dalHeader.CWMessage2);
        }

        [Fact]
        public void RateShowsTheAveragePointsOfTheFocusedBand()
        {
            OpenLog("VHF-QRB-LOC", "DL1AAA", "Single operator", "JO62QM");
            Enter("G4BUO", "1", "IO91WM");
            _main.ShowWindow("FrmRate");
            Form rate = _main.MdiChildren.Single(f => f.Name == "FrmRate");
            Assert.Contains("Avg. points         929", Text(rate, "lbRates"));
        }

        [Fact]
        public void VHFExchangeLogsSerialAndLocatorAndRefusesAShortLocator()
        {
            OpenLog("VHF-QRB-LOC", "DL1AAA", "Single operator", "JN58TD");
            Enter("S51AA", "2", "JO60AA");
            DXQSO q = Data.QSOList.Single();
            Assert.Equal(new[] { "2", "JO60AA" }, new[] { q.Rcvd4, q.RecInfo });
            Enter("S52BB", "3", "3");
            Enter("S52BB", "3", "");
            Assert.Single(Data.QSOList);
            Assert.Equal("S52BB", _main.CurrentEntryLine.ActualQSO.Callsign);
        }

        [Fact]
        public void EntryLineShowsTheNextQSONumberAndADupeScoresNothing()
        {
            OpenLog("CQ-WW-CW", "DL1AAA", "Single operator");
            Assert.Equal("1", Text(_main.CurrentEntryLine, "lbIDQSO"));
            Enter("K1ZZ", "05");
            Enter("K1ZZ", "05");
            Assert.Equal("3", Text(_main.CurrentEntryLine, "lbIDQSO"));
            Assert.Equal(new[] { 3, 0 }, Data.QSOList.Select(q => q.Points));
            Assert.Equal(6, Data.Score);
        }
    }
}
