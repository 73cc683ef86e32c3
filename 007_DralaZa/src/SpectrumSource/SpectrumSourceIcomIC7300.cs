/*
 * DeviceName reads the mutable public static SpectrumID, so reassigning that field renames every
 * instance. Static flags mark a spectrum device and a radio with setup.
 */
using System.Net.Sockets;
using System.Windows.Forms;


namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomIC7300 : SpectrumSourceIcom
    {
        public static string SpectrumID = "ICOM IC-7300";
        public static bool IsSpectrumDevice = true;
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = true;

        public override string DeviceName => SpectrumID;
    }
}
