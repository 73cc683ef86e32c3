using System;
using System.Collections.Generic;
using System.Linq;

namespace DXLog.net
{
    /// <summary>
    /// The station state of the open contest that the windows share: radios and their VFOs,
    /// operating technique, active band/mode/period, band map and partner window options, and the
    /// multi-op band-change and 10-minute rules.
    /// </summary>
    public partial class ContestData
    {
        public delegate void ActivePBMChanged();
        public event ActivePBMChanged ActivePBMChangedEvent;

        public Radio[] Radios = { new Radio(), new Radio(), new Radio() };
        public Technique OPTechnique = Technique.SO1R;
        public int FocusedRadio = 1;
        public int TXOnRadio = 1;
        public int HardwareTXRadio = 1;
        public int ActiveKeyingOn = 1;
        public string ActiveOperator = string.Empty;
        public string StationType = "R";
        public bool ClearExchangeField = false;
        public bool SeparateRST = false;
        public int QSODigits = 4;
        /// <summary>
        /// The number the next contact takes in the log, shown on the entry line.
        /// </summary>
        public int ActiveIDQSO => QSOList.Count + 1;
        public RateUnits RatesUnitsType = RateUnits.QSOPerHour;

        public double Radio1_FreqA, Radio1_FreqB, Radio2_FreqA, Radio2_FreqB;
        public string Radio1_ModeA = "", Radio1_ModeB = "", Radio2_ModeA = "", Radio2_ModeB = "";
        public string Radio1_CATModeA = "", Radio1_CATModeB = "", Radio2_CATModeA = "", Radio2_CATModeB = "";
        public string Radio1_ActiveVFO = "A", Radio2_ActiveVFO = "A";
        public bool Radio1_Split, Radio2_Split;
        public int Radio1RSPMode = 0, Radio2RSPMode = 0;

        public bool SWInterlockEnabled = false;
        public bool PreventInterlockBlocking = false;
        public bool RadioModeChangeAllowed = true;
        public bool AntennaControllerSameRXTX = false;
        public double RepeatLoopTimer = 2.0;

        public int[] SpectrumFrames = new int[2];
        public int[] BandmapSpectrumClineX = new int[2];
        public bool[] BandmapSpectrumEnableMoveCline = new bool[2];
        public bool[] BandmapUseBitmap = new bool[2];
        public string[] BandmapFrequencyWindowFont = { "LCD", "LCD" };
        public bool[] BandMapDisplayQuality = new bool[2];
        public bool[] BandMapDisplayPropagation = new bool[2];
        public bool[] BandMapDisplayHeading = new bool[2];
        public bool[] BandMapDisplayLongPath = new bool[2];
        public bool[] BandMapDisplayExchange = new bool[2];
        public bool[] BandMapDisplaySun = new bool[2];

        public bool Partner_RealTime = false;
        public int Partner_RunnerDisplay = 0;
        public int Partner_SupportSendTo = 1;
        public bool Partner_AlwaysSendData = false;
        public bool Partner_NoBandModeFiltering = false;
        public bool Partner_GrabDeletesOnPartner = false;

        public bool MultiOpBC_Enabled = false;
        public bool MultiOp10_Enabled = false;
        public bool MultiOp10_Multiplier = false;
        public bool MultiOpCheckMode = false;

        private int _activePeriod = 1;
        private string _activeR1Band = "", _activeR2Band = "", _activeR1Mode = "", _activeR2Mode = "";

