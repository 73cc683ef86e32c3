using System;

namespace DXLog.net.BandMap
{
    /// <summary>
    /// One spot as the band map shows it: the cluster spot plus what the log says about the call
    /// (worked, points, new multipliers) and the band map's own selection marks.
    /// </summary>
    public class BandmapSpot
    {
        public string Callsign = string.Empty;
        public double Freq_kHz;
        public string Band = string.Empty;
        public string Mode = string.Empty;
        public int Period;
        public DateTime UTC;
        public string Comment = string.Empty;
        public string Sender = string.Empty;
        public string Symbol = string.Empty;
        public string Info = string.Empty;
        public string Rcvd4 = string.Empty;
        public string Recinfo = string.Empty;
        public string Recinfo2 = string.Empty;
        public string Recinfo3 = string.Empty;
        // -1: the QSO would not count (dupe or invalid)
        public int Points;
        public bool IsWorked;
        public bool IsMult1;
        public bool IsMult2;
        public bool IsMult3;
        // Ghost: a place holder drawn for the radio's own frequency, not a spot
        public bool Ghost;
        // Order in which the spots arrived; the newest has the highest number
        public int SerialNo;
        public bool SelectedActive;
        public bool SelectedInactive;
    }
}
