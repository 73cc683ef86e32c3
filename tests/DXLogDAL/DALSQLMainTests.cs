using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DXLogDAL;
using Xunit;

namespace Tests.DXLogDAL
{
    public class DALSQLMainTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private string Log => Path.Combine(_dir, "contest.dxl");

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        private static DALSQLQSO Qso(int id, string call)
        {
            return new DALSQLQSO
            {
                IDQSO = id, Band = "20", Period = 1, Frequency = 14025.5, Mode = "CW", Callsign = call,
                QSOTime = new DateTime(2026, 11, 28, 12, id, 0, DateTimeKind.Utc), Timestamp = new DateTime(2026, 11, 28, 12, id, 1, DateTimeKind.Utc),
                Sent = "599", Nr = id, Rcvd = "599", RecInfo = "14", Stn = "RUN1", OriginStnID = "RUN1", OriginIDQSO = id,
                QSOGuid = Guid.NewGuid(), Operator = "DL1ABC", Points = 3, Mult1 = "DL", DXCC = "DL", CQZone = "14", ITUZone = "28", MultKey = 1
            };
        }

        [Fact]
        public void ANewLogKeepsItsHeaderMessagesAndLayouts()
        {
            DALHeader header = new DALHeader { Callsign = "DL1ABC", CQZone = "14", AddressCountry = "Germany", ContestName = "CQWWCW", CWMessage1 = "CQ TEST", SP_CWMessageINS = "{MYCALL}" };
            header.SetCustomParameter("SentSerial", 12);
            header.FormLayoutList.Add(new CustomFormLayoutClass { FormID = 3, FormLayout = new DALHeader.StructFormLayout { State = true, LocX = 10, LocY = 20, FontName = "Courier", FontSize = 9, Width = 300, Height = 200, Flag = "1", TitleBarColor = "2", FixedSize = 1, ColorFlags = Enumerable.Range(0, 20).ToArray() } });
            DALSQLMain log = new DALSQLMain(Log);
            log.WriteHeader(header);
            header.Callsign = "DL2XYZ";
            log.WriteHeader(header, "Callsign");
            log.Close();

            log = new DALSQLMain(Log);
            DALHeader back = log.ReadHeader();
            log.Close();
            Assert.Equal("DL2XYZ", back.Callsign);
            Assert.Equal("14", back.CQZone);
            Assert.Equal("Germany", back.AddressCountry);
            Assert.Equal("CQWWCW", back.ContestName);
            Assert.Equal("CQ TEST", back.CWMessage1);
            Assert.Equal("{MYCALL}", back.SP_CWMessageINS);
            Assert.Equal(12, back.GetCustomParameter("SentSerial", 0));
            CustomFormLayoutClass layout = Assert.Single(back.FormLayoutList);
            Assert.Equal(3, layout.FormID);
            Assert.Equal(300, layout.FormLayout.Width);
            Assert.Equal("Courier", layout.FormLayout.FontName);
            Assert.Equal(1, layout.FormLayout.FixedSize);
            Assert.Equal(19, layout.FormLayout.ColorFlags[19]);
        }

        [Fact]
        public void QSOsAreLoggedReadAndDeleted()
        {
            DALSQLMain log = new DALSQLMain(Log);
            Assert.Equal(0, log.MaxIDQSO());
            DALSQLQSO first = Qso(1, "K1AB");
            log.WriteQSO(first);
            log.WriteBulkQSOS(new List<DALSQLQSO> { Qso(2, "JA1XX"), Qso(3, "VK2YY") }, true, false);
            first.Callsign = "K1ABC";
            log.WriteQSO(first);
            Assert.True(log.CalcDataExists());

            List<DALSQLQSO> all = log.ReadAllQSO();
            Assert.Equal(new[] { "K1ABC", "JA1XX", "VK2YY" }, all.Select(q => q.Callsign));
            Assert.Equal(3, log.MaxIDQSO());
            DALSQLQSO read = log.ReadQSO(1);
            Assert.Equal(first.QSOGuid, read.QSOGuid);
            Assert.Equal(first.QSOTime, read.QSOTime);
            Assert.Equal(14025.5, read.Frequency);
            Assert.Equal(-1, read.RecFileIndex);
            Assert.Null(log.ReadQSO(9));

            log.DeleteQSOData();
            Assert.Empty(log.ReadAllQSO());
            Assert.False(log.CalcDataExists());
            log.WriteQSOCalcData(Qso(2, "JA1XX"));
            Assert.True(log.CalcDataExists());
            log.Close();
        }

