/*
 * Binds one ICOM model to the CAT_ICOM_v11 handler. It sets the address 0x4E and the capability
 * flags before Initialization, which runs only for a non-null port; otherwise the object stays
 * unconnected.
 */
namespace DralaZa.CATTRX
{
    public class CAT_ICOM_706MKII : CAT_ICOM_v11
    {
        #region TRX Identification
        public static string RadioID = "ICOM IC-706MKII";

        public static bool IsRadioClass = true;
        #endregion


        public CAT_ICOM_706MKII(COMPort comPort)
        {
            RadioAddress = 0x4E;
            Has4byteFrequency = false;
            HasReverseSidebandCW = true;
            HasEqualizeVFO = true;
            HasSplitMode = true;
            HasCIVPTT = true;

            if (comPort != null)
                Initialization(comPort);
        }
    }
}
