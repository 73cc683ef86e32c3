using System;
using System.Collections.Generic;
using System.Linq;
using DXLogDAL;

namespace DXLog.net
{
    public static class Contest
    {
        /// <summary>
        /// The bits of a contact's MultKey: which of its multipliers are new.
        /// </summary>
        [Flags]
        public enum MultType { None = 0, Multi1 = 1, Multi2 = 2, Multi3 = 4 }
    }

    /// <summary>
    /// Score figures of the whole log ("TOTAL"), of a band, a mode or a score group.
    /// </summary>
    public class SummaryData
    {
        public int ValidQSO;
        public int Points;
        public int Mult;
        public decimal AVGR;
    }

    /// <summary>
    /// The open contest: its definition and header, the log (QSOList, kept with IDQSO = position
    /// + 1 and in step with the SQLite log file), dupes, multipliers, score and serial numbers,
    /// and the station state (radios, operator, band map, partner window) the windows share.
    /// </summary>
    public partial class ContestData
    {
        public enum Technique { SO1R, SO2R, SO2R_ADV, SO2V, RunSP, Casual }
        public enum RunSPMode { RUN, SP }
        public enum RateUnits { QSOPerHour, PointsPerQSO, QSOPointsPerHour, PointsPerHour }

        /// <summary>
        /// The state of one radio (Radios[1], Radios[2]); index 0/1 of Band, Mode and FreqTime is
        /// VFO A/B.
        /// </summary>
        public class Radio
        {
            public string[] Band = { "", "" };
            public string[] Mode = { "", "" };
            public DateTime[] FreqTime = new DateTime[2];
            public double IntermediateFreq;
            public bool Subreceiver;
            public bool Diversity;
            public bool TXStatus;
            public RunSPMode RunSP = RunSPMode.RUN;
            public double WaterfallGain = 1, AmplitudeGain = 1;
            public int WaterfallOffset, WaterfallOpacity = 100, AmplitudeOffset, AmplitudeOpacity = 100, AmplitudeDecay;
        }

        public ContestDefinition activeContest;
        public DALHeader dalHeader;
        public List<DXQSO> QSOList = new List<DXQSO>();
        public DALSQLMain LogFile = null;
        public NumberServer QSONumberServer;
        public Dictionary<string, SummaryData> SummaryTableData = new Dictionary<string, SummaryData>();
        public List<OBFInfo> OBFInfoList = null;
        public BandChange[] BC = { new BandChange(), new BandChange() };

        private readonly Dictionary<string, DXCallsWorked> _callsWorked = new Dictionary<string, DXCallsWorked>();
        // Per multiplier (1..3): the multiplier value -> the contacts that have it, per slot.
        private readonly Dictionary<string, MultList>[] _multWorked = { new Dictionary<string, MultList>(), new Dictionary<string, MultList>(), new Dictionary<string, MultList>() };

        /// <summary>
        /// No contest open yet.
        /// </summary>
        public ContestData()
        {
        }

        public ContestData(ContestDefinition contest, DALHeader header)
        {
            activeContest = contest;
            dalHeader = header;
            if (activeContest.DalHeader == null)
                activeContest.DalHeader = header;
            activeContest.LogCallsigns = () => { lock (QSOList) return _callsWorked.Keys.ToList(); };
            Recalculate();
        }

        #region Log

        /// <summary>
        /// Opens (or creates) a log file and reads its contacts; points, multipliers and score are
        /// computed anew.
        /// </summary>
        public void OpenLog(string fileName)
        {
            LogFile = new DALSQLMain(fileName);
            lock (QSOList)
            {
                QSOList.Clear();
                foreach (DALSQLQSO q in LogFile.ReadAllQSO().OrderBy(q => q.IDQSO))
                {
                    DXQSO qso = new DXQSO(activeContest);
                    qso.CreateFromDAL(q);
                    QSOList.Add(qso);
                }
            }
            Recalculate();
        }

