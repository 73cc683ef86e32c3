using System;
using System.IO.Ports;

namespace DralaZa.CATTRX {
    /// <summary>
    /// The address is set before Initialization, because InitHeaders copies it into the frame
    /// headers.
    /// </summary>
    public class CAT_XIEGU_G108 : CAT_XIEGU1 {
        // ID String for when manully adding
        public static String RadioID = "Xiegu X108";
        // used to determin if radio class
        public static bool IsRadioClass = true;


        /// <summary>
        /// Xiegu X108 Class
        /// </summary>
        /// <param name="comPort"></param>
        public CAT_XIEGU_G108(COMPort comPort) {
            RadioAddress = 0x70;

            // With no port, nothing is attached and the header addresses stay zero.
            if (comPort != null) {
                Initialization(comPort);
            }
        }
    }
}
