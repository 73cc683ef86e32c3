using System;
using System.IO.Ports;

namespace DralaZa.CATTRX {
    /// <summary>
    /// Adds only an identifier. All protocol handling comes from the base class.
    /// </summary>
    public class CATD_YAESU_FT1000MKV : CATD_YAESU_v10 {
        // ID String for when manully adding
        public static String RadioID = "Yaesu FT-1000MKV";
        // used to determin if radio class
        public static bool IsRadioClass = true;

        /// <summary>
        /// Yaesu FT-1000MKV Class
        /// </summary>
        /// <param name="comPort"></param>
        public CATD_YAESU_FT1000MKV(COMPort comPort) {
            // With no port, Initialization is skipped and nothing is attached.
            if (comPort != null) {
                Initialization(comPort);
            }
        }
    }
}