        public void CloseLog()
        {
            LogFile?.Close();
            LogFile = null;
        }

        /// <summary>
        /// Logs a new contact at the end of the log and saves it.
        /// </summary>
        public DXQSO AddQSO(DXQSO qso)
        {
            lock (QSOList)
            {
                qso.IDQSO = QSOList.Count + 1;
                qso.NumberReserved = false;
                QSOList.Add(qso);
                ScoreQSO(qso);
                QSONumberServer.SetActiveQSONumber(qso.Period, qso.Band, qso.Mode,
                    Math.Max(QSONumberServer.GetActiveQSONumber(qso.Period, qso.Band, qso.Mode), qso.Nr + 1));
                UpdateSummary();
            }
            LogFile?.WriteQSO(qso.ConvertToDALSQL());
            return qso;
        }

        /// <summary>
        /// Stores an edited contact (same IDQSO); the whole log is scored anew.
        /// </summary>
        public void UpdateQSO(DXQSO qso)
        {
            lock (QSOList)
                QSOList[qso.IDQSO - 1] = qso;
            Recalculate();
            LogFile?.WriteQSO(qso.ConvertToDALSQL());
        }

        /// <summary>
        /// Removes a contact; the later ones move up one IDQSO and the log file is rewritten.
        /// </summary>
        public void DeleteQSO(int idqso)
        {
            lock (QSOList)
            {
                QSOList.RemoveAt(idqso - 1);
                for (int i = 0; i < QSOList.Count; i++)
                    QSOList[i].ChangeSilent("IDQSO", i + 1);
            }
            Recalculate();
            if (LogFile != null)
            {
                LogFile.DeleteQSOData();
                LogFile.DeleteQSODataCalc();
                LogFile.WriteBulkQSOS(QSOList.Select(q => q.ConvertToDALSQL()).ToList(), true, true);
            }
        }

        public void SaveHeader(string key)
        {
            LogFile?.WriteHeader(dalHeader, key);
        }

        /// <summary>
        /// Scores every contact in log order: points, multipliers, dupes, serial numbers and the
        /// summary.
        /// </summary>
        public void Recalculate()
        {
            lock (QSOList)
            {
                _callsWorked.Clear();
                SetMultiOpRules();
                foreach (var m in _multWorked)
                    m.Clear();
                QSONumberServer = new NumberServer(activeContest, new Dictionary<string, int>());
                int periods = Math.Max(1, activeContest.cdata.periodNumber);
                for (int p = 1; p <= periods; p++)
                    foreach (string band in activeContest.cdata.Bands)
                        foreach (string mode in activeContest.cdata.Modes)
                            QSONumberServer.SetActiveQSONumber(p, band, mode, 1);
                foreach (DXQSO qso in QSOList)
                {
                    ScoreQSO(qso);
                    QSONumberServer.SetActiveQSONumber(qso.Period, qso.Band, qso.Mode, Math.Max(
                        qso.Band != "" && activeContest.cdata.Bands.Contains(qso.Band) ? QSONumberServer.GetActiveQSONumber(qso.Period, qso.Band, qso.Mode) : 1, qso.Nr + 1));
                }
                UpdateSummary();
            }
        }

