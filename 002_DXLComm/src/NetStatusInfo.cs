using System;
using System.Globalization;

namespace DXLComm
{
    /// <summary>
    /// The last status (STI) heard from one station, as the programs keep it per StationID.
    /// </summary>
    public class NetStatusInfo
    {
        public string StationID;
        public string Band;
        public string Mode;
        public string StationType;
        public string QSYFreq;
        public string Radio1Freq;
        public string Radio2Freq;
        public DateTime TimeReceived;
        public bool IsMyStation;
        public string LoggedOp;

        /// <summary>
        /// Radio1Freq (kHz, '.' as decimal point) as a number; 0 when it is empty or no number.
        /// </summary>
        public double Radio1FreqDouble
        {
            get
            {
                double freq;
                if (double.TryParse(Radio1Freq, NumberStyles.Float, CultureInfo.InvariantCulture, out freq))
                    return freq;
                return 0;
            }
        }
    }
}
