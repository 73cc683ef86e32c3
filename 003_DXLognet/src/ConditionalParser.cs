/*
 * Expands a text template in which bracketed boolean conditions decide which text segments are
 * kept. Resolve walks the string, hands each bracket's contents to parse, which compiles it with
 * the Flee expression library against a ConditionalValues instance. That instance's public members
 * become the variables an expression may use, and they read live state from the main form and the
 * contest data. Resolve writes the last two bracket results into _last and _last2, which ELSE and
 * ELSE2 read back, so the evaluation order of brackets matters. Text is kept after a bracket only
 * while that bracket's result is true.
 */
using System;

namespace DXLog.net
{
    /// <summary>
    /// Variable source for condition expressions. Each public member name is an identifier an
    /// expression may use, and most are recomputed from current contest and QSO state each time
    /// they are read.
    /// </summary>
    public class ConditionalValues
    {
        /// <summary>
        /// Supplies the transmit QSO, the non-focus QSO and the corrected flag. It is null when the
        /// parser is built in parse-only mode, in which case no member is ever evaluated.
        /// </summary>
        private FrmMain _frmMain;
        private ContestData _contestData;
        /// <summary>
        /// Back-reference to the owning parser, kept only so ELSE and ELSE2 can read its result
        /// history.
        /// </summary>
        private ConditionalParser _parser;

        public string BAND => _contestData.TXBand;
        /// <summary>
        /// Mode matches are exact and case-sensitive, so "CWR" is listed separately from "CW".
        /// </summary>
        public bool CW => _contestData.TXMode == "CW" || _contestData.TXMode == "CWR";
        public bool DIGITAL => _contestData.IsDigiMode(_contestData.TXMode);
        /// <summary>
        /// Evaluated while the parser handles a later bracket and before it updates _last, so it
        /// negates the bracket just before it. In "[CW]x[ELSE]y" with CW false, ELSE gives true and
        /// y is kept.
        /// </summary>
        public bool ELSE => !_parser._last;
        /// <summary>
        /// Negates the result from two brackets back, because Resolve shifts _last into _last2
        /// after each bracket.
        /// </summary>
        public bool ELSE2 => !_parser._last2;
        public string MODE => _contestData.TXMode;
        public string EXCHANGE => _contestData.dalHeader.Exchange;
        /// <summary>
        /// Slashes are removed and letters upper-cased, so a stored "KH6/" compares as "KH6".
        /// </summary>
        public string DXCCPFX => _contestData.dalHeader.DXCCPrefix.Replace("/", "").ToUpper();
        public string CQZONE => _contestData.dalHeader.CQZone;
        public string ITUZONE => _contestData.dalHeader.ITUZone;
        public string CLASS => _contestData.dalHeader.ContestClass.ToUpper();
        public string OVERLAY => _contestData.dalHeader.ContestOverlay.ToUpper();
        public string STATION => _contestData.dalHeader.ContestStation.ToUpper();
        public string STATE => _contestData.dalHeader.State;
        public string POWER => _contestData.dalHeader.ContestPower;
        /// <summary>
        /// Broader than SSB below: AM and FM also count as phone.
        /// </summary>
        public bool PHONE
        {
            get
            {
                var m = _contestData.TXMode;
                return (m == "SSB" || m == "LSB" || m == "USB" || m == "AM" || m == "FM");
            }
        }