        [Fact]
        public void QTCsSkedsAndMultPlanAreKept()
        {
            DALSQLMain log = new DALSQLMain(Log);
            DALSQLQTC qtc = new DALSQLQTC { IDQTC = 1, Frequency = 7012, Band = "40", Mode = "CW", DataTime = new DateTime(2026, 8, 8, 10, 0, 0), Callsign = "DK0XX", Group = "1", Number = "10", QTCTime = "0955", QTCCall = "OK1AA", QTCSerial = "123", QTCBand = "40", OriginSTNID = "RUN1", OriginIDQTC = 1, IsSentQTC = true };
            log.WriteQTC(qtc);
            qtc.QTCCall = "OK1AB";
            log.WriteBulkQTC(new List<DALSQLQTC> { qtc });
            DALSQLQTC qtcBack = Assert.Single(log.ReadAllQTC());
            Assert.Equal("OK1AB", qtcBack.QTCCall);
            Assert.True(qtcBack.IsSentQTC);

            DALSQLSKED sked = new DALSQLSKED { Callsign = "W1AW", SkedTime = new DateTime(2026, 8, 8, 14, 30, 0), Frequency = 14020, Mode = "CW", Comments = "on 20" };
            log.WriteSKED(sked);
            log.WriteSKED(new DALSQLSKED { Callsign = "G3XX", SkedTime = new DateTime(2026, 8, 8, 13, 0, 0), Frequency = 7010, Mode = "CW", Comments = "" });
            Assert.Equal(new[] { "G3XX", "W1AW" }, log.ReadAllSkeds().Select(s => s.Callsign));
            log.RemoveSKED(log.ReadAllSkeds()[1]);
            Assert.Equal("G3XX", Assert.Single(log.ReadAllSkeds()).Callsign);

            log.WriteMultPlanList(new List<DALSQLMultPlan> { new DALSQLMultPlan { MultNumber = 1, MultID = "DL", Band = "20" }, new DALSQLMultPlan { MultNumber = 1, MultID = "F", Band = "20" } });
            log.WriteMultPlan(new DALSQLMultPlan { MultNumber = 1, MultID = "DL", Band = "20" });
            Assert.Equal(2, log.ReadAllMultPlan().Count);
            log.DeleteMultPlan(new DALSQLMultPlan { MultNumber = 1, MultID = "F", Band = "20" });
            Assert.Equal("DL", Assert.Single(log.ReadAllMultPlan()).MultID);
            log.DeleteCompleteMultPlan();
            Assert.Empty(log.ReadAllMultPlan());
            log.Close();
        }

        [Fact]
        public void NotesAndGabLinesGoToSideFiles()
        {
            DALSQLMain log = new DALSQLMain(Log);
            log.WriteNote("antenna 2 down");
            log.WriteNote("back up");
            Assert.Equal(new[] { "#", "# Notes file generated by DXLog.net", "#", "antenna 2 down", "back up" }, File.ReadAllLines(Log + ".not"));
            log.ClearNote();
            Assert.False(File.Exists(Log + ".not"));

            Assert.Empty(log.ReadGab());
            log.WriteGab(new List<string> { "RUN1: QRV 40?" });
            log.WriteGab(new List<string> { "MULT: ok" });
            Assert.Equal(new[] { "RUN1: QRV 40?", "MULT: ok" }, log.ReadGab());
            log.ClearGab();
            Assert.Empty(log.ReadGab());
            log.Close();
        }

        [Fact]
        public void AnOldBinaryLogIsConverted()
        {
            DALMain old = new DALMain(Log);
            old.WriteHeader(new DALHeader { Callsign = "OH2XX", ContestName = "CQWPX" });
            old.WriteQSO(new DALQSO { IDQSO = "1", Band = "40", Period = "1", Frequency = "7012.3", Mode = "CW", Callsign = "SM5AAA", Sent = "599", Nr = "1", Rcvd = "599", OriginIDQSO = "1", QSOTime = new DateTime(2026, 3, 28, 0, 1, 2), Timestamp = new DateTime(2026, 3, 28, 0, 1, 3), QSOGuid = Guid.NewGuid() });
            old.WriteQSO(new DALQSO { IDQSO = "2", Band = "20", Period = "1", Frequency = "14020", Mode = "CW", Callsign = "OK1ZZ", Sent = "599", Nr = "2", Rcvd = "599", OriginIDQSO = "2", QSOTime = new DateTime(2026, 3, 28, 0, 2, 0), Timestamp = new DateTime(2026, 3, 28, 0, 2, 0), QSOGuid = Guid.NewGuid() });
            old.Close();

            DALSQLMain log = new DALSQLMain(Log);
            Assert.Equal("OH2XX", log.ReadHeader().Callsign);
            List<DALSQLQSO> all = log.ReadAllQSO();
            log.Close();
            Assert.Equal(new[] { "SM5AAA", "OK1ZZ" }, all.Select(q => q.Callsign));
            Assert.Equal(7012.3, all[0].Frequency);
            Assert.Equal(new DateTime(2026, 3, 28, 0, 1, 2), all[0].QSOTime);
            Assert.True(File.Exists(Log + ".bak"));
        }

