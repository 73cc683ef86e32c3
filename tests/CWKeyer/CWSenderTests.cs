using System.Collections;
using System.Threading;
using CWKeyer;
using DralaZa;
using Xunit;

namespace Tests.CWKeyer
{
    public class CWSenderTests
    {
        [Fact]
        public void SidetoneFollowsTheKeyAndGoesWithSoundOff()
        {
            var config = new PortConfiguration();
            for (int i = 0; i < 8; i++)
                config.COMPortEnable[i] = false;
            config.COMPortName[0] = "/nonexistent/ttyS98";
            config.COMPortDevice[0] = "Radio 1";
            config.COMPortEnable[0] = true;
            config.COMPortAdd[0] = new Hashtable { { "CW", "DTR" }, { "PTT", "RTS" } };
            var comMain = new COMMain(config);
            var cwKey = new CWKey(comMain) { SoundOn = true };
            var sender = new CWSender(cwKey);
            COMPort port = comMain._com[0];

            // on the keyer's thread, as CWKey keys it
            bool keyDown = false, keyUp = true, pttOff = false;
            Speaker speakerOn = null, speakerOff = null;
            var keying = new Thread(() =>
            {
                sender.SetCWOnOff(1, 1);
                keyDown = port.DTR;
                speakerOn = sender._speaker;
                Thread.Sleep(100);
                sender.SetCWOnOff(1, 2);
                keyUp = !port.DTR;

                cwKey.SoundOn = false;
                comMain.NM_SetCWPTTOn(1);
                sender.SetCWTotOff(1, false);
                pttOff = !port.RTS;
                speakerOff = sender._speaker;
            });
            keying.Start();
            keying.Join();

            Assert.True(keyDown);
            Assert.True(keyUp);
            Assert.True(pttOff);
            Assert.NotNull(speakerOn);
            Assert.Null(speakerOff);
            speakerOn.Close();
            cwKey.CWKeyerRequestExit.Set();
            comMain.ClosePorts();
        }
    }
}
