namespace DralaZa.CATTRX
{
    /// <summary>
    /// Emulates the Yaesu FT-DX101D protocol used by the Yaesu FTDX101D and FTDX101MP series radios with automated reporting
    /// </summary>
    public class CAT_YAESU_FTDX101D_AUTO : CAT_YAESU_FTDX101D
    {
        #region Public Variables

        public static string RadioID = "Yaesu FTDX101D Auto";
        public static bool IsRadioClass = true;

        #endregion

        ///<summary>
        /// The base class just needs access to the comm port
        ///</summary>
        public CAT_YAESU_FTDX101D_AUTO(COMPort comPort)
        {
            // The flag is set before Initialization so that the setup of the inherited class sees
            // auto-reporting on.
            UseAutoReports = true;

            // With a null port the object is created unconnected and Initialization has to be
            // called later.
            if (comPort != null)
            {
                Initialization(comPort);
            }
        }
    }
}