        public int ActivePeriod { get => _activePeriod; set { _activePeriod = value; ActivePBMChangedEvent?.Invoke(); } }
        public string ActiveR1Band { get => _activeR1Band; set { _activeR1Band = value; Radios[1].Band[Radio1_ActiveVFO == "B" ? 1 : 0] = value; ActivePBMChangedEvent?.Invoke(); } }
        public string ActiveR2Band { get => _activeR2Band; set { _activeR2Band = value; Radios[2].Band[Radio2_ActiveVFO == "B" ? 1 : 0] = value; ActivePBMChangedEvent?.Invoke(); } }
        public string ActiveR1Mode { get => _activeR1Mode; set { _activeR1Mode = value; Radios[1].Mode[Radio1_ActiveVFO == "B" ? 1 : 0] = value; ActivePBMChangedEvent?.Invoke(); } }
        public string ActiveR2Mode { get => _activeR2Mode; set { _activeR2Mode = value; Radios[2].Mode[Radio2_ActiveVFO == "B" ? 1 : 0] = value; ActivePBMChangedEvent?.Invoke(); } }
        /// <summary>
        /// Band and mode of the focused radio.
        /// </summary>
        public string ActiveR12Band => FocusedRadio == 2 ? _activeR2Band : _activeR1Band;
        public string ActiveR12Mode => FocusedRadio == 2 ? _activeR2Mode : _activeR1Mode;
        public int ActiveRadio => FocusedRadio;

        public bool Radio1_TXStatus { get => Radios[1].TXStatus; set => Radios[1].TXStatus = value; }
        public bool Radio2_TXStatus { get => Radios[2].TXStatus; set => Radios[2].TXStatus = value; }
        public bool Radio1_Diversity { get => Radios[1].Diversity; set => Radios[1].Diversity = value; }
        public string Radio1_BandA { get => Radios[1].Band[0]; set => Radios[1].Band[0] = value; }
        public string Radio1_BandB { get => Radios[1].Band[1]; set => Radios[1].Band[1] = value; }
        public string Radio2_BandA { get => Radios[2].Band[0]; set => Radios[2].Band[0] = value; }
        public string Radio2_BandB { get => Radios[2].Band[1]; set => Radios[2].Band[1] = value; }
        public bool Radio2_Diversity { get => Radios[2].Diversity; set => Radios[2].Diversity = value; }

        /// <summary>
        /// Band and mode of the transmitting radio.
        /// </summary>
        public string TXBand => TXOnRadio == 2 ? _activeR2Band : _activeR1Band;
        public string TXMode => TXOnRadio == 2 ? _activeR2Mode : _activeR1Mode;

        public string FocusedRadioBand => ActiveR12Band;
        public string FocusedRadioMode => ActiveR12Mode;
        public string FocusedRadioActiveMode => ActiveR12Mode;
        public double FocusedRadioFreq => GetFrequencyFromRadio(FocusedRadio);

        /// <summary>
        /// Whether a word reads as a callsign: an optional location, a prefix with its call area
        /// digits, a suffix of letters and an optional designator (9A1A, DL/K1AR/P).
        /// </summary>
        public bool TestCallsign(string callsign)
        {
            return callsign != null && System.Text.RegularExpressions.Regex.IsMatch(callsign.ToUpper(),
                @"^(?:[A-Z0-9]{1,4}/)?(?:[0-9]?[A-Z]{1,3}|[A-Z][0-9])[0-9]{1,4}[A-Z]{1,4}(?:/[A-Z0-9]{1,4})?$");
        }

        public bool IsDigiMode(string mode)
        {
            return mode != null && (mode.StartsWith("RTTY") || mode.StartsWith("PSK") || mode.StartsWith("FT") || mode == "JT65" || mode == "JS8" || mode == "Q65" || mode == "MSK144");
        }

        /// <summary>
        /// Multi operator categories (and the SO2R/Run-S&P techniques of one) take the station
        /// type of the entry.
        /// </summary>
        public bool IsMultiOperator()
        {
            ContestConfigData c = activeContest.cdata;
            int i = dalHeader == null ? -1 : Array.IndexOf(c.categories, dalHeader.ContestCategory);
            return i >= 0 && i < c.cabrillo_operator.Length && c.cabrillo_operator[i] == "MULTI-OP";
        }