        /// <summary>
        /// Reads the QSO being transmitted to on each access, and maps a null callsign to an empty
        /// string so string comparisons in expressions do not meet null.
        /// </summary>
        public string QSO_CALLSIGN
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                return qso.Callsign ?? string.Empty;
            }
        }

        public string QSO_CONTINENT
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                var d = qso.QSODXCC;
                if (d != null && d.Continent != null)
                {
                    return d.Continent;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Missing DXCC data, a missing zone or a zone that int.TryParse rejects all give 0, so 0
        /// means "unknown" here.
        /// </summary>
        public int QSO_CQZONE
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                var d = qso.QSODXCC;
                if (d != null && d.CQZone != null)
                {
                    int.TryParse(d.CQZone, out int result);
                    return result;
                }
                return 0;
            }
        }

        /// <summary>
        /// CheckDoubleQSO is called with the QSO's own fields, and any nonzero return counts as a
        /// dupe.
        /// </summary>
        public bool QSO_DUPE
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                return _contestData.CheckDoubleQSO(qso.IDQSO, qso.Callsign, qso.Period, qso.Band, qso.Mode, qso.Rcvd4, qso.RecInfo, qso.QSOTime, true) != 0;
            }
        }

        /// <summary>
        /// Normalised the same way as DXCCPFX, removing slashes and upper-casing, so the
        /// own-station and worked-station prefixes can be compared directly.
        /// </summary>
        public string QSO_DXCC
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                var d = qso.QSODXCC;
                if (d != null && d.MainPrefix != null)
                {
                    return d.MainPrefix.Replace("/", "").ToUpper();
                }
                return string.Empty;
            }
        }

        public bool QSO_INVALID
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                return qso.InvalidQSO;
            }
        }

        public int QSO_ITUZONE
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                var d = qso.QSODXCC;
                if (d != null && d.ITUZone != null)
                {
                    int result = 0;
                    int.TryParse(d.ITUZone, out result);
                    return result;
                }
                return 0;
            }
        }

        public int QSO_NR
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                return qso.Nr;
            }
        }

        public int QSO_PERIOD
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                return qso.Period;
            }
        }

        public string QSO_RCVD
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                return qso.Rcvd4 ?? string.Empty;
            }
        }

        public string QSO_STATION
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                return qso.Stn ?? string.Empty;
            }
        }

        public bool QSO_XQSO
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                return qso.XQSO;
            }
        }

        /// <summary>
        /// Looks only at the radio that currently has focus, not the radio that owns the non-focus
        /// QSO.
        /// </summary>
        public bool RUN => _contestData.Radios[_contestData.FocusedRadio].RunSP == ContestData.RunSPMode.RUN;

        /// <summary>
        /// Counts how many more QTCs can be exchanged with the current callsign, out of a starting
        /// budget of 10, and gives 0 when QTC is disabled or neither the send rule nor the receive
        /// rule applies.
        /// </summary>
        public int QSO_QTC_NEEDED
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                if (_contestData.activeContest.cdata.qtc_enabled)
                {
                    int maxqtc = 10;
                    // resolve records whether any enabled QTC rule matched the QSO. Without a
                    // match the budget is discarded and 0 is returned.
                    bool resolve = false;
                    //QTC SENT
                    if (Helper.CheckRgxPattern(new[] { _contestData.activeContest.cdata.qtc_send_enabled }, new DXQSO(_contestData.activeContest), _contestData.activeContest)) // run cond check
                    {
                        // The enabling pattern above is tested against a blank DXQSO built for the
                        // active contest. This per-QSO pattern decides whether this callsign
                        // qualifies.
                        if (Helper.CheckRgxPattern(new[] { _contestData.activeContest.cdata.qtc_send_rgx }, qso, _contestData.activeContest))
                        {
                            resolve = true;
                            //check if qtc in list
                            if (_contestData.activeContest.QTCSentList.ContainsKey(qso.Callsign))
                            {
                                QTC q = _contestData.activeContest.QTCSentList[qso.Callsign];
                                // Entries already logged for this callsign use up the budget. For
                                // example, 3 sent gives 10 - 3 = 7, and 4 more received would
                                // leave 3.
                                maxqtc -= q.QTCList.Count;
                            }
                        }
                    }
                    //QTC RECV
                    if (Helper.CheckRgxPattern(new[] { _contestData.activeContest.cdata.qtc_recv_enabled }, new DXQSO(_contestData.activeContest), _contestData.activeContest)) // run cond check
                    {
                        if (Helper.CheckRgxPattern(new[] { _contestData.activeContest.cdata.qtc_recv_rgx }, qso, _contestData.activeContest))
                        {
                            resolve = true;
                            //check if qtc in list
                            if (_contestData.activeContest.QTCRecvList.ContainsKey(qso.Callsign))
                            {
                                QTC q = _contestData.activeContest.QTCRecvList[qso.Callsign];
                                maxqtc -= q.QTCList.Count;
                            }
                        }
                    }
                    //RESOLVE
                    if (resolve)
                    {
                        return maxqtc;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// mult holds flag bits from CheckMultipliers, one per multiplier kind. A kind whose
        /// no_alert option is set is ignored.
        /// </summary>
        public bool QSO_IS_MULT
        {
            get
            {
                var qso = _frmMain.Get_TxQso();
                var mult = _contestData.CheckMultipliers(qso);
                var mult1 = !_contestData.activeContest.cdata.mult1_no_alert;
                var mult2 = !_contestData.activeContest.cdata.mult2_no_alert;
                var mult3 = !_contestData.activeContest.cdata.mult3_no_alert;
                // With no alerts suppressed, any multiplier bit is enough.
                if (mult1 && mult2 && mult3)
                {
                    return mult > 0;
                }
                // Otherwise only unsuppressed kinds count. For example, if only the Multi2 bit is
                // set and mult2_no_alert is true, the result is false.
                if (mult > 0)
                {
                    var e1 = (mult & (int)Contest.MultType.Multi1) != 0 && mult1;
                    var e2 = (mult & (int)Contest.MultType.Multi2) != 0 && mult2;
                    var e3 = (mult & (int)Contest.MultType.Multi3) != 0 && mult3;
                    return e1 || e2 || e3;
                }
                return false;
            }
        }

        /// <summary>
        /// Get_NonFocusQso can return null, so every NONFOCUS_ member falls back to an empty
        /// string, 0 or false in that case.
        /// </summary>
        public string NONFOCUS_CALLSIGN
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                return qso == null || qso.Callsign == null ? string.Empty : qso.Callsign;
            }
        }

        public string NONFOCUS_CONTINENT
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                if (qso != null)
                {
                    var d = qso.QSODXCC;
                    if (d != null && d.Continent != null)
                    {
                        return d.Continent;
                    }
                }
                return string.Empty;
            }
        }

        public int NONFOCUS_CQZONE
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                if (qso != null)
                {
                    var d = qso.QSODXCC;
                    if (d != null && d.CQZone != null)
                    {
                        int result = 0;
                        int.TryParse(d.CQZone, out result);
                        return result;
                    }
                }
                return 0;
            }
        }

        public bool NONFOCUS_DUPE
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                if (qso != null)
                {
                    return _contestData.CheckDoubleQSO(qso.IDQSO, qso.Callsign, qso.Period, qso.Band, qso.Mode, qso.Rcvd4, qso.RecInfo, qso.QSOTime, true) != 0;
                }
                return false;
            }
        }

        /// <summary>
        /// The prefix is returned as stored, without the slash removal and upper-casing that
        /// QSO_DXCC applies.
        /// </summary>
        public string NONFOCUS_DXCC
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                if (qso != null)
                {
                    var d = qso.QSODXCC;
                    if (d != null && d.MainPrefix != null)
                    {
                        return d.MainPrefix;
                    }
                }
                return string.Empty;
            }
        }

        public bool NONFOCUS_INVALID
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                return qso != null ? qso.InvalidQSO : false;
            }
        }

        public int NONFOCUS_ITUZONE
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                if (qso != null)
                {
                    var d = qso.QSODXCC;
                    if (d != null && d.ITUZone != null)
                    {
                        int result = 0;
                        int.TryParse(d.ITUZone, out result);
                        return result;
                    }
                }
                return 0;
            }
        }
        public int NONFOCUS_NR
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                return qso != null ? qso.Nr : 0;
            }
        }
        public int NONFOCUS_PERIOD
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                return qso != null ? qso.Period : 0;
            }
        }
        public string NONFOCUS_RCVD
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                return qso == null || qso.Rcvd4 == null ? string.Empty : qso.Rcvd4;
            }
        }
        public string NONFOCUS_STATION
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                return qso == null || qso.Stn == null ? string.Empty : qso.Stn;
            }
        }
        public bool NONFOCUS_XQSO
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                return qso != null ? qso.XQSO : false;
            }
        }
        /// <summary>
        /// Same QTC budget rules as QSO_QTC_NEEDED, applied to the non-focus QSO. A missing
        /// non-focus QSO gives 0.
        /// </summary>
        public int NONFOCUS_QTC_NEEDED
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                if (qso != null && _contestData.activeContest.cdata.qtc_enabled)
                {
                    int maxqtc = 10;
                    bool resolve = false;
                    //QTC SENT
                    if (Helper.CheckRgxPattern(new[] { _contestData.activeContest.cdata.qtc_send_enabled }, new DXQSO(_contestData.activeContest), _contestData.activeContest)) // run cond check
                    {
                        if (Helper.CheckRgxPattern(new[] { _contestData.activeContest.cdata.qtc_send_rgx }, qso, _contestData.activeContest))
                        {
                            resolve = true;
                            //check if qtc in list
                            if (_contestData.activeContest.QTCSentList.ContainsKey(qso.Callsign))
                            {
                                QTC q = _contestData.activeContest.QTCSentList[qso.Callsign];
                                maxqtc -= q.QTCList.Count;
                            }
                        }
                    }
                    //QTC RECV
                    if (Helper.CheckRgxPattern(new[] { _contestData.activeContest.cdata.qtc_recv_enabled }, new DXQSO(_contestData.activeContest), _contestData.activeContest)) // run cond check
                    {
                        if (Helper.CheckRgxPattern(new[] { _contestData.activeContest.cdata.qtc_recv_rgx }, qso, _contestData.activeContest))
                        {
                            resolve = true;
                            //check if qtc in list
                            if (_contestData.activeContest.QTCRecvList.ContainsKey(qso.Callsign))
                            {
                                QTC q = _contestData.activeContest.QTCRecvList[qso.Callsign];
                                maxqtc -= q.QTCList.Count;
                            }
                        }
                    }
                    //RESOLVE
                    if (resolve)
                    {
                        return maxqtc;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Same alert-filtered multiplier test as QSO_IS_MULT, and false when there is no non-focus
        /// QSO.
        /// </summary>
        public bool NONFOCUS_IS_MULT
        {
            get
            {
                var qso = _frmMain.Get_NonFocusQso();
                if (qso != null)
                {
                    var mult = _contestData.CheckMultipliers(qso);
                    var mult1 = !_contestData.activeContest.cdata.mult1_no_alert;
                    var mult2 = !_contestData.activeContest.cdata.mult2_no_alert;
                    var mult3 = !_contestData.activeContest.cdata.mult3_no_alert;
                    if (mult1 && mult2 && mult3)
                    {
                        return mult > 0;
                    }
                    if (mult > 0)
                    {
                        var e1 = ((mult & (int)Contest.MultType.Multi1) != 0) && mult1;
                        var e2 = ((mult & (int)Contest.MultType.Multi2) != 0) && mult2;
                        var e3 = ((mult & (int)Contest.MultType.Multi3) != 0) && mult3;
                        return e1 || e2 || e3;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Prefix match, so any mode name beginning with "RTTY" counts.
        /// </summary>
        public bool RTTY => _contestData.TXMode.StartsWith("RTTY");
        public bool SSB => (_contestData.TXMode == "SSB" || _contestData.TXMode == "LSB" || _contestData.TXMode == "USB");
        public bool CORRECTED => _frmMain.TxQsoCorrected();
        /// <summary>
        /// True when the active rule timer reports "WAIT". The multi-op 10-minute rule is checked
        /// first, and the band-change rule is used only when that one is off.
        /// </summary>
        public bool VIOLATION
        {
            get
            {
                if (_contestData.MultiOp10_Enabled)
                {
                    return _contestData.GetTimer_AvailableQSY(_contestData.StationType, _contestData.ActiveR12Band, _contestData.ActiveR12Mode) == "WAIT";
                }
                else if (_contestData.MultiOpBC_Enabled)
                {
                    // The canTX output is not used, and only the status string decides the result.
                    var a = _contestData.GetBandChangeStatus(_contestData.StationType, _contestData.ActiveR12Band, _contestData.ActiveR12Mode, out bool canTX);
                    return a == "WAIT";
                }
                return false;
            }
        }
        public string STATION_TYPE => _contestData.StationType;

        /// <summary>
        /// Stores the references without reading them. Every value is fetched later, at the moment
        /// an expression reads a member.
        /// </summary>
        public ConditionalValues(FrmMain f, ContestData c, ConditionalParser p)
        {
            _frmMain = f;
            _contestData = c;
            _parser = p;
        }
    }

    /// <summary>
    /// Holds the result history and error text between calls. One instance carries _last and _last2
    /// from one Resolve call into the next, because Resolve never resets them.
    /// </summary>
    public class ConditionalParser
    {
        private ConditionalValues _conditionValues;
        /// <summary>
        /// Result of the most recent bracket. It decides whether the text after that bracket is
        /// appended.
        /// </summary>
        private bool _result = true;
        /// <summary>
        /// Public so ConditionalValues can read it for ELSE and ELSE2. Both start false, so an ELSE
        /// in the first bracket ever parsed is true.
        /// </summary>
        public bool _last = false;
        public bool _last2 = false;
        /// <summary>
        /// When set, expressions are compiled to check them but never evaluated, and each valid
        /// bracket counts as true.
        /// </summary>
        private bool _parseOnly = false;
        /// <summary>
        /// Message from the last failed compile or evaluation. A later success does not clear it.
        /// </summary>
        public string ErrorString = null;

        /// <summary>
        /// Passing this lets ConditionalValues read the result history. A null form selects
        /// parse-only mode, which suits validating templates without a live QSO.
        /// </summary>
        public ConditionalParser(FrmMain f, ContestData c)
        {
            _conditionValues = new ConditionalValues(f, c, this);
            _parseOnly = f == null;
        }

        /// <summary>
        /// Builds the output segment by segment. Text before the first '[' is always kept, and each
        /// later segment is kept only if the bracket just before it was true. For example,
        /// "A[CW]B[ELSE]C" gives "AB" when CW is true and "AC" otherwise.
        /// </summary>
        public string Resolve(string input)
        {
            // fast path
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            string resolved = string.Empty;

            int pos = 0;
            // Without any '[' the input comes back unchanged and no expression is compiled.
            pos = input.IndexOf('[');
            if (pos == -1)
            {
                return input;
            }
            if (pos > 0)
            {
                resolved = input.Substring(0, pos);
            }

            // Each pass handles one "[condition]" starting at pos, which points at its '[',
            // together with the text up to the next '['.
            while (true)
            {
                pos++; // skip [
                var pos2 = input.IndexOf(']', pos);
                if (pos2 == -1)
                {
                    // An unclosed '[' ends processing, keeping only what was resolved so far and
                    // dropping the rest.
                    return resolved; // error (or strings with urls )
                }

                // The substring lies strictly between the brackets, so "[]" passes an empty
                // string, which parse treats as true.
                _result = parse(input.Substring(pos, pos2 - pos));

                // The shift must happen after parse, so that ELSE and ELSE2 inside this bracket
                // see the earlier results.
                _last2 = _last;
                _last = _result;

                pos2++;
                if (pos2 < input.Length)
                {
                    pos = input.IndexOf('[', pos2);
                    if (pos == -1)
                    {
                        // No further bracket, so the tail is kept or dropped by this bracket
                        // alone.
                        if (_result)
                        {
                            resolved += input.Substring(pos2);
                        }
                        return resolved;
                    }
                    else
                    {
                        // Keeps only the text between this ']' and the next '['. Brackets do not
                        // nest, and each one resets the condition for the text after it.
                        if (_result)
                        {
                            resolved += input.Substring(pos2, pos - pos2);
                        }
                    }
                }
                else
                {
                    // A ']' at the very end leaves nothing to append.
                    return resolved;
                }
            }
        }

        /// <summary>
        /// Returns true for an empty condition, the expression's value in normal mode, true for a
        /// valid expression in parse-only mode, and false with ErrorString set when compiling or
        /// evaluating throws.
        /// </summary>
        private bool parse(string input)
        {
            bool result = true;
            if (input == string.Empty) return true;

            // A new context is built for every bracket, so the expression's variables come from
            // the ConditionalValues members.
            Flee.PublicTypes.ExpressionContext ec = new Flee.PublicTypes.ExpressionContext(_conditionValues);
            // Numeric literals are read with the invariant culture, so 1.5 parses the same
            // whatever the system locale is.
            ec.Options.ParseCulture = System.Globalization.CultureInfo.InvariantCulture;
            // String comparisons are ordinal and therefore case-sensitive: MODE = "cw" is false
            // when the mode is "CW".
            ec.Options.StringComparison = StringComparison.Ordinal;
            try
            {
                // Compiling as bool rejects expressions that do not yield a boolean, and that
                // throw is handled by the catch below.
                var ex = ec.CompileGeneric<bool>(input);
                if (!_parseOnly)
                {
                    result = ex.Evaluate();
                }
            }
            catch (Exception ex)
            {
                // A failed condition counts as false, so the text after it is dropped rather than
                // the whole template failing.
                ErrorString = ex.Message;
                result = false;
            }

            return result;
        }
    }
}
