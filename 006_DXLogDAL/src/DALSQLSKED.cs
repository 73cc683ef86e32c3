/*
 * Holds one record's callsign, time, frequency, mode and comments as public fields, with no
 * behavior.
 */
using System;

namespace DXLogDAL
{
    public class DALSQLSKED
    {
        public String Callsign;
        public DateTime SkedTime;
        public double Frequency;
        public string Mode;
        public string Comments;
    }
}