        /// <summary>
        /// The frequency (kHz) of a radio's active VFO.
        /// </summary>
        public double GetFrequencyFromRadio(int radioNumber)
        {
            if (radioNumber == 2)
                return Radio2_ActiveVFO == "B" ? Radio2_FreqB : Radio2_FreqA;
            return Radio1_ActiveVFO == "B" ? Radio1_FreqB : Radio1_FreqA;
        }

        public void SetRadioFreq(int radioNumber, int radiohw, double frequency)
        {
            SetLastFrequency(radioNumber, radiohw == 1 ? "B" : "A", frequency);
        }

        public void SetLastFrequency(int radioNumber, string vfo, double frequency)
        {
            if (radioNumber == 2) { if (vfo == "B") Radio2_FreqB = frequency; else Radio2_FreqA = frequency; }
            else { if (vfo == "B") Radio1_FreqB = frequency; else Radio1_FreqA = frequency; }
        }

        public void SetRadioMode(int radioNumber, int radiohw, string mode)
        {
            Radios[radioNumber == 2 ? 2 : 1].Mode[radiohw == 1 ? 1 : 0] = mode;
            if (radioNumber == 2) { if (radiohw == 1) Radio2_ModeB = mode; else Radio2_ModeA = mode; }
            else { if (radiohw == 1) Radio1_ModeB = mode; else Radio1_ModeA = mode; }
        }

        /// <summary>
        /// The next or previous ("+"/"-") period, band or mode of the definition, wrapping round.
        /// </summary>
        public int requestNewPeriod(int period, string direction)
        {
            int periods = Math.Max(1, activeContest.cdata.periodNumber);
            return (period - 1 + (direction == "-" ? periods - 1 : 1)) % periods + 1;
        }

        public string requestNewBand(string band, string direction)
        {
            return Step(activeContest.cdata.Bands, band, direction);
        }

        public string requestNewMode(string mode, string direction)
        {
            return Step(activeContest.cdata.Modes, mode, direction);
        }

        private static string Step(string[] list, string value, string direction)
        {
            if (list.Length == 0)
                return value;
            int i = Array.IndexOf(list, value);
            if (i < 0)
                return list[0];
            return list[(i + (direction == "-" ? list.Length - 1 : 1)) % list.Length];
        }

        #region Band changes, 10-minute rule, off-time

        /// <summary>
        /// The position of the category (Cabrillo operator and transmitter) in the
        /// MULTIOP_BANDCHANGES tables, -1 when it is not listed.
        /// </summary>
        private int MultiOpBCPos()
        {
            ContestConfigData c = activeContest.cdata;
            for (int i = 0; i < c.MultiOp_BandChanges_Type.Length; i++)
                if (i < c.MultiOp_BandChanges_CBR_Categories.Length && i < c.MultiOp_BandChanges_CBR_Transmitters.Length
                    && c.MultiOp_BandChanges_CBR_Categories[i] == CabrilloCategory(c.cabrillo_operator)
                    && c.MultiOp_BandChanges_CBR_Transmitters[i] == CabrilloCategory(c.cabrillo_transmitter))
                    return i;
            return -1;
        }

        public int GetCABTxPos => Math.Max(0, MultiOpBCPos());

        // The log's category in one of the definition's lists that run parallel to CATEGORIES.
        private string CabrilloCategory(string[] list)
        {
            int i = dalHeader == null ? -1 : Array.IndexOf(activeContest.cdata.categories, dalHeader.ContestCategory);
            return i >= 0 && i < list.Length ? list[i] : string.Empty;
        }

