using System;
using System.Collections.Generic;
using System.Linq;
using DXLogDAL;

namespace DXLog.net
{
    public class BandLimitDataInfo
    {
        /// <summary>
        /// Band to which this is linked
        /// </summary>
        public string Band;

        /// <summary>
        /// Info displayed in main window about limits (amount of time until can log qso)
        /// </summary>
        public string InfoText;

        /// <summary>
        /// set to true if QSO is allowed now. 
        /// </summary>
        public bool QSOAllowed = true;

        /// <summary>
        /// set to true when last minute applies so that bottom text can indicate this. 
        /// </summary>
        public bool LastMinute = false;
    }

    /// <summary>
    /// all the timers for a band
    /// </summary>
    public class BandLimitTimers
    {
        /// <summary>
        /// first QSO recorded 
        /// </summary>
        public DXQSO FirstQSO = null;

        /// <summary>
        /// last qso recorded
        /// </summary>
        public DXQSO LastQSO = null;

        /// <summary>
        /// last qso recorded in this band (othe rbands may not have timer limits)
        /// </summary>
        public DXQSO LastBandQSO = null;
    }

    public class BandMinLimits
    {
        public string Band = string.Empty;

        /// <summary>
        /// max number of minutes that you can log from the first QSO (0=no limit)
        /// </summary>
        public int maxMinutes = 0;

        /// <summary>
        /// min number of minutes from last QSO for this band (0= no waiting period)
        /// </summary>
        public int minFromLastQSO = 0;

        /// <summary>
        /// Various timers related to this band, current last QSO, times 
        /// </summary>
        public BandLimitTimers Timers = new BandLimitTimers();

        /// <summary>
        /// Takes a string which is the Dxcode parameter and parses it into the properties for this. 
        /// e.g.-. BandMinLimits b=new BandMinLimits("160;180;5");
        /// </summary>
        /// <param name="limitDef"></param>
        public BandMinLimits(string limitDef)
        {
            // Splits on semicolons only, so the text must be exactly "band;max minutes;minutes
            // since last contact", for example "160;180;5".
            string[] brks = limitDef.Split(';');
            // Any other field count leaves every value at its default, meaning an empty band with
            // no limits.
            if(brks.Length!=3) return;
            Band = brks[0];
            // A field that fails to parse becomes 0, which means no limit, because TryParse writes
            // 0 on failure.
            int.TryParse(brks[1], out maxMinutes);
            // For "160;180;5" the result is a 180 minute cap from the first QSO and a 5 minute
            // wait after the last.
            int.TryParse(brks[2], out minFromLastQSO);
        }

        /// <summary>
        /// Fills the timers from the log (its last QSO, the band's first and last) and tells
        /// whether a QSO on the band is allowed at the time now (UTC): not once maxMinutes have
        /// passed since the band's first QSO, nor before minFromLastQSO minutes have passed since
        /// its last one. LastMinute is set in the last minute of the allowed time.
        /// </summary>
        public BandLimitDataInfo Evaluate(IEnumerable<DXQSO> log, DateTime now)
        {
            Timers.FirstQSO = Timers.LastQSO = Timers.LastBandQSO = null;
            foreach (DXQSO qso in log.OrderBy(q => q.QSOTime))
            {
                Timers.LastQSO = qso;
                if (qso.Band != Band)
                    continue;
                Timers.FirstQSO = Timers.FirstQSO ?? qso;
                Timers.LastBandQSO = qso;
            }
            BandLimitDataInfo info = new BandLimitDataInfo { Band = Band };
            TimeSpan? left = maxMinutes > 0 && Timers.FirstQSO != null ? Timers.FirstQSO.QSOTime.AddMinutes(maxMinutes) - now : (TimeSpan?)null;
            TimeSpan wait = minFromLastQSO > 0 && Timers.LastBandQSO != null ? Timers.LastBandQSO.QSOTime.AddMinutes(minFromLastQSO) - now : TimeSpan.Zero;
            if (left <= TimeSpan.Zero)
            {
                info.QSOAllowed = false;
                info.InfoText = Band + ": time is up";
            }
            else if (wait > TimeSpan.Zero)
            {
                info.QSOAllowed = false;
                info.InfoText = string.Format("{0}: QSO in {1}:{2:00}", Band, (int)wait.TotalMinutes, wait.Seconds);
            }
            else
            {
                info.LastMinute = left <= TimeSpan.FromMinutes(1);
                info.InfoText = Band + ": QSO allowed" + (left == null ? string.Empty : string.Format(", {0}:{1:00} left", (int)left.Value.TotalMinutes, left.Value.Seconds));
            }
            return info;
        }
    }
}
