using System;

namespace DXLog.net
{
    /// <summary>
    /// One cluster spot as the DX cluster table holds it.
    /// </summary>
    public class DXCDataTableData
    {
        public string Callsign = string.Empty;
        public double Frequency_kHz;
        public double SplitFrequency_kHz;
        public string Band = string.Empty;
        public string Mode = string.Empty;
        public int Period;
        public DateTime UTC;
        public string Sender = string.Empty;
        public string Comment = string.Empty;
        public bool PreferredSpotter;
        public string Quality = string.Empty;
        public string Propagation = string.Empty;
    }
}
