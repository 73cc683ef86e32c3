using System.Collections;
using System.Text;
using DralaZa;
using Xunit;

namespace Tests.DralaZa
{
    /// <summary>
    /// The radio jobs as the program runs them: COMMain opens the configured port and creates
    /// the driver from the RadioID, the poll thread calls the driver.
    /// </summary>
    public class CATJobTests
    {
        private static byte[] A(string s) => Encoding.ASCII.GetBytes(s);

        [Fact]
        public void KenwoodPollReadsFrequencyModeAndSplit()
        {
            using (var radio = FakeRadio.Serial())
            {
                // IF reply: 14025.000 kHz, CW (3), VFO A, split on
                radio.Reply = d => Encoding.ASCII.GetString(d).Contains("IF;") ? A("IF00014025000     +000000000030010000;") : null;
                var main = new COMMain(radio.Config("Kenwood"));
                try
                {
                    CATCommon cat = main.RadioObject(1);
                    Assert.Equal("DralaZa.CATTRX.CAT_KENWOOD", cat.GetType().FullName);
                    cat.RequestVFOAFrequency();
                    Assert.True(FakeRadio.WaitFor(() => cat.VFOAFrequency == 14025.0));
                    Assert.Equal("CW", cat.VFOAMode);
                    Assert.True(cat.IsSplitMode);
                }
                finally { main.ClosePorts(); }
            }
        }
    }
}
