/*
 * Overrides DeviceName on SpectrumSourceIcomLAN with SpectrumID. It is flagged as a radio with
 * setup and declares no IsSpectrumDevice.
 */
namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomIC7851LAN : SpectrumSourceIcomLAN
    {
        public static string SpectrumID = "ICOM IC-7851 LAN";
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = true;

        public override string DeviceName => SpectrumID;
    }
}
