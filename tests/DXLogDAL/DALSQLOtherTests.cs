using System;
using System.IO;
using System.Linq;
using DXLogDAL;
using Xunit;

namespace Tests.DXLogDAL
{
    public class DALSQLOtherTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sdb");

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void SpotCountsAreKeptOnePerMultiplier()
        {
            DALSQLOther db = new DALSQLOther(_file);
            DateTime seen = new DateTime(2026, 11, 28, 12, 0, 0, DateTimeKind.Utc);
            db.WriteMultStat(new DALSQLMultStat { MultNumber = 1, MultID = "VP8", Band = "20", Mode = "CW", SpotCount = 1, LastSpotTime = seen });
            db.WriteMultStat(new DALSQLMultStat { MultNumber = 1, MultID = "VP8", Band = "20", Mode = "CW", SpotCount = 2, LastSpotTime = seen.AddMinutes(5) });
            db.WriteMultStat(new DALSQLMultStat { MultNumber = 1, MultID = "3Y", Band = "20", Mode = "CW", SpotCount = 1, LastSpotTime = seen });
            db.Close();

            db = new DALSQLOther(_file);
            DALSQLMultStat vp8 = db.ReadAllMultStat().Single(s => s.MultID == "VP8");
            Assert.Equal(2, db.ReadAllMultStat().Count);
            db.Close();
            Assert.Equal(2, vp8.SpotCount);
            Assert.Equal(seen.AddMinutes(5), vp8.LastSpotTime);
            Assert.Equal(DateTimeKind.Utc, vp8.LastSpotTime.Kind);
        }
    }
}
