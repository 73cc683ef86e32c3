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
    /// The main window as Program.Main creates it: start, open a log, log QSOs, close and reopen.
    /// The settings go to a temporary folder (XDG_CONFIG_HOME).
    /// </summary>
    [Collection("Config")]
    public class FrmMainTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private string Log => Path.Combine(_dir, "contest.dxn");

        public FrmMainTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        // A log file the way File ▸ New writes it: the header of the first shipped contest.
        internal static void CreateLog(FrmMain main, string log)
        {
            DALSQLMain dal = new DALSQLMain(log);
            dal.WriteHeader(new DALHeader { ContestName = main.ContestDefinitions().Keys.First(), Callsign = "DL1AAA" });
            dal.Close();
        }

        internal static FrmMain Start(params string[] argv)
        {
            FrmMain main = new FrmMain(argv);
            main.Show();
            Application.DoEvents();
            return main;
        }

        internal static void Enter(FrmMain main, string callsign)
        {
            UCQSO line = main.CurrentEntryLine;
            line.ActualQSO.Callsign = callsign;
            main.handleKeyCommand("SAVE_QSO", line.Name, "txtCallSign");
        }

        [Fact]
        public void StartShowsMenusToolbarAndStatusStrip()
        {
            FrmMain main = Start();
            try
            {
                Assert.Equal(10, main.MainMenuStrip.Items.Count);
                Assert.Contains(main.Controls.OfType<ToolStrip>(), t => t.Name == "mainToolbar" && t.Items.Count > 20);
                Assert.Contains(main.Controls.OfType<StatusStrip>(), s => s.Name == "statusStrip1");
                Assert.Null(main.ContestDataProvider);
                // File ▸ New offers the shipped contest definitions.
                Assert.Contains("CQ-WW-CW", main.ContestDefinitions().Keys);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void LoggedQSOsAreInTheLogAndTheFileAndComeBackAfterReopening()
        {
            FrmMain main = Start(Log);
            CreateLog(main, Log);
            main.Close();

            main = Start(Log);
            try
            {
                Assert.NotNull(main.panelQSO);
                Enter(main, "");
                Assert.Empty(main.ContestDataProvider.QSOList);

                Enter(main, "K1ZZ");
                Assert.Single(main.ContestDataProvider.QSOList);
                Assert.Equal(2, main.CurrentEntryLine.ActualQSO.Nr);
                Assert.Equal(1, main.ContestDataProvider.SummaryTableData["TOTAL"].ValidQSO);
                Assert.Equal("K1ZZ", main.panelQSO.GetLogEntryLine(9).ActualQSO.Callsign);

                Enter(main, "K1ZZ");
                Assert.True(main.ContestDataProvider.QSOList[1].DoubleQSO);

                main.CloseContestFile();
                Assert.Null(main.ContestDataProvider);
                // File ▸ New offers the shipped contest definitions.
                Assert.Contains("CQ-WW-CW", main.ContestDefinitions().Keys);
                DALSQLMain dal = new DALSQLMain(Log);
                Assert.Equal(2, dal.ReadAllQSO().Count);
                dal.Close();

                Assert.True(main.OpenContestFile(Log));
                Assert.Equal(new[] { "K1ZZ", "K1ZZ" }, main.ContestDataProvider.QSOList.Select(q => q.Callsign));
            }
            finally
            {
                main.Close();
            }

            // "Load contest at startup" reopens the last log.
            main = Start();
            try
            {
                Assert.Equal(2, main.ContestDataProvider.QSOList.Count);
            }
            finally
            {
                main.Close();
            }
        }
    }
}
