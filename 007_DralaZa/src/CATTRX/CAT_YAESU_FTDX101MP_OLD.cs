namespace DralaZa.CATTRX
{
    /// <summary>
    /// Emulates the old Yaesu FT-DX101D protocol used by the Yaesu FTDX101D and FTDX101MP series radios.
    /// </summary>
    public class CAT_YAESU_FTDX101MP_OLD : CAT_YAESU_FTDX101D_OLD
    {
        #region Public Variables

        public static string RadioID = "Yaesu FTDX101MP Old";
        public static bool IsRadioClass = true;

        #endregion

        ///<summary>
        /// The base class just needs access to the comm port
        ///</summary>
        public CAT_YAESU_FTDX101MP_OLD(COMPort comPort)
        {
            // The whole protocol comes from CAT_YAESU_FTDX101D_OLD. Only the identifier differs
            // here.
            if (comPort != null)
            {
                Initialization(comPort);
            }
        }
    }
}
