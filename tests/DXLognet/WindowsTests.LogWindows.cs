using System;
using System.Drawing;
using System.Globalization;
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
    /// The windows that show lines of the log (KLinesForm): each opened as the program opens it,
    /// on a log with QSOs on 40 and 20 m.
    /// </summary>
    public partial class WindowsTests
    {
        // K1ZZ and DL2ABC on 40 m, K1ZZ, G3TXF and JA1ABC on 20 m.
        private static void LogTwoBands(FrmMain main)
        {
            LogOn(main, "40", "K1ZZ", "DL2ABC");
            LogOn(main, "20", "K1ZZ", "G3TXF", "JA1ABC");
        }

        private static void LogOn(FrmMain main, string band, params string[] calls)
        {
            foreach (string call in calls)
            {
                main.CurrentEntryLine.ActualQSO.Band = band;
                LogQSOs(main, call);
            }
        }

        private static string[] Lines(FrmMain main, string window) => Find<ListBox>(Window(main, window), "lbLines").Items.Cast<object>().Select(o => o.ToString()).ToArray();

        private static string[] Words(string line) => line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        private static void Toolbar(FrmMain main, string button)
        {
            main.Controls.OfType<ToolStrip>().Single(t => t.Name == "mainToolbar").Items[button].PerformClick();
            Application.DoEvents();
        }

        private static void TypeCall(FrmMain main, string call) => Find<TextBox>(main.CurrentEntryLine, "txtCallSign").Text = call;

        // A click on the window's line that holds text.
        private static void ClickLine(FrmMain main, string window, string text)
        {
            ListBox list = Find<ListBox>(Window(main, window), "lbLines");
            Rectangle r = list.GetItemRectangle(Lines(main, window).ToList().FindIndex(l => l.Contains(text)));
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + 2, 0) });
            Application.DoEvents();
        }

        [Fact]
        public void SummaryShowsEachBandAndTheTotalAndFollowsANewQSO()
        {
            FrmMain main = Start();
            try
            {
                LogTwoBands(main);
                Toolbar(main, "tsbSummary");
                string[] lines = Lines(main, "FrmSummary");
                // QSOs, points, multipliers (zone and country) per band, then the total.
                Assert.Equal(new[] { "40", "2" }, Words(lines.Single(l => l.StartsWith("40 "))).Take(2));
                Assert.Equal(new[] { "20", "3" }, Words(lines.Single(l => l.StartsWith("20 "))).Take(2));
                Assert.Equal(main.ContestDataProvider.SummaryTableData["TOTAL"].Points.ToString(), Words(lines.Single(l => l.StartsWith("TOTAL")))[2]);
                Assert.Equal("Score: " + main.ContestDataProvider.Score, lines.Last());
                LogOn(main, "20", "VK2IA");
                Assert.Equal("6", Words(Lines(main, "FrmSummary").Single(l => l.StartsWith("TOTAL")))[1]);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void CheckCallMarksTheBandsWhereTheTypedCallIsInTheLog()
        {
            FrmMain main = Start();
            try
            {
                LogTwoBands(main);
                Click(main, "winFrmCheckCall");
                TypeCall(main, "DL2ABC");
                Assert.Equal(new[] { "DL2ABC", "160", "80", "40", "20", "15", "10" }, Words(Lines(main, "FrmCheckCall")[0]));
                Assert.Equal(new[] { "CW", "-", "-", "X", "-", "-", "-" }, Words(Lines(main, "FrmCheckCall")[1]));
                TypeCall(main, "K1ZZ");
                Assert.Equal(new[] { "CW", "-", "-", "X", "X", "-", "-" }, Words(Lines(main, "FrmCheckCall")[1]));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void CheckMultipliersShowsTheNewMultipliersOfTheTypedCallOnEachBand()
        {
            FrmMain main = Start();
            try
            {
                LogTwoBands(main);
                TypeCall(main, "W1AW");
                Toolbar(main, "tsbCheckMultipliers");
                // Zone 5 and the USA are worked on 40 and 20 m; K1ZZ itself is a dupe there.
                Assert.Equal(new[] { "W1AW", "160   05 K", "80    05 K", "40    -", "20    -", "15    05 K", "10    05 K" }, Lines(main, "FrmCheckMultipliers"));
                TypeCall(main, "K1ZZ");
                Assert.Equal("40    dupe", Lines(main, "FrmCheckMultipliers")[3]);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void CheckMultipliersFollowsTheLocatorTypedOnTheEntryLine()
        {
            FrmMain main = StartVHF();
            try
            {
                TypeCall(main, "SP6ABC");
                Toolbar(main, "tsbCheckMultipliers");
                Assert.Equal("144   -", Lines(main, "FrmCheckMultipliers")[1]);
                Find<TextBox>(main.CurrentEntryLine, "txtRecInfo").Text = "JO80AA";
                Assert.Equal("144   JO80", Lines(main, "FrmCheckMultipliers")[1]);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void CheckPartialsListsTheCallsWithTheTypedPartAndAClickTakesOne()
        {
            FrmMain main = Start();
            try
            {
                LogTwoBands(main);
                TypeCall(main, "ZZ");
                Toolbar(main, "tsbPartials");
                Assert.Equal(new[] { "K1ZZ" }, Lines(main, "FrmCheckPartials1"));
                TypeCall(main, "2A");
                ClickLine(main, "FrmCheckPartials1", "DL2ABC");
                Assert.Equal("DL2ABC", main.CurrentEntryLine.ActualQSO.Callsign);
            }
            finally
            {
                main.Close();
            }
        }

        [Theory]
        [InlineData("dl1ab", new[] { "DL1ABC", "DL1ABD" })]
        [InlineData("2ABC", new[] { "DL2ABC" })]
        [InlineData("ABC", new[] { "DL1ABC", "DL2ABC" })]
        [InlineData(" ", new string[0])]
        public void PartialSearchTakesTheCheckPartialListAndTheLogsCalls(string part, string[] calls)
        {
            FrmMain main = Start();
            try
            {
                LogQSOs(main, "DL2ABC");
                Assert.Equal(calls, main.ContestDataProvider.activeContest.SearchSCPForPartial(part));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void CustomMultListMarksTheWorkedEntriesPerBand()
        {
            string cfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "TESTSTATES.cfg");
            File.WriteAllText(cfg, string.Join("\r\n", "CONTESTNAME=TEST-STATES", "BANDS=40;20", "MODES=CW", "DOUBLE_QSO=PER_BAND", "POINTS_TYPE=CALC",
                "POINTS_FIELD_BAND_MODE=ALL;ALL;ALL;1", "MULT1_FIELD=RCVD", "MULT1_TYPE=CUSTOM", "MULT1_COUNT=PER_BAND",
                "[MULTIPLIERS START]", "GROUP->W1: CT,MA", "NY=New York", "[MULTIPLIERS END]", ""));
            DALSQLMain dal = new DALSQLMain(Log);
            dal.WriteHeader(new DALHeader { ContestName = "TEST-STATES", Callsign = "DL1AAA" });
            dal.Close();
            FrmMain main = Start();
            try
            {
                main.CurrentEntryLine.ActualQSO.Rcvd = "599 MA";
                LogOn(main, "40", "K1AR");
                main.CurrentEntryLine.ActualQSO.Rcvd = "599 NY";
                LogOn(main, "20", "W2GD");
                Click(main, "winFrmCustomMultList1");
                Assert.Equal(new[] { new[] { "40", "20" }, new[] { "CT", "W1", "-", "-" }, new[] { "MA", "W1", "X", "-" }, new[] { "NY", "New", "York", "-", "X" } },
                    Lines(main, "FrmCustomMultList1").Select(Words));
            }
            finally
            {
                main.Close();
                File.Delete(cfg);
            }
        }

        [Fact]
        public void WorkedDXCCShowsTheCountriesAndTheirBands()
        {
            FrmMain main = Start();
            try
            {
                LogTwoBands(main);
                Click(main, "winFrmWkdDXCC");
                Assert.Equal(new[] { "4 countries 160 80 40 20 15 10", "DL Germany - - X - - -", "G England - - - X - -", "JA Japan - - - X - -", "K United States - - X X - -" },
                    Lines(main, "FrmWkdDXCC").Select(l => string.Join(" ", Words(l))));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void WorkedPrefixListShowsTheWPXPrefixesOfTheLog()
        {
            FrmMain main = Start();
            try
            {
                LogTwoBands(main);
                Click(main, "winFrmWkdPrefixList");
                Assert.Equal(new[] { "DL2", "G3", "JA1", "K1" }, Lines(main, "FrmWkdPrefixList"));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void SkedsListsTheLogsSkedsAndAClickTakesOne()
        {
            DALSQLMain dal = new DALSQLMain(Log);
            dal.WriteSKED(new DALSQLSKED { Callsign = "OH2BH", SkedTime = new DateTime(2026, 12, 14, 15, 30, 0), Frequency = 14025.5, Mode = "CW", Comments = "on 20 m" });
            dal.WriteSKED(new DALSQLSKED { Callsign = "JA1XXX", SkedTime = new DateTime(2026, 12, 14, 12, 0, 0), Frequency = 7005, Mode = "CW", Comments = "" });
            dal.Close();
            FrmMain main = Start();
            try
            {
                Toolbar(main, "tsbSkeds");
                Assert.Equal(new[] { "12:00 7005.0 CW JA1XXX", "15:30 14025.5 CW OH2BH on 20 m" }, Lines(main, "FrmSkeds").Select(l => string.Join(" ", Words(l))));
                ClickLine(main, "FrmSkeds", "OH2BH");
                Assert.True(Until(() => main.CurrentEntryLine.ActualQSO.Callsign == "OH2BH"));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void ClockShowsTheUTCTime()
        {
            FrmMain main = Start();
            try
            {
                Click(main, "winFrmClock");
                DateTime shown = DateTime.ParseExact(Lines(main, "FrmClock").Single(), "HH:mm:ss 'UTC'", CultureInfo.InvariantCulture);
                Assert.InRange(((DateTime.UtcNow.TimeOfDay - shown.TimeOfDay).TotalSeconds + 86400) % 86400, 0, 5);
            }
            finally
            {
                main.Close();
            }
        }
    }
}
