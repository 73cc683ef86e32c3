using System;
using System.Collections;
using System.IO;
using ConfigFile;
using Xunit;

namespace Tests.Shared
{
    // Config is static: every test class that uses it joins this collection so they do not run at once.
    [CollectionDefinition("Config")]
    public class ConfigCollection { }

    [Collection("Config")]
    public class ConfigTests : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".exe.config");

        public void Dispose()
        {
            File.Delete(_path);
        }

        [Fact]
        public void ValuesSurviveARestart()
        {
            File.WriteAllText(_path, "<?xml version=\"1.0\"?><configuration><startup /><appSettings><add key=\"Old\" value=\"x\" /></appSettings></configuration>");
            Config.Initialize(_path);
            Config.Save("MaxTabNumber", 3);
            Config.Save("IgnoreDuplicates", true);
            Config.Save("UserCallsign", "DL1ABC");
            Config.Save("Partner_GrabDeletesOnPartner", "1");
            Config.SaveHex("LPTAddress", 0x3BC);
            Config.SaveXML("COMPort1Add", new Hashtable { { "RadioType", "K3" }, { "Baud", "38400" } });
            Config.Remove("Old");

            Config.Initialize(_path);
            Assert.Equal(3, Config.Read("MaxTabNumber", 1));
            Assert.True(Config.Read("IgnoreDuplicates", false));
            Assert.Equal("DL1ABC", Config.Read("UserCallsign", ""));
            Assert.True(Config.Read("Partner_GrabDeletesOnPartner", false));
            Assert.Equal(0x3BC, Config.ReadHex("LPTAddress", 0x378));
            Hashtable add = Config.ReadXML("COMPort1Add");
            Assert.Equal("K3", add["RadioType"]);
            Assert.Equal("38400", add["Baud"]);
            Assert.False(Config.Exists("Old"));
            Assert.Null(Config.ReadXML("COMPort2Add"));
            Assert.Equal(192, Config.Read("SkimmerBW", 192));
            Assert.Contains("<startup />", File.ReadAllText(_path));
        }

        [Fact]
        public void FlushOffWritesTheFileOnlyAtFlushOn()
        {
            Config.Initialize(_path);
            Config.FlushOff();
            Config.Save("BandMap_LifetimeDXC", 45);
            Config.Save("BandMap_SPWipeQSO", true);
            Assert.False(File.Exists(_path));
            Config.FlushOn();

            Config.Initialize(_path);
            Assert.Equal(45, Config.Read("BandMap_LifetimeDXC", 30));
            Assert.True(Config.Read("BandMap_SPWipeQSO", false));
        }

        [Theory]
        [InlineData("abc", 7)]
        [InlineData("", 7)]
        public void AValueThatIsNoNumberReadsAsTheDefault(string stored, int expected)
        {
            Config.Initialize(_path);
            Config.Save("PTTDelay", stored);
            Assert.Equal(expected, Config.Read("PTTDelay", 7));
        }
    }
}
