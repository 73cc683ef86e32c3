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
    /// File ▸ import, export, window layouts, clean and merge logs, update contest, and the target
    /// files, run from the menu on an open log; the test answers the file dialogs.
    /// </summary>
    [Collection("Config")]
    public class FileMenuTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private FrmMain _main;

        public FileMenuTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
        }

        public void Dispose()
        {
            _main?.Close();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        private string F(string name) => Path.Combine(_dir, name);

        // Starts the program on a new log of the contest with the QSOs "call band mode hhmm rcvd".
        private FrmMain Open(string contest, string log, params string[] qsos)
        {
            DALSQLMain dal = new DALSQLMain(F(log));
            dal.WriteHeader(new DALHeader { ContestName = contest, Callsign = "DL1AAA", GridSquare = "JN58TD", ContestCategory = "Single operator", ContestClass = "Low", ContestMode = "CW" });
            dal.Close();
            if (_main == null)
            {
                _main = new FrmMain(new string[0]);
                _main.Show();
                Application.DoEvents();
            }
            Assert.True(_main.OpenContestFile(F(log)));
            ContestData cdata = _main.ContestDataProvider;
            int nr = 1;
            foreach (string q in qsos)
            {
                string[] v = q.Split(' ');
                DXQSO qso = new DXQSO(cdata.activeContest) { Callsign = v[0], Band = v[1], Mode = v[2], QSOTime = new DateTime(2026, 8, 8, int.Parse(v[3].Substring(0, 2)), int.Parse(v[3].Substring(2)), 0, DateTimeKind.Utc),
                    Sent = "599", Nr = nr++, Rcvd = "599 " + v[4] };
                qso.Frequency_kHz = cdata.activeContest.GetFreqFromBand(qso.Band);
                if (v.Length > 5)
                    qso.RecInfo = v[5];
                cdata.AddQSO(qso);
            }
            return _main;
        }

        // Clicks a File menu item with the file dialog answered by fileName.
        private void Click(string item, string fileName)
        {
            _main.ShowFileDialog = d => { d.FileName = fileName; return DialogResult.OK; };
            ((ToolStripMenuItem)typeof(FrmMain).GetField(item, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(_main)).PerformClick();
        }

        private int QSOsInFile(string log)
        {
            DALSQLMain dal = new DALSQLMain(F(log));
            int n = dal.ReadAllQSO().Count;
            dal.Close();
            return n;
        }

        [Fact]
        public void CabrilloExportHasTheHeaderQSOAndQTCLinesAndImportLogsThem()
        {
            Open("WAE-CW", "wae.dxn", "K1ZZ 20 CW 1200 001", "W1AW 20 CW 1205 002", "K1ZZ 20 CW 1210 003");
            ContestDefinition cdef = _main.ContestDataProvider.activeContest;
            cdef.QTCSentList.Add("K1ZZ", new QTC { Callsign = "K1ZZ" });
            cdef.QTCSentList["K1ZZ"].QTCList.Add(new QTCData { IsSentQTC = true, Callsign = "K1ZZ", Band = "20", Mode = "CW", Freq = 14025, Time = new DateTime(2026, 8, 8, 12, 11, 0),
                Group = 1, Number = 1, QTCTime = "1205", QTCCallsign = "W1AW", QTCSerial = "002" });
            Click("exportCabrilloUTF8ToolStripMenuItem", F("wae.log"));

            string[] lines = File.ReadAllLines(F("wae.log"));
            Assert.Equal("START-OF-LOG: 3.0", lines[0]);
            Assert.Contains("CONTEST: DARC-WAEDC-CW", lines);
            Assert.Contains("CALLSIGN: DL1AAA", lines);
            Assert.Contains("CATEGORY-MODE: CW", lines);
            Assert.Contains("CATEGORY-OPERATOR: SINGLE-OP", lines);
            Assert.Contains("CATEGORY-ASSISTED: NON-ASSISTED", lines);
            Assert.Contains("CATEGORY-POWER: LOW", lines);
            Assert.Contains("CATEGORY-BAND: 20M", lines);
            Assert.Contains(lines, l => l.StartsWith("CLAIMED-SCORE: "));
            Assert.Equal(3, lines.Count(l => l.StartsWith("QSO:") && l.Contains("DL1AAA")));
            Assert.Single(lines, l => l.StartsWith("QTC:") && l.Contains("W1AW") && l.Contains("K1ZZ"));
            Assert.Equal("END-OF-LOG:", lines.Last());

            // A line that does not parse is left out; the others are logged, scored and saved.
            File.AppendAllText(F("wae.log"), "QSO: garbage\r\n");
            Open("WAE-CW", "wae2.dxn");
            Click("importCabrilloToolStripMenuItem", F("wae.log"));
            ContestData cdata = _main.ContestDataProvider;
            Assert.Equal(new[] { "K1ZZ", "W1AW", "K1ZZ" }, cdata.QSOList.Select(q => q.Callsign));
            Assert.True(cdata.QSOList[2].DoubleQSO);
            Assert.Equal("003", cdata.QSOList[2].Rcvd4.Trim());
            Assert.Equal(3, QSOsInFile("wae2.dxn"));
            Assert.Contains(cdata.activeContest.QTCSentList["K1ZZ"].QTCList, q => q.QTCCallsign == "W1AW");
            DALSQLMain dal = new DALSQLMain(F("wae2.dxn"));
            DALSQLQTC qtc = dal.ReadAllQTC().Single();
            dal.Close();
            Assert.Equal(new[] { "K1ZZ", "W1AW", "1205" }, new[] { qtc.Callsign, qtc.QTCCall, qtc.QTCTime });
        }

        [Fact]
        public void ADIFExportAndImportGoThroughTheADIFWorker()
        {
            Open("CQ-WW-CW", "ww.dxn", "K1ZZ 20 CW 1200 5", "JA1ABC 15 CW 1300 25");
            Click("exportADIFToolStripMenuItem", F("ww.adi"));
            string adif = File.ReadAllText(F("ww.adi"));
            Assert.Contains("<EOH>", adif);
            Assert.Contains("<CALL:6>JA1ABC", adif);
            Assert.Contains("<BAND:3>15m", adif);

            Open("CQ-WW-CW", "ww2.dxn");
            Click("importADIFToolStripMenuItem", F("ww.adi"));
            Assert.Equal(new[] { "K1ZZ", "JA1ABC" }, _main.ContestDataProvider.QSOList.Select(q => q.Callsign));
            Assert.Equal(new[] { "20", "15" }, _main.ContestDataProvider.QSOList.Select(q => q.Band));
            Assert.Equal(2, QSOsInFile("ww2.dxn"));
        }

        [Fact]
        public void EDIExportHasTheSectionsAndImportReadsTheRecords()
        {
            Open("VHF-QRB-LOC", "vhf.dxn", "OK1KRQ 144 CW 1400 012 JN79US", "S51ZO 144 CW 1410 034 JN76TO", "S51ZO 144 CW 1420 035 JN76TO");
            Click("exportEDIToolStripMenuItem", F("vhf.edi"));
            string[] lines = File.ReadAllLines(F("vhf.edi"));
            Assert.Equal("[REG1TEST;1]", lines[0]);
            Assert.Contains("PCall=DL1AAA", lines);
            Assert.Contains("PWWLo=JN58TD", lines);
            Assert.Contains("PBand=144 MHz", lines);
            Assert.Contains("CQSOs=2;1", lines);
            Assert.Contains("[Remarks]", lines);
            int rec = Array.IndexOf(lines, "[QSORecords;3]");
            Assert.True(rec > 0);
            Assert.StartsWith("260808;1400;OK1KRQ;2;599;001;599;012;;JN79US;", lines[rec + 1]);
            Assert.EndsWith(";D", lines[rec + 3]);

            Open("VHF-QRB-LOC", "vhf2.dxn");
            File.AppendAllText(F("vhf.edi"), "bad;record\r\n");
            Click("importEDIToolStripMenuItem", F("vhf.edi"));
            ContestData cdata = _main.ContestDataProvider;
            Assert.Equal(new[] { "OK1KRQ", "S51ZO", "S51ZO" }, cdata.QSOList.Select(q => q.Callsign));
            Assert.Equal("JN76TO", cdata.QSOList[1].RecInfo);
            Assert.Equal(new DateTime(2026, 8, 8, 14, 10, 0), cdata.QSOList[1].QSOTime);
            Assert.True(cdata.QSOList[2].DoubleQSO);
            Assert.Equal(3, QSOsInFile("vhf2.dxn"));
        }

        [Fact]
        public void TheOtherExportsWriteTheirFiles()
        {
            Open("CQ-WW-CW", "ww.dxn", "K1ZZ 20 CW 1200 5", "JA1ABC 15 CW 1300 14", "K1ZZ 20 CW 1301 5");
            (string item, string text)[] jobs =
            {
                ("exportTextFileToolStripMenuItem", "\tJA1ABC\t15\t"),
                ("exportExcelCSVToolStripMenuItem", "\"JA1ABC\",\"15\""),
                ("exportPlainCSVToolStripMenuItem", ",JA1ABC,15,"),
                ("exportLogSearchFormatToolStripMenuItem", "2026-08-08;1300;15;CW;JA1ABC"),
                ("exportSummaryToolStripMenuItem", "Score: " + _main.ContestDataProvider.Score),
                ("zoneCheckToolStripMenuItem", "JA1ABC       15    rcvd zone 14, JA is zone 25"),
                ("exportErrorsAndWarningsToolStripMenuItem", "K1ZZ         dupe"),
                ("morseRunnerDatabaseToolStripMenuItem", "JA1ABC,14"),
                ("callsignCheckToolStripMenuItem", "JA1ABC       not in SCP"),
                ("sendCabrilloToSCPToolStripMenuItem", "JA1ABC"),
                ("sendCabrilloToSCPToolStripMenuItem", "3V8SS"),   // master.scp's
                ("contestListToFileToolStripMenuItem", "VHF-QRB-LOC"),
            };
            foreach (var job in jobs)
            {
                Click(job.item, F(job.item + ".txt"));
                Assert.Contains(job.text, File.ReadAllText(F(job.item + ".txt")));
            }
            Assert.DoesNotContain("K1ZZ", File.ReadAllText(F("zoneCheckToolStripMenuItem.txt")));
            Assert.DoesNotContain("K1ZZ", File.ReadAllText(F("callsignCheckToolStripMenuItem.txt")));
        }

        [Fact]
        public void WindowLayoutSavedIsLoadedAgain()
        {
            Open("CQ-WW-CW", "ww.dxn");
            _main.ShowWindow("FrmRate");
            Form rate = _main.MdiChildren.Single(f => f.Name == "FrmRate");
            rate.Location = new System.Drawing.Point(123, 45);
            Click("saveWindowLayoutToolStripMenuItem", F("l.dxl"));
            rate.Close();
            Application.DoEvents();

            Click("loadWindowLayoutToolStripMenuItem", F("l.dxl"));
            rate = _main.MdiChildren.Single(f => f.Name == "FrmRate");
            Assert.Equal(new System.Drawing.Point(123, 45), rate.Location);
        }

        [Fact]
        public void MergeAddsTheOtherLogsNewQSOsAndCleanRewritesTheFile()
        {
            Open("CQ-WW-CW", "a.dxn", "K1ZZ 20 CW 1200 5", "W1AW 20 CW 1205 5");
            Open("CQ-WW-CW", "b.dxn", "K1ZZ 20 CW 1200 5", "JA1ABC 15 CW 1300 25");
            Click("mergeLogsToolStripMenuItem", F("a.dxn"));
            Assert.Equal(new[] { "K1ZZ", "JA1ABC", "W1AW" }, _main.ContestDataProvider.QSOList.Select(q => q.Callsign));
            Assert.Equal(3, QSOsInFile("b.dxn"));

            _main.ContestDataProvider.LogFile.WriteQSO(new DXQSO(_main.ContestDataProvider.activeContest) { IDQSO = 9, Callsign = "STALE" }.ConvertToDALSQL());
            Click("cleanLogToolStripMenuItem", null);
            Assert.Equal(3, QSOsInFile("b.dxn"));
        }

        [Fact]
        public void TargetFileExportedIsWhatTheProjectedScoreComparesWith()
        {
            Open("CQ-WW-CW", "ww.dxn", "K1ZZ 20 CW 1200 5", "JA1ABC 15 CW 1300 25", "W1AW 20 CW 1310 5");
            Assert.Null(_main.ContestDataProvider.GetOBFInfo(12));
            Click("exportATargetFileToolStripMenuItem", F("t.tgt"));
            Click("loadATargetFileToolStripMenuItem", F("t.tgt"));
            ContestData cdata = _main.ContestDataProvider;
            Assert.Equal("DL1AAA CQ-WW-CW", cdata.OBFInfoList[0].TITLE);
            Assert.Equal(1, cdata.GetOBFInfo(12).QSO);
            Assert.Equal(3, cdata.GetFinalOBFInfo().QSO);
            Assert.Equal(13, cdata.GetFinalOBFInfo().HOUR);

            File.WriteAllText(F("bad.tgt"), "no target here\r\n");
            Assert.Throws<FormatException>(() => FrmMain.ReadTargetFile(F("bad.tgt")));
        }

        [Fact]
        public void EntryLineClockFollowsTheMinutesAfterASecondLogIsOpened()
        {
            Open("CQ-WW-CW", "a.dxn");
            Open("CQ-WW-CW", "b.dxn");
            DXQSO entry = _main.panelQSO.GetLogEntryLine(10).ActualQSO;
            entry.QSOTime = new DateTime(2026, 8, 8, 12, 0, 0, DateTimeKind.Utc);
            // the minute tick comes from a timer thread, as the scheduler's timer gives it
            var tick = System.Threading.Tasks.Task.Run(() => typeof(Scheduler).GetMethod("Tick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(_main.scheduler, new object[] { null }));
            while (!tick.IsCompleted)
                Application.DoEvents();
            Assert.True(DateTime.UtcNow - entry.QSOTime < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void UpdateContestReopensTheLogWithTheDefinitionReadAgain()
        {
            Open("CQ-WW-CW", "ww.dxn", "K1ZZ 20 CW 1200 5");
            ContestDefinition before = _main.ContestDataProvider.activeContest;
            Click("updateContestToolStripMenuItem", null);
            Assert.NotSame(before, _main.ContestDataProvider.activeContest);
            Assert.Single(_main.ContestDataProvider.QSOList);
        }
    }
}
