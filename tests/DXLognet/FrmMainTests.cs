using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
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

        // Keys typed one by one, as the X server hands them to Mono, which gives them to the control
        // that has the keyboard focus.
        private static void Type(FrmMain main, string keys)
        {
            Queue queue = (Queue)typeof(SendKeys).GetField("keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (System.Text.RegularExpressions.Match key in System.Text.RegularExpressions.Regex.Matches(keys, "{[A-Z]+}|."))
            {
                typeof(SendKeys).GetMethod("Parse", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { key.Value });
                typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("SendInput", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { main.Handle, queue });
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        [Fact]
        public void EntryLineTakesTheKeysAgainAfterAWindowOpensOrClosesAndAfterADialog()
        {
            DALSQLMain dal = new DALSQLMain(Log);
            dal.WriteHeader(new DALHeader { ContestName = "CQ-WPX-CW", Callsign = "DL1AAA" });
            dal.Close();
            FrmMain main = Start(Log);
            try
            {
                main.ShowWindow("FrmRate");
                Type(main, "OK1AB 5{ENTER}");
                main.MdiChildren.Single(f => f.Name == "FrmRate").Close();
                Type(main, "SP9ZZ 7{ENTER}");
                using (Timer close = new Timer { Interval = 100 })
                using (Form dialog = new Form())
                {
                    close.Tick += (s, e) => dialog.Close();
                    close.Start();
                    dialog.ShowDialog(main);
                }
                Type(main, "HA8AA 9{ENTER}");
                Assert.Equal(new[] { "OK1AB", "SP9ZZ", "HA8AA" }, main.ContestDataProvider.QSOList.Select(q => q.Callsign));
            }
            finally
            {
                main.Close();
            }
        }
    }
}
