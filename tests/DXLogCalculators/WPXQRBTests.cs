using System;
using System.IO;
using DXLogCalculators;
using Xunit;

namespace Tests.DXLogCalculators
{
    public class WPXQRBTests
    {
        [Theory]
        [InlineData("N8BJQ", "N8")]
        [InlineData("9A1A", "9A1")]
        [InlineData("YT2000A", "YT2000")]
        [InlineData("RAEM", "RA0")]
        [InlineData("N8BJQ/KH9", "KH9")]
        [InlineData("PA/N8BJQ", "PA0")]
        [InlineData("K2XX/7", "K7")]
        [InlineData("DL1ABC/P", "DL1")]
        public void WPXPrefixFollowsPortableRules(string call, string prefix)
        {
            Assert.Equal(prefix, new WPX().GetWPXPrefix(call));
        }

        [Fact]
        public void PrefixAreaTakesTheCallAreaDigit()
        {
            Assert.Equal("K4", new WPX().GetPrefixArea("K", "W1AW/4"));
        }

        [Fact]
        public void QRBBetweenLocators()
        {
            // JO62QM (Berlin) to IO91WM (London): about 930 km to the west.
            QRB qrb = new QRB("JO62QM", "IO91WM", true);
            Assert.InRange(qrb.Distance, 920, 940);
            Assert.InRange(qrb.Azimuth, 260, 275);
            Assert.Throws<ArgumentException>(() => new QRB("JO62QM", "ZZ99", true));
        }

        [Fact]
        public void LocatorRoundTripAndGridDistance()
        {
            MaidenheadLocator.LatLong ll = MaidenheadLocator.LocatorToLatLong("JN76TO");
            Assert.Equal("JN76TO", MaidenheadLocator.LatLongToLocator(ll.Lat, ll.Long));
            Assert.Equal(0, MaidenheadLocator.GridDistance("JN76TO", "JN76AA"));
            Assert.Equal(3, MaidenheadLocator.GridDistance("JN76", "JN79"));
            Assert.Equal(-1, MaidenheadLocator.GridDistance("JN76", "X"));
        }

        [Fact]
        public void FrequencyAllocationLoadsFromDatabase()
        {
            string app = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(app, "003_DXLognet", "Database")))
                app = Path.GetDirectoryName(app.TrimEnd(Path.DirectorySeparatorChar));
            DBLoader loader = new DBLoader(Path.Combine(app, "003_DXLognet") + Path.DirectorySeparatorChar, "Database" + Path.DirectorySeparatorChar, "FREQUENCYALLOCATION", "Allocations.json");
            FrequencyAllocation fa = loader.FrequencyAllocation;
            Assert.Contains("IARU Region 1", fa.GetAllcationNames());
            fa.SetAllocation("IARU Region 1");
            Assert.True(fa.CheckFrequency(14.020, "CW"));
            Assert.False(fa.CheckFrequency(14.020, "SSB", out double low, out double high));
            Assert.Equal(14.101, low);
            Assert.Equal(7.2, high);
        }
    }
}
