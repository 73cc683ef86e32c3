/*
 * Specializes SpectrumSourceIcomLAN only by name via SpectrumID. It is a radio with setup and
 * lacks an IsSpectrumDevice flag.
 */
namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomIC905LAN : SpectrumSourceIcomLAN
    {
        public static string SpectrumID = "ICOM IC-905 LAN";
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = true;

        public override string DeviceName => SpectrumID;
    }
}