        // Points, dupe flag and multipliers of one contact against the contacts before it; then
        // it joins the worked calls and multipliers.
        private void ScoreQSO(DXQSO qso)
        {
            qso.QSODXCC = activeContest.FindDXCC(qso.Callsign);
            qso.ChangeSilent("DoubleQSO", !qso.XQSO && CheckDoubleQSO(qso.IDQSO, qso.Callsign, qso.Period, qso.Band, qso.Mode, qso.Rcvd4, qso.RecInfo, qso.QSOTime, true) != 0);
            int points = activeContest.CalculateQSOPoints(qso);
            // A dupe or X-QSO scores nothing, as the log line shows it.
            qso.ChangeSilent("Points", points > 0 && (qso.DoubleQSO || qso.XQSO) ? 0 : points);
            qso.ChangeSilent("InvalidQSO", points == -1);
            CalculateMultipliers(qso, false, true);
            if (qso.XQSO)
                return;
            UpdateBandChange(qso);
            string call = qso.Callsign.ToUpper();
            if (!_callsWorked.ContainsKey(call))
                _callsWorked.Add(call, new DXCallsWorked() { Callsign = call });
            _callsWorked[call].QSOids[qso.IDQSO] = qso.IDQSO;
            if (qso.DoubleQSO || qso.InvalidQSO)
                return;
            for (int n = 1; n <= 3; n++)
            {
                string mult = MultValue(qso, n);
                if (mult == string.Empty)
                    continue;
                if (!_multWorked[n - 1].ContainsKey(mult))
                    _multWorked[n - 1].Add(mult, new MultList(activeContest));
                _multWorked[n - 1][mult].AddMultiplier(qso, n);
            }
        }

        private static string MultValue(DXQSO qso, int n)
        {
            return n == 1 ? qso.Mult1 : n == 2 ? qso.Mult2 : qso.Mult3;
        }

        private string MultCount(int n)
        {
            return n == 1 ? activeContest.cdata.mult1_count : n == 2 ? activeContest.cdata.mult2_count : activeContest.cdata.mult3_count;
        }

        private bool MultUsed(int n)
        {
            ContestConfigData c = activeContest.cdata;
            return (n == 1 ? c.mult1_type : n == 2 ? c.mult2_type : c.mult3_type) != string.Empty;
        }

        // How much one multiplier counts: MULTn_MULTIPLIER of its value times MULTn_BAND_BONUS of
        // the band.
        private int MultWeight(int n, string mult, string band)
        {
            ContestDefinition c = activeContest;
            Dictionary<string, int> factor = n == 1 ? c.Mult1_Multiplier : n == 2 ? c.Mult2_Multiplier : c.Mult3_Multiplier;
            Dictionary<string, int> bonus = n == 1 ? c.Mult1_BandBonus : n == 2 ? c.Mult2_BandBonus : c.Mult3_BandBonus;
            return (factor.ContainsKey(mult) ? factor[mult] : 1) * (bonus.ContainsKey(band) ? bonus[band] : 1);
        }

        #endregion

        #region Dupes, multipliers, score

        /// <summary>
        /// The IDQSO of an earlier contact that makes this one a dupe under the definition's
        /// DOUBLE_QSO rule, 0 if there is none. Only contacts before id count (all for a new
        /// one); skipInvalid leaves out X-QSOs.
        /// </summary>
        public int CheckDoubleQSO(int id, string callsign, int period, string band, string mode, string rcvd4, string recinfo, DateTime qsoTime, bool skipInvalid)
        {
            string rule = activeContest.cdata.double_qso;
            string call = callsign.ToUpper();
            DXCallsWorked worked;
            lock (QSOList)
            {
                if (!_callsWorked.TryGetValue(call, out worked))
                    return 0;
                foreach (int prevId in worked.QSOids.Keys.OrderByDescending(k => k))
                {
                    if (prevId == id || (id > 0 && prevId > id) || prevId > QSOList.Count)
                        continue;
                    DXQSO prev = QSOList[prevId - 1];
                    if (skipInvalid && prev.XQSO)
                        continue;
                    if (rule.Contains("BAND") && prev.Band != band)
                        continue;
                    if (rule.Contains("MODE") && prev.Mode != mode)
                        continue;
                    if (rule.Contains("PERIOD") && prev.Period != period)
                        continue;
                    if (rule.Contains("DAY") && prev.QSOTime.Date != qsoTime.Date)
                        continue;
                    if (rule.Contains("RECINFO") && prev.RecInfo.Trim() != recinfo.Trim())
                        continue;
                    if (rule.Contains("RCVD") && prev.Rcvd4.Trim() != rcvd4.Trim())
                        continue;
                    if (rule == "PER_MINUTE_DIFFERENCE" && (prev.Band != band || prev.Mode != mode ||
                        Math.Abs((qsoTime - prev.QSOTime).TotalMinutes) >= activeContest.cdata.double_qso_minute_difference))
                        continue;
                    return prevId;
                }
            }
            return 0;
        }

