/*
 * Names a SpectrumSourceIcomLAN model through DeviceName returning SpectrumID. It is flagged as a
 * radio with setup, and declares no IsSpectrumDevice flag.
 */
using System.Net.Sockets;
using System.Windows.Forms;

namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomIC7610LAN : SpectrumSourceIcomLAN
    {
        public static string SpectrumID = "ICOM IC-7610 LAN";
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = true;

        public override string DeviceName => SpectrumID;
    }
}
