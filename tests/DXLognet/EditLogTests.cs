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
    /// The Edit menu, the log window's options, the data entry options and read-only mode, clicked
    /// in a running log; the dialogs they open are answered as the user would.
    /// </summary>
    [Collection("Config")]
    public class EditLogTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private string Log => Path.Combine(_dir, "contest.dxn");
        private FrmMain _main;

        public EditLogTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            _main = FrmMainTests.Start();
            FrmMainTests.CreateLog(_main, Log);
            Assert.True(_main.OpenContestFile(Log));
        }

        public void Dispose()
        {
            _main.Close();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        private ContestData Data => _main.ContestDataProvider;

        private ToolStripMenuItem Item(string itemName)
        {
            return _main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(Items).Single(i => i.Name == itemName);
        }

        private static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripMenuItem item)
        {
            return new[] { item }.Concat(item.DropDownItems.OfType<ToolStripMenuItem>().SelectMany(Items));
        }

        private void Click(string itemName)
        {
            Item(itemName).PerformClick();
            Application.DoEvents();
        }

        private bool Checked(string itemName)
        {
            return Item(itemName).Checked;
        }

        /// <summary>
        /// Clicks a menu item that opens a dialog and answers the dialog: the text typed into a
        /// one-line question, Yes to a question box, OK to a message (every dialog until the
        /// click is done).
        /// </summary>
        private void ClickAndAnswer(string itemName, string answer)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                if (dialog is FrmCWMessage)
                {
                    dialog.Controls["txtMessage"].Text = answer;
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                }
                else
                    dialog.DialogResult = answer == "Yes" ? DialogResult.Yes : DialogResult.OK;
            };
            timer.Start();
            Click(itemName);
            timer.Dispose();
        }

        [Fact]
        public void AnEditedLoggedQSOIsRescoredAndSaved()
        {
            FrmMainTests.Enter(_main, "K1ZZ");
            FrmMainTests.Enter(_main, "K2ZZ");
            Assert.Equal(2, Data.SummaryTableData["TOTAL"].ValidQSO);

            ClickAndAnswer("gotoQSOToolStripMenuItem", "1");
            Assert.Equal("K1ZZ", _main.panelQSO.GetLogEntryLine(9).ActualQSO.Callsign);
            Click("markXQSOToolStripMenuItem");
            Assert.True(Data.QSOList[0].XQSO);
            Assert.Equal(1, Data.SummaryTableData["TOTAL"].ValidQSO);
            ClickAndAnswer("editSerialNumberToolStripMenuItem", "7");
            ClickAndAnswer("editQSODateTimeToolStripMenuItem", "2020-11-28 10:15");
            ClickAndAnswer("addQSONoteToolStripMenuItem", "WRONG BAND");

            DALSQLMain dal = new DALSQLMain(Log);
            DALSQLQSO saved = dal.ReadQSO(1);
            dal.Close();
            Assert.True(saved.XQSO);
            Assert.Equal(7, saved.Nr);
            Assert.Equal(new DateTime(2020, 11, 28, 10, 15, 0), saved.QSOTime);
            Assert.EndsWith("2020-11-28 10:15 K1ZZ WRONG BAND", File.ReadAllLines(Log + ".not").Last());

            Click("gotoLastQSOToolStripMenuItem");
            Assert.Equal("K2ZZ", _main.panelQSO.GetLogEntryLine(9).ActualQSO.Callsign);
            // A wrong answer changes nothing.
            ClickAndAnswer("editSerialNumberToolStripMenuItem", "X");
            Assert.Equal(3, _main.CurrentEntryLine.ActualQSO.Nr);
        }

        [Fact]
        public void DeleteAllQSOsEmptiesTheLogAndItsFile()
        {
            FrmMainTests.Enter(_main, "K1ZZ");
            FrmMainTests.Enter(_main, "K2ZZ");
            ClickAndAnswer("deleteAllQSOToolStripMenuItem", "Yes");
            Assert.Empty(Data.QSOList);
            Assert.Equal(1, _main.CurrentEntryLine.ActualQSO.Nr);
            DALSQLMain dal = new DALSQLMain(Log);
            Assert.Empty(dal.ReadAllQSO());
            dal.Close();
        }

        [Fact]
        public void ReadOnlyModeRefusesQSOsUntilTheRightPasswordIsGiven()
        {
            ClickAndAnswer("setReadOnlyPasswordToolStripMenuItem", "secret");
            Click("readOnlyModeToolStripMenuItem");
            Assert.True(Checked("readOnlyModeToolStripMenuItem"));
            FrmMainTests.Enter(_main, "K1ZZ");
            Assert.Empty(Data.QSOList);

            ClickAndAnswer("readOnlyModeToolStripMenuItem", "guess");
            Assert.True(Checked("readOnlyModeToolStripMenuItem"));
            ClickAndAnswer("readOnlyModeToolStripMenuItem", "secret");
            Assert.False(Checked("readOnlyModeToolStripMenuItem"));
            FrmMainTests.Enter(_main, "K1ZZ");
            Assert.Single(Data.QSOList);
            // Only a hash of the password is kept in the settings.
            Assert.DoesNotContain("secret", File.ReadAllText(Path.Combine(_dir, "DXLog.net", "DXLog.net.exe.config")));
        }

        [Fact]
        public void InitializeQSOClearsTheEntryLineAndRestoreBringsItBack()
        {
            _main.CurrentEntryLine.ActualQSO.Callsign = "K1ZZ";
            Click("initializeQSOToolStripMenuItem");
            Assert.Equal(string.Empty, _main.CurrentEntryLine.ActualQSO.Callsign);
            Click("restoreQSOToolStripMenuItem");
            Assert.Equal("K1ZZ", _main.CurrentEntryLine.ActualQSO.Callsign);

            // With "remembers and recalls callsign" the call stays on the new QSO.
            Click("initializeQSORemembersAndRecallsCallsignToolStripMenuItem");
            Click("initializeQSOToolStripMenuItem");
            Assert.Equal("K1ZZ", _main.CurrentEntryLine.ActualQSO.Callsign);
        }

        [Fact]
        public void PostContestModeKeepsTheTypedTimeOfTheEntryLine()
        {
            Click("postcontestModeToolStripMenuItem");
            Assert.True(_main.CurrentEntryLine.postContestMode);
            ClickAndAnswer("editQSODateTimeToolStripMenuItem", "2020-11-28 10:15");
            FrmMainTests.Enter(_main, "K1ZZ");
            Assert.Equal(new DateTime(2020, 11, 28, 10, 15, 0), Data.QSOList[0].QSOTime);
        }

        [Fact]
        public void LogAndDataEntryOptionsChangeTheLinesAndAreKept()
        {
            UCQSO line = _main.CurrentEntryLine;
            Assert.False(line.Controls["lbMode"].Visible);
            Click("showModeInQSOLinesToolStripMenuItem");
            Assert.True(line.Controls["lbMode"].Visible);
            int width = line.Width;
            Click("logFontExtraLargeToolStripMenuItem");
            Assert.True(line.Width > width);
            Click("qSONumberDigits6ToolStripMenuItem");
            Assert.Equal(6, Data.QSODigits);
            Click("clearExchangeFieldWhenTypingToolStripMenuItem");
            Assert.True(Data.ClearExchangeField);

            _main.Close();
            _main = FrmMainTests.Start(Log);
            Assert.True(Checked("showModeInQSOLinesToolStripMenuItem"));
            Assert.True(Checked("logFontExtraLargeToolStripMenuItem"));
            Assert.True(_main.CurrentEntryLine.Controls["lbMode"].Visible);
            Assert.Equal(6, Data.QSODigits);
            Assert.True(Data.ClearExchangeField);
        }

        [Fact]
        public void CopyAndPasteGoThroughTheFocusedField()
        {
            UCQSO line = _main.CurrentEntryLine;
            TextBox call = (TextBox)line.Controls["txtCallSign"];
            call.Text = "K1ZZ";
            call.SelectAll();
            Click("copyToolStripMenuItem");
            call.Text = "DL";
            call.Select(2, 0);
            Click("pasteToolStripMenuItem");
            Assert.Equal("DLK1ZZ", call.Text);
        }

        [Fact]
        public void SpaceGuessesTheExchangeAndCtrlTabSwitchesRunSPOnlyWhenEnabled()
        {
            // A contest whose exchange (the CQ zone) is guessed from the country.
            string ww = Path.Combine(_dir, "ww.dxn");
            DALSQLMain dal = new DALSQLMain(ww);
            dal.WriteHeader(new DALHeader { ContestName = "CQ-WW-CW", Callsign = "DL1AAA" });
            dal.Close();
            Assert.True(_main.OpenContestFile(ww));
            UCQSO line = _main.CurrentEntryLine;
            string rcvd = line.ActualQSO.Rcvd;
            line.ActualQSO.Callsign = "K1ZZ";
            _main.handleKeyCommand("CHECK_CALL", line.Name, "txtCallSign");
            Assert.Equal(rcvd, line.ActualQSO.Rcvd);
            Click("exchGuessSpaceBarToolStripMenuItem");
            _main.handleKeyCommand("CHECK_CALL", line.Name, "txtCallSign");
            // K1 is in CQ zone 5.
            Assert.Equal(rcvd + "05", line.ActualQSO.Rcvd);

            _main.handleKeyCommand("CHANGE_RUNSPMODE_PRIMARY", line.Name, "txtCallSign");
            Assert.Equal(0, Data.Radio1RSPMode);
            Click("enableRunSPSwitchingToolStripMenuItem");
            _main.handleKeyCommand("CHANGE_RUNSPMODE_PRIMARY", line.Name, "txtCallSign");
            Assert.Equal(1, Data.Radio1RSPMode);
            Assert.Equal(ContestData.RunSPMode.SP, Data.Radios[1].RunSP);

            Assert.True(((KTBox)line.Controls["txtRcvd"]).OverWriteMode);
            Click("useINSERTModeInRCVDFieldToolStripMenuItem");
            Assert.False(((KTBox)line.Controls["txtRcvd"]).OverWriteMode);
        }

        [Fact]
        public void LogViewsShowOneBandAndTheEntryLinesSideBySideAndAreKept()
        {
            FrmMainTests.Enter(_main, "K1ZZ");
            Click("bandupToolStripMenuItem");
            FrmMainTests.Enter(_main, "K2ZZ");
            Assert.True(_main.panelQSO.GetLogEntryLine(8).Visible);
            Click("showQSOsAllBandsToolStripMenuItem");
            Assert.False(_main.panelQSO.GetLogEntryLine(8).Visible);
            Assert.Equal("K2ZZ", _main.panelQSO.GetLogEntryLine(9).ActualQSO.Callsign);

            Click("techSO2RToolStripMenuItem");
            Click("logViewSideBySide");
            Click("sideRightToolStripMenuItem");
            UCQSO r1 = _main.panelQSO.GetLogEntryLine(10), r2 = _main.panelQSO.GetLogEntryLine(11);
            Assert.Equal(r1.Top, r2.Top);
            Assert.True(r2.Left >= r1.Right);

            _main.Close();
            _main = FrmMainTests.Start(Log);
            Assert.True(Checked("logViewSideBySide") && !Checked("logViewClassic"));
            Assert.True(Checked("sideRightToolStripMenuItem"));
            Assert.False(Checked("showQSOsAllBandsToolStripMenuItem"));
            Assert.Equal(_main.panelQSO.GetLogEntryLine(10).Top, _main.panelQSO.GetLogEntryLine(11).Top);
        }

        [Fact]
        public void SpaceReservesTheSerialNumberAndInitializeGivesItBack()
        {
            Click("techSO2RToolStripMenuItem");
            Click("spacebarReserveSerialNumberToolStripMenuItem");
            UCQSO r1 = _main.panelQSO.GetLogEntryLine(10), r2 = _main.panelQSO.GetLogEntryLine(11);
            r1.ActualQSO.Callsign = "K1ZZ";
            _main.handleKeyCommand("CHECK_CALL", r1.Name, "txtCallSign");
            Assert.True(r1.ActualQSO.NumberReserved);
            Assert.Equal(1, r1.ActualQSO.Nr);
            Assert.Equal(2, r2.ActualQSO.Nr);

            // Alt+W (initialize) gives the number back.
            _main.handleKeyCommand("INITIALIZE_ROW_RETRIEVE", r1.Name, "txtCallSign");
            Assert.False(r1.ActualQSO.NumberReserved);
            Assert.Equal(1, Data.GetActiveQSONumber(r1.ActualQSO.Period, r1.ActualQSO.Band, r1.ActualQSO.Mode, 1));
        }
    }
}