        /// <summary>
        /// The multi-op rules of the log's category: the 10-minute rule for multi-single
        /// (MULTISINGLE_RULE10_*) and multi-two (MULTITWO_RULE10_ENABLED), else the band-change
        /// counter where the category is listed in MULTIOP_BANDCHANGES_CBR_CATEGORIES/_TRANSMITTERS.
        /// </summary>
        private void SetMultiOpRules()
        {
            ContestConfigData c = activeContest.cdata;
            int pos = MultiOpBCPos();
            string op = CabrilloCategory(c.cabrillo_operator), tx = CabrilloCategory(c.cabrillo_transmitter);
            MultiOp10_Enabled = op == "MULTI-OP" && (tx == "ONE" ? c.MultiSingle_Rule10_Enabled : tx == "TWO" && c.MultiTwo_Rule10_Enabled);
            MultiOpBC_Enabled = !MultiOp10_Enabled && c.MultiOp_BandChangeCounter_Enabled && pos >= 0;
            MultiOp10_Multiplier = MultiOp10_Enabled && (tx == "TWO" || c.Multisingle_Rule10_For_Mult);
            MultiOpCheckMode = (MultiOpBC_Enabled ? c.MultiOp_BandChanges_CheckMode : c.MultiSingle_Rule10_CheckMode) == "PER_BAND_MODE";
            lock (BC)
                foreach (BandChange bc in BC)
                {
                    bc.Band = bc.Mode = null;
                    bc.QSOTime = DateTime.MinValue;
                    bc.Changes = 0;
                    bc.Allowed = MultiOpBC_Enabled ? c.MultiOp_BandChanges_Allowed[Math.Min(pos, c.MultiOp_BandChanges_Allowed.Length - 1)] : 0;
                }
        }

        /// <summary>
        /// A contact of a station (run, or "M"/"R2") on another band (or mode, where the rule
        /// checks it) than its last one: the time of the change, and the changes in its clock hour.
        /// </summary>
        private void UpdateBandChange(DXQSO qso)
        {
            lock (BC)
            {
                BandChange bc = BC[qso.Stn == "M" || qso.Stn == "R2" ? 1 : 0];
                if (bc.Band == qso.Band && (!MultiOpCheckMode || bc.Mode == qso.Mode))
                    return;
                bool sameHour = bc.QSOTime.Date == qso.QSOTime.Date && bc.QSOTime.Hour == qso.QSOTime.Hour;
                bc.Changes = bc.Band == null ? 0 : sameHour ? bc.Changes + 1 : 1;
                bc.Band = qso.Band;
                bc.Mode = qso.Mode;
                bc.QSOTime = qso.QSOTime;
            }
        }

        /// <summary>
        /// Seconds until the station (0: run, 1: second) may change band under the 10-minute
        /// rule; 0 when it may.
        /// </summary>
        public int GetTime_AvailableQSY(int station)
        {
            lock (BC)
            {
                if (BC[station].QSOTime == DateTime.MinValue)
                    return 0;
                return Math.Max(0, (int)(BC[station].QSOTime.AddMinutes(10) - DateTime.UtcNow).TotalSeconds);
            }
        }

        /// <summary>
        /// "WAIT" when the station may not yet leave its band and mode for this one, else "OK".
        /// </summary>
        public string GetTimer_AvailableQSY(string stationType, string band, string mode)
        {
            int station = stationType == "M" || stationType == "R2" ? 1 : 0;
            lock (BC)
                if (BC[station].Band == null || (BC[station].Band == band && (!MultiOpCheckMode || BC[station].Mode == mode)))
                    return "OK";
            return GetTime_AvailableQSY(station) > 0 ? "WAIT" : "OK";
        }

        /// <summary>
        /// "WAIT" (canTX false) when the band changes allowed this clock hour are used up and the
        /// band or mode differs from the last one, else "OK".
        /// </summary>
        public string GetBandChangeStatus(string stationType, string band, string mode, out bool canTX)
        {
            int station = stationType == "M" || stationType == "R2" ? 1 : 0;
            lock (BC)
            {
                BandChange bc = BC[station];
                bool change = bc.Band != null && (bc.Band != band || (MultiOpCheckMode && bc.Mode != mode));
                canTX = !(change && bc.Allowed > 0 && bc.Changes >= bc.Allowed && bc.QSOTime.Hour == DateTime.UtcNow.Hour && bc.QSOTime.Date == DateTime.UtcNow.Date);
            }
            return canTX ? "OK" : "WAIT";
        }

