using System;
using System.IO.Ports;

namespace DralaZa.CATTRX {
    /// <summary>
    /// This model uses address 0x88. It must be set before Initialization builds the headers.
    /// </summary>
    public class CAT_XIEGU_G90 : CAT_XIEGU3 {
        // ID String for when manully adding
        public static String RadioID = "Xiegu G90";
        // used to determin if radio class
        public static bool IsRadioClass = true;


        /// <summary>
        /// Xiegu G90 Class
        /// </summary>
        /// <param name="comPort"></param>
        public CAT_XIEGU_G90(COMPort comPort) {
            RadioAddress = 0x88;

            // With no port, nothing is attached and the header addresses stay zero.
            if (comPort != null) {
                Initialization(comPort);
            }
        }
    }
}
