namespace DralaZa.CATTRX
{
    public class CAT_ICOM_781 : CAT_ICOM_v10
    {
        #region TRX Identification
        public static string RadioID = "ICOM IC-781";

        public static bool IsRadioClass = true;
        #endregion


        /// <summary>
        /// This uses address 0x1E. The flags are set before Initialization
        /// attaches the port.
        /// </summary>
        public CAT_ICOM_781(COMPort comPort)
        {
            RadioAddress = 0x1E;
            HasSplitMode = true;
            HasSubReceiver = true;

            if (comPort != null)
                Initialization(comPort);
        }
    }
}