        [Fact]
        public void AnOldHeaderKeepsItsOperationNameAndAHeaderWithoutVersionOpens()
        {
            File.WriteAllBytes(Log, new DALHeader().StructToByteArray(new DALHeader.StructHeader_v9 { Version = "9", Callsign = "OH2XX", ContestOPName = "MULTI OP" }));
            DALSQLMain log = new DALSQLMain(Log);
            Assert.Equal("MULTI OP", log.ReadHeader().ContestOPName);
            log.Close();

            string old = Path.Combine(_dir, "old.dxn");
            DALMain empty = new DALMain(old);
            empty.WriteHeader(new DALHeader { Version = "", Callsign = "OH2XX" });
            empty.WriteQSO(new DALQSO { IDQSO = "1", Band = "40", Period = "1", Frequency = "7012.3", Mode = "CW", Callsign = "SM5AAA", Sent = "599", Nr = "1", Rcvd = "599", OriginIDQSO = "1", QSOGuid = Guid.NewGuid() });
            empty.Close();
            DALMain reopened = new DALMain(old);
            Assert.Equal(new[] { "SM5AAA" }, reopened.ReadAllQSO().Select(q => q.Callsign));
            reopened.Close();
        }

        [Fact]
        public void AVersion1LogIsUpgradedToTheCurrentSchema()
        {
            SQLiteConnection.CreateFile(Log);
            using (SQLiteConnection c = new SQLiteConnection("Data source=" + Log + ";Version=3"))
            {
                c.Open();
                foreach (string sql in new[] {
                    "create table dbinfo (infokey varchar(30), infovalue varchar(30))",
                    "insert into dbinfo (infokey,infovalue) values('DBVersion','1')",
                    "create table headerinfo (hdrname varchar(30), hdrvalue varchar(150))",
                    "create table cwrttymsgs (msgname varchar(30), msgvalue varchar(200))",
                    "create table formlayout (idform int, state bit, locx int, locy int, fontname varchar(20), fontsize int, width int, height int, flag varchar(2))",
                    "create table formlayoutcolors (idform int, colorflagid int, colorvalue int)",
                    "create table qsodata (idqso integer primary key asc, band varchar(10), period integer, frequency double, mode varchar(10), qsotime datetime, callsign varchar(20), sent varchar(5), nr integer, rcvd varchar(30), recinfo varchar(60), recinfo2 varchar(60), recinfo3 varchar(60), stn varchar(10), originstnid varchar(30), originidqso integer, qsotimestamp datetime, qsoguid uniqueidentifier, operator varchar(30))",
                    "create table qsodatacalc (idqso integer primary key asc, points integer, mult1 varchar(30), mult2 varchar(30), mult3 varchar(30), dxcc varchar(30), cqzone varchar(5), ituzone varchar(5), invalidqso bit, doubleqso bit, multkey integer)",
                    "create table qtcdata (idqtc integer primary key asc, frequency double, band varchar(20), mode varchar(20), datatime datetime, callsign varchar(20), datagroup varchar(10), datanumber varchar(10), qtctime varchar(6), qtccall varchar(16), qtcserial varchar(8), qtcband varchar(20), originstnid varchar(30), originidqtc integer, issentqtc bit)",
                    "insert into formlayout values (5, 1, 1, 2, 'Arial', 8, 100, 50, '0')" })
                    new SQLiteCommand(sql, c).ExecuteNonQuery();
            }
            SQLiteConnection.ClearAllPools();

            DALSQLMain log = new DALSQLMain(Log);
            CustomFormLayoutClass layout = Assert.Single(log.ReadHeader().FormLayoutList);
            Assert.Equal("1", layout.FormLayout.TitleBarColor);
            Assert.Equal(-1, layout.FormLayout.FixedSize);
            log.WriteQSO(Qso(1, "K1AB"));
            log.WriteSKED(new DALSQLSKED { Callsign = "W1AW", SkedTime = DateTime.UtcNow, Frequency = 14020, Mode = "CW", Comments = "" });
            log.WriteMultPlan(new DALSQLMultPlan { MultNumber = 1, MultID = "DL", Band = "20" });
            Assert.Equal("K1AB", Assert.Single(log.ReadAllQSO()).Callsign);
            Assert.Single(log.ReadAllSkeds());
            Assert.Single(log.ReadAllMultPlan());
            log.Close();
            using (SQLiteConnection c = new SQLiteConnection("Data source=" + Log + ";Version=3"))
            {
                c.Open();
                Assert.Equal("7", new SQLiteCommand("select infovalue from dbinfo where infokey='DBVersion'", c).ExecuteScalar());
            }
        }
    }
}
