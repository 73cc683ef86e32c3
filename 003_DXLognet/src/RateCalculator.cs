/*
 * Computes a snapshot of contest-log statistics in a single constructor pass. The figures cover
 * recent QSO and score rates, on and off operating time, time per mode, QRB averages and best DX,
 * multiplier worth, a projected final score, multi-op band-change counts and run versus
 * search-and-pounce splits. The constructor first builds QList and OList. QList is the log sorted
 * by time: all of it when lastQSO is -1, otherwise only the first lastQSO entries. OList is QList
 * narrowed to the requested band and mode. Rate windows select their QSOs from OList, while score
 * baselines, operating time, QRB, multiplier, projection and WRTC figures read QList. Every result
 * is left in public fields, and the unit of each rate field follows cData.RatesUnitsType.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DXLog.net
{
    /// <summary>
    /// All work happens in the constructor, so an instance is a fixed snapshot; new figures need a
    /// new instance.
    /// </summary>
    public class RateCalculator
    {
        /// <summary>
        /// Holds double.NaN when the filtered list has fewer than 10 QSOs; the actual unit follows
        /// RatesUnitsType.
        /// </summary>
        public double rate_last10QSO = 0.0; // Last 10 QSO's rate (QSO per hour)
        /// <summary>
        /// Holds double.NaN when the filtered list has fewer than 100 QSOs; the actual unit follows
        /// RatesUnitsType.
        /// </summary>
        public double rate_last100QSO = 0.0; // Last 100 QSO's rate (QSO per hour)
        /// <summary>
        /// Taken from a one-hour window ending now (live) or at the newest logged QSO (graph);
        /// holds a count, a points sum, an average or a score gain depending on RatesUnitsType.
        /// </summary>
        public double rate_lastHour = 0.0; // Last hour's QSO count
        /// <summary>
        /// Taken from a ten-minute window and multiplied by 6 to an hourly figure, except for
        /// PointsPerQSO, which stays an average.
        /// </summary>
        public double rate_last10min = 0.0; // Last 10 minutes' QSO count
        /// <summary>
        /// Always a plain QSO count whatever the units, and only counts QSOs that also fall inside
        /// the walked one-hour window.
        /// </summary>
        public double rate_since_start_of_hour = 0.0; // Total QSO's since the start of the hour
        /// <summary>
        /// Only set when the contest's points_type contains QRB; double QSOs are left out of both
        /// averages.
        /// </summary>
        public int avg_km = 0, avg_pts = 0; // Average QRB distance (km) and points
        /// <summary>
        /// Stays empty unless a qualifying QSO has a QRB above 0.
        /// </summary>
        public string odx = string.Empty; // Callsign, locator and distance (km) of the DX QSO
        /// <summary>
        /// Two-digit hour such as "07", taken from the start of the current UTC hour (live) or of
        /// the newest logged QSO's hour (graph).
        /// </summary>
        public string since = string.Empty; // Hour value from which calculations are starting
        /// <summary>
        /// Index 0 and 1 mirror cData.BC[0] and cData.BC[1]; both stay 0 when multi-op band change
        /// tracking is disabled.
        /// </summary>
        public int[] mobcchanges = new int[2]; // Number of changes to BC in Rig 1 and 2
        public int[] mobcallowed = new int[2]; // Number of allowed changes to BC in Rig 1 and 2
        /// <summary>
        /// Split from a minute total: 125 off minutes give offHour 2 and offMin 5.
        /// </summary>
        public int offHour, offMin; // Off-time (hh:mm)
        public int onHour, onMin; // On-time (hh:mm)
        public int qso_run = 0; // Count of run qsos
        public int qso_inband = 0; // Count of s&p qso used for band score
        public int qso_other = 0; // Count of s&p qso not used for band score (QSO Points bonus)
        public int lh_qso_run = 0; // Last hour Count of run qsos
        public int lh_qso_inband = 0; // Last hour Count of s&p qso used for band score
        public int lh_qso_other = 0; // Last hour Count of s&p qso not used for band score (QSO Points bonus)
        public int qso_r1, qso_r2, qso_cw, qso_ssb; // WRTC - QSOs count R1/R2 and CW/SSB
        public int lh_qso_r1, lh_qso_r2, lh_qso_cw, lh_qso_ssb; // WRTC - QSOs count R1/R2 and CW/SSB for last hour only
        /// <summary>
        /// Indexed like cdata.Modes; whole minutes truncated from per-mode seconds.
        /// </summary>
        public int[] mode_tom_minutes;   // Time on each mode in minutes
        /// <summary>
        /// Seconds needed at the latest 10-QSO rate to make multWorth QSOs; stays 0 unless
        /// multipliers, that rate and valid QSOs are all positive.
        /// </summary>
        public int timebyMult = 0;
        /// <summary>
        /// qsoCounts is the summary AVGR times the multiplier total; multCounts is average points
        /// per valid QSO times (valid QSOs + multipliers + 1); both are truncated to whole numbers.
        /// </summary>
        public double qsoCounts = 0, multCounts = 0;
        /// <summary>
        /// (valid QSOs + multipliers + 1) divided by multipliers, from the summary table.
        /// </summary>
        public double multWorth = 0;
        public int projectedScore = 0; // Projected score based on QSOPointsPerHour
        public int comparedFinalScore = 0; // Compared final score from last year QSO times
        public double rate_global = 0; // Rate value for QSOs and time all rigs added (including unfocused)
        public int rate_global_qso_diff = 0; // Diff. in count of QSOs when entire time of hour is applied (actual - expected)
        /// <summary>
        /// Whole minutes accumulated while consecutive QSOs stayed in the same mode; a mode change
        /// restarts it at 0.
        /// </summary>
        public int lm_change = 0;

        /// <summary>
        /// lastQSO of -1 means a live calculation against the current UTC time over the whole log.
        /// Any other value takes the first lastQSO entries of cData.QSOList and measures windows
        /// from the newest of them, so a caller can step through the log point by point.
        /// globalQSORate is an hourly QSO rate that is compared with the actual on-time rate. Empty
        /// band or mode strings match every QSO.
        /// </summary>
        public RateCalculator(ContestData cData, int lastQSO, int globalQSORate, string band, string mode)
        {
            // One slot per contest mode; on_time gathers seconds and is turned into minutes for
            // mode_tom_minutes at the end.
            this.mode_tom_minutes = new int[cData.activeContest.cdata.Modes.Length];
            int[] on_time = new int[cData.activeContest.cdata.Modes.Length];

            for (int i = 0; i < this.mode_tom_minutes.Length; i++)
            {
                this.mode_tom_minutes[i] = 0;
                on_time[i] = 0;
            }

            // on_time_ and off_time_ are in minutes, x2 is the largest QRB seen so far, qso_count
            // counts non-double QSOs for the QRB averages, and total_score is points times
            // multipliers for the projection.
            int on_time_ = 0, off_time_ = 0;
            int x2 = 0;
            int qso_count = 0;
            int total_score = 0;

            this.rate_last10QSO = 0;
            this.rate_last100QSO = 0;
            this.rate_lastHour = 0;
            this.rate_last10min = 0;
            this.rate_since_start_of_hour = 0;
            this.avg_km = 0;
            this.avg_pts = 0;
            this.odx = string.Empty;

            // OList holds the same DXQSO objects as QList, so an OList entry's QSOGuid can always
            // be found again by walking QList.
            List<DXQSO> QList = new List<DXQSO>();
            List<DXQSO> OList = new List<DXQSO>();
            // Live mode sorts the entire log by QSOTime; the four branches below differ only in
            // whether band, mode or both must match.
            if (lastQSO == -1)
            {
                // LINQ OrderBy is a stable sort, so QSOs with equal times keep their QSOList
                // order.
                QList = cData.QSOList.OrderBy(o => o.QSOTime).ToList();
                if (band == string.Empty)
                {
                    if (mode == string.Empty)
                        OList = QList;
                    else
                    {
                        for (int i = 0; i < QList.Count; i++)
                        {
                            if (QList[i].Mode == mode)
                                OList.Add(QList[i]);
                        }
                    }
                }
                else
                {
                    if (mode == string.Empty)
                    {
                        for (int i = 0; i < QList.Count; i++)
                        {
                            if (QList[i].Band == band)
                                OList.Add(QList[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < QList.Count; i++)
                        {
                            if (QList[i].Band == band && QList[i].Mode == mode)
                                OList.Add(QList[i]);
                        }
                    }
                }
            }
            else // We are drawing the rate graph, so this VERY inefficient piece of code is being used...
            {
                // Only the first lastQSO entries of QSOList are copied, so lastQSO must not exceed
                // QSOList.Count. The cut is made in list order, and sorting by time happens
                // afterwards.
                for (int i = 0; i < lastQSO; i++)
                    QList.Add(cData.QSOList[i]);
                QList = QList.OrderBy(o => o.QSOTime).ToList();
                for (int i = 0; i < lastQSO; i++)
                {
                    // An empty band or mode acts as a wildcard, folding the four live-mode
                    // branches into one test.
                    if ((band == string.Empty || band == QList[i].Band) && (mode == string.Empty || mode == QList[i].Mode))
                        OList.Add(QList[i]); // BUT the upside is that I don't need to clone DXQSO objects
                }
            }

            // NaN, not 0, marks a window that cannot be filled, because 0 is a real rate.
            if (OList.Count < 100)
                this.rate_last100QSO = double.NaN;
            else
            {
                switch (cData.RatesUnitsType)
                {
                    case ContestData.RateUnits.QSOPerHour:
                        {
                            DateTime TimeA = OList[OList.Count - 100].QSOTime;
                            DateTime TimeB = OList[OList.Count - 1].QSOTime;

                            // The window runs from the 100th newest to the newest filtered QSO.
                            // 360000 is 100 QSOs times 3600 seconds, so 100 QSOs over 1800 seconds
                            // give 200 per hour. If all 100 share one second, s is 0 and the
                            // double division yields infinity.
                            int s = (int)(TimeB.Subtract(TimeA).TotalSeconds);
                            this.rate_last100QSO = (double)(360000d / s);

                            break;
                        }
                    case ContestData.RateUnits.PointsPerQSO:
                        {
                            // Average points of the 100 newest filtered QSOs, negative Points
                            // values included; 100 QSOs worth 250 points in total give 2.5.
                            int y = OList.Count - 100;
                            double pts = 0;
                            while (y < OList.Count)
                            {
                                pts += OList[y].Points;
                                y++;
                            }
                            this.rate_last100QSO = pts / 100d;

                            break;
                        }
                    case ContestData.RateUnits.QSOPointsPerHour:
                        {
                            int y = OList.Count - 100;
                            double pts = 0;
                            while (y < OList.Count)
                            {
                                pts += OList[y].Points;
                                y++;
                            }
                            DateTime TimeA = OList[OList.Count - 100].QSOTime;
                            DateTime TimeB = OList[OList.Count - 1].QSOTime;
                            int s = (int)(TimeB.Subtract(TimeA).TotalSeconds);
                            // Average points times the hourly QSO rate gives points per hour: 250
                            // points over 1800 seconds give 2.5 × 200 = 500.
                            this.rate_last100QSO = pts / 100d * (360000d / s);

                            break;
                        }
                    case ContestData.RateUnits.PointsPerHour:
                        {
                            // Score here is points times multipliers, so the window's worth is the
                            // score after the window minus the score before it, scaled to an hour.
                            int y = OList.Count - 100;
                            int lastsession = 0;
                            int mult_session = 0;
                            int pts_noMult = 0;
                            int mult_noMult = 0;

                            int o = 0;
                            // The baseline walk over the unfiltered QList stops at the window's
                            // oldest QSO, matched by QSOGuid, and everything before it forms the
                            // baseline score.
                            Guid sessionstartguid = OList[y].QSOGuid;
                            while (QList[o].QSOGuid != sessionstartguid)
                            {
                                // QSOs with Points of -1 or below are left out of both the points
                                // and the multiplier totals.
                                if (QList[o].Points > -1)
                                {
                                    pts_noMult += QList[o].Points;
                                    int mult = QList[o].MultKey;
                                    // The twelve tests count the set bits among the low 12 bits of
                                    // MultKey, one multiplier per bit: a MultKey of 5 (bit values
                                    // 1 and 4) adds 2, and higher bits are ignored.
                                    mult_noMult += (mult & 1) == 1 ? 1 : 0;
                                    mult_noMult += (mult & 2) == 2 ? 1 : 0;
                                    mult_noMult += (mult & 4) == 4 ? 1 : 0;
                                    mult_noMult += (mult & 8) == 8 ? 1 : 0;
                                    mult_noMult += (mult & 16) == 16 ? 1 : 0;
                                    mult_noMult += (mult & 32) == 32 ? 1 : 0;
                                    mult_noMult += (mult & 64) == 64 ? 1 : 0;
                                    mult_noMult += (mult & 128) == 128 ? 1 : 0;
                                    mult_noMult += (mult & 256) == 256 ? 1 : 0;
                                    mult_noMult += (mult & 512) == 512 ? 1 : 0;
                                    mult_noMult += (mult & 1024) == 1024 ? 1 : 0;
                                    mult_noMult += (mult & 2048) == 2048 ? 1 : 0;
                                }
                                o++;
                            }
                            // Window points and multipliers come from the filtered OList, while
                            // the baseline came from the unfiltered QList.
                            while (y < OList.Count)
                            {
                                if (OList[y].Points > -1)
                                {
                                    lastsession += OList[y].Points;
                                    int Mult = OList[y].MultKey;
                                    mult_session += (Mult & 1) == 1 ? 1 : 0;
                                    mult_session += (Mult & 2) == 2 ? 1 : 0;
                                    mult_session += (Mult & 4) == 4 ? 1 : 0;
                                    mult_session += (Mult & 8) == 8 ? 1 : 0;
                                    mult_session += (Mult & 16) == 16 ? 1 : 0;
                                    mult_session += (Mult & 32) == 32 ? 1 : 0;
                                    mult_session += (Mult & 64) == 64 ? 1 : 0;
                                    mult_session += (Mult & 128) == 128 ? 1 : 0;
                                    mult_session += (Mult & 256) == 256 ? 1 : 0;
                                    mult_session += (Mult & 512) == 512 ? 1 : 0;
                                    mult_session += (Mult & 1024) == 1024 ? 1 : 0;
                                    mult_session += (Mult & 2048) == 2048 ? 1 : 0;
                                }
                                y++;
                            }

                            // Without multipliers the baseline multiplier is forced to 1 and the
                            // window adds none, so the difference becomes plain points.
                            if (!cData.UseMult)
                            {
                                mult_noMult = 1;
                                mult_session = 0;
                            }
                            // Example: a baseline of 1000 points × 50 mults is 50000; the window
                            // adds 200 points and 5 mults, so 1200 × 55 = 66000. The gain of 16000
                            // over 100 QSOs spanning 3600 seconds gives 16000 / 100 × 100 = 16000
                            // per hour.
                            int ptsoff = pts_noMult * mult_noMult;
                            int ptson = (pts_noMult + lastsession) * (mult_noMult + mult_session);

                            DateTime TimeA = OList[OList.Count - 100].QSOTime;
                            DateTime TimeB = OList[OList.Count - 1].QSOTime;
                            int s = (int)(TimeB.Subtract(TimeA).TotalSeconds);
                            this.rate_last100QSO = (ptson - ptsoff) / (100d) * (360000d / s);
                            break;
                        }
                }
            }

            // Same four cases as the 100-QSO block with a 10-QSO window; 36000 is 10 QSOs times
            // 3600 seconds.
            if (OList.Count < 10)
                this.rate_last10QSO = double.NaN;
            else
            {
                switch (cData.RatesUnitsType)
                {
                    case ContestData.RateUnits.QSOPerHour:
                        {
                            DateTime TimeA = OList[OList.Count - 10].QSOTime;
                            DateTime TimeB = OList[OList.Count - 1].QSOTime;

                            int s = (int)(TimeB.Subtract(TimeA).TotalSeconds);
                            // Unlike the 100-QSO case, this rate is truncated to a whole number:
                            // 10 QSOs over 420 seconds give 85.71, stored as 85.
                            this.rate_last10QSO = (int)(36000d / s);

                            break;
                        }
                    case ContestData.RateUnits.PointsPerQSO:
                        {
                            int y = OList.Count - 10;
                            double pts = 0;
                            while (y < OList.Count)
                            {
                                pts += OList[y].Points;
                                y++;
                            }
                            this.rate_last10QSO = pts / 10d;

                            break;
                        }
                    case ContestData.RateUnits.QSOPointsPerHour:
                        {
                            int y = OList.Count - 10;
                            double pts = 0;
                            while (y < OList.Count)
                            {
                                pts += OList[y].Points;
                                y++;
                            }
                            DateTime TimeA = OList[OList.Count - 10].QSOTime;
                            DateTime TimeB = OList[OList.Count - 1].QSOTime;
                            int s = (int)(TimeB.Subtract(TimeA).TotalSeconds);
                            this.rate_last10QSO = pts / 10d * (36000d / s);

                            break;
                        }
                    case ContestData.RateUnits.PointsPerHour:
                        {
                            int y = OList.Count - 10;
                            int lastsession = 0;
                            int mult_session = 0;
                            int pts_noMult = 0;
                            int mult_noMult = 0;

                            int o = 0;
                            // Baseline and window work as in the 100-QSO PointsPerHour case, with
                            // the window starting ten QSOs back from the newest.
                            Guid sessionstartguid = OList[y].QSOGuid;
                            while (QList[o].QSOGuid != sessionstartguid)
                            {
                                if (QList[o].Points > -1)
                                {
                                    pts_noMult += QList[o].Points;
                                    int Mult = QList[o].MultKey;
                                    mult_noMult += (Mult & 1) == 1 ? 1 : 0;
                                    mult_noMult += (Mult & 2) == 2 ? 1 : 0;
                                    mult_noMult += (Mult & 4) == 4 ? 1 : 0;
                                    mult_noMult += (Mult & 8) == 8 ? 1 : 0;
                                    mult_noMult += (Mult & 16) == 16 ? 1 : 0;
                                    mult_noMult += (Mult & 32) == 32 ? 1 : 0;
                                    mult_noMult += (Mult & 64) == 64 ? 1 : 0;
                                    mult_noMult += (Mult & 128) == 128 ? 1 : 0;
                                    mult_noMult += (Mult & 256) == 256 ? 1 : 0;
                                    mult_noMult += (Mult & 512) == 512 ? 1 : 0;
                                    mult_noMult += (Mult & 1024) == 1024 ? 1 : 0;
                                    mult_noMult += (Mult & 2048) == 2048 ? 1 : 0;
                                }
                                o++;
                            }
                            while (y < OList.Count)
                            {
                                if (OList[y].Points > -1)
                                {
                                    lastsession += OList[y].Points;
                                    int Mult = OList[y].MultKey;
                                    mult_session += (Mult & 1) == 1 ? 1 : 0;
                                    mult_session += (Mult & 2) == 2 ? 1 : 0;
                                    mult_session += (Mult & 4) == 4 ? 1 : 0;
                                    mult_session += (Mult & 8) == 8 ? 1 : 0;
                                    mult_session += (Mult & 16) == 16 ? 1 : 0;
                                    mult_session += (Mult & 32) == 32 ? 1 : 0;
                                    mult_session += (Mult & 64) == 64 ? 1 : 0;
                                    mult_session += (Mult & 128) == 128 ? 1 : 0;
                                    mult_session += (Mult & 256) == 256 ? 1 : 0;
                                    mult_session += (Mult & 512) == 512 ? 1 : 0;
                                    mult_session += (Mult & 1024) == 1024 ? 1 : 0;
                                    mult_session += (Mult & 2048) == 2048 ? 1 : 0;
                                }
                                y++;
                            }

                            if (!cData.UseMult)
                            {
                                mult_noMult = 1;
                                mult_session = 0;
                            }
                            int ptsoff = pts_noMult * mult_noMult;
                            int ptson = (pts_noMult + lastsession) * (mult_noMult + mult_session);

                            DateTime TimeA = OList[OList.Count - 10].QSOTime;
                            DateTime TimeB = OList[OList.Count - 1].QSOTime;
                            int s = (int)(TimeB.Subtract(TimeA).TotalSeconds);
                            // A gain of 1500 over 10 QSOs spanning 600 seconds gives 150 × 60 =
                            // 9000 per hour.
                            this.rate_last10QSO = (double)((ptson - ptsoff) / (10d)) * (36000d / s);
                            break;
                        }
                }
            }

            // lastQSO_ is the newest entry of QList, not OList, so in graph mode the window ends
            // at the newest logged QSO even when that QSO is on another band or mode.
            if (OList.Count > 0)
            {
                var lastQSO_ = QList[QList.Count - 1];
                DateTime dt, dt1;
                if (lastQSO == -1)
                {
                    // Live mode anchors to the UTC clock: at 14:37, dt is 13:37 and dt1 is 14:00.
                    DateTime gmtTime = DateTime.UtcNow;
                    dt1 = new DateTime(gmtTime.Year, gmtTime.Month, gmtTime.Day, gmtTime.Hour, 0, 0);
                    dt = gmtTime.Subtract(new TimeSpan(1, 0, 0));
                }
                else
                {
                    // Graph mode takes both anchors from the newest QSO's QSOTime instead of the
                    // clock.
                    dt = lastQSO_.QSOTime.Subtract(new TimeSpan(1, 0, 0));
                    dt1 = new DateTime(lastQSO_.QSOTime.Year, lastQSO_.QSOTime.Month, lastQSO_.QSOTime.Day, lastQSO_.QSOTime.Hour, 0, 0);
                }
                this.since = dt1.Hour.ToString("00");

                // qso_count1 sums the unit-dependent value, mult_count1 the window's multipliers,
                // qso_count2 the QSOs in the window and qso_count3 those since dt1; pts_noMult and
                // mult_noMult will hold the baseline.
                int qso_count1 = 0, mult_count1 = 0, qso_count2 = 0, qso_count3 = 0, pts_noMult = 0, mult_noMult = 0;
                // The walk starts at the newest filtered QSO and goes backwards, stopping at the
                // first QSO outside [dt, dt + 1 hour]; because OList is time-sorted, every older
                // QSO is outside too. A QSO timed after the window end also stops the walk.
                int i = OList.Count - 1;
                for (; i >= 0; i--)
                {
                    if (OList[i].QSOTime >= dt && OList[i].QSOTime.Subtract(dt).TotalSeconds <= 60 * 60)
                    {
                        switch (cData.RatesUnitsType)
                        {
                            case ContestData.RateUnits.QSOPerHour:
                                qso_count1++;
                                break;
                            case ContestData.RateUnits.PointsPerQSO:
                                qso_count1 += OList[i].Points;
                                break;
                            case ContestData.RateUnits.QSOPointsPerHour:
                                qso_count1 += OList[i].Points;
                                break;
                            case ContestData.RateUnits.PointsPerHour:
                                if (OList[i].Points > -1)
                                {
                                    qso_count1 += OList[i].Points;
                                    int Mult = OList[i].MultKey;
                                    mult_count1 += (Mult & 1) == 1 ? 1 : 0;
                                    mult_count1 += (Mult & 2) == 2 ? 1 : 0;
                                    mult_count1 += (Mult & 4) == 4 ? 1 : 0;
                                    mult_count1 += (Mult & 8) == 8 ? 1 : 0;
                                    mult_count1 += (Mult & 16) == 16 ? 1 : 0;
                                    mult_count1 += (Mult & 32) == 32 ? 1 : 0;
                                    mult_count1 += (Mult & 64) == 64 ? 1 : 0;
                                    mult_count1 += (Mult & 128) == 128 ? 1 : 0;
                                    mult_count1 += (Mult & 256) == 256 ? 1 : 0;
                                    mult_count1 += (Mult & 512) == 512 ? 1 : 0;
                                    mult_count1 += (Mult & 1024) == 1024 ? 1 : 0;
                                    mult_count1 += (Mult & 2048) == 2048 ? 1 : 0;
                                }
                                break;
                        }
                        qso_count2++;
                    }
                    else
                        break;
                    // Only reached for QSOs inside the one-hour window, because the break above
                    // skips this test for the first QSO outside.
                    if (OList[i].QSOTime >= dt1 && OList[i].QSOTime.Subtract(dt1).TotalSeconds <= 60 * 60)
                        qso_count3++;
                }

                // After the walk, i is the index of the first QSO outside the window, or -1. i <
                // Count - 1 means at least one QSO fell inside, and OList[i + 1] is the oldest of
                // them, whose QSOGuid ends the baseline walk over QList.
                if (cData.RatesUnitsType == ContestData.RateUnits.PointsPerHour && i < OList.Count - 1)
                {
                    Guid sessionstartguid = OList[i + 1].QSOGuid;
                    for (int o = 0; QList[o].QSOGuid != sessionstartguid; o++)
                    {
                        if (QList[o].Points > -1)
                        {
                            pts_noMult += QList[o].Points;
                            int Mult = QList[o].MultKey;
                            mult_noMult += (Mult & 1) == 1 ? 1 : 0;
                            mult_noMult += (Mult & 2) == 2 ? 1 : 0;
                            mult_noMult += (Mult & 4) == 4 ? 1 : 0;
                            mult_noMult += (Mult & 8) == 8 ? 1 : 0;
                            mult_noMult += (Mult & 16) == 16 ? 1 : 0;
                            mult_noMult += (Mult & 32) == 32 ? 1 : 0;
                            mult_noMult += (Mult & 64) == 64 ? 1 : 0;
                            mult_noMult += (Mult & 128) == 128 ? 1 : 0;
                            mult_noMult += (Mult & 256) == 256 ? 1 : 0;
                            mult_noMult += (Mult & 512) == 512 ? 1 : 0;
                            mult_noMult += (Mult & 1024) == 1024 ? 1 : 0;
                            mult_noMult += (Mult & 2048) == 2048 ? 1 : 0;
                        }
                    }
                }

                // QSOPerHour and QSOPointsPerHour store raw totals because the window already
                // spans an hour; PointsPerQSO divides points by QSOs and gives 0 for an empty
                // window.
                switch (cData.RatesUnitsType)
                {
                    case ContestData.RateUnits.QSOPerHour:
                        this.rate_lastHour = qso_count1;
                        break;
                    case ContestData.RateUnits.PointsPerQSO:
                        this.rate_lastHour = qso_count2 > 0 ? (double)qso_count1 / qso_count2 : 0;
                        break;
                    case ContestData.RateUnits.QSOPointsPerHour:
                        this.rate_lastHour = qso_count1;
                        break;
                    // Same score difference as the earlier windows, with no time scaling; with no
                    // QSO in the window both products are 0, so the rate is 0.
                    case ContestData.RateUnits.PointsPerHour:
                        {
                            if (!cData.UseMult)
                            {
                                mult_noMult = 1;
                                mult_count1 = 0;
                            }
                            int ptsoff = pts_noMult * mult_noMult;
                            int ptson = (pts_noMult + qso_count1) * (mult_noMult + mult_count1);
                            this.rate_lastHour = ptson - ptsoff;
                            break;
                        }
                }
                this.rate_since_start_of_hour = qso_count3;
            }

            // Ten-minute window built like the one-hour block, without a start-of-hour count;
            // hourly units are reached by multiplying by 6.
            if (OList.Count > 0)
            {
                DateTime dt;
                var lastQSO_ = QList.Last();
                // Live mode ends the window at the current UTC time, graph mode at the newest QSO
                // in QList.
                if (lastQSO == -1)
                    dt = DateTime.UtcNow.Subtract(new TimeSpan(0, 10, 0));
                else
                    dt = lastQSO_.QSOTime.Subtract(new TimeSpan(0, 10, 0));

                int qso_count1 = 0, mult_count1 = 0, qso_count2 = 0, pts_noMult = 0, mult_noMult = 0;
                int i = OList.Count - 1;
                for (; i >= 0; i--)
                {
                    if (OList[i].QSOTime >= dt && OList[i].QSOTime.Subtract(dt).TotalSeconds <= 10 * 60)
                    {
                        switch (cData.RatesUnitsType)
                        {
                            case ContestData.RateUnits.QSOPerHour:
                                qso_count1++;
                                break;
                            case ContestData.RateUnits.PointsPerQSO:
                                qso_count1 += OList[i].Points;
                                break;
                            case ContestData.RateUnits.QSOPointsPerHour:
                                qso_count1 += OList[i].Points;
                                break;
                            case ContestData.RateUnits.PointsPerHour:
                                if (OList[i].Points > -1)
                                {
                                    qso_count1 += OList[i].Points;
                                    int Mult = OList[i].MultKey;
                                    mult_count1 += (Mult & 1) == 1 ? 1 : 0;
                                    mult_count1 += (Mult & 2) == 2 ? 1 : 0;
                                    mult_count1 += (Mult & 4) == 4 ? 1 : 0;
                                    mult_count1 += (Mult & 8) == 8 ? 1 : 0;
                                    mult_count1 += (Mult & 16) == 16 ? 1 : 0;
                                    mult_count1 += (Mult & 32) == 32 ? 1 : 0;
                                    mult_count1 += (Mult & 64) == 64 ? 1 : 0;
                                    mult_count1 += (Mult & 128) == 128 ? 1 : 0;
                                    mult_count1 += (Mult & 256) == 256 ? 1 : 0;
                                    mult_count1 += (Mult & 512) == 512 ? 1 : 0;
                                    mult_count1 += (Mult & 1024) == 1024 ? 1 : 0;
                                    mult_count1 += (Mult & 2048) == 2048 ? 1 : 0;
                                }
                                break;
                        }
                        qso_count2++;
                    }
                    else
                        break;
                }

                if (cData.RatesUnitsType == ContestData.RateUnits.PointsPerHour && i < OList.Count - 1)
                {
                    Guid sessionstartguid = OList[i + 1].QSOGuid;
                    for (int o = 0; QList[o].QSOGuid != sessionstartguid; o++)
                    {
                        if (QList[o].Points > -1)
                        {
                            pts_noMult += QList[o].Points;
                            int Mult = QList[o].MultKey;
                            mult_noMult += (Mult & 1) == 1 ? 1 : 0;
                            mult_noMult += (Mult & 2) == 2 ? 1 : 0;
                            mult_noMult += (Mult & 4) == 4 ? 1 : 0;
                            mult_noMult += (Mult & 8) == 8 ? 1 : 0;
                            mult_noMult += (Mult & 16) == 16 ? 1 : 0;
                            mult_noMult += (Mult & 32) == 32 ? 1 : 0;
                            mult_noMult += (Mult & 64) == 64 ? 1 : 0;
                            mult_noMult += (Mult & 128) == 128 ? 1 : 0;
                            mult_noMult += (Mult & 256) == 256 ? 1 : 0;
                            mult_noMult += (Mult & 512) == 512 ? 1 : 0;
                            mult_noMult += (Mult & 1024) == 1024 ? 1 : 0;
                            mult_noMult += (Mult & 2048) == 2048 ? 1 : 0;
                        }
                    }
                }

                switch (cData.RatesUnitsType)
                {
                    case ContestData.RateUnits.QSOPerHour:
                        // 7 QSOs in the last ten minutes give 42 per hour.
                        this.rate_last10min = qso_count2 * 6d;
                        break;
                    case ContestData.RateUnits.PointsPerQSO:
                        // PointsPerQSO stays an unscaled average, and an empty window gives 0.
                        this.rate_last10min = qso_count2 > 0 ? (double)qso_count1 / qso_count2 : 0;
                        break;
                    case ContestData.RateUnits.QSOPointsPerHour:
                        this.rate_last10min = qso_count1 * 6d;
                        break;
                    case ContestData.RateUnits.PointsPerHour:
                        {
                            if (!cData.UseMult)
                            {
                                mult_noMult = 1;
                                mult_count1 = 0;
                            }
                            int ptsoff = pts_noMult * mult_noMult;
                            int ptson = (pts_noMult + qso_count1) * (mult_noMult + mult_count1);
                            this.rate_last10min = (ptson - ptsoff) * 6d;
                            break;
                        }
                }
            }

            // Operating time is measured in 10-minute blocks over the unfiltered QList.
            DateTime qso1_time;
            if (QList.Count > 0)
            {
                // Rounds the first QSO's time down to its 10-minute block, keeping its Kind:
                // 12:37:15 becomes 12:30:00.
                qso1_time = new DateTime(QList[0].QSOTime.Ticks - (QList[0].QSOTime.Ticks % (TimeSpan.TicksPerMinute * 10)), QList[0].QSOTime.Kind);
                var qso_auxtime = qso1_time;
                var on_auxtime = qso1_time;

                // lastmode starts with the first QSO's mode even if that QSO has XQSO set, because
                // only entries from index 1 on are checked for XQSO.
                string lastmode = QList[0].Mode;
                lm_change = 0;
                for (int i = 1; i < QList.Count; i++)
                {
                    // QSOs with XQSO set are skipped entirely and do not move the block cursor
                    // qso_auxtime.
                    if (!QList[i].XQSO)
                    {
                        // round down to 10 minute blocks
                        on_auxtime = new DateTime(QList[i].QSOTime.Ticks - (QList[i].QSOTime.Ticks % (TimeSpan.TicksPerMinute * 10)), QList[i].QSOTime.Kind);

                        // Both times are block starts, so gaps are multiples of 10 minutes. With
                        // min_off_time 30, round-up mode treats a 30-minute gap as off (30 < 30
                        // fails). The other mode treats the same gap as on (30 < 31), so a gap
                        // must reach 40 minutes before it counts as off.
                        bool min_off = cData.activeContest.cdata.off_time_round_up ? on_auxtime.Subtract(qso_auxtime).TotalMinutes < cData.activeContest.cdata.min_off_time : on_auxtime.Subtract(qso_auxtime).TotalMinutes < cData.activeContest.cdata.min_off_time + 1;
                        if (min_off)
                        {
                            // A short gap counts as operating time for the mode used before it,
                            // and lm_change grows by the gap in seconds.
                            if (lastmode == QList[i].Mode)
                            {
                                int modeIdx = Array.IndexOf(cData.activeContest.cdata.Modes, lastmode);
                                // A mode missing from cdata.Modes gives index -1 and is not
                                // credited.
                                if (modeIdx >= 0)
                                    on_time[modeIdx] += (int)on_auxtime.Subtract(qso_auxtime).TotalSeconds;
                                lm_change += (int)on_auxtime.Subtract(qso_auxtime).TotalSeconds;
                            }
                            else
                            {
                                // On a mode change the gap is credited to the previous mode. If
                                // that mode is not listed, index -1 throws and the catch drops
                                // that gap. The new mode then becomes current and lm_change
                                // restarts at 0.
                                try
                                {
                                    on_time[Array.IndexOf(cData.activeContest.cdata.Modes, lastmode)] += (int)on_auxtime.Subtract(qso_auxtime).TotalSeconds;
                                }
                                catch (Exception)
                                { }
                                lastmode = QList[i].Mode;
                                lm_change = 0;
                            }
                        }
                        else
                        {
                            // A long gap counts as off time in minutes; without round-up one
                            // minute less is booked, so a 40-minute gap adds 39.
                            if (cData.activeContest.cdata.off_time_round_up)
                                off_time_ += (int)on_auxtime.Subtract(qso_auxtime).TotalMinutes;
                            else
                                off_time_ += (int)on_auxtime.Subtract(qso_auxtime).TotalMinutes - 1;	/* the ending and the starting minute are full offs */

                            // lm_change also adds an off gap while the mode stays the same, so it
                            // spans off periods since the last mode change.
                            if (lastmode == QList[i].Mode)
                                lm_change += (int)on_auxtime.Subtract(qso_auxtime).TotalSeconds;
                            else
                                lm_change = 0;
                            lastmode = QList[i].Mode;
                        }
                        // The cursor advances only here, so each gap is measured from the previous
                        // non-XQSO block.
                        qso_auxtime = on_auxtime;
                    }
                }
                // On time is the span from the first block to the last counted block, minus off
                // time, plus one minute: blocks 12:00 to 14:00 with 39 off minutes give 120 - 39 +
                // 1 = 82.
                on_time_ = (int)on_auxtime.Subtract(qso1_time).TotalMinutes - off_time_ + 1;
                // lm_change and on_time were summed in seconds; integer division by 60 turns them
                // into whole minutes.
                lm_change /= 60;

                for (int i = 0; i < this.mode_tom_minutes.Length; i++)
                {
                    this.mode_tom_minutes[i] = on_time[i] / 60;
                }
            }

            // For 82 on minutes, onHour is 1 and onMin is 22; an empty log leaves on and off time
            // at zero.
            this.onHour = on_time_ / 60;
            this.onMin = on_time_ - (onHour * 60);
            this.offHour = off_time_ / 60;
            this.offMin = off_time_ - (offHour * 60);

            // QRB statistics use only non-XQSO QSOs on the focused radio's band. Best DX includes
            // double QSOs, but the averages do not.
            if (cData.activeContest.cdata.points_type.Contains("QRB"))
            {
                if (QList.Count > 0)
                {
                    foreach (DXQSO Q in QList)
                    {
                        if (Q.Band == cData.FocusedRadioBand && !Q.XQSO)
                        {
                            // Strictly greater keeps the earliest QSO among equal distances;
                            // because x2 starts at 0, a QRB of 0 never becomes best DX.
                            if (Q.QRB > x2)
                            {
                                x2 = Q.QRB;
                                string locator = string.Empty;
                                // The locator comes from the first of the received, RecInfo and
                                // RecInfo2 fields whose configured type contains GRID, and stays
                                // empty if none does.
                                if (cData.activeContest.cdata.field_rcvd_type.Contains("GRID"))
                                    locator = Q.Rcvd4;
                                else if (cData.activeContest.cdata.field_recinfo_type.Contains("GRID"))
                                    locator = Q.RecInfo;
                                else if (cData.activeContest.cdata.field_recinfo2_type.Contains("GRID"))
                                    locator = Q.RecInfo2;
                                this.odx = string.Format("{0} {1} {2}km", Q.Callsign, locator, Q.QRB);
                            }
                            if (!Q.DoubleQSO)
                            {
                                // avg_pts and avg_km hold running sums until the division below.
                                this.avg_pts += Q.Points;
                                this.avg_km += Q.QRB;
                                qso_count++;
                            }
                        }
                    }
                    // With no qualifying QSO the sums are still 0, so both fields stay 0 and no
                    // division happens.
                    if (qso_count > 0)
                    {
                        // Decimal Math.Round sends midpoints to the even neighbor: a sum of 25
                        // over 10 QSOs gives 2.5, stored as 2.
                        this.avg_km = (int)Math.Round((decimal)this.avg_km / qso_count);
                        this.avg_pts = (int)Math.Round((decimal)this.avg_pts / qso_count);
                    }
                }
            }

            // Multiplier worth is computed only when at least one of the three multiplier types is
            // configured, and it reads the summary table rather than the log.
            if (cData.activeContest.cdata.mult1_type != string.Empty || cData.activeContest.cdata.mult2_type != string.Empty || cData.activeContest.cdata.mult3_type != string.Empty)
            {
                {
                    SummaryData data = null;
                    int multTotal = 0;
                    decimal avgrTotal = 0;
                    int ptsAccTotal = 0;
                    int ValidQSOs = 0;
                    switch (cData.activeContest.cdata.score_total)
                    {
                        // Each band group entry must contain '{', and the text before it is the
                        // SummaryTableData key. Multipliers, points and valid QSOs are summed over
                        // the groups, while AVGR is averaged over the group count.
                        case "BY_BAND_GROUP":
                            string[] bandGroup = cData.activeContest.cdata.score_band_group;
                            for (int i = 0; i < bandGroup.Length; i++)
                            {
                                string band_group = bandGroup[i];
                                int sPos = band_group.IndexOf('{');
                                data = cData.SummaryTableData[band_group.Substring(0, sPos)];
                                multTotal += data.Mult;
                                avgrTotal += data.AVGR;
                                ptsAccTotal += data.Points;
                                ValidQSOs += data.ValidQSO;
                            }
                            avgrTotal = avgrTotal / cData.activeContest.cdata.score_band_group.Length;
                            break;
                        // Mode group entries follow the same key rule and the same sums as band
                        // groups.
                        case "BY_MODE_GROUP":
                            string[] modeGroup = cData.activeContest.cdata.score_mode_group;
                            for (int i = 0; i < modeGroup.Length; i++)
                            {
                                string mode_group = modeGroup[i];
                                int sPos = mode_group.IndexOf('{');
                                data = cData.SummaryTableData[mode_group.Substring(0, sPos)];
                                multTotal += data.Mult;
                                avgrTotal += data.AVGR;
                                ptsAccTotal += data.Points;
                                ValidQSOs += data.ValidQSO;
                            }
                            avgrTotal = avgrTotal / cData.activeContest.cdata.score_mode_group.Length;
                            break;
                        default:
                            // Any other score_total value uses the single TOTAL row.
                            data = cData.SummaryTableData["TOTAL"];
                            multTotal = data.Mult;
                            avgrTotal = data.AVGR;
                            ptsAccTotal = data.Points;
                            ValidQSOs = data.ValidQSO;
                            break;
                    }
                    if (data != null)
                    {
                        double auxRate = 0;
                        // The rate comes from the 10 newest QSOs of the unfiltered QList and is
                        // truncated to a whole number; fewer than 10 QSOs leave the worth fields
                        // unchanged.
                        if (QList.Count >= 10)
                        {
                            DateTime TimeA = QList[QList.Count - 10].QSOTime;
                            DateTime TimeB = QList[QList.Count - 1].QSOTime;

                            int s = (int)(TimeB.Subtract(TimeA).TotalSeconds);
                            auxRate = (int)(36000d / s);
                            // All three factors must be positive, which keeps the divisions by
                            // multTotal, ValidQSOs and auxRate away from zero.
                            if (multTotal > 0 && auxRate > 0 && ValidQSOs > 0)
                            {
                                this.qsoCounts = (int)(avgrTotal * multTotal);
                                double avgp = (double)ptsAccTotal / ValidQSOs;
                                this.multCounts = (int)(avgp * ValidQSOs + avgp * multTotal + avgp);
                                // Example: 500 valid QSOs and 49 multipliers give 550 / 49 ≈
                                // 11.22, and at auxRate 120 per hour timebyMult is 11.22 × 3600 /
                                // 120 ≈ 336 seconds.
                                multWorth = ((ValidQSOs + (double)multTotal) + 1) / multTotal;

                                this.timebyMult = (int)(multWorth * 3600 / auxRate);
                            }
                        }
                    }
                }
            }

            // Indexes 0 and 1 of cData.BC are read, so BC needs at least two entries when this is
            // enabled.
            if (cData.MultiOpBC_Enabled)
            {
                // Live mode reads the BC records directly; graph mode passes the QList prefix to
                // cData.GetBCForRate to fill both counts.
                if (lastQSO == -1)
                {
                    DateTime gmtTime = DateTime.UtcNow;
                    lock (cData.BC) // since I'm directly accessing the BC list of BandChange class, let's lock it to ensure proper thread access
                    {
                        // A record dated before today, or from an earlier hour of the day, yields
                        // 0; otherwise its Changes count is used.
                        if (cData.BC[0].QSOTime.Date < gmtTime.Date || cData.BC[0].QSOTime.Hour < gmtTime.Hour)
                            this.mobcchanges[0] = 0;
                        else
                            this.mobcchanges[0] = cData.BC[0].Changes;
                        if (cData.BC[1].QSOTime.Date < gmtTime.Date || cData.BC[1].QSOTime.Hour < gmtTime.Hour)
                            this.mobcchanges[1] = 0;
                        else
                            this.mobcchanges[1] = cData.BC[1].Changes;
                    }
                }
                else
                    cData.GetBCForRate(QList, out this.mobcchanges[0], out this.mobcchanges[1]);

                // The allowed counts are read outside the lock, in both live and graph mode.
                this.mobcallowed[0] = cData.BC[0].Allowed;
                this.mobcallowed[1] = cData.BC[1].Allowed;

            }

            // Hourly rate over all of QList during on time: 300 QSOs in 150 on minutes give 120.
            // qso_count_on_hour is what globalQSORate would give in the same time, so 100 per hour
            // over 150 minutes gives 250 and the difference is +50.
            if (QList.Count > 0 && on_time_ > 0)
            {
                this.rate_global = (double)QList.Count / on_time_ * 60;
                int qso_count_on_hour = (int)((double)globalQSORate / 60 * on_time_);
                this.rate_global_qso_diff = QList.Count - qso_count_on_hour;
            }

            // Current score over the unfiltered QList: points of QSOs with Points above -1, times
            // the set-bit count of their MultKey low 12 bits, or plain points when multipliers are
            // off.
            int acc_points = 0;
            if (QList.Count > 0)
            {
                int mult_count1 = 0;

                for (int i = 0; i < QList.Count; i++)
                {
                    if (QList[i].Points > -1)
                    {
                        acc_points += QList[i].Points;
                        int Mult = QList[i].MultKey;
                        mult_count1 += (Mult & 1) == 1 ? 1 : 0;
                        mult_count1 += (Mult & 2) == 2 ? 1 : 0;
                        mult_count1 += (Mult & 4) == 4 ? 1 : 0;
                        mult_count1 += (Mult & 8) == 8 ? 1 : 0;
                        mult_count1 += (Mult & 16) == 16 ? 1 : 0;
                        mult_count1 += (Mult & 32) == 32 ? 1 : 0;
                        mult_count1 += (Mult & 64) == 64 ? 1 : 0;
                        mult_count1 += (Mult & 128) == 128 ? 1 : 0;
                        mult_count1 += (Mult & 256) == 256 ? 1 : 0;
                        mult_count1 += (Mult & 512) == 512 ? 1 : 0;
                        mult_count1 += (Mult & 1024) == 1024 ? 1 : 0;
                        mult_count1 += (Mult & 2048) == 2048 ? 1 : 0;
                    }
                }

                if (cData.UseMult == false)
                {
                    mult_count1 = 1;
                }

                total_score = acc_points * mult_count1;

                DXQSO firstQSO = QList[0];
                DXQSO lastQSO_ = QList[QList.Count - 1];
                TimeSpan timeA = lastQSO_.QSOTime.Subtract(firstQSO.QSOTime);
                // The hour index continues from 24 when the last QSO falls on a different calendar
                // day than the first, so hour 2 of day two becomes 26.
                int hour = lastQSO_.QSOTime.Hour + (lastQSO_.QSOTime.Day != firstQSO.QSOTime.Day ? 24 : 0);
                // The projection divides by POINTS from GetOBFInfo for this hour and multiplies by
                // POINTS from GetFinalOBFInfo; hour 0 has no previous hour to look up.
                OBFInfo obfInfo = cData.GetOBFInfo(hour);
                OBFInfo obfInfoLast = null;
                if (hour > 0)
                {
                    obfInfoLast = cData.GetOBFInfo(hour - 1);
                }
                OBFInfo finalInfo = cData.GetFinalOBFInfo();

                if (obfInfo != null && finalInfo != null)
                {
                    this.comparedFinalScore = finalInfo.POINTS;
                    // Without a previous-hour entry, the current score is scaled by final POINTS
                    // divided by this hour's POINTS.
                    if (obfInfoLast == null)
                        this.projectedScore = (int)(total_score / (double)obfInfo.POINTS * finalInfo.POINTS);
                    else
                    {
                        // Otherwise this hour's POINTS is pulled back by the per-minute change
                        // between the two hours times the minutes left in the hour. POINTS of
                        // 10000 and 8800 with the last QSO at minute 29 give 1200 / 60 × 30 = 600,
                        // a reference of 9400. A score of 9000 with final POINTS 50000 then
                        // projects 9000 / 9400 × 50000 ≈ 47872.
                        int timeDiffInSecs = obfInfo.POINTS - obfInfoLast.POINTS;
                        double estimatedPoints = (timeDiffInSecs / 60d) * (59 - lastQSO_.QSOTime.Minute);
                        projectedScore = (int)(total_score / (obfInfo.POINTS - estimatedPoints) * finalInfo.POINTS);
                    }
                }
            }

            // StatsType WRTC counts QSOs per station and mode over the unfiltered QList; any other
            // value sorts the filtered OList into run, in-band and other QSOs.
            switch (cData.activeContest.cdata.StatsType)
            {
                case "WRTC":
                    // The last hour is the clock hour of the newest QSO, and only Hour is
                    // compared, so a QSO from the same hour on another day also matches.
                    int cHour = -1;
                    if (QList.Count > 0)
                        cHour = QList[QList.Count - 1].QSOTime.Hour;
                    foreach (DXQSO Q in QList)
                    {
                        if (!Q.DoubleQSO)
                        {
                            if (Q.Stn == "R1") this.qso_r1++;
                            if (Q.Stn == "R2") this.qso_r2++;
                            // Any mode other than CW is counted as SSB.
                            if (Q.Mode == "CW") this.qso_cw++;
                            else this.qso_ssb++;
                            if (cHour == Q.QSOTime.Hour)
                            {
                                if (Q.Stn == "R1") this.lh_qso_r1++;
                                if (Q.Stn == "R2") this.lh_qso_r2++;
                                if (Q.Mode == "CW") this.lh_qso_cw++;
                                else this.lh_qso_ssb++;
                            }
                        }
                    }
                    break;
                default:
                    // QSOs are grouped per clock hour and, within it, per exact Frequency_kHz. A
                    // frequency with more than 2 QSOs is a run frequency and marks its band.
                    // Frequencies with 1 or 2 QSOs on a marked band count as in-band, and all QSOs
                    // on unmarked bands count as other. QSOs whose Stn is M go to other instead of
                    // run or in-band.
                    Dictionary<decimal, RateBandFreq> FreqList = new Dictionary<decimal, RateBandFreq>();
                    // dayhr identifies a clock hour as DayOfYear × 24 + Hour; OList is
                    // time-sorted, so each hour's QSOs arrive together.
                    int dayhr = -1;
                    List<string> bands = new List<string>();
                    foreach (DXQSO Q in OList)
                    {
                        if (dayhr == -1)
                            dayhr = ((Q.QSOTime.DayOfYear) * 24) + Q.QSOTime.Hour;
                        else
                        {
                            // When the hour changes, the finished hour's buckets go into the
                            // totals only, not the lh_ counters, and a fresh dictionary starts the
                            // new hour.
                            if (((Q.QSOTime.DayOfYear) * 24) + Q.QSOTime.Hour != dayhr)
                            {
                                dayhr = ((Q.QSOTime.DayOfYear) * 24) + Q.QSOTime.Hour;
                                bands = new List<string>();
                                foreach (RateBandFreq Rf in FreqList.Values)
                                {
                                    if (Rf.QSOCount > 2)
                                    {
                                        if (!bands.Contains(Rf.Band)) bands.Add(Rf.Band);
                                        this.qso_run += Rf.QSOCount - Rf.MultQSO;
                                        if (Rf.MultQSO > 0)
                                            this.qso_other += Rf.MultQSO;
                                    }
                                }
                                // A run frequency on a marked band matches neither branch, because
                                // its QSOs were already counted in the pass above.
                                foreach (RateBandFreq Rf in FreqList.Values)
                                {
                                    if (bands.Contains(Rf.Band))
                                    {
                                        if (Rf.QSOCount <= 2)
                                        {
                                            this.qso_inband += Rf.QSOCount - Rf.MultQSO;
                                            if (Rf.MultQSO > 0)
                                                this.qso_other += Rf.MultQSO;
                                        }
                                    }
                                    else
                                    {
                                        this.qso_other += Rf.QSOCount;
                                    }
                                }
                                FreqList = new Dictionary<decimal, RateBandFreq>();
                            }
                        }
                        // The previous hour is settled before the current QSO is bucketed, so the
                        // current QSO lands in the new hour.
                        if (FreqList.ContainsKey(Q.Frequency_kHz))
                        {
                            FreqList[Q.Frequency_kHz].QSOCount++;
                            if (Q.Stn == "M") FreqList[Q.Frequency_kHz].MultQSO++;
                        }
                        else
                        {
                            RateBandFreq Rf = new RateBandFreq();
                            Rf.Band = Q.Band;
                            Rf.Frequency = Q.Frequency_kHz;
                            Rf.QSOCount = 1;
                            if (Q.Stn == "M") Rf.MultQSO = 1;
                            FreqList.Add(Q.Frequency_kHz, Rf);
                        }
                    }
                    // The last hour in OList is settled here into both the totals and the lh_
                    // counters. Example: 3 QSOs on 14025.0 (one by M), 1 on 14040.0 of the same
                    // band and 2 on 7010.0 whose band has no run frequency. That gives run 2 and
                    // other 1, then in-band 1 for 14040.0 and other 2 for 7010.0.
                    bands = new List<string>();
                    foreach (RateBandFreq Rf in FreqList.Values)
                    {
                        if (Rf.QSOCount > 2)
                        {
                            if (!bands.Contains(Rf.Band)) bands.Add(Rf.Band);
                            this.qso_run += Rf.QSOCount - Rf.MultQSO;
                            this.lh_qso_run += Rf.QSOCount - Rf.MultQSO;
                            if (Rf.MultQSO > 0)
                            {
                                this.qso_other += Rf.MultQSO;
                                this.lh_qso_other += Rf.MultQSO;
                            }
                        }
                    }
                    foreach (RateBandFreq Rf in FreqList.Values)
                    {
                        if (bands.Contains(Rf.Band))
                        {
                            if (Rf.QSOCount <= 2)
                            {
                                this.qso_inband += Rf.QSOCount - Rf.MultQSO;
                                this.lh_qso_inband += Rf.QSOCount - Rf.MultQSO;
                                if (Rf.MultQSO > 0)
                                {
                                    this.qso_other += Rf.MultQSO;
                                    this.lh_qso_other += Rf.MultQSO;
                                }
                            }
                        }
                        else
                        {
                            this.qso_other += Rf.QSOCount;
                            this.lh_qso_other += Rf.QSOCount;
                        }
                    }
                    break;
            }

            // When filtering removed QSOs, the newest filtered QSO can sit in an earlier clock
            // hour than the newest logged one. In that case the last-hour counters describe a past
            // hour, so all of them are zeroed, the WRTC ones included.
            if (OList.Count > 0 && OList.Count != QList.Count)
            {
                DateTime temp1 = OList[OList.Count - 1].QSOTime;
                DateTime temp2 = QList[QList.Count - 1].QSOTime;
                DateTime filteredHour = new DateTime(temp1.Year, temp1.Month, temp1.Day, temp1.Hour, 0, 0, temp1.Kind);
                DateTime logHour = new DateTime(temp2.Year, temp2.Month, temp2.Day, temp2.Hour, 0, 0, temp2.Kind);
                if (filteredHour != logHour)
                {
                    this.lh_qso_run = 0;
                    this.lh_qso_inband = 0;
                    this.lh_qso_other = 0;
                    this.lh_qso_r1 = 0;
                    this.lh_qso_r2 = 0;
                    this.lh_qso_cw = 0;
                    this.lh_qso_ssb = 0;
                }
            }
        }
    }
}
