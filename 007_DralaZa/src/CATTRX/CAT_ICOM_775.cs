namespace DralaZa.CATTRX
{
    public class CAT_ICOM_775 : CAT_ICOM_v10
    {
        #region TRX Identification
        public static string RadioID = "ICOM IC-775";

        public static bool IsRadioClass = true;
        #endregion


        /// <summary>
        /// This uses the IC-775 default address 0x46. The flags are set before Initialization
        /// attaches the port.
        /// </summary>
        public CAT_ICOM_775(COMPort comPort)
        {
            RadioAddress = 0x46;
            HasSplitMode = true;
            HasSubReceiver = true;

            if (comPort != null)
                Initialization(comPort);
        }
    }
}
