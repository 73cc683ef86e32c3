/*
 * Holds a station type, band, mode and last QSO time together.
 */
using System;
using DXLog.net;

namespace DXLog.net
{
    public class MultTimer
    {
        public string StationType;
        public string Band;
        public string Mode;
        public DateTime LastQSOTime;
    }
}