        /// <summary>
        /// Whether the call is a dupe for a contact on this period, band and mode.
        /// </summary>
        public bool CheckCallWorked(string callsign, int period, string band, string mode, DateTime qsoTime, string rcvd4, string recinfo, string currentCallsign = null)
        {
            return CheckDoubleQSO(0, callsign, period, band, mode, rcvd4, recinfo, qsoTime, true) != 0;
        }

        /// <summary>
        /// The worked calls, or those of calls that are worked.
        /// </summary>
        public HashSet<string> GetWorkedCallsKeys(List<string> calls = null)
        {
            lock (QSOList)
                return new HashSet<string>(calls == null ? _callsWorked.Keys : calls.Where(c => _callsWorked.ContainsKey(c)));
        }

        public DXCallsWorked FindCall(string callsign)
        {
            lock (QSOList)
                return _callsWorked.TryGetValue(callsign.ToUpper(), out DXCallsWorked w) ? w : null;
        }

        /// <summary>
        /// Computes the contact's multipliers (Mult1..3) and returns them; with setMultKey also its
        /// MultKey and the multiplier text of the log line.
        /// </summary>
        public string[] CalculateMultipliers(DXQSO qso, bool showErrors, bool setMultKey)
        {
            string[] mults = new string[3];
            for (int n = 1; n <= 3; n++)
            {
                if (MultUsed(n))
                    activeContest.CalculateMult(n, qso, showErrors);
                else
                    qso.ChangeSilent("Mult" + n, "");
                mults[n - 1] = MultValue(qso, n);
            }
            if (setMultKey)
            {
                int key = qso.DoubleQSO || qso.InvalidQSO || qso.XQSO ? 0 : CheckMultipliers(qso);
                qso.ChangeSilent("MultKey", key);
                qso.ChangeSilent("Mult", string.Join(" ", new[] { 1, 2, 3 }.Where(n => (key & (1 << (n - 1))) != 0).Select(n => MultValue(qso, n))));
            }
            return mults;
        }

        /// <summary>
        /// The Contest.MultType bits of the contact's multipliers that no earlier contact of its
        /// count slot (MULTn_COUNT) has, or fewer than its MULTn_REPEAT count.
        /// </summary>
        public int CheckMultipliers(DXQSO qso)
        {
            int key = 0;
            lock (QSOList)
                for (int n = 1; n <= 3; n++)
                {
                    string mult = MultValue(qso, n);
                    if (mult == string.Empty)
                        continue;
                    // MULTn_REPEAT lets a multiplier count more than once in its slot.
                    int before = _multWorked[n - 1].TryGetValue(mult, out MultList list) ? list.GetMultList(qso, n).Keys.Count(id => id != qso.IDQSO && (qso.IDQSO <= 0 || id < qso.IDQSO)) : 0;
                    if (before < (activeContest.GetMultRepeatData(n, mult)?.RepeatCount ?? 1))
                        key |= 1 << (n - 1);
                }
            return key;
        }

        /// <summary>
        /// Points and multiplier value of one contact, as the log counts it.
        /// </summary>
        public QSOEvaluator EvaluateQSO(DXQSO qso)
        {
            QSOEvaluator qev = new QSOEvaluator();
            if (qso.DoubleQSO || qso.InvalidQSO || qso.XQSO)
                return qev;
            qev.Points = Math.Max(0, qso.Points);
            for (int n = 1; n <= 3; n++)
                if (qso.IsMultiplier(n))
                    qev.Multipliers += MultWeight(n, MultValue(qso, n), qso.Band);
            return qev;
        }

