/*
 * Configures the CAT_ICOM_v20 handler for one model: address, capability flags with every optional
 * feature off, and a MaxFrequency of 54000000. All are set before Initialization, which runs only
 * for a non-null port.
 */
namespace DralaZa.CATTRX
{
    public class CAT_ICOM_7700 : CAT_ICOM_v20
    {
        #region TRX Identification
        public static string RadioID = "ICOM IC-7700";

        public static bool IsRadioClass = true;
        #endregion

        public CAT_ICOM_7700(COMPort comPort)
        {
            RadioAddress = 0x74;
            HasVFOfocus = false;
            HasDiversityMode = false;
            Has2Receivers = false;
            HasDVKPlayback = false;
            MaxFrequency = 54000000;

            if (comPort != null)
                Initialization(comPort);
        }
    }
}