        /// <summary>
        /// The band changes of the run (0) and second (1) station in the clock hour of the last
        /// contact.
        /// </summary>
        public void GetBCForRate(List<DXQSO> qsoList, out int changes1, out int changes2)
        {
            changes1 = changes2 = 0;
            if (qsoList.Count == 0)
                return;
            DateTime hour = qsoList[qsoList.Count - 1].QSOTime;
            string[] last = new string[2];
            foreach (DXQSO q in qsoList.Where(q => q.QSOTime.Date == hour.Date && q.QSOTime.Hour == hour.Hour))
            {
                int st = q.Stn == "M" || q.Stn == "R2" ? 1 : 0;
                if (last[st] != null && last[st] != q.Band)
                {
                    if (st == 0) changes1++; else changes2++;
                }
                last[st] = q.Band;
            }
        }

        /// <summary>
        /// The figures of the loaded target file (a reference log) at clock hour i of the contest
        /// (a later day adds 24); null without a target or for an hour it does not hold.
        /// </summary>
        public OBFInfo GetOBFInfo(int hour)
        {
            return OBFInfoList?.FirstOrDefault(o => o.HOUR == hour);
        }

        public OBFInfo GetFinalOBFInfo()
        {
            return OBFInfoList?.LastOrDefault();
        }

        /// <summary>
        /// The cumulative figures of the log per clock hour (a later day adds 24), as a target
        /// file holds them.
        /// </summary>
        public List<OBFInfo> BuildOBFInfo()
        {
            var list = new List<OBFInfo>();
            lock (QSOList)
            {
                if (QSOList.Count == 0)
                    return list;
                DateTime start = QSOList.Min(q => q.QSOTime);
                start = new DateTime(start.Year, start.Month, start.Day, start.Hour, 0, 0, DateTimeKind.Utc);
                OBFInfo acc = new OBFInfo();
                var mults = new HashSet<string>();
                foreach (var g in QSOList.Where(q => !q.XQSO).GroupBy(q => (int)(q.QSOTime - start).TotalHours).OrderBy(g => g.Key))
                {
                    while (list.Count < g.Key)
                        list.Add(Copy(acc, start.Hour + list.Count));
                    foreach (DXQSO q in g)
                    {
                        acc.QSO++;
                        if (q.DoubleQSO) { acc.DUPES++; continue; }
                        if (q.InvalidQSO) continue;
                        acc.QSONODUPES++;
                        QSOEvaluator qev = EvaluateQSO(q);
                        acc.QSOPOINTS += qev.Points;
                        acc.MULT += qev.Multipliers;
                        acc.KILOMETERS += q.QRB;
                    }
                    acc.POINTS = UseMult ? acc.QSOPOINTS * acc.MULT : acc.QSOPOINTS;
                    acc.AVGPTS = acc.QSONODUPES > 0 ? (double)acc.QSOPOINTS / acc.QSONODUPES : 0;
                    acc.AVGKM = acc.QSONODUPES > 0 ? (double)acc.KILOMETERS / acc.QSONODUPES : 0;
                    list.Add(Copy(acc, start.Hour + g.Key));
                }
            }
            return list;
        }

        private static OBFInfo Copy(OBFInfo a, int hour)
        {
            return new OBFInfo() { TITLE = hour.ToString(), HOUR = hour, QSO = a.QSO, QSONODUPES = a.QSONODUPES, DUPES = a.DUPES, MULT = a.MULT,
                QSOPOINTS = a.QSOPOINTS, POINTS = a.POINTS, AVGPTS = a.AVGPTS, KILOMETERS = a.KILOMETERS, AVGKM = a.AVGKM };
        }

        #endregion
    }
}
