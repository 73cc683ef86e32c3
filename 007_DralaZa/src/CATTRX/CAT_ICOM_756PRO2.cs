/*
 * Binds this ICOM model to the CAT_ICOM_v12 handler, changing only the address before
 * Initialization, which runs only for a non-null port.
 */
namespace DralaZa.CATTRX
{
    public class CAT_ICOM_756PRO2 : CAT_ICOM_v12
    {
        #region TRX Identification
        public static string RadioID = "ICOM IC-756PROII";

        public static bool IsRadioClass = true;
        #endregion

        public CAT_ICOM_756PRO2(COMPort comPort)
        {
            RadioAddress = 0x64;

            if (comPort != null)
                Initialization(comPort);
        }
    }
}
