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
        /// Drops the spots older than an hour; true when any was dropped.
        /// </summary>
        public bool RefreshDupesPerMinutes(ContestData cdata)
        {
            lock (this)
                return RemoveAll(d => d.UTC < DateTime.UtcNow.AddHours(-1)) > 0;
        }
    }
}
