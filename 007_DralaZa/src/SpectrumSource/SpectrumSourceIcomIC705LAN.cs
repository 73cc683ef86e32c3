/*
 * Gives SpectrumSourceIcomLAN a model identity through DeviceName returning SpectrumID. It is
 * flagged as a radio with HasSetup false, and declares no IsSpectrumDevice flag.
 */
using System.Net.Sockets;
using System.Windows.Forms;


namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomIC705LAN : SpectrumSourceIcomLAN
    {
        public static string SpectrumID = "ICOM IC-705 LAN";
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = false;

        public override string DeviceName => SpectrumID;
    }
}
