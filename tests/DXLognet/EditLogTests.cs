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
    }
}
