using System;
using System.Collections.Generic;
using System.Linq;

namespace DXLog.net
{
    /// <summary>
    /// The DX cluster spots the main window holds for the announcement window and the band maps.
    /// </summary>
    public class DXCTable : List<DXCDataTableData>
    {
        /// <summary>
        /// Removes the spots of a callsign on a frequency (within 0.1 kHz).
        /// </summary>
        public void RemoveData(double frequency_kHz, string callsign)
        {
            lock (this)
                RemoveAll(d => d.Callsign == callsign && Math.Abs(d.Frequency_kHz - frequency_kHz) < 0.1);
        }

        /// <summary>
        /// Spots follow the contest's active period.
        /// </summary>
        public void UpdatePeriodChange(ContestData cdata)
        {
            lock (this)
                foreach (DXCDataTableData d in this)
                    d.Period = cdata.ActivePeriod;
        }

        /// <summary>
        /// Called every minute: true when the spots' dupe state can change with time alone,
        /// that is when the contest allows a call again after some minutes and spots are held.
        /// </summary>
        public bool RefreshDupesPerMinutes(ContestData cdata)
        {
            lock (this)
                return Count > 0 && cdata?.activeContest != null && cdata.activeContest.cdata.double_qso_minute_difference > 0;
        }
    }
}
