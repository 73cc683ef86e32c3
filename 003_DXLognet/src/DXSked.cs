/*
 * Holds one scheduled contact and copies its five fields to and from the data-layer DALSQLSKED
 * record: the constructor loads them and ConvertToDAL writes them back.
 */
using System;
using DXLogDAL;

namespace DXLog.net
{
    public class DXSked
    {
        public DXSked()
        {
        }
        public DXSked(DALSQLSKED sql)
        {
            Callsign = sql.Callsign;
            SkedTime = sql.SkedTime;
            Frequency = sql.Frequency;
            Mode = sql.Mode;
            Comments = sql.Comments;
        }

        public string Callsign { get; set; }
        public DateTime SkedTime { get; set; }
        public double Frequency { get; set; }
        public string Mode { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// A fixed en-US culture and 24-hour pattern give the same text on any machine, so 13:05
        /// shows as "13:05".
        /// </summary>
        public string SkedTimeString => SkedTime.ToString("HH:mm", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        /// <summary>
        /// One decimal with a dot separator, so 14025.26 becomes "14025.3".
        /// </summary>
        public string FrequencyString => Frequency.ToString("0.0", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        /// <summary>
        /// Each call builds a new record, so later edits to this object leave the returned one
        /// unchanged.
        /// </summary>
        public DALSQLSKED ConvertToDAL()
        {
            DALSQLSKED retVal = new DALSQLSKED();
            retVal.Callsign = this.Callsign;
            retVal.SkedTime = this.SkedTime;
            retVal.Frequency = this.Frequency;
            retVal.Mode = this.Mode;
            retVal.Comments = this.Comments;
            return retVal;
        }
    }
}
