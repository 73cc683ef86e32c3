/*
 * Gives SpectrumSourceIcom a model identity: DeviceName returns the static SpectrumID, and static
 * flags mark it as a spectrum device, a radio and having setup.
 */
using System.Net.Sockets;
using System.Windows.Forms;

namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomIC705 : SpectrumSourceIcom
    {
        public static string SpectrumID = "ICOM IC-705";
        public static bool IsSpectrumDevice = true;
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = true;

        public override string DeviceName => SpectrumID;
    }
}
