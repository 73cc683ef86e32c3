/*
 * Configures the CAT_ICOM_v20 handler for one model: address, capability flags including diversity
 * mode, and a MaxFrequency of 54000000. All are set before Initialization, which runs only for a
 * non-null port.
 */
namespace DralaZa.CATTRX
{
    public class CAT_ICOM_7800 : CAT_ICOM_v20
    {
        #region TRX Identification
        public static string RadioID = "ICOM IC-7800";

        public static bool IsRadioClass = true;
        #endregion

        public CAT_ICOM_7800(COMPort comPort)
        {
            RadioAddress = 0x6A;
            HasVFOfocus = true;
            HasDiversityMode = true;
            Has2Receivers = true;
            HasDVKPlayback = false;
            MaxFrequency = 54000000;

            if (comPort != null)
                Initialization(comPort);
        }
    }
}
