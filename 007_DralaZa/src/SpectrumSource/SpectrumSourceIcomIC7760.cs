/*
 * Attaches a model name to SpectrumSourceIcom through a DeviceName override returning SpectrumID.
 * Static flags mark it as a spectrum device and a radio with setup.
 */
using System.Net.Sockets;
using System.Windows.Forms;


namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomIC7760 : SpectrumSourceIcom
    {
        public static string SpectrumID = "ICOM IC-7760";
        public static bool IsSpectrumDevice = true;
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = true;

        public override string DeviceName => SpectrumID;
    }
}
