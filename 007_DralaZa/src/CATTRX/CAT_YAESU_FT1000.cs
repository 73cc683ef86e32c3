/*
 * Adds only the identification fields to CAT_YAESU_v9 and calls its Initialization when a port is
 * supplied; without one the object stays unconnected.
 */
namespace DralaZa.CATTRX
{
    public class CAT_YAESU_FT1000 : CAT_YAESU_v9
    {
        #region TRX Identification
        public static string RadioID = "Yaesu FT-1000";

        public static bool IsRadioClass = true;
        #endregion

        #region Variables
        #endregion

        #region Implementation

        public CAT_YAESU_FT1000(COMPort comPort)
        {
            if (comPort != null)
                Initialization(comPort);
        }

        #endregion
    }
}
