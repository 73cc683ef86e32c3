/*
 * Configures the CAT_ICOM_v20 handler for one model: address, capability flags and a MaxFrequency
 * of 54000000. All are set before Initialization, which runs only when a port is supplied.
 */
namespace DralaZa.CATTRX
{
    public class CAT_ICOM_7600 : CAT_ICOM_v20
    {
        #region TRX Identification
        public static string RadioID = "ICOM IC-7600";

        public static bool IsRadioClass = true;
        #endregion

        public CAT_ICOM_7600(COMPort comPort)
        {
            RadioAddress = 0x7A;
            HasVFOfocus = true;
            HasDiversityMode = false;
            Has2Receivers = true;
            HasDVKPlayback = false;
            MaxFrequency = 54000000;

            if (comPort != null)
                Initialization(comPort);
        }
    }
}
