using System;
using System.Collections.Generic;
using System.Linq;
using DXLogCalculators;
using Xunit;

namespace Tests.DXLogCalculators
{
    // Country lookup on the tests' own small country file (and the shipped one loaded whole); band
    // plan and frequency allocation on the Database files the program ships.
    public class CalculatorTests
    {
        static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";

        static DXCCSearcher Searcher()
        {
            var loader = new DBLoader(AppPath, @"Database\", "CTY", "CTY.DAT");
            var searcher = new DXCCSearcher(loader.DXCCList, loader.DXCCPrefixList, loader.DXCCExceptionList);
            searcher.UseARRLList = false;
            return searcher;
        }

        [Theory]
        [InlineData("DL1ABC", "DL", "14", "28", "EU")]
        [InlineData("DL1ABC/P", "DL", "14", "28", "EU")]
        [InlineData("W1ABC", "K", "05", "08", "NA")]
        [InlineData("W1ABC/6", "K", "03", "06", "NA")]
        [InlineData("DL1ABC/3", "DL", "14", "28", "EU")]
        [InlineData("W1AW/KL7", "KL", "01", "01", "NA")]
        [InlineData("K6XX", "K", "03", "06", "NA")]
        [InlineData("VE3/DL1ABC", "VE", "05", "09", "NA")]
        public void FindDXCCGivesEntityAndZones(string call, string mainPrefix, string cq, string itu, string continent)
        {
            DXCC dxcc = Searcher().findDXCC(call);
            Assert.Equal(mainPrefix, dxcc.MainPrefix);
            Assert.Equal(cq, dxcc.CQZone);
            Assert.Equal(itu, dxcc.ITUZone);
            Assert.Equal(continent, dxcc.Continent);
        }

        [Fact]
        public void ExactCallTakesItsOverrides()
        {
            // =UA9AAA(17)[30]{AS}<55.00/-73.40>~-6.0~ under European Russia (16, 29, EU)
            DXCCSearcher s = Searcher();
            DXCC dxcc = s.findDXCC("UA9AAA");
            Assert.Equal(new object[] { "UA", "17", "30", "AS", 55.00m, -73.40m },
                new object[] { dxcc.MainPrefix, dxcc.CQZone, dxcc.ITUZone, dxcc.Continent, dxcc.Latitude, dxcc.Longitude });
            // the country keeps its own zone, and each answer its own
            Assert.Equal("16", s.GetDXCC("UA").CQZone);
            DXCC exact = dxcc;
            dxcc = s.findDXCC("UA3AAA");
            Assert.Equal(new object[] { "UA", "16", "29", "EU", -41.37m },
                new object[] { dxcc.MainPrefix, dxcc.CQZone, dxcc.ITUZone, dxcc.Continent, dxcc.Longitude });
            Assert.Equal("17", exact.CQZone);
        }

        [Fact]
        public void ShippedCountryFileLoadsEveryEntityAndPrefix()
        {
            // An entity line starts in the first column, its prefix lines are indented.
            string[] lines = System.IO.File.ReadAllLines(AppPath + "Database/Shipped/CTY.DAT");
            var loader = new DBLoader(AppPath, @"Database\Shipped\", "CTY", "CTY.DAT");
            Assert.Equal(lines.Count(l => !l.StartsWith(" ")), loader.DXCCList.Count);
            Assert.Equal(lines.Where(l => l.StartsWith(" ")).Sum(l => l.Split(',', ';').Count(p => p.Trim() != string.Empty)), loader.DXCCPrefixList.Count);
            var searcher = new DXCCSearcher(loader.DXCCList, loader.DXCCPrefixList, loader.DXCCExceptionList);
            searcher.UseARRLList = true;
            Assert.Equal(new[] { "9A", "S5", "OH", "OK" }, new[] { "9A1AA", "S50A", "OH2BH", "OK1ABC" }.Select(c => searcher.findDXCC(c).MainPrefix));
        }

        [Fact]
        public void MaritimeMobileAndUnknownCalls()
        {
            DXCCSearcher s = Searcher();
            Assert.Equal(999, s.findDXCC("DL1ABC/MM").IDDXCC);
            Assert.Null(s.findDXCC("0ABC"));
        }

        [Fact]
        public void BandPlanGivesBandAndMode()
        {
            var loader = new DBLoader(AppPath, @"Database\", "BANDPLAN", "bandplan_1.txt");
            var searcher = new BandPlanSearcher(loader.bandPlanList);
            BandPlan band = searcher.FindBandFromFreq(14025);
            Assert.Equal("20", band.Band);
            Assert.Equal("CW", band.CheckMode(14025, new List<string> { "CW", "SSB" }));
            Assert.Equal("SSB", searcher.FindBandFromFreq(7150).CheckMode(7150, new List<string> { "CW", "SSB" }));
            Assert.Null(searcher.FindBandFromFreq(5000));
            Assert.Equal(144000, searcher.FindBandInfo("2").LowerEdge);
        }

        [Fact]
        public void FrequencyAllocationAcceptsInsideRefusesOutside()
        {
            var fa = new FrequencyAllocation
            {
                Allocations = new[] { new FrequencyAllocation.Allocation { Name = "Region 1", Modes = new[] {
                    new FrequencyAllocation.ModeInfo { Mode = "CW", Frequencies = new[] {
                        new FrequencyAllocation.FreqInfo { Lower = 7.000, Upper = 7.040 },
                        new FrequencyAllocation.FreqInfo { Lower = 7.050, Upper = 7.100 } } } } } }
            };
            Assert.True(fa.CheckFrequency(7.045, "CW"));   // nothing selected: no check
            fa.SetAllocation("Region 1");
            Assert.True(fa.CheckFrequency(7.020, "CW"));
            Assert.True(fa.CheckFrequency(7.045, "SSB"));  // a mode the plan does not list passes
            Assert.False(fa.CheckFrequency(7.045, "CW", out double low, out double high));
            Assert.Equal(7.050, low);
            Assert.Equal(7.040, high);
        }
    }
}
