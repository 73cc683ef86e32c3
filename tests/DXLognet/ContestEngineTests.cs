using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DXLog.net;
using DXLogCalculators;
using DXLogDAL;
using Xunit;

namespace Tests.DXLognet
{
    /// <summary>
    /// The contest engine as FrmMain drives it: a shipped contest definition loaded in the order
    /// FrmMain.OpenContestFile uses, a ContestData on a log file in a temporary folder.
    /// </summary>
    public class ContestEngineTests : IDisposable
    {
        static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        // A program folder of its own: the shipped Database files and the given extra ones.
        string TempApp(params string[] nameAndText)
        {
            string db = Directory.CreateDirectory(Path.Combine(_dir, "Database")).FullName;
            foreach (string f in Directory.GetFiles(Path.Combine(AppPath, "Database")))
                File.Copy(f, Path.Combine(db, Path.GetFileName(f)), true);
            for (int i = 0; i < nameAndText.Length; i += 2)
                File.WriteAllText(Path.Combine(db, nameAndText[i]), nameAndText[i + 1]);
            return _dir + "/";
        }

        static ContestDefinition Load(string appPath, string cfg, DALHeader header)
        {
            DBLoader loader = new DBLoader(AppPath, @"Database\", "CTY", "CTY.DAT");
            DXCCSearcher searcher = new DXCCSearcher(loader.DXCCList, loader.DXCCPrefixList, loader.DXCCExceptionList);
            ContestDefinition cdef = new ContestDefinition(appPath, Path.Combine(appPath, "Database", cfg), false, false);
            cdef.DalHeader = header;
            cdef.LoadDatabaseFiles(1, loader, searcher);
            searcher.UseARRLList = cdef.cdata.dxcc_db_use_arrl_list;
            cdef.SetMyDXCC(header);
            cdef.LoadDatabaseFiles(2, loader, searcher);
            cdef.LoadDatabaseFiles(3, loader, searcher);
            return cdef;
        }

        static DXQSO QSO(ContestDefinition cdef, string call, decimal kHz, string minute, string exchange, int nr = 0, string recinfo = "")
        {
            return new DXQSO(cdef)
            {
                Callsign = call, Frequency_kHz = kHz, Band = cdef.GetBandFromFreq(kHz), Mode = cdef.cdata.Modes[0],
                QSOTime = new DateTime(2026, 11, 28, 0, int.Parse(minute), 0, DateTimeKind.Utc),
                Sent = "599", Nr = nr, Rcvd = "599 " + exchange, RecInfo = recinfo
            };
        }

        // DL1AAA (zone 14, EU) in the CQ WW: K1AR 3 points, zone 05 and K new; K1ZZ 3, nothing
        // new; DL2CC 0 (own country), DL new; G3TXF 1 (same continent), G new; K1AR again on 20
        // a dupe; K1AR on 15 3, zone 05 and K new there. 10 points x 7 multipliers = 70.
        ContestData CQWWLog(out ContestDefinition cdef, string logFile)
        {
            DALHeader header = new DALHeader { Callsign = "DL1AAA", Exchange = "14", ContestName = "CQ-WW-CW", ContestCategory = "Single operator" };
            cdef = Load(AppPath, "CQWWCW.cfg", header);
            ContestData cd = new ContestData(cdef, header);
            cd.OpenLog(logFile);
            cd.AddQSO(QSO(cdef, "K1AR", 14025, "1", "05"));
            cd.AddQSO(QSO(cdef, "K1ZZ", 14026, "2", "05"));
            cd.AddQSO(QSO(cdef, "DL2CC", 14027, "3", "14"));
            cd.AddQSO(QSO(cdef, "G3TXF", 14028, "4", "14"));
            cd.AddQSO(QSO(cdef, "K1AR", 14029, "5", "05"));
            cd.AddQSO(QSO(cdef, "K1AR", 21025, "6", "05"));
            return cd;
        }

        [Fact]
        public void LoggedQSOsScoreByTheContestRules()
        {
            ContestData cd = CQWWLog(out ContestDefinition cdef, Path.Combine(_dir, "ww.dxn"));
            Assert.Equal(new[] { 3, 3, 0, 1, 0, 3 }, cd.QSOList.Select(q => q.Points));
            Assert.Equal(new[] { 3, 0, 3, 2, 0, 3 }, cd.QSOList.Select(q => q.MultKey));
            Assert.Equal("05 K", cd.QSOList[0].Mult);
            Assert.True(cd.QSOList[4].DoubleQSO);
            Assert.Equal(10, cd.SummaryTableData["TOTAL"].Points);
            Assert.Equal(7, cd.SummaryTableData["TOTAL"].Mult);
            Assert.Equal(70, cd.Score);
            cd.CloseLog();
        }

        // CQ WW's defaults: multi-single keeps the 10-minute rule (run and multiplier station),
        // multi-two counts band changes (8 an hour), multi-multi and single operators have none.
        [Theory]
        [InlineData("Multi-operator, single transmitter", false, true, true, 0)]
        [InlineData("Multi-operator, two transmitters", true, false, false, 8)]
        [InlineData("Multi-operator, multi-transmitter", false, false, false, 0)]
        [InlineData("Single operator", false, false, false, 0)]
        public void MultiOpRulesFollowTheCategory(string category, bool counter, bool rule10, bool multStation, int allowed)
        {
            DALHeader header = new DALHeader { Callsign = "DL1AAA", Exchange = "14", ContestName = "CQ-WW-CW", ContestCategory = category };
            ContestData cd = new ContestData(Load(AppPath, "CQWWCW.cfg", header), header);
            Assert.Equal(new object[] { counter, rule10, multStation, allowed }, new object[] { cd.MultiOpBC_Enabled, cd.MultiOp10_Enabled, cd.MultiOp10_Multiplier, cd.BC[0].Allowed });
        }

        [Fact]
        public void BandChangesOfAStationAreTimedAndCountedFromItsQSOs()
        {
            DALHeader header = new DALHeader { Callsign = "DL1AAA", Exchange = "14", ContestName = "CQ-WW-CW", ContestCategory = "Multi-operator, single transmitter" };
            ContestDefinition cdef = Load(AppPath, "CQWWCW.cfg", header);
            ContestData cd = new ContestData(cdef, header);
            foreach (var (call, kHz, stn) in new[] { ("K1AR", 14025m, "R"), ("K1ZZ", 21025m, "R"), ("JA1XXX", 7025m, "M") })
            {
                DXQSO q = QSO(cdef, call, kHz, "0", "05");
                q.QSOTime = DateTime.UtcNow;
                q.Stn = stn;
                cd.AddQSO(q);
            }
            // The run station came to 15 m just now: it waits to leave it; the multiplier station
            // keeps its own band (40 m).
            Assert.Equal(new[] { "15", "WAIT", "OK", "40" }, new[] { cd.BC[0].Band, cd.GetTimer_AvailableQSY("R", "20", "CW"),
                cd.GetTimer_AvailableQSY("R", "15", "CW"), cd.BC[1].Band });
            Assert.Equal(1, cd.BC[0].Changes);
        }

        [Fact]
        public void DupeIsPerTheDefinitionsRule()
        {
            ContestData cd = CQWWLog(out ContestDefinition cdef, Path.Combine(_dir, "ww.dxn"));
            DateTime t = new DateTime(2026, 11, 28, 1, 0, 0, DateTimeKind.Utc);
            Assert.Equal(5, cd.CheckDoubleQSO(0, "K1AR", 1, "20", "CW", "05", "", t, true));
            Assert.Equal(0, cd.CheckDoubleQSO(0, "K1AR", 1, "40", "CW", "05", "", t, true));
            Assert.True(cd.CheckCallWorked("K1ZZ", 1, "20", "CW", t, "05", ""));
            DXQSO ja = QSO(cdef, "JA1XXX", 14030, "7", "25");
            cd.CalculateMultipliers(ja, false, false);
            Assert.Equal((int)(Contest.MultType.Multi1 | Contest.MultType.Multi2), cd.CheckMultipliers(ja));
            cd.CloseLog();
        }

        [Fact]
        public void EditDeleteAndReopenKeepLogAndScoreInStep()
        {
            string log = Path.Combine(_dir, "ww.dxn");
            ContestData cd = CQWWLog(out ContestDefinition cdef, log);
            // Without the first K1AR, K1ZZ brings zone 05 and K, and K1AR on 20 is no dupe: still
            // 10 points x 7.
            cd.DeleteQSO(1);
            Assert.Equal("K1ZZ", cd.QSOList[0].Callsign);
            Assert.Equal(1, cd.QSOList[0].IDQSO);
            Assert.False(cd.QSOList[3].DoubleQSO);
            Assert.Equal(70, cd.Score);
            // DL2CC becomes JA1XXX (zone 25): 3 points more, zone 25 and JA new: 13 x 8.
            DXQSO edited = new DXQSO(cdef, cd.QSOList[1]) { Callsign = "JA1XXX", Rcvd = "599 25" };
            cd.UpdateQSO(edited);
            Assert.Equal(104, cd.Score);
            cd.CloseLog();

            ContestData reopened = new ContestData(cdef, cd.dalHeader);
            reopened.OpenLog(log);
            Assert.Equal(cd.QSOList.Select(q => q.Callsign), reopened.QSOList.Select(q => q.Callsign));
            Assert.Equal(104, reopened.Score);
            reopened.CloseLog();
        }

        [Fact]
        public void SerialNumbersFollowQSONumberRule()
        {
            DALHeader header = new DALHeader { Callsign = "DL1AAA", ContestName = "CQ-WPX-CW", ContestCategory = "Single operator" };
            ContestDefinition cdef = Load(AppPath, "CQWPXCW.cfg", header);
            ContestData cd = new ContestData(cdef, header);
            Assert.Equal(1, cd.GetActiveQSONumber(1, "20", "CW", 1));
            cd.AddQSO(QSO(cdef, "K1AR", 14025, "1", "1", cd.GetActiveQSONumber(1, "20", "CW", 1)));
            cd.AddQSO(QSO(cdef, "K1ZZ", 7025, "2", "2", cd.GetActiveQSONumber(1, "40", "CW", 1)));
            // QSO_NUMBER=ALL: one sequence over all bands.
            Assert.Equal(3, cd.GetActiveQSONumber(1, "15", "CW", 1));
            int reserved = cd.QSONumberServer.ReserveQSONumber(1, "20", "CW");
            Assert.Equal(3, reserved);
            Assert.Equal(4, cd.GetActiveQSONumber(1, "20", "CW", 1));
            Assert.Equal(3, cd.QSONumberServer.CancelReservation(1, "20", "CW", reserved));
            // K1 once, 3 points on 20 and 6 on 40 between continents.
            Assert.Equal(new[] { 3, 6 }, cd.QSOList.Select(q => q.Points));
            Assert.Equal(9, cd.Score);
        }

        [Fact]
        public void ExchangeIsGuessedFromPrefillFileAndCountryFile()
        {
            string app = TempApp("ZONES.TXT", "# call zone\r\nK6XX 04\r\n", "ZONE.cfg", File.ReadAllText(Path.Combine(AppPath, "Database", "CQWWCW.cfg"))
                + "DB_FILE1=ZONES.TXT\r\nDB_FILE1_TYPE=TXT\r\nDB_FILE1_COL_RCVD=1\r\n");
            DALHeader header = new DALHeader { Callsign = "DL1AAA", ContestCategory = "Single operator" };
            ContestDefinition cdef = Load(app, "ZONE.cfg", header);
            // the prefill file loads on its own thread and then joins the check-partial list
            for (int i = 0; i < 250 && (cdef.dbFile[0] == null || !cdef.SearchSCPForN1Call("K6XY", false).Contains("K6XX")); i++)
                System.Threading.Thread.Sleep(20);

            string rcvd = "599 ", recinfo = "", recinfo2 = "", recinfo3 = "";
            DXQSO k6 = new DXQSO(cdef) { Callsign = "K6XX" };
            cdef.ExchangeGuess(k6, cdef.FindDXCC("K6XX"), ref rcvd, ref recinfo, ref recinfo2, ref recinfo3);
            Assert.Equal("599 04", rcvd);
            rcvd = "599 ";
            DXQSO ja = new DXQSO(cdef) { Callsign = "JA1XXX" };
            cdef.ExchangeGuess(ja, cdef.FindDXCC("JA1XXX"), ref rcvd, ref recinfo, ref recinfo2, ref recinfo3);
            Assert.Equal("599 25", rcvd);
            // The prefill calls join the check-partial list.
            Assert.Contains("K6XX", cdef.SearchSCPForN1Call("K6XY", false));
        }

        [Fact]
        public void ADIFCabrilloAndTextExportsGoOutAndBackIn()
        {
            ContestData cd = CQWWLog(out ContestDefinition cdef, Path.Combine(_dir, "ww.dxn"));
            string adif = Path.Combine(_dir, "ww.adi");
            new ADIFWorker().ExportADIFFile(adif, cd, false, false, false, false, DateTime.MinValue, DateTime.MaxValue, false, "", "");
            ContestData imported = new ContestData(cdef, cd.dalHeader);
            foreach (DXQSO q in new ADIFWorker().ImportADIFFile(adif, imported, ""))
                imported.AddQSO(q);
            Assert.Equal(cd.QSOList.Select(q => q.Callsign + q.Band + q.Rcvd4), imported.QSOList.Select(q => q.Callsign + q.Band + q.Rcvd4));
            Assert.Equal(70, imported.Score);
            // some loggers write all records on one line
            string[] lines = File.ReadAllLines(adif);
            int eoh = Array.IndexOf(lines, "<EOH>");
            File.WriteAllLines(adif, lines.Take(eoh + 1).Concat(new[] { string.Join("", lines.Skip(eoh + 1)) }));
            Assert.Equal(cd.QSOList.Select(q => q.Callsign), new ADIFWorker().ImportADIFFile(adif, imported, "").Select(q => q.Callsign));

            string line = cdef.CreateCabrilloLineFromQSO(cd.dalHeader, cd.QSOList[0], null);
            Assert.StartsWith("QSO: 14025 CW 2026-11-28 0001 DL1AAA", line);
            int nr = 0;
            bool bad = false;
            DXQSO back = cdef.CreateQSOFromCabrilloLine(cd.dalHeader, line.Substring(4), ref nr, ref bad);
            Assert.False(bad);
            Assert.Equal(new object[] { "K1AR", "20", 14025M, "599 05", cd.QSOList[0].QSOTime }, new object[] { back.Callsign, back.Band, back.Frequency_kHz, back.Rcvd, back.QSOTime });

            string txt = Path.Combine(_dir, "ww.txt");
            new TextWorker().ExportTextFile(txt, cd);
            string[] first = File.ReadAllLines(txt)[2].Split('\t');
            Assert.Equal(new[] { "K1AR", "3", "05", "K", "K1" }, new[] { first[2], first[16], first[17], first[18], first[20] });
            cd.CloseLog();
        }

        [Fact]
        public void QTCLineGoesOutAndBackIn()
        {
            DALHeader header = new DALHeader { Callsign = "K1AR", ContestName = "WAE-CW", ContestCategory = "Single operator" };
            ContestDefinition cdef = Load(AppPath, "WAECW.cfg", header);
            ContestData cd = new ContestData(cdef, header);
            cd.AddQSO(QSO(cdef, "DL2CC", 3525, "1", "1", 1));
            cd.AddQSO(QSO(cdef, "G3TXF", 14025, "2", "2", 2));
            // DL on 80 counts 4, G on 20 counts 2.
            Assert.Equal(6, cd.SummaryTableData["TOTAL"].Mult);
            QTCData qtc = new QTCData(cd.QSOList[0]) { IDQTC = 1, Group = 1, Number = 1, Callsign = "G3TXF", Band = "20", Freq = 14025, Mode = "CW",
                Time = new DateTime(2026, 11, 28, 0, 10, 0, DateTimeKind.Utc), IsSentQTC = true };
            string line = cdef.CreateCabrilloQTCLineFromQTC(qtc);
            Assert.Contains("DL2CC", line);
            QTCData back = cdef.CreateQTCFromCabrilloLine(line.Substring(4));
            Assert.Equal(new object[] { "G3TXF", "DL2CC", "001", "0001" }, new object[] { back.Callsign, back.QTCCallsign, back.QTCSerial, back.QTCTime });
        }

        [Fact]
        public void RatesAndDistanceOverALog()
        {
            DALHeader header = new DALHeader { Callsign = "DL1AAA", ContestName = "VHF-QRB-LOC", ContestCategory = "Single operator", GridSquare = "JO62QM" };
            ContestDefinition cdef = Load(AppPath, "VHFLOC.cfg", header);
            ContestData cd = new ContestData(cdef, header);
            cd.AddQSO(QSO(cdef, "G4BUO", 144300, "1", "1", 1, "IO91WM"));
            cd.AddQSO(QSO(cdef, "OK1RF", 144300, "2", "2", 2, "JO70FD"));
            cd.AddQSO(QSO(cdef, "OL4A", 144300, "3", "3", 3, "JO70AA"));
            // One point per km; IO91 and JO70 are the squares worked.
            Assert.Equal(new[] { 929, 275, 282 }, cd.QSOList.Select(q => q.Points));
            Assert.Equal((929 + 275 + 282) * 2, cd.Score);
            cd.ActiveR1Band = "144";
            RateCalculator rate = new RateCalculator(cd, -1, 60, string.Empty, string.Empty);
            Assert.Equal("G4BUO IO91WM 929km", rate.odx);
        }

        [Theory]
        [InlineData(new[] { 5, 8, 30, 70 }, 3, 12)]
        [InlineData(new[] { 15, 59 }, 2, 0)]
        [InlineData(new[] { 65, 120 }, 0, 0)]
        public void RatesCountTheQSOsOfTheLastHourAndTheLastTenMinutes(int[] minutesAgo, int lastHour, int last10MinPerHour)
        {
            DALHeader header = new DALHeader { Callsign = "DL1AAA", Exchange = "14", ContestName = "CQ-WW-CW", ContestCategory = "Single operator" };
            ContestDefinition cdef = Load(AppPath, "CQWWCW.cfg", header);
            ContestData cd = new ContestData(cdef, header);
            string[] calls = { "K1AR", "K1ZZ", "G3TXF", "OH2BH" };
            for (int i = 0; i < minutesAgo.Length; i++)
            {
                DXQSO q = QSO(cdef, calls[i], 14025, "0", "05");
                q.QSOTime = DateTime.UtcNow.AddMinutes(-minutesAgo[i]);
                cd.AddQSO(q);
            }
            // Ten minutes' QSOs are shown as an hourly rate (times 6).
            RateCalculator rate = new RateCalculator(cd, -1, 60, string.Empty, string.Empty);
            Assert.Equal(new double[] { lastHour, last10MinPerHour }, new[] { rate.rate_lastHour, rate.rate_last10min });
        }

        [Fact]
        public void RatesOverQSOsInAModeTheContestDoesNotList()
        {
            DALHeader header = new DALHeader { Callsign = "DL1AAA", Exchange = "14", ContestName = "CQ-WW-CW", ContestCategory = "Single operator" };
            ContestDefinition cdef = Load(AppPath, "CQWWCW.cfg", header);
            ContestData cd = new ContestData(cdef, header);
            DateTime time = DateTime.UtcNow.AddMinutes(-1);
            foreach (string call in new[] { "K1AR", "K1ZZ" })
            {
                DXQSO q = QSO(cdef, call, 14250, "0", "05");
                q.Mode = "SSB";
                q.QSOTime = time;
                cd.AddQSO(q);
            }
            Assert.Equal(2, new RateCalculator(cd, -1, 60, string.Empty, string.Empty).rate_lastHour);
        }

        [Theory]
        [InlineData("QSOWithDupes", 5, 1)]
        [InlineData("QSOWithoutDupes", 4, 1)]
        [InlineData("Dupes", 1, 0)]
        public void StatisticsCountEachBandsQSOsPerHour(string displayType, int on20, int on15)
        {
            // The statistics window's table by band (all bands, detailed), without its chart.
            ContestData cd = CQWWLog(out ContestDefinition cdef, Path.Combine(_dir, "ww.dxn"));
            FrmStatistics stats = new FrmStatistics(cd);
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            typeof(FrmStatistics).GetField("_filterBand", flags).SetValue(stats, "ALLD");
            System.Reflection.FieldInfo type = typeof(FrmStatistics).GetField("selectedDispType", flags);
            type.SetValue(stats, Enum.Parse(type.FieldType, displayType));
            var table = (System.Data.DataTable)typeof(FrmStatistics).GetMethod("CreateDataTable", flags).Invoke(stats, null);
            decimal Count(string band) => (decimal)table.Rows.Cast<System.Data.DataRow>().Single(r => (string)r["Name"] == "00" && (string)r["Day"] == "0" && (string)r["Band"] == band)["Value"];
            Assert.Equal(new decimal[] { on20, on15 }, new[] { Count("20"), Count("15") });
            stats.Dispose();
            cd.CloseLog();
        }

        [Fact]
        public void MultiplierCountsAsOftenAsItsRepeatRule()
        {
            string app = TempApp("R.cfg", File.ReadAllText(Path.Combine(AppPath, "Database", "CQWPXCW.cfg")) + "MULT1_REPEAT=K1[2]\r\n");
            DALHeader header = new DALHeader { Callsign = "DL1AAA", ContestCategory = "Single operator" };
            ContestDefinition cdef = Load(app, "R.cfg", header);
            ContestData cd = new ContestData(cdef, header);
            foreach (string call in new[] { "K1AR", "K1ZZ", "K1XX", "DL2CC", "DL2DD" })
                cd.AddQSO(QSO(cdef, call, 14025, "1", "1"));
            Assert.Equal(new[] { 1, 1, 0, 1, 0 }, cd.QSOList.Select(q => q.MultKey));
        }

        [Theory]
        [InlineData("ALL", 2, "40", "SSB", 0, 0, 0)]
        [InlineData("PER_BAND", 2, "40", "SSB", 0, 2, 0)]
        [InlineData("PER_MODE", 2, "40", "SSB", 0, 0, 1)]
        [InlineData("PER_PERIOD_BAND_MODE", 2, "40", "SSB", 1, 2, 1)]
        [InlineData("PER_BAND", 1, "6", "CW", 0, -1, 0)]
        [InlineData("PER_PERIOD", 5, "40", "CW", -1, 0, 0)]
        public void MultiplierSlotFollowsTheCountRule(string count, int period, string band, string mode, int p, int b, int m)
        {
            ContestDefinition cdef = new ContestDefinition(AppPath, Path.Combine(AppPath, "Database", "CQWWCW.cfg"), false, false);
            cdef.cdata.Modes = new[] { "CW", "SSB" };
            cdef.cdata.periodNumber = 2;
            Assert.Equal(new[] { p, b, m }, cdef.GetNewMultKeyFilter(period, band, mode, count));
        }

        [Theory]
        [InlineData(1800, "160", "160m")]
        [InlineData(2000, "160", "160m")]
        [InlineData(2000.1, "??", "")]
        [InlineData(14350, "20", "20m")]
        [InlineData(144300, "144", "2m")]
        public void BandFromFrequencyAtTheEdges(double kHz, string band, string adif)
        {
            ContestDefinition cdef = new ContestDefinition(AppPath, Path.Combine(AppPath, "Database", "CQWWCW.cfg"), false, false);
            Assert.Equal(band, cdef.GetBandFromFreq((decimal)kHz));
            Assert.Equal(adif, cdef.GetADIFBandFromFreq((decimal)kHz));
        }

        [Theory]
        [InlineData("PFX_AREA", "W1AW/4", "K", "K4")]
        [InlineData("WPX", "YT2000A", "", "YT2000")]
        [InlineData("NONE", "K1AR", "05", "")]
        [InlineData("CUSTOM_MULT_LIST", "K1AR", "MA", "Massachusetts")]
        [InlineData("CUSTOM_MULT_LIST", "K1AR", "XX", "")]
        [InlineData("REMOVE_DXCC", "K1AR", "ON*Belgium", "ON")]
        [InlineData("LETTER1", "K1AR", "12AB3", "A")]
        [InlineData("LASTLETTER", "K1AR", "12AB3", "B")]
        [InlineData("VALUE", "K1AR", "05", "05")]
        [InlineData("DXCC", "K1AR", "05", "K")]
        [InlineData("VALUE:x2", "K1AR", "05", "X2")]
        public void MultiplierExceptionTypes(string type, string call, string value, string mult)
        {
            DXCC dxcc = new DXCC { MainPrefix = "K" };
            var custom = new Dictionary<string, string> { { "MA", "Massachusetts" } };
            Assert.Equal(mult, new MultException("ALL", type).GetMult(new DXQSO(null) { Callsign = call }, dxcc, custom, value));
        }

        // A definition with one POINTS_TYPE, in a temporary Database folder.
        ContestDefinition PointsContest(string pointsLines, DALHeader header)
        {
            string app = TempApp("PTS.TXT", "52N13E;MA=4\r\n52N13E;NH=2\r\n",
                "P.cfg", "CONTESTNAME=P\r\nBANDS=20;144\r\nMODES=CW\r\nFIELD_RECINFO_TYPE=GRID\r\n" + pointsLines.Replace("\n", "\r\n") + "\r\n");
            return Load(app, "P.cfg", header);
        }

        [Theory]
        [InlineData("POINTS_TYPE=CALC\nPOINTS_FIELD_BAND_MODE=DEST->CONT:NA;20;CW;5", "K1AR", "", 5)]
        [InlineData("POINTS_TYPE=CALC\nPOINTS_FIELD_BAND_MODE=DEST->CONT:NA;40;CW;5", "K1AR", "", -1)]
        [InlineData("POINTS_TYPE=QRB", "G4BUO", "IO91WM", 929)]
        [InlineData("POINTS_TYPE=QRB+GRIDP2", "G4BUO", "IO91WM", 9)]
        [InlineData("POINTS_TYPE=QRB+CALCF\nPOINTS_CALC_F=ALL;VALUE*2", "G4BUO", "IO91WM", 1858)]
        [InlineData("POINTS_TYPE=QRB+CALCF\nPOINTS_CALC_F=ALL;VALUE{XYZ:1}*2", "G4BUO", "IO91WM", -1)]
        [InlineData("POINTS_TYPE=RAEM", "UA9BA", "66N40E", 25)]
        [InlineData("POINTS_TYPE=FROM_TABLE(PTS.TXT;STR;EXCHANGE;RECINFO)", "K1AR", "MA", 4)]
        public void PointsTypes(string pointsLines, string call, string recinfo, int points)
        {
            DALHeader header = new DALHeader { Callsign = "DL1AAA", Exchange = "52N13E", GridSquare = "JO62QM", ContestCategory = "Single operator" };
            ContestDefinition cdef = PointsContest(pointsLines, header);
            DXQSO qso = new DXQSO(cdef) { Callsign = call, Band = "20", Mode = "CW", Rcvd = "599 ", RecInfo = recinfo };
            qso.QSODXCC = cdef.FindDXCC(call);
            Assert.Equal(points, cdef.CalculateQSOPoints(qso));
        }
    }
}
