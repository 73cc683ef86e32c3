using System;

namespace DXLog.net
{
    /// <summary>
    /// One spot line as it comes from a DX cluster (or is made by hand), before it goes into the
    /// cluster table. Az and Lp are the short and long path headings.
    /// </summary>
    public class DXCLine
    {
        public double Freq_kHz;
        public string Band = string.Empty;
        public string Callsign = string.Empty;
        public string Comment = string.Empty;
        public DateTime UTC;
        public string Mode = string.Empty;
        public int Period;
        public string Sender = string.Empty;
        public int Az;
        public int Lp;
    }
}
