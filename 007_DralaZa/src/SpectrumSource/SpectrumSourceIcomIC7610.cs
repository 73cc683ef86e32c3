/*
 * Names a SpectrumSourceIcom model: DeviceName returns the static SpectrumID. IsSpectrumDevice,
 * IsSpectrumRadio and HasSetup are all set true as public statics.
 */
using System.Net.Sockets;
using System.Windows.Forms;


namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomIC7610 : SpectrumSourceIcom
    {
        public static string SpectrumID = "ICOM IC-7610";
        public static bool IsSpectrumDevice = true;
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = true;

        public override string DeviceName => SpectrumID;
    } // class
} // namespace
