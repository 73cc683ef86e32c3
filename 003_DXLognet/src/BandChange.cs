/*
 * Plain data holder pairing a band and mode with a time, two counters and a flag.
 */
using System;

namespace DXLog.net
{
    public class BandChange
    {

        public string Band;
        public string Mode;
        public DateTime QSOTime;
        public int Allowed;
        public int Changes;
        public bool Active;
    }
}