        public bool UseMult => MultUsed(1) || MultUsed(2) || MultUsed(3);

        /// <summary>
        /// Points times multipliers (points alone when the contest has no multipliers).
        /// </summary>
        public long Score
        {
            get
            {
                SummaryData total = SummaryTableData.ContainsKey("TOTAL") ? SummaryTableData["TOTAL"] : new SummaryData();
                return UseMult ? (long)total.Points * total.Mult : total.Points;
            }
        }

        // The figures of the log, of each band and mode, and of the SCORE_BAND_GROUP and
        // SCORE_MODE_GROUP groups ("NAME{160;80}" is keyed NAME).
        private void UpdateSummary()
        {
            var table = new Dictionary<string, SummaryData>();
            void Add(string key, DXQSO qso, QSOEvaluator qev)
            {
                if (!table.ContainsKey(key))
                    table.Add(key, new SummaryData());
                SummaryData d = table[key];
                d.ValidQSO++;
                d.Points += qev.Points;
                d.Mult += qev.Multipliers;
                d.AVGR = (decimal)d.Points / d.ValidQSO;
            }
            table.Add("TOTAL", new SummaryData());
            foreach (DXQSO qso in QSOList.Where(q => !q.DoubleQSO && !q.InvalidQSO && !q.XQSO))
            {
                QSOEvaluator qev = EvaluateQSO(qso);
                Add("TOTAL", qso, qev);
                Add(qso.Band, qso, qev);
                Add(qso.Mode, qso, qev);
                foreach (string g in activeContest.cdata.score_band_group ?? new string[0])
                    if (g.Contains('{') && GroupMembers(g).Contains(qso.Band)) Add(g.Substring(0, g.IndexOf('{')), qso, qev);
                foreach (string g in activeContest.cdata.score_mode_group ?? new string[0])
                    if (g.Contains('{') && GroupMembers(g).Contains(qso.Mode)) Add(g.Substring(0, g.IndexOf('{')), qso, qev);
            }
            foreach (string g in (activeContest.cdata.score_band_group ?? new string[0]).Concat(activeContest.cdata.score_mode_group ?? new string[0]))
                if (g.Contains('{') && !table.ContainsKey(g.Substring(0, g.IndexOf('{'))))
                    table.Add(g.Substring(0, g.IndexOf('{')), new SummaryData());
            SummaryTableData = table;
        }

        private static string[] GroupMembers(string group)
        {
            return group.Substring(group.IndexOf('{') + 1).TrimEnd('}').Split(',', ';').Select(s => s.Trim()).ToArray();
        }

        #endregion

        #region Serial numbers

        public int GetActiveQSONumber(int period, string band, string mode, int radioNumber)
        {
            try
            {
                return QSONumberServer.GetActiveQSONumber(period, band, mode);
            }
            catch (KeyNotFoundException)
            {
                return QSONumberServer.SetActiveQSONumber(period, band, mode, 1);
            }
        }

        #endregion
    }

    /// <summary>
    /// The contacts of one callsign in the log: QSO id -> QSO id.
    /// </summary>
    public class DXCallsWorked
    {
        public string Callsign = string.Empty;
        public Dictionary<int, int> QSOids = new Dictionary<int, int>();
    }

    /// <summary>
    /// One line of the check-partial and N+1 windows.
    /// </summary>
    public class SCPCall
    {
        public string Callsign = string.Empty;
        public bool WorkedAnywhere;
        public bool DoubleQSO;
        public bool Match;
    }

    /// <summary>
    /// A search request for the check-partial and N+1 windows: the calls to show (or a callsign to
    /// search, null to clear) and the contact they are compared with.
    /// </summary>
    public class SCPData
    {
        public DXQSO scpQSO;
        public string scpCallsign;
        public List<string> scpCallsignList;
    }
}
