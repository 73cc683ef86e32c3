using System;

namespace DXLog.net.DXC
{
    /// <summary>
    /// A spot read from a cluster line, kept to find duplicates.
    /// </summary>
    public class DXCSpot
    {
        public double Freq_kHz;
        public string Callsign = "";
        public DateTime UTC;
        public string Sender = "";
    }
}
