/*
 * Identifies a SpectrumSourceIcomLAN model by returning SpectrumID from DeviceName. It is flagged
 * as a radio with setup and declares no IsSpectrumDevice.
 */
using System.Net.Sockets;
using System.Windows.Forms;


namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomIC9700LAN : SpectrumSourceIcomLAN
    {
        public static string SpectrumID = "ICOM IC-9700 LAN";
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = true;

        public override string DeviceName => SpectrumID;
    }
}
