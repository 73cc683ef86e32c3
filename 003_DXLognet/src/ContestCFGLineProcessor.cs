/*
 * Turns the lines of a contest definition file, one call per line, into settings on a
 * ContestDefinition. Each call skips comment lines and everything between the custom multiplier
 * start and end markers, splits a line at its first '=' into an upper-cased key and a trimmed
 * value, and sends the pair through one large switch. That switch stores the value into cDef.cdata
 * or into cDef collections, checking it against the static tables here or against regular
 * expressions. When the syntax-check flag is set, failed checks, unknown keys, repeated keys and
 * unbalanced brackets pop up error dialogs; when it is clear, values are stored the same way but
 * nothing is shown. The marker flag and the set of used keys live on the instance, so lines must
 * be fed in file order, and several keys (period count, CW messages, mandatory flags, assisted
 * category) depend on which keys came before them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace DXLog.net
{
    /// <summary>
    /// Keeps state between calls, so one instance must see a file's lines in their original order
    /// for the block markers, duplicate detection and order-dependent keys to work.
    /// </summary>
    public class ContestCFGLineProcessor
    {
        /// <summary>
        /// Bare file name, without its directory, used only in the error dialogs; it is reset on
        /// every call.
        /// </summary>
        private string FileName;
        /// <summary>
        /// The raw line currently being processed, quoted by ParsingError and CheckRegex so that
        /// each dialog names the line that failed.
        /// </summary>
        private string Line;
        /// <summary>
        /// When false, every dialog is suppressed, but values are still assigned and fallback
        /// defaults still apply, because ParsingCheck returns the same result in both modes.
        /// </summary>
        private bool check; //true -> check syntax

        /// <summary>
        /// Allowed entries for MODES, PERIOD_MODES and SELF_SPOT_MODES, and for each '+'-joined
        /// mode inside DISPLAY_MODE_GROUPING.
        /// </summary>
        private static readonly string[] ValidModes = new string[] { "CW", "SSB", "AM", "FM", "RTTY", "RTTY45", "RTTY75", "JT65", "FT8", "FT4", "FT2", "Q65", "JS8", "PSK", "PSK31", "PSK63", "PSK125", "MSK144" };
        /// <summary>
        /// Checked against CATEGORY_MODES after that value is upper-cased, so the check there
        /// ignores case while the stored array keeps the original text.
        /// </summary>
        private static readonly string[] ValidCategoryModes = new string[] { "CW", "SSB", "PHONE", "PSK", "BPSK", "PSK31", "PSK63", "AM", "FM", "RTTY", "RTTY75", "MIXED", "DIGITAL", "DIGI" };
        /// <summary>
        /// Band identifiers exactly as written in the file; used for BANDS and for the band field
        /// of POINTS_BAND_BONUS, MULTn_BAND_BONUS and BAND_MIN_LIMITS.
        /// </summary>
        private static readonly string[] ValidBands = new string[] { "2190", "630", "560", "160", "80", "60", "40", "30", "20", "17", "15", "12", "10", "50", "70", "144", "222", "432", "902", "1296", "2300", "3400", "5650", "10G", "24G" };
        /// <summary>
        /// Allowed EDI_BANDS entries; they contain spaces and commas, but because the value is
        /// split only on ';', an entry such as "1,3 GHz" is compared as one whole string.
        /// </summary>
        private static readonly string[] ValidEDIBands = new string[] { "28 MHz", "50 MHz", "70 MHz", "144 MHz", "432 MHz", "1,3 GHz", "2,3 GHz", "3,4 GHz", "5,7 GHz", "10 GHz", "24 GHz" };
        /// <summary>
        /// Used for the per-element lists SCP_DATABASE_DISABLE, SELF_SPOT_ALLOWED and
        /// OVERLAY_ASSISTED; single YES/NO keys compare the literals directly instead.
        /// </summary>
        private static readonly string[] ValidYesNo = new string[] { "YES", "NO" };
        /// <summary>
        /// Allowed DOUBLE_QSO values; membership is checked with Contains, so a repeated entry in
        /// the array has no effect.
        /// </summary>
        private static readonly string[] ValidDoubleQSO = new string[] { "PER_BAND", "PER_PERIOD", "PER_MODE", "PER_PERIOD_BAND_MODE", "PER_BAND_MODE", "PER_BAND_MODE_DAY", "PER_PERIOD_MODE", "PER_PERIOD_BAND", "PER_PERIOD_BAND_MODE", "PER_BAND_DAY", "PER_BAND_MODE_RECINFO", "PER_BAND_MODE_RCVD", "PER_BAND_MODE_RCVD_DAY", "PER_MINUTE_DIFFERENCE" };
        /// <summary>
        /// Allowed QSO_NUMBER values and QSO_NUMBER_CATEGORY elements.
        /// </summary>
        private static readonly string[] ValidQSONumberTypes = new string[] { "ALL", "PER_BAND", "PER_MODE", "PER_PERIOD", "PER_BAND_MODE", "PER_PERIOD_MODE", "PER_PERIOD_MODE", "PER_PERIOD_BAND_MODE" };

        /// <summary>
        /// Allowed CABRILLO_MODES elements.
        /// </summary>
        private static readonly string[] ValidCabrilloModes = new string[] { "CW", "PH", "DG", "PS", "PK", "PM", "PO", "RY", "FM" };
        /// <summary>
        /// Allowed CABRILLO_TRANSMITTER elements (empty elements allowed there) and
        /// MULTIOP_BANDCHANGES_CBR_TRANSMITTERS elements (no empties).
        /// </summary>
        private static readonly string[] ValidCabrilloTransmitters = new string[] { "ONE", "TWO", "UNLIMITED", "LIMITED", "SWL" };
        /// <summary>
        /// Shared by CABRILLO_OPERATOR, MULTIOP_BANDCHANGES_CBR_CATEGORIES and LIVESCORE_OPERATOR;
        /// only the first of these accepts empty elements.
        /// </summary>
        private static readonly string[] ValidCabrilloOperators = new string[] { "SINGLE-OP", "MULTI-OP", "CHECKLOG" };
        /// <summary>
        /// Allowed CABRILLO_TIME elements; empty elements are also accepted for that key.
        /// </summary>
        private static readonly string[] ValidCabrilloTimes = new string[] { "6-HOURS", "8-HOURS", "12-HOURS", "24-HOURS", "36-HOURS", "48-HOURS" };
        /// <summary>
        /// Allowed CABRILLO_BAND elements, which, unlike ValidBands, carry an "M" suffix on most
        /// bands; no empty elements.
        /// </summary>
        private static readonly string[] ValidCabrilloBands = new string[] { "ALL", "LIMITED", "AUTO", "2190M", "630M", "560M", "160M", "80M", "60M", "40M", "30M", "20M", "17M", "15M", "12M", "10M", "6M", "4M", "2M", "222", "432", "902", "1296", "2300", "3400", "5650", "10G", "24G" };
        /// <summary>
        /// Allowed CABRILLO_POWER elements; empty elements are also accepted for that key.
        /// </summary>
        private static readonly string[] ValidCabrilloClasses = new string[] { "HIGH", "LOW", "QRP" };
        /// <summary>
        /// Allowed CABRILLO_ASSISTED elements, checked only while assisted selection has not been
        /// disabled.
        /// </summary>
        private static readonly string[] ValidCabrilloAssisted = new string[] { "ASSISTED", "NON-ASSISTED" };
        /// <summary>
        /// Allowed CABRILLO_STATION elements; empty elements are also accepted for that key.
        /// </summary>
        private static readonly string[] ValidCabrilloStations = new string[] { "FIXED", "DISTRIBUTED", "HQ", "EXPLORER", "MOBILE", "PORTABLE", "ROVER", "ROVER-LIMITED", "ROVER-UNLIMITED", "EXPEDITION", "SCHOOL" };
        /// <summary>
        /// Allowed CABRILLO_OVERLAY elements; empty elements are also accepted for that key.
        /// </summary>
        private static readonly string[] ValidCabrilloOverlays = new string[] { "CLASSIC", "ROOKIE", "TB-WIRES", "YOUTH", "NOVICE-TECH", "YL" };
        /// <summary>
        /// Field names a CABRILLO_LINE element may use; CheckCabrilloLineElement strips '*', '('
        /// and ')' from an element before looking it up here.
        /// </summary>
        private static readonly string[] ValidCabrilloLineKeys = new string[] { "CALL", "DATE", "DUMMY", "DXCC", "EXCHANGE", "FREQ", "FREQMHZ", "GRID", "GRID4", "MODE", "MYCALL", "MYCQZONE", "MYDXCC", "MYITUZONE", "NOTHING", "NR", "OPNAME", "PERIOD", "POWER", "PREV_RCVD", "PREV_RECINFO", "PREV_RECINFO2", "PREV_RECINFO3", "PTS", "RCVD1", "RCVD2", "RECINFO", "RECINFO2", "RECINFO3", "SENT", "SLASH", "STATE", "STN", "TIME" };

        /// <summary>
        /// Allowed MULT1_TYPE, MULT2_TYPE and MULT3_TYPE values.
        /// </summary>
        private static readonly string[] ValidMultiplierTypes = new string[] { "FX", "CONT", "FIELD", "DXCC", "CALLSIGN", "CUSTOM", "ITUZONE", "CQZONE", "WPX", "HQ", "PFX_AREA" };
        /// <summary>
        /// Allowed second field of MULTn_EXCEPTION; a "VALUE:&lt;number&gt;" field is collapsed to
        /// plain "VALUE" before this lookup.
        /// </summary>
        private static readonly string[] ValidMultiplierExceptions = new string[] { "NONE", "WPX", "PFX_AREA", "CUSTOM_MULT_LIST", "REMOVE_DXCC", "LETTER1", "LASTLETTER", "VALUE", "DXCC" };
        /// <summary>
        /// Allowed MULT1_COUNT, MULT2_COUNT and MULT3_COUNT values.
        /// </summary>
        private static readonly string[] ValidMultiplierCounts = new string[] { "ALL", "PER_BAND", "PER_MODE", "PER_PERIOD", "PER_BAND_MODE", "PER_PERIOD_MODE", "PER_PERIOD_BAND", "PER_PERIOD_BAND_MODE" };
        /// <summary>
        /// Allowed MULT1_FIELD, MULT2_FIELD and MULT3_FIELD values.
        /// </summary>
        private static readonly string[] ValidMultiplierFields = new string[] { "RCVD", "RECINFO", "RECINFO2", "RECINFO3", "CALLSIGN", "FROM_DXCC", "FROM_WPX" };

        /// <summary>
        /// Two-letter continent codes used by CONTINENT_LIST, MULTn_CONT_LIST,
        /// WINDOWS_WKD_DXCC_SHOW_ONLY_CONT and the key part of WINDOWS_WKD_DXCC_CONT_FILTER.
        /// </summary>
        private static readonly string[] ValidContinents = new string[] { "EU", "NA", "SA", "AS", "AF", "OC", "AN" };
        /// <summary>
        /// Allowed SCORE values.
        /// </summary>
        private static readonly string[] ValidScoringTypes = new string[] { "BY_BAND", "BY_BAND_MODE", "BY_PERIOD", "BY_PERIOD_BAND", "BY_PERIOD_MODE", "BY_PERIOD_BAND_MODE" };

        /// <summary>
        /// Allowed LIVESCORE_BAND elements; LIVESCORE_BAND_SPECIAL writes the same field with no
        /// check.
        /// </summary>
        private static readonly string[] ValidLivescoreBands = new string[] { "AUTO", "ALL", "2-BAND", "3-BAND", "VHF-3-BAND", "LOW-BAND", "HIGH-BAND" };
        private static readonly string[] ValidLivescoreCategoryModes = new string[] { "CW", "SSB", "PH", "RTTY", "RY", "MIXED", "DIGI", "PSK", "FT8", "FT4", "FT2" };
        /// <summary>
        /// Lower case on purpose: LIVESCORE_MULT lower-cases the whole value before splitting and
        /// checking it, so file text in any case matches.
        /// </summary>
        private static readonly string[] ValidLivescoreMultipliers = new string[] { "state", "country", "zone", "prefix", "wpxprefix", "hq", "gridsquare", "none" };
        private static readonly string[] ValidLivescoreModes = new string[] { "CW", "PH", "AM", "FM", "RY", "DG", "PS" };
        private static readonly string[] ValidLivescoreTransmitters = new string[] { "ONE", "TWO", "UNLIMITED" };
        private static readonly string[] ValidLivescoreClasses = new string[] { "HIGH", "LOW", "QRP" };
        private static readonly string[] ValidLivescoreAssisted = new string[] { "ASSISTED", "NON-ASSISTED" };

        /// <summary>
        /// Allowed types for FIELD_RCVD_TYPE and FIELD_RECINFO/2/3_TYPE, either as the whole value
        /// or as the part after "label=" in each ';' element.
        /// </summary>
        private static readonly string[] ValidLogfieldTypes = new string[] { "MULT", "CONT", "CUSTOM", "NR", "NAME", "GRID", "GRID4", "GRID6", "ITUZONE", "CQZONE" };

        /// <summary>
        /// True between a line containing "[MULTIPLIERS START]" and one containing "[MULTIPLIERS
        /// END]"; while set, every other line is skipped by this class. It persists across calls.
        /// </summary>
        bool _custom_mult_started = false;
        /// <summary>
        /// Keys already seen in check mode, kept for the life of the instance so a second
        /// occurrence of a non-repeatable key is reported; it is never filled when checking is off.
        /// </summary>
        private readonly List<string> UsedKeys = new List<string>();

        /// <summary>
        /// Categories and names allowed in "CATEGORY-&gt;NAME" references found by CheckRegex; any
        /// other category or name only triggers a dialog in check mode.
        /// </summary>
        private static readonly Dictionary<string, string[]> ValidRegex = new Dictionary<string, string[]>{ { "CONFIG", new string[] { "ARRLRR", "DXCC", "CALL", "CQZONE", "ITUZONE", "EXCHANGE", "GRID", "OPNAME", "CLASS", "POWER", "STATE", "MODE", "OVERLAY", "STATION", "CATEGORY" } },
                                                                                                                        { "SOURCE", new string[] { "DXCC", "WPX", "CONT", "CALL", "CQZONE", "ITUZONE", "PFX_AREA" } },
                                                                                                                        { "DEST", new string[] { "DXCC", "WPX", "CONT", "RCVD", "RECINFO", "RECINFO2", "RECINFO3", "CALL", "ITUZONE", "CQZONE", "MODE", "TIME_HOUR", "PFX_AREA" } }
                                                                                                                      };

        /// <summary>
        /// Keys that may appear on several lines without being reported as duplicates. Their
        /// handlers append one entry per line, except the CW message keys, which write into the
        /// entry of the most recent CW_MESSAGE_EXCHANGE_FILTER.
        /// </summary>
        private static readonly string[] allowedrepeatkeys = new string[] { "ADIF_KEYS", "MULT1_DISPLAY", "MULT2_DISPLAY", "MULT3_DISPLAY", "CW_MESSAGE_1", "CW_MESSAGE_2", "CW_MESSAGE_3", "CW_MESSAGE_4", "CW_MESSAGE_5", "CW_MESSAGE_6", "CW_MESSAGE_7", "CW_MESSAGE_INS", "CW_MESSAGE_PLUS", "SP_CW_MESSAGE_1", "SP_CW_MESSAGE_2", "SP_CW_MESSAGE_3", "SP_CW_MESSAGE_4", "SP_CW_MESSAGE_5", "SP_CW_MESSAGE_6", "SP_CW_MESSAGE_7", "SP_CW_MESSAGE_INS", "SP_CW_MESSAGE_PLUS", "POINTS_FIELD_BAND_MODE", "MULT1_EXCEPTION", "MULT2_EXCEPTION", "MULT3_EXCEPTION", "MULT1_BAND_BONUS", "MULT2_BAND_BONUS", "MULT3_BAND_BONUS", "POINTS_CALC_F", "MULT1_MULTIPLIER", "MULT2_MULTIPLIER", "MULT3_MULTIPLIER", "POINTS_BAND_BONUS", "WINDOWS_WKD_DXCC_CONT_FILTER", "RGX_GUESS_DB", "DXC_COMMENT_EXTRACT", "CALLSIGN_EXTRACT" };

        /// <summary>
        /// Applies one raw line to cDef. Message context is set first so any later dialog names
        /// this line. Comment lines, marker lines, lines inside the marker block and lines without
        /// '=' return without changing cDef. For other lines the value is usually stored even when
        /// its check fails; only keys with an explicit fallback replace a bad value with a default.
        /// Any exception in the checks or the switch is caught and reported as a parsing error, and
        /// assignments already made before the exception stay in place.
        /// </summary>
        public void Process_cfg_line(ContestDefinition cDef, string cfg_line, string fullpathfilename, bool checksyntax)
        {
            check = checksyntax;
            // Strips the directory and its backslash, e.g. "C:\cfg\TEST.CFG" gives directory
            // "C:\cfg", so "C:\cfg\" is removed and "TEST.CFG" remains.
            FileName = fullpathfilename.Replace(System.IO.Path.GetDirectoryName(fullpathfilename) + "\\", "");
            Line = cfg_line;
            // Comment detection runs before the marker checks, so a commented-out marker line does
            // not open or close the multiplier block.
            if (cfg_line.Trim().StartsWith("#")) { return; }
            // Marker matching is case-insensitive and looks anywhere in the line; the marker line
            // itself is not parsed as a key.
            if (cfg_line.ToUpper().Contains("[MULTIPLIERS START]")) { _custom_mult_started = true; return; }
            if (cfg_line.ToUpper().Contains("[MULTIPLIERS END]")) { _custom_mult_started = false; return; }
            // The end marker is tested above this return, so it can still close the block while
            // the flag is set.
            if (_custom_mult_started == true) return;

            // A line with no '=' is dropped silently, even in check mode.
            if (cfg_line.Contains("="))
            {
                string key, value;
                // Only the first '=' separates key from value, so values may contain further '='
                // signs, e.g. "FIELD_RCVD_TYPE=A=MULT;B=NR" gives value "A=MULT;B=NR".
                int equalpos = cfg_line.IndexOf("=");
                // The key is trimmed and upper-cased, so keys are case-insensitive; the value is
                // trimmed but keeps its case, so checks like value == "YES" are case-sensitive.
                key = cfg_line.Substring(0, equalpos).Trim().ToUpper();
                value = cfg_line.Substring(equalpos + 1).Trim();
                // Runs on every value, whatever the key and even for unknown keys; it only shows a
                // dialog and never stops or changes the line.
                CheckRegex(value);

                // Contains also matches SP_CW_MESSAGE_n and CW_MESSAGE_EXCHANGE_FILTER, so
                // placeholders in those values set the same flags.
                if (key.Contains("CW_MESSAGE"))
                {
                    // These flags are only switched on here with |=, never off. Contains also
                    // matches longer placeholders, e.g. "$GRID4" sets the grid flag. A later
                    // CFG_*_MANDATORY line assigns directly and can clear them again.
                    cDef.cdata.cfg_ituzone_mandatory |= value.Contains("$ITUZONE");
                    cDef.cdata.cfg_cqzone_mandatory |= value.Contains("$CQZONE");
                    cDef.cdata.cfg_grid_mandatory |= value.Contains("$GRID");
                    cDef.cdata.cfg_opname_mandatory |= value.Contains("$OPNAME");
                    cDef.cdata.cfg_mult |= value.Contains("$EXCHANGE");
                    cDef.cdata.cfg_power_mandatory |= value.Contains("$POWER");
                    cDef.cdata.cfg_state_mandatory |= value.Contains("$STATE");
                }
                

                // Guards every check and assignment below, so a bad split, failed Parse or
                // out-of-range index turns into a parsing error instead of an exception reaching
                // the caller.
                try
                {
                    if (check)
                    {
                                // Repeatable keys skip duplicate detection entirely; any other key
                                // is recorded on first use, and a second use is reported by
                                // ParsingCheck without being added again.
                                if (!allowedrepeatkeys.Contains(key))
                                {
                                    if (ParsingCheck(!UsedKeys.Contains(key)))
                                        UsedKeys.Add(key);
                                }

                                // Counts opening minus closing characters for each bracket kind in
                                // the value; with value "f(a[1])", pa and bra go up to 1 and back
                                // to 0.
                                int pa = 0, cbr = 0, bra = 0;
                                foreach (char c in value)
                                {
                                    switch (c)
                                    {
                                        case '(': pa++; break;
                                        case ')': pa--; break;
                                        case '{': cbr++; break;
                                        case '}': cbr--; break;
                                        case '[': bra++; break;
                                        case ']': bra--; break;
                                    }
                                }
                                // Only the net count per bracket kind is compared, not nesting
                                // order, and unknown keys are checked too since this runs before
                                // the switch.
                                ParsingCheck((pa == 0) && (cbr == 0) && (bra == 0));
                    }


                    // Each case matches the upper-cased key exactly; keys not listed fall to the
                    // default case.
                    switch (key)
                    {
                        case "CONTESTGROUP":
                            // Allows upper-case letters, digits, '_', space and '/' only; the
                            // value is stored even when this check fails.
                            ParsingCheck(Regex.IsMatch(value, "^[A-Z0-9_ /]+$")); cDef.cdata.ContestGroup = value; break;

                        case "CONTESTNAME":
                            cDef.cdata.ContestName = value; break;
                        case "CONTESTEXCH":
                            CheckURL(value); cDef.cdata.ContestExch = value; break;
                        case "CONTESTRULES":
                            CheckURL(value); cDef.cdata.ContestRules = value; break;
                        case "CONTESTWEB":
                            CheckURL(value); cDef.cdata.ContestWeb = value; break;
                        case "BANDS":
                            // Every ';' element must be in ValidBands, and empty elements are not
                            // allowed, so a trailing ';' is reported.
                            cDef.cdata.Bands = value.Split(';'); CheckValidArray(cDef.cdata.Bands, ValidBands, false); break;
                        case "EDI_BANDS":
                            // Split on ';' only, so the commas inside entries such as "2,3 GHz"
                            // stay part of the element.
                            cDef.cdata.EDIBands = value.Split(';'); CheckValidArray(cDef.cdata.EDIBands, ValidEDIBands, false); break;
                        case "EDI_TOTAL_SCORE":
                            // Only the exact text "PER_BAND" turns the flag on; "ALL" or any
                            // invalid value leaves it false.
                            cDef.cdata.edi_ctosc_per_band = (value == "PER_BAND");
                            ParsingCheck(value == "PER_BAND" || value == "ALL");
                            break;


                        case "MODES":
                            cDef.cdata.Modes = value.Split(';'); CheckValidArray(cDef.cdata.Modes, ValidModes, false); break;
                        case "MODE_GROUP":
                            // Needs at least two upper-case groups, e.g. "CW;SSB" passes while a
                            // single "CW" or "cw;ssb" fails; the split is stored regardless.
                            ParsingCheck(Regex.IsMatch(value, "^[A-Z]+(;[A-Z]+)+$"));
                            cDef.cdata.mode_group = value.Split(';');
                            // Distinct keeps first-occurrence order, so "CW;SSB;CW" gives
                            // mode_group of three items and mode_group_uniques ["CW","SSB"].
                            cDef.cdata.mode_group_uniques = cDef.cdata.mode_group.Distinct().ToArray();
                            break;

                        case "DISPLAY_MODE_GROUPING":
                            // Each ';' element may carry a label before a colon; only the modes
                            // after it are validated.
                            cDef.cdata.display_mode_grouping = value.Split(';');
                            foreach (string part in cDef.cdata.display_mode_grouping)
                            {
                                // The greedy pattern removes everything up to the last ':', e.g.
                                // "GRP:SSB+FM" leaves "SSB+FM", which is split on '+' into two
                                // modes to check.
                                string part2 = Regex.Replace(part, "^.*:", "");
                                CheckValidArray(part2.Split('+'), ValidModes, false);
                            }
                            break;

                        case "MIN_OFF_TIME":
                            // TryParse writes straight into the field; if parsing fails or the
                            // number is outside 10 to 240, the field is reset to 30, in check mode
                            // and out of it.
                            if (!ParsingCheck(Int32.TryParse(value, out cDef.cdata.min_off_time) && IsInside(cDef.cdata.min_off_time, 10, 240))) cDef.cdata.min_off_time = 30;
                            break;
                        case "DXCC_DB_TYPE":
                            // The value is stored even when it is neither of the two accepted
                            // literals.
                            ParsingCheck(value == "CTY" || value == "CUSTOM_CTY"); cDef.cdata.dxcc_db_type = value; break;
                        case "DXCC_DB_FILENAME":
                            cDef.cdata.dxcc_db_filename = value; break;
                        case "DXCC_DB_USE_ARRL_LIST":
                            ParsingCheck(value == "YES" || value == "NO"); cDef.cdata.dxcc_db_use_arrl_list = (value == "YES"); break;
                        case "CABRILLO_MODES":
                            // Split keeps every element for the stored list; the unique copy
                            // removes repeats in first-seen order.
                            cDef.cdata.Cabrillo_Modes = value.Split(';');
                            IEnumerable<string> q = cDef.cdata.Cabrillo_Modes.Distinct();
                            cDef.cdata.Cabrillo_Modes_uniques = q.ToArray();
                            CheckValidArray(cDef.cdata.Cabrillo_Modes, ValidCabrilloModes, false); break;
                        case "CONTEST_LENGTH":
                            // Valid range is 1 to 1440; an unparsable or out-of-range value falls
                            // back to 60.
                            if (!ParsingCheck(Int32.TryParse(value, out cDef.cdata.contest_length) && IsInside(cDef.cdata.contest_length, 1, 1440))) cDef.cdata.contest_length = 60; break;
                        case "CONTEST_FIRST_HOUR":
                            // Accepts one to four digits or the literal "-1"; the digit count
                            // decides how the text is split into hour and minute.
                            if (Regex.IsMatch(value, @"^([0-9]{1,4}|-1)$"))
                            {
                                switch (value.Length)
                                {
                                    // One or two characters are a whole hour with minute 0; "-1"
                                    // has two characters and therefore yields hour -1.
                                    case 1: case 2:
                                        cDef.cdata.contest_first_hour = Int32.Parse(value);
                                        cDef.cdata.contest_first_minute = 0;
                                        break;
                                    // Three digits are H plus MM, e.g. "930" gives hour 9 and
                                    // minute 30.
                                    case 3:
                                        cDef.cdata.contest_first_hour = Int32.Parse(value.Substring(0, 1));
                                        cDef.cdata.contest_first_minute = Int32.Parse(value.Substring(1, 2));
                                        break;
                                    // Four digits are HH plus MM, e.g. "1230" gives hour 12 and
                                    // minute 30.
                                    case 4:
                                        cDef.cdata.contest_first_hour = Int32.Parse(value.Substring(0, 2));
                                        cDef.cdata.contest_first_minute = Int32.Parse(value.Substring(2, 2));
                                        break;
                                }
                                // Ranges are checked after assignment, so "2460" stores hour 24
                                // and minute 60 and reports both checks separately.
                                ParsingCheck(IsInside(cDef.cdata.contest_first_hour, (-1), 23));
                                ParsingCheck(IsInside(cDef.cdata.contest_first_minute, 0, 59));
                            }
                            else
                            {
                                // A value not matching the pattern is reported and both parts
                                // reset to 0.
                                ParsingError();
                                cDef.cdata.contest_first_hour = 0;
                                cDef.cdata.contest_first_minute = 0;
                            }
                            break;

                        case "PERIOD":
                            // Only the exact "ON" enables periods; anything else, valid or not,
                            // stores false.
                            ParsingCheck(value == "ON" || value == "OFF"); cDef.cdata.period = (value == "ON"); break;
                        case "PERIOD_LENGTH":
                            // Valid range is 10 to 720; otherwise the length falls back to 60.
                            if (!ParsingCheck(Int32.TryParse(value, out cDef.cdata.period_length) && IsInside(cDef.cdata.period_length, 10, 720))) cDef.cdata.period_length = 60; break;
                        case "PERIOD_AUTOSWITCH":
                            ParsingCheck(value == "YES" || value == "NO"); cDef.cdata.period_autoswitch = (value == "YES"); break;
                        case "PERIOD_NUMBER":
                            switch (value)
                            {
                                case "CALC_FROM_TIME":
                                    // Uses CONTEST_LENGTH and PERIOD_LENGTH from earlier lines, so
                                    // both must appear before this key. Integer division
                                    // truncates: 1440/360 gives 4, 90/60 gives 1. If either is
                                    // zero the error is reported and periodNumber is left
                                    // unchanged.
                                    if (ParsingCheck(cDef.cdata.contest_length != 0 && cDef.cdata.period_length != 0)) cDef.cdata.periodNumber = cDef.cdata.contest_length / cDef.cdata.period_length;
                                    break;

                                default:
                                    // A literal count must be 2 to 24; otherwise the count falls
                                    // back to 1.
                                    if (!ParsingCheck(Int32.TryParse(value, out cDef.cdata.periodNumber) && IsInside(cDef.cdata.periodNumber, 2, 24))) cDef.cdata.periodNumber = 1;
                                    break;
                            }
                            break;
                        case "PERIOD_MODES":
                            // Split into elements, each of which must be in ValidModes with no
                            // empty elements.
                            cDef.cdata.periodModes = value.Split(';');
                            CheckValidArray(cDef.cdata.periodModes, ValidModes, false);
                            break;
                        case "OFF_TIME_ROUND_UP":
                            ParsingCheck(value == "YES" || value == "NO"); cDef.cdata.off_time_round_up = (value == "YES"); break;
                        case "SPRINT_LOGIC_ALLOWED":
                            ParsingCheck(value == "YES" || value == "NO"); cDef.cdata.sprint_logic_allowed = (value == "YES"); break;
                        case "ASTROPHYSICS":
                            ParsingCheck(value == "YES" || value == "NO"); cDef.cdata.astrophysics = (value == "YES"); break;
                        case "INITIAL_SERIAL_NUMBER":
                            cDef.cdata.initial_serial_number = value;
                            // The text is stored before checking; Int32.Parse only runs when
                            // TryParse already succeeded, thanks to short-circuit evaluation, and
                            // the number must be 1 to 1000.
                            ParsingCheck(Int32.TryParse(value, out _) && IsInside(Int32.Parse(value), 1, 1000));
                            break;
                        case "WARNING_FILE":
                            // Lower-cased only for the check, so "Warn_1.TXT" passes and is stored
                            // as written.
                            ParsingCheck(Regex.IsMatch(value.ToLower(), @"^[a-z0-9_-]+\.txt$"));
                            cDef.cdata.warning_file = value; break;


                        case "ADIF_KEYS":
                            // Requires the value to start with an upper-case/underscore name
                            // followed by ';'; parsing below still proceeds when this fails.
                            ParsingCheck(Regex.IsMatch(value, "^[A-Z_]+;"));

                            // A value without ';' is reported and adds nothing; with ';', one
                            // ADIFKeys entry is appended per line.
                            if (value.Contains(";"))
                            {
                                string[] addkey = value.Split(';');
                                ADIFKeys addkeys;
                                addkeys = new ADIFKeys();
                                // Element 0 is the key name and element 1 the source; elements 2
                                // and 3 are optional filters and any further elements are ignored,
                                // e.g. "A;B;C" sets RGXFilter to "C" and leaves RGXFilter2 unset.
                                addkeys.ADIFKey = addkey[0].Trim();
                                addkeys.DXValueFrom = addkey[1].Trim();
                                if (addkey.Length > 2) addkeys.RGXFilter = addkey[2].Trim();
                                if (addkey.Length > 3) addkeys.RGXFilter2 = addkey[3].Trim();
                                cDef.cdata.adifKeysList.Add(addkeys);
                            }
                            else
                            {
                                ParsingCheck(false);
                            }

                            break;
                        case "DB_FILE":
                            ParsingCheck(System.Text.RegularExpressions.Regex.IsMatch(value.ToUpper(), @"^[A-Z0-9_-]+\.(TXT|CSV|DTB)$"));
                            // DB_FILE without a digit writes slot 0, the same slot as DB_FILE1.
                            cDef.cdata.dbFileDef[0].DBFileName = value;
                            break;
                        case "DB_FILE1":
                        case "DB_FILE2":
                        case "DB_FILE3":
                        case "DB_FILE4":
                        case "DB_FILE5":
                            ParsingCheck(System.Text.RegularExpressions.Regex.IsMatch(value.ToUpper(), @"^[A-Z0-9_-]+\.(TXT|CSV|DTB)$"));
                            // The trailing digit selects the slot, e.g. "DB_FILE3" gives '3' minus
                            // 1, index 2; dbFileDef needs at least five slots for DB_FILE5.
                            int i1 = Int32.Parse(key.Substring(key.Length - 1)) - 1;
                            cDef.cdata.dbFileDef[i1].DBFileName = value;
                            break;
                        case "DB_FILE_TYPE":
                            // The type is stored even when it is not TXT, CSV or DTB.
                            ParsingCheck(value == "TXT" || value == "CSV" || value == "DTB");
                            cDef.cdata.dbFileDef[0].DBFileType = value;
                            break;
                        case "DB_FILE1_TYPE":
                        case "DB_FILE2_TYPE":
                        case "DB_FILE3_TYPE":
                        case "DB_FILE4_TYPE":
                        case "DB_FILE5_TYPE":
                            ParsingCheck(value == "TXT" || value == "CSV" || value == "DTB");
                            // Character 7 of "DB_FILEn_TYPE" is the digit n, e.g. "DB_FILE2_TYPE"
                            // yields index 1; the same offset is used by the other numbered
                            // DB_FILE keys below.
                            int i3 = Int32.Parse(key.Substring(7, 1)) - 1;
                            cDef.cdata.dbFileDef[i3].DBFileType = value;
                            break;
                        case "DB_FILE_COL_RCVD":
                            // A column must be -1 or 1 to 3. The number is stored even when out of
                            // range, and an unparsable value stores 0 because TryParse sets its
                            // out value to 0 on failure.
                            ParsingCheck(Int32.TryParse(value, out int k1) && (k1 == -1 || (k1 >= 1 && k1 <= 3)));
                            cDef.cdata.dbFileDef[0].DBColRcvd = k1;
                            break;
                        case "DB_FILE1_COL_RCVD":
                        case "DB_FILE2_COL_RCVD":
                        case "DB_FILE3_COL_RCVD":
                        case "DB_FILE4_COL_RCVD":
                        case "DB_FILE5_COL_RCVD":
                            // Same rule as the unnumbered key; the digit after "DB_FILE" picks the
                            // slot.
                            ParsingCheck(Int32.TryParse(value, out int k2) && (k2 == -1 || (k2 >= 1 && k2 <= 3)));
                            int i4 = Int32.Parse(key.Substring(7, 1)) - 1;
                            cDef.cdata.dbFileDef[i4].DBColRcvd = k2;
                            break;

                        case "DB_FILE_COL_RECINFO":
                            ParsingCheck(Int32.TryParse(value, out int k3) && (k3 == -1 || (k3 >= 1 && k3 <= 3)));
                            cDef.cdata.dbFileDef[0].DBColRecInfo1 = k3;
                            break;
                        case "DB_FILE1_COL_RECINFO":
                        case "DB_FILE2_COL_RECINFO":
                        case "DB_FILE3_COL_RECINFO":
                        case "DB_FILE4_COL_RECINFO":
                        case "DB_FILE5_COL_RECINFO":
                            ParsingCheck(Int32.TryParse(value, out int k4) && (k4 == -1 || (k4 >= 1 && k4 <= 3)));
                            int i5 = Int32.Parse(key.Substring(7, 1)) - 1;
                            cDef.cdata.dbFileDef[i5].DBColRecInfo1 = k4;
                            break;

                        case "DB_FILE_COL_RECINFO2":
                            ParsingCheck(Int32.TryParse(value, out int k5) && (k5 == -1 || (k5 >= 1 && k5 <= 3)));
                            cDef.cdata.dbFileDef[0].DBColRecInfo2 = k5;
                            break;
                        case "DB_FILE1_COL_RECINFO2":
                        case "DB_FILE2_COL_RECINFO2":
                        case "DB_FILE3_COL_RECINFO2":
                        case "DB_FILE4_COL_RECINFO2":
                        case "DB_FILE5_COL_RECINFO2":
                            ParsingCheck(Int32.TryParse(value, out int k6) && (k6 == -1 || (k6 >= 1 && k6 <= 3)));
                            int i6 = Int32.Parse(key.Substring(7, 1)) - 1;
                            cDef.cdata.dbFileDef[i6].DBColRecInfo2 = k6;
                            break;

                        case "DB_FILE_COL_RECINFO3":
                            ParsingCheck(Int32.TryParse(value, out int k7) && (k7 == -1 || (k7 >= 1 && k7 <= 3)));
                            cDef.cdata.dbFileDef[0].DBColRecInfo3 = k7;
                            break;
                        case "DB_FILE1_COL_RECINFO3":
                        case "DB_FILE2_COL_RECINFO3":
                        case "DB_FILE3_COL_RECINFO3":
                        case "DB_FILE4_COL_RECINFO3":
                        case "DB_FILE5_COL_RECINFO3":
                            ParsingCheck(Int32.TryParse(value, out int k8) && (k8 == -1 || (k8 >= 1 && k8 <= 3)));
                            int i8 = Int32.Parse(key.Substring(7, 1)) - 1;
                            cDef.cdata.dbFileDef[i8].DBColRecInfo3 = k8;
                            break;
                        case "DB_FILE_FILL_FORMAT":
                            // Fill formats are stored without any check.
                            cDef.cdata.dbFileDef[0].DBFillFormat = value;
                            break;
                        case "DB_FILE1_FILL_FORMAT":
                        case "DB_FILE2_FILL_FORMAT":
                        case "DB_FILE3_FILL_FORMAT":
                        case "DB_FILE4_FILL_FORMAT":
                        case "DB_FILE5_FILL_FORMAT":
                            int i7 = Int32.Parse(key.Substring(7, 1)) - 1;
                            cDef.cdata.dbFileDef[i7].DBFillFormat = value;
                            break;

                        case "RGX_GUESS_DB":
                            // Expects four or five ';' fields with an upper-case, digit or
                            // underscore name first; nothing is added unless both conditions hold.
                            string[] rggdb = value.Split(';');
                            if (ParsingCheck((rggdb.Length == 4 || rggdb.Length == 5) && Regex.IsMatch(rggdb[0], @"^[A-Z0-9_]+$")))
                            {
                                string rggcfg = "ALL";
                                // The optional fifth field overrides the default "ALL".
                                if (rggdb.Length > 4) rggcfg = rggdb[4].Trim();
                                // Field order differs from the file order: "N;A;B;C" becomes
                                // RGXGuessDB("A","B","N","C","ALL"), so the name moves to the
                                // third argument.
                                RGXGuessDB rggrgxlist = new RGXGuessDB(rggdb[1], rggdb[2], rggdb[0], rggdb[3], rggcfg);
                                cDef.cdata.rgxGuessDB.Add(rggrgxlist);
                            }
                            break;

                        case "QSO_NUMBER":
                            // The value is stored even when it is not in ValidQSONumberTypes.
                            ParsingCheck(ValidQSONumberTypes.Contains(value));
                            cDef.cdata.qso_number = value;
                            break;
                        case "QSO_NUMBER_CATEGORY":
                            cDef.cdata.qso_number_category = value.Split(';');
                            // Each ';' element is checked against the same list as QSO_NUMBER,
                            // with no empty elements allowed.
                            CheckValidArray(cDef.cdata.qso_number_category, ValidQSONumberTypes, false);
                            break;
                        case "DOUBLE_QSO":
                            ParsingCheck(ValidDoubleQSO.Contains(value)); cDef.cdata.double_qso = value; break;
                        case "MULT_SUM":
                            // Stored whatever the check result; only ALL, NO, PER_BAND and
                            // PER_PERIOD pass.
                            ParsingCheck(value == "ALL" || value == "NO" || value == "PER_BAND" || value == "PER_PERIOD");
                            cDef.cdata.mult_sum = value;
                            break;
                        case "DOUBLE_QSO_MINUTE_DIFFERENCE":
                            // Range 1 to 360 with no fallback: an out-of-range number stays in the
                            // field and an unparsable value leaves 0.
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.double_qso_minute_difference) && IsInside(cDef.cdata.double_qso_minute_difference, 1, 360));
                            break;
                        case "MIN_VALID_QSO_DIFFERENCE":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.min_valid_qso_difference) && IsInside(cDef.cdata.min_valid_qso_difference, 1, 360));
                            break;
                        case "DOUBLE_QSO_RULE_DURATION":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.double_qso_rule_duration) && IsInside(cDef.cdata.double_qso_rule_duration, 1, 360));
                            break;
                        case "DOUBLE_QSO_MODE_CHECK":
                            ParsingCheck(value == "PER_CABRILLO_MODE" || value == "PER_MODE_GROUP");
                            cDef.cdata.double_qso_mode_check = value;
                            break;

                        case "POINTS_TYPE":
                            // Values beginning with "FROM_TABLE(" bypass the check entirely; every
                            // other value must be one of the listed literals.
                            if (!value.StartsWith("FROM_TABLE("))
                            {
                                ParsingCheck(value == "CALC" ||
                                                value == "RAEM" ||
                                                value == "QRB" ||
                                                value == "QRB_EXCHANGE+CALCF" ||
                                                value == "QRB+CALCF" ||
                                                value == "QRB+GRIDP2");
                            }
                            cDef.cdata.points_type = value;
                            // A QRB type turns grid entry on unless it also mentions EXCHANGE,
                            // e.g. "QRB+CALCF" sets it while "QRB_EXCHANGE+CALCF" does not; |=
                            // never clears it.
                            cDef.cdata.cfg_grid_mandatory |= (value.Contains("QRB") && !value.Contains("EXCHANGE") ? true : false);
                            break;

                        case "SCP_DATABASE_DISABLE":
                            // Each element must be YES or NO with no empties.
                            cDef.cdata.scp_database_disable = value.Split(';');
                            CheckValidArray(cDef.cdata.scp_database_disable, ValidYesNo, false);
                            break;

                        case "POINTS_BAND_BONUS":
                            // Expects "band;factor", e.g. "20;1.5" maps band "20" to 1.5.
                            string[] band_point1 = value.Split(';');
                            int len_band = band_point1.Length;
                            // A value without a second field is reported here and then throws on
                            // band_point1[1], which the outer catch reports again.
                            ParsingCheck(len_band == 2 && ValidBands.Contains(band_point1[0]));
                            string band_point = band_point1[0];
                            // Parsed with the en-US culture so '.' is always the decimal point,
                            // whatever the machine's locale; the factor must be 1.0 to 1000.0.
                            ParsingCheck(Double.TryParse(band_point1[1], NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out double dbp) && IsInside(dbp, 1.0, 1000.0));

                            // The first line for a band wins; a repeat is reported. A factor that
                            // failed its range check is still added, as 0 if it did not parse.
                            if (!cDef.Points_BandBonus.ContainsKey(band_point)) cDef.Points_BandBonus.Add(band_point, dbp);
                            else ParsingError();
                            break;

                        case "DXC_COMMENT_EXTRACT":
                            string[] cia = value.Split(';');
                            // Needs three or four fields with the first naming RCVD or RECINFO,
                            // RECINFO2 or RECINFO3; a valid line appends its whole split array.
                            if (ParsingCheck((cia.Length == 3 || cia.Length == 4) && (cia[0] == "RCVD" || cia[0] == "RECINFO" || cia[0] == "RECINFO2" || cia[0] == "RECINFO3")))
                                cDef.cdata.dxc_comment_extract.Add(cia);
                            break;
                        case "CALLSIGN_EXTRACT":
                            string[] cea = value.Split(';');
                            // Same as DXC_COMMENT_EXTRACT but with exactly three fields.
                            if (ParsingCheck(cea.Length == 3 && (cea[0] == "RCVD" || cea[0] == "RECINFO" || cea[0] == "RECINFO2" || cea[0] == "RECINFO3")))
                                cDef.cdata.callsign_extract.Add(cea);
                            break;

                        case "CONTEST_INFORMATION":
                            // The two characters backslash and n in the file become a real line
                            // break, so one config line can hold multi-line text.
                            cDef.cdata.contest_information = value.Replace("\\n", Environment.NewLine);
                            break;

                        case "CFG_MULT":
                            ParsingCheck(value == "ON" || value == "OFF");
                            cDef.cdata.cfg_mult = (value == "ON"); break;
                        case "CFG_MULT_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.cfg_mult_mandatory = (value == "YES");
                            // MANDATORY=YES also turns cfg_mult on; CFG_MULT assigns directly, so
                            // a CFG_MULT=OFF line after this one clears it again.
                            cDef.cdata.cfg_mult |= cDef.cdata.cfg_mult_mandatory;
                            break;
                        case "CFG_EMAIL_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.cfg_email_mandatory = (value == "YES");
                            break;
                        case "CFG_MULT_FROM":
                            // Only CUSTOM_MULT_LIST passes, but any value is stored.
                            ParsingCheck(value == "CUSTOM_MULT_LIST");
                            cDef.cdata.cfg_mult_from = value;
                            break;
                        case "CFG_MULT_ERRORTEXT":
                            cDef.cdata.cfg_mult_errortext = value.Replace("\\n", Environment.NewLine); break;
                        case "CFG_MULT_DX_ALLOWED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.cfg_mult_dx_allowed = (value == "YES"); break;
                        case "CFG_MULT_SLASH_ALLOWED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.cfg_mult_slash_allowed = (value == "YES"); break;
                        case "CFG_MULT_SLASH_IGNORED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.cfg_mult_slash_ignored = (value == "YES"); break;
                        case "CFG_MULT_RGX_CHECK":
                            cDef.cdata.cfg_mult_rgx_check = value;
                            break;

                        case "CFG_STATE_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            // Direct assignment overrides the state flag that CW messages,
                            // CABRILLO_LINE or CABRILLO_*_FIELD may have set on earlier lines;
                            // later lines of those kinds can set it again.
                            cDef.cdata.cfg_state_mandatory = (value == "YES"); break;
                        case "CFG_STATE_ERRORTEXT":
                            cDef.cdata.cfg_state_errortext = value.Replace("\\n", Environment.NewLine); break;
                        case "CFG_STATE_RGX_CHECK":
                            cDef.cdata.cfg_state_rgx_check = value;
                            break;
                        case "CFG_STATE_FROM":
                            ParsingCheck(value == "CUSTOM_MULT_LIST");
                            cDef.cdata.cfg_state_from = value;
                            break;

                        case "CFG_MYDXCC_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.cfg_mydxcc_mandatory = (value == "YES");
                            break;
                        case "CFG_MYDXCC_ERRORTEXT":
                            cDef.cdata.cfg_mydxcc_errortext = value.Replace("\\n", Environment.NewLine); break;

                        case "CFG_OPNAME_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            // Like the other CFG_*_MANDATORY keys, this assigns rather than ORs,
                            // so the last relevant line in the file decides the flag.
                            cDef.cdata.cfg_opname_mandatory = (value == "YES"); break;
                        case "CFG_OPNAME_ERRORTEXT":
                            cDef.cdata.cfg_opname_errortext = value.Replace("\\n", Environment.NewLine); break;
                        case "CFG_CQZONE_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.cfg_cqzone_mandatory = (value == "YES"); break;
                        case "CFG_CQZONE_ERRORTEXT":
                            cDef.cdata.cfg_cqzone_errortext = value.Replace("\\n", Environment.NewLine); break;
                        case "CFG_ITUZONE_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.cfg_ituzone_mandatory = (value == "YES"); break;
                        case "CFG_ITUZONE_ERRORTEXT":
                            cDef.cdata.cfg_ituzone_errortext = value.Replace("\\n", Environment.NewLine); break;

                        case "CFG_POWER_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.cfg_power_mandatory = (value == "YES"); break;
                        case "CFG_POWER_ERRORTEXT":
                            cDef.cdata.cfg_power_errortext = value.Replace("\\n", Environment.NewLine); break;
                        case "CFG_POWER_RGX_CHECK":
                            cDef.cdata.cfg_power_rgx_check = value;
                            break;


                        case "OWN_MULT_VALID":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.own_mult_valid = (value == "YES"); break;
                        case "CUSTOM_MULT_LENGTH":
                            // Range 1 to 10 with no fallback; an unparsable value leaves 0.
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.custom_mult_length) && IsInside(cDef.cdata.custom_mult_length, 1, 10));
                            break;
                        case "CFG_GRID_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            // Assigns directly, so it can clear a grid flag set earlier by
                            // POINTS_TYPE, CW messages or CABRILLO_LINE.
                            cDef.cdata.cfg_grid_mandatory = (value == "YES");
                            break;
                        case "CFG_GRID_ERRORTEXT":
                            cDef.cdata.cfg_grid_errortext = value; break;
                        case "CFG_GRID_RGX_CHECK":
                            cDef.cdata.cfg_grid_rgx_check = value;
                            break;

                        case "CONTINENT_LIST":
                            // Each element must be a two-letter continent code from
                            // ValidContinents.
                            cDef.cdata.continent_list = value.Split(';'); CheckValidArray(cDef.cdata.continent_list, ValidContinents, false); break;
                        case "OVERRIDE_INVALID_QSO_MESSAGE":
                            // Split into elements and stored without checks.
                            cDef.cdata.override_invalid_qso_message = value.Split(';');
                            break;

                        case "MULT1_TYPE":
                            // The type is stored even when not in ValidMultiplierTypes.
                            ParsingCheck(ValidMultiplierTypes.Contains(value));
                            cDef.cdata.mult1_type = value;
                            break;
                        case "MULT1_NO_ALERT":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.mult1_no_alert = (value == "YES"); break;
                        case "MULT1_FX":
                            // Inside this character class, "!->" is a range from '!' to '>', so
                            // besides letters, digits, ',', '.', ':', '^', '$', parentheses and
                            // space it also admits the ASCII punctuation between those two
                            // characters.
                            ParsingCheck(Regex.IsMatch(value, @"^[A-Za-z0-9,.!->:^$() ]+$"));
                            cDef.cdata.mult1_fx = value; break;

                        case "MULT2_TYPE":
                            ParsingCheck(ValidMultiplierTypes.Contains(value));
                            cDef.cdata.mult2_type = value;
                            break;
                        case "MULT2_NO_ALERT":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.mult2_no_alert = (value == "YES"); break;
                        case "MULT2_FX":
                            ParsingCheck(Regex.IsMatch(value, @"^[A-Za-z0-9,.!->:^$() ]+$"));
                            cDef.cdata.mult2_fx = value; break;
                        case "MULT3_TYPE":
                            ParsingCheck(ValidMultiplierTypes.Contains(value));
                            cDef.cdata.mult3_type = value;
                            break;
                        case "MULT3_NO_ALERT":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.mult3_no_alert = (value == "YES"); break;
                        case "MULT3_FX":
                            ParsingCheck(Regex.IsMatch(value, @"^[A-Za-z0-9,.!->:^$() ]+$"));
                            cDef.cdata.mult3_fx = value; break;

                        case "MULT1_COUNT":
                            // The count mode is stored whatever the check result.
                            ParsingCheck(ValidMultiplierCounts.Contains(value));
                            cDef.cdata.mult1_count = value;
                            break;
                        case "MULT2_COUNT":
                            ParsingCheck(ValidMultiplierCounts.Contains(value));
                            cDef.cdata.mult2_count = value;
                            break;
                        case "MULT3_COUNT":
                            ParsingCheck(ValidMultiplierCounts.Contains(value));
                            cDef.cdata.mult3_count = value;
                            break;
                        case "MULT1_ADD_DXCC":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.mult1_add_dxcc = (value == "YES"); break;
                        case "MULT2_ADD_DXCC":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.mult2_add_dxcc = (value == "YES"); break;
                        case "MULT3_ADD_DXCC":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.mult3_add_dxcc = (value == "YES"); break;

                        case "MULT1_FIELD":
                            // The field name is stored whatever the check result.
                            ParsingCheck(ValidMultiplierFields.Contains(value));
                            cDef.cdata.mult1_field = value;
                            break;
                        case "MULT2_FIELD":
                            ParsingCheck(ValidMultiplierFields.Contains(value));
                            cDef.cdata.mult2_field = value;
                            break;
                        case "MULT3_FIELD":
                            ParsingCheck(ValidMultiplierFields.Contains(value));
                            cDef.cdata.mult3_field = value;
                            break;

                        case "MULT1_DISPLAY":
                            string[] m1d = value.Split(';');
                            int m1db = m1d.Length;
                            // One or two ';' fields; each valid line appends its split array, so
                            // the display list grows line by line.
                            if (ParsingCheck(m1db == 1 || m1db == 2))
                                cDef.cdata.mult1_display.Add(m1d);
                            break;
                        case "MULT2_DISPLAY":
                            string[] m2d = value.Split(';');
                            int m2db = m2d.Length;
                            if (ParsingCheck(m2db == 1 || m2db == 2))
                                cDef.cdata.mult2_display.Add(m2d);
                            break;
                        case "MULT3_DISPLAY":
                            string[] m3d = value.Split(';');
                            int m3db = m3d.Length;
                            if (ParsingCheck(m3db == 1 || m3db == 2))
                                cDef.cdata.mult3_display.Add(m3d);
                            break;
                        case "MULT1_BAND_BONUS":
                            string[] m1bb1 = value.Split(';');
                            int len1 = m1bb1.Length;
                            // Expects "band;bonus" with a band from ValidBands and an integer
                            // bonus of 1 to 100, e.g. "40;2".
                            ParsingCheck(len1 == 2 && ValidBands.Contains(m1bb1[0]));
                            ParsingCheck(Int32.TryParse(m1bb1[1], out int m1bb) && IsInside(m1bb, 1, 100));
                            // The first line for a band wins and a repeated band is reported; the
                            // bonus is added even if its range check failed.
                            if (!cDef.Mult1_BandBonus.ContainsKey(m1bb1[0])) cDef.Mult1_BandBonus.Add(m1bb1[0], m1bb);
                            else ParsingError();
                            break;

                        case "MULT2_BAND_BONUS":
                            string[] m2bb1 = value.Split(';');
                            int len2 = m2bb1.Length;
                            ParsingCheck(len2 == 2 && ValidBands.Contains(m2bb1[0]));
                            ParsingCheck(Int32.TryParse(m2bb1[1], out int m2bb) && IsInside(m2bb, 1, 100));
                            if (!cDef.Mult2_BandBonus.ContainsKey(m2bb1[0])) cDef.Mult2_BandBonus.Add(m2bb1[0], m2bb);
                            else ParsingError();
                            break;
                        case "MULT3_BAND_BONUS":
                            string[] m3bb1 = value.Split(';');
                            int len3 = m3bb1.Length;
                            ParsingCheck(len3 == 2 && ValidBands.Contains(m3bb1[0]));
                            ParsingCheck(Int32.TryParse(m3bb1[1], out int m3bb) && IsInside(m3bb, 1, 100));
                            if (!cDef.Mult3_BandBonus.ContainsKey(m3bb1[0])) cDef.Mult3_BandBonus.Add(m3bb1[0], m3bb);
                            else ParsingError();
                            break;
                        case "MULT1_BONUS":
                            // Range 0 to 1000 with no fallback; an unparsable value leaves 0.
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.mult1_bonus) && IsInside(cDef.cdata.mult1_bonus, 0, 1000)); break;
                        case "MULT2_BONUS":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.mult2_bonus) && IsInside(cDef.cdata.mult2_bonus, 0, 1000)); break;
                        case "MULT3_BONUS":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.mult3_bonus) && IsInside(cDef.cdata.mult3_bonus, 0, 1000)); break;

                        case "MULT1_EXCEPTION":
                            string[] m1e = value.Split(';');
                            int len = m1e.Length;
                            // The inner replace drops everything up to the last ';', leaving the
                            // second field; the outer one collapses a trailing "VALUE:<number>" to
                            // "VALUE". So "ABC;VALUE:2" checks "VALUE" and passes, while "ABC;XYZ"
                            // fails.
                            ParsingCheck(len == 2 && ValidMultiplierExceptions.Contains(System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(value, @"^.+;", ""), @"VALUE:[A-Z0-9.]+$", "VALUE")));
                            // Added even when the check failed; a value without ';' throws on
                            // m1e[1] and is caught by the outer handler instead.
                            cDef.Mult1_Exception.Add(new MultException(m1e[0], m1e[1]));
                            break;

                        case "MULT2_EXCEPTION":
                            string[] m2e = value.Split(';');
                            int len2e = m2e.Length;
                            ParsingCheck(len2e == 2 && ValidMultiplierExceptions.Contains(System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(value, @"^.+;", ""), @"VALUE:[A-Z0-9.]+$", "VALUE")));
                            cDef.Mult2_Exception.Add(new MultException(m2e[0], m2e[1]));
                            break;
                        case "MULT3_EXCEPTION":
                            string[] m3e = value.Split(';');
                            int len3e = m3e.Length;
                            ParsingCheck(len3e == 2 && ValidMultiplierExceptions.Contains(System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(value, @"^.+;", ""), @"VALUE:[A-Z0-9.]+$", "VALUE")));
                            cDef.Mult3_Exception.Add(new MultException(m3e[0], m3e[1]));
                            break;

                        case "MULT1_MULTIPLIER":
                            string[] m1m = value.Split(';');
                            int m1mlen = m1m.Length;

                            // Nothing is added unless there are exactly two fields, the first
                            // upper-case letters, digits or dots, and the second an integer 1 to
                            // 10000.
                            if (ParsingCheck(m1mlen == 2))
                            {
                                if (ParsingCheck(Int32.TryParse(m1m[1], out int mm) && Regex.IsMatch(m1m[0], @"^[A-Z0-9.]+$") && IsInside(mm, 1, 10000)))
                                    cDef.Mult1_Multiplier.Add(m1m[0], mm);
                            }
                            break;
                        case "MULT2_MULTIPLIER":
                            string[] m2m = value.Split(';');
                            int m2mlen = m2m.Length;

                            if (ParsingCheck(m2mlen == 2))
                            {
                                if (ParsingCheck(Int32.TryParse(m2m[1], out int mm) && Regex.IsMatch(m2m[0], @"^[A-Z0-9.]+$") && IsInside(mm, 1, 10000)))
                                    cDef.Mult2_Multiplier.Add(m2m[0], mm);
                            }
                            break;

                        case "MULT3_MULTIPLIER":
                            string[] m3m = value.Split(';');
                            int m3mlen = m3m.Length;
                            if (ParsingCheck(m3mlen == 2))
                            {
                                if (ParsingCheck(Int32.TryParse(m3m[1], out int mm) && Regex.IsMatch(m3m[0], @"^[A-Z0-9.]+$") && IsInside(mm, 1, 10000)))
                                    cDef.Mult3_Multiplier.Add(m3m[0], mm);
                            }
                            break;

                        case "MULT1_REPEAT":
                            // Accepts one or more "TOKEN[n]" items, each optionally with a "/x"
                            // lower-case suffix and n a positive number without a leading zero,
                            // e.g. "AB[2];CD/a[13]".
                            ParsingCheck(Regex.IsMatch(value, @"^([A-Z0-9]+(/[a-z])?\[[1-9][0-9]*\];?)+$"));
                            // The multiplier index 1, 2 or 3 is passed along with the raw value,
                            // and this call runs even when the pattern check failed.
                            cDef.AddMultRepeatData(1, value);
                            break;
                        case "MULT2_REPEAT":
                            ParsingCheck(Regex.IsMatch(value, @"^([A-Z0-9]+(/[a-z])?\[[1-9][0-9]*\];?)+$"));
                            cDef.AddMultRepeatData(2, value);
                            break;
                        case "MULT3_REPEAT":
                            ParsingCheck(Regex.IsMatch(value, @"^([A-Z0-9]+(/[a-z])?\[[1-9][0-9]*\];?)+$"));
                            cDef.AddMultRepeatData(3, value);
                            break;

                        case "MULT1_CONT_LIST":
                            // Each element must be a continent code from ValidContinents.
                            cDef.cdata.mult1_continent_list = value.Split(';'); CheckValidArray(cDef.cdata.mult1_continent_list, ValidContinents, false); break;
                        case "MULT2_CONT_LIST":
                            cDef.cdata.mult2_continent_list = value.Split(';'); CheckValidArray(cDef.cdata.mult2_continent_list, ValidContinents, false); break;
                        case "MULT3_CONT_LIST":
                            cDef.cdata.mult3_continent_list = value.Split(';'); CheckValidArray(cDef.cdata.mult3_continent_list, ValidContinents, false); break;

                        case "FIRST_PREV_RCVD":
                            cDef.cdata.first_prev_rcvd = value;
                            // The value is stored before the check; it must be the literal
                            // EXCHANGE or a single upper-case/digit token.
                            ParsingCheck(Regex.IsMatch(value, @"^(EXCHANGE|[A-Z0-9]+)$")); break;
                        case "FIRST_PREV_RECINFO":
                            cDef.cdata.first_prev_recinfo = value;
                            ParsingCheck(Regex.IsMatch(value, @"^(EXCHANGE|[A-Z0-9]+)$")); break;
                        case "FIRST_PREV_RECINFO2":
                            cDef.cdata.first_prev_recinfo2 = value;
                            ParsingCheck(Regex.IsMatch(value, @"^(EXCHANGE|[A-Z0-9]+)$")); break;
                        case "FIRST_PREV_RECINFO3":
                            cDef.cdata.first_prev_recinfo3 = value;
                            ParsingCheck(Regex.IsMatch(value, @"^(EXCHANGE|[A-Z0-9]+)$")); break;

                        case "STATS_TYPE":
                            // Only one literal passes, but the value is stored either way.
                            ParsingCheck(value == "WRTC");
                            cDef.cdata.StatsType = value;
                            break;
                        case "DISPLAY_TIME_ON_PER_MODE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.display_time_on_per_mode = (value == "YES");
                            break;
                        case "DISPLAY_LAST_MODE_CHANGE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.display_last_mode_change = (value == "YES");
                            break;
                        case "BAND_MIN_LIMITS":
                            // Only the band in the first field is checked against ValidBands here;
                            // the format is checked separately below.
                            ParsingCheck(ValidBands.Contains(value.Split(';')[0]));
                            // The value must be "band;n;m" with n and m positive integers without
                            // leading zeros; on failure the literal "160;10;10" replaces it, so
                            // every such line still adds one BandMinLimits entry.
                            if (!ParsingCheck(Regex.IsMatch(value, @"^.+;[1-9][0-9]*;[1-9][0-9]*$")))
                                value = "160;10;10";
                            cDef.bandMinLimits.Add(new BandMinLimits(value));
                            break;

                        case "MULTISINGLE_RULE10_ENABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.MultiSingle_Rule10_Enabled = (value == "YES");
                            break;
                        case "MULTISINGLE_RULE10_FOR_MULT":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.Multisingle_Rule10_For_Mult = (value == "YES");
                            break;
                        case "MULTISINGLE_RULE10_MINUTES":
                            // Range 1 to 60; otherwise the minutes fall back to 10.
                            if (!ParsingCheck(Int32.TryParse(value, out cDef.cdata.MultiSingle_Rule10_Minutes) && IsInside(cDef.cdata.MultiSingle_Rule10_Minutes, 1, 60)))
                                cDef.cdata.MultiSingle_Rule10_Minutes = 10;
                            break;
                        case "MULTISINGLE_RULE10_CHECKMODE":
                            // Stored whatever the check result.
                            ParsingCheck(value == "PER_BAND" || value == "PER_BAND_MODE"); cDef.cdata.MultiSingle_Rule10_CheckMode = value; break;

                        case "MULTITWO_RULE10_ENABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.MultiTwo_Rule10_Enabled = (value == "YES");
                            break;

                        case "MULTIOP_BANDCHANGECOUNTER_ENABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.MultiOp_BandChangeCounter_Enabled = (value == "YES");
                            break;
                        case "MULTIOP_BANDCHANGES_ALLOWED":
                            // One integer per ';' element, in order; the array is sized to the
                            // element count, e.g. "8;10" gives [8, 10].
                            string[] mbca = value.Split(';');
                            cDef.cdata.MultiOp_BandChanges_Allowed = new int[mbca.Length];
                            int i = 0;
                            foreach (string s in mbca)
                            {
                                // An element that does not parse becomes 8, e.g. "x;3" gives [8,
                                // 3]; parsed numbers are not range-checked.
                                if (!ParsingCheck(Int32.TryParse(s.Trim(), out cDef.cdata.MultiOp_BandChanges_Allowed[i])))
                                    cDef.cdata.MultiOp_BandChanges_Allowed[i] = 8;
                                i++;
                            }
                            break;
                        case "MULTIOP_BANDCHANGES_CHECKMODE":
                            ParsingCheck(value == "PER_BAND" || value == "PER_BAND_MODE");
                            cDef.cdata.MultiOp_BandChanges_CheckMode = value;
                            break;
                        case "MULTIOP_BANDCHANGES_TYPE":
                            cDef.cdata.MultiOp_BandChanges_Type = value.Split(';');
                            // The allowed values are given inline rather than as a static table;
                            // empty elements are not allowed.
                            CheckValidArray(cDef.cdata.MultiOp_BandChanges_Type, new String[] { "ALL", "RM", "R" }, false);
                            break;
                        case "MULTIOP_BANDCHANGES_CBR_CATEGORIES":
                            cDef.cdata.MultiOp_BandChanges_CBR_Categories = value.Split(';');
                            CheckValidArray(cDef.cdata.MultiOp_BandChanges_CBR_Categories, ValidCabrilloOperators, false);
                            break;
                        case "MULTIOP_BANDCHANGES_CBR_TRANSMITTERS":
                            cDef.cdata.MultiOp_BandChanges_CBR_Transmitters = value.Split(';');
                            CheckValidArray(cDef.cdata.MultiOp_BandChanges_CBR_Transmitters, ValidCabrilloTransmitters, false);
                            break;

                        case "SLASH_MULTIPLE_QSOS":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.slash_multiple_qsos = (value == "YES"); break;
                        case "SCORE":
                            ParsingCheck(ValidScoringTypes.Contains(value));
                            cDef.cdata.score = value;
                            break;
                        case "SCORE_DISPLAY":
                            cDef.cdata.score_display = value.Split(';');
                            break;
                        case "SCORE_TOTAL":
                            cDef.cdata.score_total = value;
                            break;
                        case "SCORE_TOTAL_FX":
                            cDef.cdata.score_total_fx = value;
                            break;
                        case "SCORE_BAND_GROUP":
                            cDef.cdata.score_band_group = value.Split(';');
                            break;
                        case "SCORE_MODE_GROUP":
                            cDef.cdata.score_mode_group = value.Split(';');
                            break;

                        case "POINTS_FIELD_BAND_MODE":
                            try
                            {
                                // A constructor exception is caught here so the line is reported
                                // and no entry is added; each line of this repeatable key adds one
                                // entry.
                                cDef.PointsQSORgx.Add(new ContestPointsRgx(value));
                            }
                            catch
                            {
                                ParsingError();
                            }
                            break;

                        case "POINTS_CALC_F":
                            try
                            {
                                // Same pattern as POINTS_FIELD_BAND_MODE: one entry per line, or a
                                // reported error and no entry.
                                cDef.PointsQSOCalcFRgx.Add(new ContestPointsCalcFRgx(value));
                            }
                            catch
                            {
                                ParsingError();
                            }
                            break;

                        case "FIELD_PERIOD_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_period_visible = (value == "YES");
                            break;
                        case "FIELD_PERIOD_NAME":
                            ParsingCheck(Regex.IsMatch(value, "^[A-Za-z0-9]+$"));
                            cDef.cdata.field_period_name = value;
                            break;
                        case "FIELD_MODE_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO" || value == "MIXED");
                            // YES sets plain visibility; MIXED leaves visible false and sets
                            // visible_if_mixed instead; NO and invalid values clear both.
                            cDef.cdata.field_mode_visible = (value == "YES");
                            cDef.cdata.field_mode_visible_if_mixed = (value == "MIXED");
                            break;
                        case "FIELD_MODE_NAME":
                            ParsingCheck(Regex.IsMatch(value, "^[A-Za-z0-9]+$"));
                            cDef.cdata.field_mode_name = value;
                            break;
                        case "FIELD_NR_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_nr_visible = (value == "YES");
                            break;
                        case "FIELD_SENT_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_sent_visible = (value == "YES");
                            break;
                        case "FIELD_DISPLAYED_EXCHANGE":
                            // Exactly one digit from 0 to 3.
                            ParsingCheck(Regex.IsMatch(value, @"^[0-3]$"));
                            // The TryParse result is not used; a non-numeric value leaves the
                            // field at 0.
                            Int32.TryParse(value, out cDef.cdata.field_displayed_exchange);
                            break;
                        case "FIELD_NR_HIDDEN_DXCC":
                            // Each element is an upper-case/digit token with an optional "/x"
                            // lower-case suffix, or a lone '-'.
                            ParsingCheck(Regex.IsMatch(value, @"^(([A-Z0-9]+(/[a-z])?|-);?)+$"));
                            cDef.cdata.field_nr_hidden_dxcc = value.Split(';');
                            break;
                        case "FIELD_NR_HIDDEN_RGX":
                            cDef.cdata.field_nr_hidden_rgx = value.Split(';');
                            break;
                        case "FIELD_RCVD_NUMERIC":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_rcvd_numeric = (value == "YES");
                            break;
                        case "FIELD_RCVD_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_rcvd_mandatory = (value == "YES");
                            break;
                        case "FIELD_RCVD_NAME":
                            cDef.cdata.field_rcvd_name = value;
                            break;
                        case "FIELD_RCVD_COPY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_rcvd_copy = (value == "YES");
                            break;
                        case "FIELD_RCVD_COPY_FX":
                            cDef.cdata.field_rcvd_copy_fx = value;
                            break;
                        case "FIELD_RCVD_CHECK_FORMAT_FX":
                            cDef.cdata.field_rcvd_check_format_fx = value;
                            break;
                        case "FIELD_RCVD_FORMAT_FX":
                            cDef.cdata.field_rcvd_format_fx = value;
                            break;
                        case "FIELD_RCVD_COPY_EXC_DXCC":
                            ParsingCheck(Regex.IsMatch(value, @"^(([A-Z0-9]+(/[a-z])?|-);?)+$"));
                            cDef.cdata.field_rcvd_copy_exc_dxcc = value.Split(';');
                            break;
                        case "FIELD_RCVD_COPY_EXC_RGX":
                            cDef.cdata.field_rcvd_copy_exc_rgx = value.Split(';');
                            break;
                        case "FIELD_RCVD_EXC_CHECK_DXCC":
                            // Expects a ':'-separated token list followed by ";CUSTOM_MULT_LIST",
                            // e.g. "AB:CD;CUSTOM_MULT_LIST", which splits into ["AB:CD",
                            // "CUSTOM_MULT_LIST"].
                            ParsingCheck(Regex.IsMatch(value, @"^(([A-Z0-9-]+(/[a-z])?|-):?)+;CUSTOM_MULT_LIST$"));
                            cDef.cdata.field_rcvd_exc_check_dxcc = value.Split(';');
                            break;
                        case "FIELD_RCVD_MANDATORY_RGX_EXC":
                            cDef.cdata.field_rcvd_mandatory_rgx_exception = value.Split(';');
                            break;
                        case "FIELD_RCVD_DEFAULT_VALUE":
                            ParsingCheck(Regex.IsMatch(value, @"^[A-Z0-9]+$"));
                            cDef.cdata.field_rcvd_default_value = value;
                            break;
                        case "FIELD_RCVD_TYPE":
                            cDef.cdata.field_rcvd_type = value;
                            // With several ';' elements each may be "label=TYPE"; with a single
                            // element the whole value must itself be a type, so a lone "A=MULT"
                            // fails.
                            if (value.Contains(";"))
                            {
                                string[] vv = value.Split(';');
                                for (int i2 = 0; i2 < vv.Length; i2++)
                                {
                                    string _value = vv[i2];
                                    // The greedy pattern removes everything up to the last '=', so
                                    // "A=MULT" checks "MULT"; each failing element is reported
                                    // separately.
                                    ParsingCheck(ValidLogfieldTypes.Contains(Regex.Replace(_value, @"^.+=", "")));
                                }
                            }
                            else
                            {
                                ParsingCheck(ValidLogfieldTypes.Contains(value));
                            }
                            break;
                        case "FIELD_RCVD_MIN_LENGTH":
                            // Range 1 to 20 with no fallback; min and max are not compared with
                            // each other.
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.field_rcvd_min_length) && IsInside(cDef.cdata.field_rcvd_min_length, 1, 20));
                            break;
                        case "FIELD_RCVD_MAX_LENGTH":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.field_rcvd_max_length) && IsInside(cDef.cdata.field_rcvd_max_length, 1, 20));
                            break;
                        case "FIELD_RCVD_RGX_CHECK":
                            cDef.cdata.field_rcvd_rgx_check = value.Split(';');
                            break;
                        case "FIELD_RCVD_FX_CHECK":
                            cDef.cdata.field_rcvd_fx_check = value.Split(';');
                            break;
                        case "FIELD_RCVD_SLASH_ALLOWED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_rcvd_slash_allowed = (value == "YES"); break;
                        case "FIELD_RST_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_rst_visible = (value == "YES");
                            break;
                        case "FIELD_PTS_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_pts_visible = (value == "YES");
                            break;
                        case "FIELD_PTS_NAME":
                            cDef.cdata.field_pts_name = value;
                            break;
                        case "FIELD_MULT_NAME":
                            cDef.cdata.field_mult_name = value;
                            break;
                        case "FIELD_MULT_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_mult_visible = (value == "YES");
                            break;
                        case "FIELD_MULT_MAX_LENGTH":
                            // Range 1 to 20; otherwise the length falls back to 5.
                            if (!ParsingCheck(Int32.TryParse(value, out cDef.cdata.field_mult_max_length) && IsInside(cDef.cdata.field_mult_max_length, 1, 20))) cDef.cdata.field_mult_max_length = 5;
                            break;
                        case "FIELD_AZ_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_az_visible = (value == "YES");
                            break;
                        case "FIELD_STN_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_stn_visible = (value == "YES");
                            break;

                        case "FIELD_RECINFO_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO" || value == "HIDDEN" || value == "READONLY");
                            // Maps YES to 1, HIDDEN to 2, READONLY to 3, and NO or any invalid
                            // value to 0.
                            cDef.cdata.field_recinfo_visible_flag = value == "YES" ? 1 : value == "HIDDEN" ? 2 : value == "READONLY" ? 3 : 0;
                            break;
                        case "FIELD_RECINFO_NAME":
                            cDef.cdata.field_recinfo_name = value;
                            break;
                        case "FIELD_RECINFO_NUMERIC":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo_numeric = (value == "YES");
                            break;
                        case "FIELD_RECINFO_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo_mandatory = (value == "YES");
                            break;
                        case "FIELD_RECINFO_MANDATORY_RGX_EXC":
                            cDef.cdata.field_recinfo_mandatory_rgx_exception = value.Split(';');
                            break;
                        case "FIELD_RECINFO_TYPE":
                            cDef.cdata.field_recinfo_type = value;
                            if (value.Contains(";"))
                            {
                                string[] vv = value.Split(';');
                                for (int i2 = 0; i2 < vv.Length; i2++)
                                {
                                    string _value = vv[i2];
                                    // Same per-element rule as FIELD_RCVD_TYPE: the text after the
                                    // last '=' of each element must be a log field type.
                                    ParsingCheck(ValidLogfieldTypes.Contains(Regex.Replace(_value, @"^.+=", "")));
                                }
                            }
                            else
                            {
                                ParsingCheck(ValidLogfieldTypes.Contains(value));
                            }
                            break;
                        case "FIELD_RECINFO_COPY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo_copy = (value == "YES"); break;
                        case "FIELD_RECINFO_CHECK_FORMAT_FX":
                            cDef.cdata.field_recinfo_format_check_fx = value; break;
                        case "FIELD_RECINFO_FORMAT_FX":
                            cDef.cdata.field_recinfo_format_fx = value; break;
                        case "FIELD_RECINFO_COPY_RGX_EXC":
                            cDef.cdata.field_recinfo_copy_rgx_exception = value.Split(';'); break;
                        case "FIELD_RECINFO_RGX_SEL_POS":
                            cDef.cdata.field_recinfo_rgx_sel_pos = value; break;
                        case "FIELD_RECINFO_FX_CHECK":
                            cDef.cdata.field_recinfo_fx_check = value; break;
                        case "FIELD_RECINFO_MIN_LENGTH":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.field_recinfo_min_length) && IsInside(cDef.cdata.field_recinfo_min_length, 1, 20));
                            break;
                        case "FIELD_RECINFO_MAX_LENGTH":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.field_recinfo_max_length) && IsInside(cDef.cdata.field_recinfo_max_length, 1, 20));
                            break;
                        case "FIELD_RECINFO_RGX_CHECK":
                            cDef.cdata.field_recinfo_rgx_check = value; break;
                        case "FIELD_RECINFO_SLASH_ALLOWED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo_slash_allowed = (value == "YES"); break;

                        case "FIELD_RECINFO2_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO" || value == "HIDDEN" || value == "READONLY");
                            // Same mapping as FIELD_RECINFO_VISIBLE: YES 1, HIDDEN 2, READONLY 3,
                            // otherwise 0.
                            cDef.cdata.field_recinfo2_visible_flag = value == "YES" ? 1 : value == "HIDDEN" ? 2 : value == "READONLY" ? 3 : 0;
                            break;
                        case "FIELD_RECINFO2_NAME":
                            cDef.cdata.field_recinfo2_name = value;
                            break;
                        case "FIELD_RECINFO2_NUMERIC":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo2_numeric = (value == "YES");
                            break;
                        case "FIELD_RECINFO2_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo2_mandatory = (value == "YES");
                            break;
                        case "FIELD_RECINFO2_MANDATORY_RGX_EXC":
                            cDef.cdata.field_recinfo2_mandatory_rgx_exception = value.Split(';');
                            break;
                        case "FIELD_RECINFO2_TYPE":
                            cDef.cdata.field_recinfo2_type = value;
                            if (value.Contains(";"))
                            {
                                string[] vv = value.Split(';');
                                for (int i2 = 0; i2 < vv.Length; i2++)
                                {
                                    string _value = vv[i2];
                                    // Same per-element rule as FIELD_RCVD_TYPE.
                                    ParsingCheck(ValidLogfieldTypes.Contains(Regex.Replace(_value, @"^.+=", "")));
                                }
                            }
                            else
                            {
                                ParsingCheck(ValidLogfieldTypes.Contains(value));
                            }
                            break;
                        case "FIELD_RECINFO2_COPY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo2_copy = (value == "YES"); break;
                        case "FIELD_RECINFO2_CHECK_FORMAT_FX":
                            cDef.cdata.field_recinfo2_format_check_fx = value; break;
                        case "FIELD_RECINFO2_FORMAT_FX":
                            cDef.cdata.field_recinfo2_format_fx = value; break;
                        case "FIELD_RECINFO2_COPY_RGX_EXC":
                            cDef.cdata.field_recinfo2_copy_rgx_exception = value.Split(';'); break;
                        case "FIELD_RECINFO2_RGX_SEL_POS":
                            cDef.cdata.field_recinfo2_rgx_sel_pos = value; break;
                        case "FIELD_RECINFO2_MIN_LENGTH":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.field_recinfo2_min_length) && IsInside(cDef.cdata.field_recinfo2_min_length, 1, 20));
                            break;
                        case "FIELD_RECINFO2_MAX_LENGTH":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.field_recinfo2_max_length) && IsInside(cDef.cdata.field_recinfo2_max_length, 1, 20));
                            break;
                        case "FIELD_RECINFO2_RGX_CHECK":
                            cDef.cdata.field_recinfo2_rgx_check = value; break;
                        case "FIELD_RECINFO2_FX_CHECK":
                            cDef.cdata.field_recinfo2_fx_check = value; break;
                        case "FIELD_RECINFO2_SLASH_ALLOWED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo2_slash_allowed = (value == "YES"); break;

                        case "FIELD_RECINFO3_VISIBLE":
                            ParsingCheck(value == "YES" || value == "NO" || value == "HIDDEN" || value == "READONLY");
                            // Same mapping as FIELD_RECINFO_VISIBLE: YES 1, HIDDEN 2, READONLY 3,
                            // otherwise 0.
                            cDef.cdata.field_recinfo3_visible_flag = value == "YES" ? 1 : value == "HIDDEN" ? 2 : value == "READONLY" ? 3 : 0;
                            break;
                        case "FIELD_RECINFO3_NAME":
                            cDef.cdata.field_recinfo3_name = value;
                            break;
                        case "FIELD_RECINFO3_NUMERIC":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo3_numeric = (value == "YES");
                            break;
                        case "FIELD_RECINFO3_MANDATORY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo3_mandatory = (value == "YES");
                            break;
                        case "FIELD_RECINFO3_MANDATORY_RGX_EXC":
                            cDef.cdata.field_recinfo3_mandatory_rgx_exception = value.Split(';');
                            break;
                        case "FIELD_RECINFO3_TYPE":
                            cDef.cdata.field_recinfo3_type = value;
                            if (value.Contains(";"))
                            {
                                string[] vv = value.Split(';');
                                for (int i2 = 0; i2 < vv.Length; i2++)
                                {
                                    string _value = vv[i2];
                                    // Same per-element rule as FIELD_RCVD_TYPE.
                                    ParsingCheck(ValidLogfieldTypes.Contains(Regex.Replace(_value, @"^.+=", "")));
                                }
                            }
                            else
                            {
                                ParsingCheck(ValidLogfieldTypes.Contains(value));
                            }
                            break;
                        case "FIELD_RECINFO3_COPY":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo3_copy = (value == "YES"); break;
                        case "FIELD_RECINFO3_CHECK_FORMAT_FX":
                            cDef.cdata.field_recinfo3_format_check_fx = value; break;
                        case "FIELD_RECINFO3_FORMAT_FX":
                            cDef.cdata.field_recinfo3_format_fx = value; break;
                        case "FIELD_RECINFO3_COPY_RGX_EXC":
                            cDef.cdata.field_recinfo3_copy_rgx_exception = value.Split(';'); break;
                        case "FIELD_RECINFO3_RGX_SEL_POS":
                            cDef.cdata.field_recinfo3_rgx_sel_pos = value; break;
                        case "FIELD_RECINFO3_MIN_LENGTH":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.field_recinfo3_min_length) && IsInside(cDef.cdata.field_recinfo3_min_length, 1, 20));
                            break;
                        case "FIELD_RECINFO3_MAX_LENGTH":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.field_recinfo3_max_length) && IsInside(cDef.cdata.field_recinfo3_max_length, 1, 20));
                            break;
                        case "FIELD_RECINFO3_RGX_CHECK":
                            cDef.cdata.field_recinfo3_rgx_check = value; break;
                        case "FIELD_RECINFO3_FX_CHECK":
                            cDef.cdata.field_recinfo3_fx_check = value; break;
                        case "FIELD_RECINFO3_SLASH_ALLOWED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_recinfo3_slash_allowed = (value == "YES"); break;

                        case "FIELD_RST_3RD_LETTER":
                            cDef.cdata.field_rst_3rd_letter = value.Split(';');
                            // Each element must be a single 'A' or 'S'; the split array is stored
                            // before this check.
                            ParsingCheck(Regex.IsMatch(value, @"^([AS];?)+$"));
                            break;
                        case "FIELD_RCVD_WWL_CHECK":
                        // The WWL and GRID spellings are aliases for one setting, so the later of
                        // the two lines wins.
                        case "FIELD_RCVD_GRID_CHECK":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_rcvd_grid_check = (value == "YES");
                            break;
                        case "FIELD_CALLSIGN_WWL_CHECK":
                        // Again two spellings for one flag; the last line processed decides it.
                        case "FIELD_CALLSIGN_GRID_CHECK":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.field_callsign_grid_check = (value == "YES");
                            break;


                        case "DB_SCP_FROM_EXCHANGE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.db_scp_from_exchange = (value == "YES");
                            break;
                        case "WINDOWS_CML_ENABLED":
                        case "WINDOWS_CML2_ENABLED":
                        case "WINDOWS_CML3_ENABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            // Character 11 of the key is '_' for the unnumbered key and the digit
                            // otherwise, e.g. "WINDOWS_CML_ENABLED" gives index 0 and
                            // "WINDOWS_CML3_ENABLED" gives index 2, so the arrays need three
                            // slots.
                            cDef.cdata.windows_cml_enabled[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = (value == "YES");
                            break;
                        case "WINDOWS_CML_NAME":
                        case "WINDOWS_CML2_NAME":
                        case "WINDOWS_CML3_NAME":
                            cDef.cdata.windows_cml_name[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = (value);
                            break;
                        case "WINDOWS_CML_LIST_FX":
                        case "WINDOWS_CML2_LIST_FX":
                        case "WINDOWS_CML3_LIST_FX":
                            cDef.cdata.windows_cml_list_fx[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = (value);
                            break;

                        case "WINDOWS_CML_DATA":
                        case "WINDOWS_CML2_DATA":
                        case "WINDOWS_CML3_DATA":
                            // Only the six listed literals pass; the value is stored either way.
                            ParsingCheck(value == "MULT1" || value == "MULT2" || value == "MULT3" || value == "QSODIFF_SP" || value == "QSODIFF_CQ" || value == "QSODIFF");
                            cDef.cdata.windows_cml_data[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = (value);
                            break;
                        case "WINDOWS_CML_SHOW_GROUP":
                        case "WINDOWS_CML2_SHOW_GROUP":
                        case "WINDOWS_CML3_SHOW_GROUP":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.windows_cml_show_group[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = (value == "YES");
                            break;
                        case "WINDOWS_CML_RESIZABLE":
                        case "WINDOWS_CML2_RESIZABLE":
                        case "WINDOWS_CML3_RESIZABLE":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.windows_cml_resizable[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = (value == "YES");
                            break;
                        case "WINDOWS_CML_LABELS_IN_ROW":
                        case "WINDOWS_CML2_LABELS_IN_ROW":
                        case "WINDOWS_CML3_LABELS_IN_ROW":
                            // Parsed straight into the array slot with no range check; an
                            // unparsable value stores 0.
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.windows_cml_labels_in_row[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1]));
                            break;
                        case "WINDOWS_CML_ALL_LABELS_IN_ROW":
                        case "WINDOWS_CML2_ALL_LABELS_IN_ROW":
                        case "WINDOWS_CML3_ALL_LABELS_IN_ROW":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.windows_cml_all_labels_in_row[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1]));
                            break;
                        case "WINDOWS_CML_HIDDEN_CONT":
                        case "WINDOWS_CML2_HIDDEN_CONT":
                        case "WINDOWS_CML3_HIDDEN_CONT":
                            ParsingCheck(Regex.IsMatch(value, @"^*[+-]((AN|NA|AF|OC|SA|EU|AS);?)+$"));
                            // The flag is true only when the value starts with "*+"; the list is
                            // everything after the first two characters, e.g. "*+EU;AS" gives true
                            // and ["EU","AS"], "*-EU" gives false and ["EU"].
                            cDef.cdata.windows_cml_hidden_cont_flag[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = (value.StartsWith("*+"));
                            cDef.cdata.windows_cml_hidden_cont[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = value.Substring(2).Split(';');
                            break;
                        case "WINDOWS_CML_HIDDEN_DXCC":
                        case "WINDOWS_CML2_HIDDEN_DXCC":
                        case "WINDOWS_CML3_HIDDEN_DXCC":
                            ParsingCheck(Regex.IsMatch(value, @"^*[+-](([A-Z0-9]+(/[a-z])?|-);?)+$"));
                            // Same layout as the hidden continent keys: "*+" or "*-" prefix, then
                            // the ';' list starting at character 2.
                            cDef.cdata.windows_cml_hidden_dxcc_flag[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = (value.StartsWith("*+"));
                            cDef.cdata.windows_cml_hidden_dxcc[Int32.Parse(key.Substring(11, 1) == "_" ? "1" : key.Substring(11, 1)) - 1] = value.Substring(2).Split(';');
                            break;

                        case "WINDOWS_WKD_DXCC_ENABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.windows_wkd_dxcc_enabled = (value == "YES");
                            break;
                        case "WINDOWS_WKD_DXCC_HIDDEN_CONT":
                            ParsingCheck(Regex.IsMatch(value, @"^*[+-]((AN|NA|AF|OC|SA|EU|AS);?)+$"));
                            // Same "*+"/"*-" prefix handling as the WINDOWS_CMLn hidden lists.
                            cDef.cdata.windows_wkd_dxcc_hidden_cont_flag = (value.StartsWith("*+"));
                            cDef.cdata.windows_wkd_dxcc_hidden_cont = value.Substring(2).Split(';');
                            break;
                        case "WINDOWS_WKD_DXCC_HIDDEN_DXCC":
                            ParsingCheck(Regex.IsMatch(value, @"^*[+-](([A-Z0-9]+(/[a-z])?|-);?)+$"));
                            cDef.cdata.windows_wkd_dxcc_hidden_dxcc_flag = (value.StartsWith("*+"));
                            cDef.cdata.windows_wkd_dxcc_hidden_dxcc = value.Substring(2).Split(';');
                            break;
                        case "WINDOWS_WKD_DXCC_SHOW_ONLY_CONT":
                            cDef.cdata.windows_wkd_dxcc_show_only_cont = value.Split(';');
                            // Each element must be a continent code, with no empty elements.
                            CheckValidArray(cDef.cdata.windows_wkd_dxcc_show_only_cont, ValidContinents, false);
                            break;
                        case "WINDOWS_WKD_DXCC_CONT_FILTER":
                            // Created on the first filter line so later lines of this repeatable
                            // key add to the same dictionary.
                            if (cDef.cdata.windows_wkd_dxcc_cont_filter == null)
                                cDef.cdata.windows_wkd_dxcc_cont_filter = new Dictionary<string, string>();
                            // Expects "CONT:list", e.g. "EU:AB;CD" maps "EU" to "AB;CD"; any other
                            // number of ':' parts is reported and adds nothing.
                            string[] _cont_filter1 = value.Split(':');
                            if (_cont_filter1.Length == 2)
                            {
                                // An unknown continent is reported, but the entry is still added
                                // below if the list part is valid.
                                ParsingCheck(ValidContinents.Contains(_cont_filter1[0]));
                                // The first line for a continent wins; a repeat or a list not made
                                // of token or '-' elements is reported.
                                if (!cDef.cdata.windows_wkd_dxcc_cont_filter.ContainsKey(_cont_filter1[0]) && Regex.IsMatch(_cont_filter1[1], @"^(([A-Z0-9]+(/[a-z])?|-);?)+$"))
                                    cDef.cdata.windows_wkd_dxcc_cont_filter.Add(_cont_filter1[0], _cont_filter1[1]);
                                else ParsingError();
                            }
                            else
                            {
                                ParsingError();
                            }
                            break;
                        case "WINDOWS_WKD_DXCC_HIDE_DXCC":
                            ParsingCheck(Regex.IsMatch(value, @"^(([A-Z0-9]+(/[a-z])?|-);?)+$"));
                            cDef.cdata.windows_wkd_dxcc_hide_dxcc = value.Split(';');
                            break;
                        case "WINDOWS_WKD_GRID_ENABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.windows_wkd_grid_enabled = (value == "YES");
                            break;

                        case "WINDOWS_WKD_PFX_ENABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.windows_wkd_pfx_enabled = (value == "YES");
                            break;
                        case "WINDOWS_WKD_PFX_HIDDEN_CONT":
                            ParsingCheck(Regex.IsMatch(value, @"^*[+-]((AN|NA|AF|OC|SA|EU|AS);?)+$"));
                            cDef.cdata.windows_wkd_pfx_hidden_cont_flag = (value.StartsWith("*+"));
                            cDef.cdata.windows_wkd_pfx_hidden_cont = value.Substring(2).Split(';');
                            break;
                        case "WINDOWS_WKD_PFX_HIDDEN_DXCC":
                            ParsingCheck(Regex.IsMatch(value, @"^*[+-](([A-Z0-9]+(/[a-z])?|-);?)+$"));
                            // Same "*+"/"*-" prefix handling as the other hidden lists.
                            cDef.cdata.windows_wkd_pfx_hidden_dxcc_flag = (value.StartsWith("*+"));
                            cDef.cdata.windows_wkd_pfx_hidden_dxcc = value.Substring(2).Split(';');
                            break;
                        case "WINDOWS_WKD_PFX_DATA":
                            // Only MULT1, MULT2 or MULT3 pass; stored either way.
                            ParsingCheck(value == "MULT1" || value == "MULT2" || value == "MULT3");
                            cDef.cdata.windows_wkd_pfx_data = value;
                            break;

                        case "WINDOWS_ON4KST_ENABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.windows_ON4KST_enabled = (value == "YES");
                            break;

                        case "CATEGORIES":
                            cDef.cdata.categories = value.Split(';');
                            break;

                        case "SELF_SPOT_ALLOWED":
                            cDef.cdata.selfspotallowed = value.Split(';');
                            CheckValidArray(cDef.cdata.selfspotallowed, ValidYesNo, false);
                            break;
                        case "SELF_SPOT_MINPERIOD":
                            ParsingCheck(Int32.TryParse(value, out cDef.cdata.selfspotminperiod) && IsInside(cDef.cdata.selfspotminperiod, 1, 60));
                            break;
                        case "SELF_SPOT_PER_RADIO":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.selfspotperradio = (value == "YES");
                            break;
                        case "SELF_SPOT_MODES":
                            cDef.cdata.selfspotmodes = value.Split(';');
                            // Checked against ValidModes; the stored array is a separate split of
                            // the same value.
                            CheckValidArray(value.Split(';'), ValidModes, false);
                            break;

                        case "CATEGORY_MODES":
                            cDef.cdata.Category_Modes = value.Split(';');
                            // Upper-cased only for the check, so "cw;ssb" passes while the stored
                            // array keeps the original case.
                            CheckValidArray(value.ToUpper().Split(';'), ValidCategoryModes, false);
                            break;

                        case "OVERLAY":
                            cDef.cdata.overlay = value.Split(';');
                            break;
                        case "OVERLAY_ASSISTED":
                            cDef.cdata.overlay_assisted = value.Split(';');
                            CheckValidArray(cDef.cdata.overlay_assisted, ValidYesNo, false);
                            break;
                        case "STATION":
                            cDef.cdata.station = value.Split(';');
                            break;
                        case "CLASS":
                            cDef.cdata.cclass = value.Split(';');
                            break;

                        case "CABRILLO_CONTEST_NAME":
                            ParsingCheck(Regex.IsMatch(value, @"^[A-Za-z0-9_ {}/-]+$"));
                            cDef.cdata.cabrillo_contest_name = value;
                            break;
                        case "CABRILLO_EXPORT_TYPE":
                            ParsingCheck(value == "ALL" || value == "PER_MODE");
                            cDef.cdata.cabrillo_export_type = value;
                            break;
                        case "CABRILLO_OPERATOR":
                            cDef.cdata.cabrillo_operator = value.Split(';');
                            // Empty elements are allowed here, e.g. "SINGLE-OP;;MULTI-OP" passes.
                            CheckValidArray(cDef.cdata.cabrillo_operator, ValidCabrilloOperators, true);
                            break;
                        case "CABRILLO_OPERATOR_SPECIAL":
                            // The _SPECIAL key writes the same field with no check; whichever of
                            // the two keys comes later in the file wins.
                            cDef.cdata.cabrillo_operator = value.Split(';');
                            break;
                        case "CABRILLO_TRANSMITTER":
                            cDef.cdata.cabrillo_transmitter = value.Split(';');
                            CheckValidArray(cDef.cdata.cabrillo_transmitter, ValidCabrilloTransmitters, true);
                            break;
                        case "CABRILLO_TRANSMITTER_SPECIAL":
                            cDef.cdata.cabrillo_transmitter = value.Split(';');
                            break;
                        case "CABRILLO_ASSISTED":
                            // Once CABRILLO_ASSISTED_DISABLED=YES has been read, any later
                            // CABRILLO_ASSISTED line is reported and ignored.
                            if (!cDef.cdata.cabrillo_assisted_disabled)
                            {
                                cDef.cdata.cabrillo_assisted = value.Split(';');
                                CheckValidArray(cDef.cdata.cabrillo_assisted, ValidCabrilloAssisted, false);
                            }
                            else
                            {
                                ParsingError();
                            }
                            break;
                        case "CABRILLO_ASSISTED_DISABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            // NO changes nothing, so it does not undo an earlier YES.
                            if (value == "YES")
                            {
                                cDef.cdata.cabrillo_assisted_disabled = true;
                                // Replaces any list set by an earlier CABRILLO_ASSISTED line with
                                // the single entry "ASSISTED".
                                cDef.cdata.cabrillo_assisted = new string[] { "ASSISTED" };
                            }
                            break;
                        case "CABRILLO_OVERLAY":
                            cDef.cdata.cabrillo_overlay = value.Split(';');
                            CheckValidArray(cDef.cdata.cabrillo_overlay, ValidCabrilloOverlays, true);
                            break;
                        case "CABRILLO_OVERLAY_SPECIAL":
                            cDef.cdata.cabrillo_overlay = value.Split(';');
                            break;
                        case "CABRILLO_STATION":
                            cDef.cdata.cabrillo_station = value.Split(';');
                            CheckValidArray(cDef.cdata.cabrillo_station, ValidCabrilloStations, true);
                            break;
                        case "CABRILLO_STATION_SPECIAL":
                            cDef.cdata.cabrillo_station = value.Split(';');
                            break;
                        case "CABRILLO_BAND":
                            cDef.cdata.cabrillo_band = value.Split(';');
                            // Unlike the other Cabrillo lists, empty band elements are not
                            // allowed.
                            CheckValidArray(cDef.cdata.cabrillo_band, ValidCabrilloBands, false);
                            break;
                        case "CABRILLO_BAND_SPECIAL":
                            cDef.cdata.cabrillo_band = value.Split(';');
                            break;
                        case "CABRILLO_POWER":
                            cDef.cdata.cabrillo_power = value.Split(';');
                            CheckValidArray(cDef.cdata.cabrillo_power, ValidCabrilloClasses, true);
                            break;
                        case "CABRILLO_POWER_SPECIAL":
                            cDef.cdata.cabrillo_power = value.Split(';');
                            break;
                        case "CABRILLO_LINE":
                            cDef.cdata.cabrillo_line = value.Split(';');
                            // Each ';' element is validated only in check mode; the split array is
                            // stored either way.
                            if (check)
                            {
                                foreach (var item in cDef.cdata.cabrillo_line)
                                {
                                    CheckCabrilloLineElement(item);
                                }
                            }

                            // A field name counts only when preceded by ';', '/', '>' or '(', so
                            // the first element of the value does not set these flags: "CALL;GRID"
                            // sets the grid flag, "GRID;CALL" does not. Names that merely start
                            // with the field, such as GRID4, also match. All of these are ORed in
                            // and never cleared here.
                            cDef.cdata.cfg_grid_mandatory |= System.Text.RegularExpressions.Regex.IsMatch(value, "[;/>(]GRID");
                            cDef.cdata.cfg_opname_mandatory |= System.Text.RegularExpressions.Regex.IsMatch(value, "[;/>(]OPNAME");
                            cDef.cdata.cfg_mult |= System.Text.RegularExpressions.Regex.IsMatch(value, "[;/>(]EXCHANGE");
                            cDef.cdata.cfg_power_mandatory |= System.Text.RegularExpressions.Regex.IsMatch(value, "[;/>(]POWER");
                            cDef.cdata.cfg_cqzone_mandatory |= System.Text.RegularExpressions.Regex.IsMatch(value, "[;/>(]MYCQZONE");
                            cDef.cdata.cfg_ituzone_mandatory |= System.Text.RegularExpressions.Regex.IsMatch(value, "[;/>(]MYITUZONE");
                            cDef.cdata.cfg_mydxcc_mandatory |= System.Text.RegularExpressions.Regex.IsMatch(value, "[;/>(]MYDXCC");
                            cDef.cdata.cfg_opname_mandatory |= System.Text.RegularExpressions.Regex.IsMatch(value, "[;/>(]OPNAME");
                            cDef.cdata.cfg_state_mandatory |= System.Text.RegularExpressions.Regex.IsMatch(value, "[;/>(]STATE");
                            break;
                        case "CABRILLO_TIME":
                            cDef.cdata.cabrillo_time = value.Split(';');
                            CheckValidArray(cDef.cdata.cabrillo_time, ValidCabrilloTimes, true);
                            break;
                        case "CABRILLO_TIME_SPECIAL":
                            cDef.cdata.cabrillo_time = value.Split(';');
                            break;
                        case "CABRILLO_LOCATION":
                            // Needs at least two ';' elements made of upper-case letters, digits
                            // and '-'.
                            ParsingCheck(System.Text.RegularExpressions.Regex.IsMatch(value, @"^([A-Z0-9-]+)(;[A-Z0-9-]+)+$"));
                            cDef.cdata.cabrillo_location = value.Split(';');
                            break;
                        case "CABRILLO_LOCATION_FIELD":
                            ParsingCheck(value == "EXCHANGE" || value == "STATE" || value == "GRID" || value == "GRID4" || value == "GRID2" || value == "ITUZONE" || value == "CQZONE");
                            cDef.cdata.cabrillo_location_field = value;
                            // GRID, GRID4 and GRID2 all set the grid flag through Contains;
                            // EXCHANGE sets both exchange flags.
                            cDef.cdata.cfg_grid_mandatory |= value.Contains("GRID");
                            cDef.cdata.cfg_state_mandatory |= value == "STATE";
                            cDef.cdata.cfg_mult |= value == "EXCHANGE";
                            cDef.cdata.cfg_mult_mandatory |= value == "EXCHANGE";
                            break;
                        case "CABRILLO_CLUB_FIELD":
                            // Only EXCHANGE or STATE pass; the related flags are ORed in even if
                            // the check failed, since neither matches then.
                            ParsingCheck(value == "EXCHANGE" || value == "STATE");
                            cDef.cdata.cabrillo_club_field = value;
                            cDef.cdata.cfg_state_mandatory |= value == "STATE";
                            cDef.cdata.cfg_mult |= value == "EXCHANGE";
                            cDef.cdata.cfg_mult_mandatory |= value == "EXCHANGE";
                            break;
                        case "CABRILLO_QTC_LINE":
                            cDef.cdata.cabrillo_qtc_line = value.Split(';');
                            break;

                        case "CABRILLO_DEF_RECINFO":
                            // One upper-case/digit token; stored either way.
                            ParsingCheck(Regex.IsMatch(value, @"^[A-Z0-9]+$"));
                            cDef.cdata.cabrillo_def_recinfo = value;
                            break;
                        case "CABRILLO_DEF_RECINFO2":
                            ParsingCheck(Regex.IsMatch(value, @"^[A-Z0-9]+$"));
                            cDef.cdata.cabrillo_def_recinfo2 = value;
                            break;
                        case "CABRILLO_DEF_RECINFO3":
                            ParsingCheck(Regex.IsMatch(value, @"^[A-Z0-9]+$"));
                            cDef.cdata.cabrillo_def_recinfo3 = value;
                            break;

                        case "LIVESCORE_CONTEST_NAME":
                            cDef.cdata.livescore_contest_name = value; break;
                        case "LIVESCORE_OPERATOR":
                            cDef.cdata.livescore_operator = value.Split(';');
                            // Checked against the Cabrillo operator table with no empty elements,
                            // unlike CABRILLO_OPERATOR.
                            CheckValidArray(cDef.cdata.livescore_operator, ValidCabrilloOperators, false);
                            break;
                        case "LIVESCORE_OPERATOR_SPECIAL":
                            cDef.cdata.livescore_operator = value.Split(';');
                            break;
                        case "LIVESCORE_POWER":
                            cDef.cdata.livescore_power = value.Split(';');
                            CheckValidArray(cDef.cdata.livescore_power, ValidLivescoreClasses, false);
                            break;
                        case "LIVESCORE_TRANSMITTER":
                            cDef.cdata.livescore_transmitter = value.Split(';');
                            CheckValidArray(cDef.cdata.livescore_transmitter, ValidLivescoreTransmitters, false);
                            break;
                        case "LIVESCORE_ASSISTED":
                            cDef.cdata.livescore_assisted = value.Split(';');
                            CheckValidArray(cDef.cdata.livescore_assisted, ValidLivescoreAssisted, false);
                            break;
                        case "LIVESCORE_MODES":
                            cDef.cdata.livescore_mode = value.Split(';');
                            CheckValidArray(cDef.cdata.livescore_mode, ValidLivescoreModes, false);
                            break;
                        case "LIVESCORE_BAND":
                            cDef.cdata.livescore_band = value.Split(';');
                            CheckValidArray(cDef.cdata.livescore_band, ValidLivescoreBands, false);
                            break;
                        case "LIVESCORE_BAND_SPECIAL":
                            cDef.cdata.livescore_band = value.Split(';');
                            break;
                        case "LIVESCORE_CATEGORY_MODES":
                            cDef.cdata.livescore_category_modes = value.Split(';');
                            CheckValidArray(cDef.cdata.livescore_category_modes, ValidLivescoreCategoryModes, false);
                            break;
                        case "LIVESCORE_MULT":
                            // Lower-cased before both storing and checking, so the stored list is
                            // always lower case.
                            cDef.cdata.livescore_mult = value.ToLower().Split(';');
                            CheckValidArray(cDef.cdata.livescore_mult, ValidLivescoreMultipliers, false);
                            break;
                        case "LIVESCORE_RTC_SENT_EXCHANGE":
                            cDef.cdata.livescore_rtc_sent_exchange = value.Split(';');
                            break;



                        case "QTC_ENABLED":
                            ParsingCheck(value == "YES" || value == "NO");
                            cDef.cdata.qtc_enabled = (value == "YES");
                            break;

                        case "QTC_SEND_ENABLED":
                            // Only the literal ALL passes; stored either way.
                            ParsingCheck(value == "ALL");
                            cDef.cdata.qtc_send_enabled = value;
                            break;

                        case "QTC_RECV_ENABLED":
                            ParsingCheck(value == "ALL");
                            cDef.cdata.qtc_recv_enabled = value;
                            break;

                        case "QTC_SEND_RGX":
                            cDef.cdata.qtc_send_rgx = value;
                            break;

                        case "QTC_RECV_RGX":
                            cDef.cdata.qtc_recv_rgx = value;
                            break;

                        // Until the first CW_MESSAGE_EXCHANGE_FILTER line, CW messages fill the
                        // default fields; after it, they go into the most recently added filter
                        // entry. With "CW_MESSAGE_1=A", then a filter line, then "CW_MESSAGE_1=B",
                        // the default is "A" and that filter's message is "B". Messages are
                        // upper-cased.
                        case "CW_MESSAGE_1":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].CWMessage1 = value.ToUpper();
                            else cDef.cdata.cw_message_1 = value.ToUpper();
                            break;
                        case "CW_MESSAGE_2":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].CWMessage2 = value.ToUpper();
                            else cDef.cdata.cw_message_2 = value.ToUpper();
                            break;
                        case "CW_MESSAGE_3":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].CWMessage3 = value.ToUpper();
                            else cDef.cdata.cw_message_3 = value.ToUpper();
                            break;
                        case "CW_MESSAGE_4":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].CWMessage4 = value.ToUpper();
                            else cDef.cdata.cw_message_4 = value.ToUpper();
                            break;
                        case "CW_MESSAGE_5":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].CWMessage5 = value.ToUpper();
                            else cDef.cdata.cw_message_5 = value.ToUpper();
                            break;
                        case "CW_MESSAGE_6":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].CWMessage6 = value.ToUpper();
                            else cDef.cdata.cw_message_6 = value.ToUpper();
                            break;
                        case "CW_MESSAGE_7":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].CWMessage7 = value.ToUpper();
                            else cDef.cdata.cw_message_7 = value.ToUpper();
                            break;
                        case "CW_MESSAGE_INS":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].CWMessageINS = value.ToUpper();
                            else cDef.cdata.cw_message_INS = value.ToUpper();
                            break;
                        case "CW_MESSAGE_PLUS":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].CWMessagePLUS = value.ToUpper();
                            else cDef.cdata.cw_message_PLUS = value.ToUpper();
                            break;

                        // Same routing as CW_MESSAGE_1: default field before any exchange filter
                        // line, otherwise the latest filter entry.
                        case "SP_CW_MESSAGE_1":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].SP_CWMessage1 = value.ToUpper();
                            else cDef.cdata.sp_cw_message_1 = value.ToUpper();
                            break;
                        case "SP_CW_MESSAGE_2":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].SP_CWMessage2 = value.ToUpper();
                            else cDef.cdata.sp_cw_message_2 = value.ToUpper();
                            break;
                        case "SP_CW_MESSAGE_3":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].SP_CWMessage3 = value.ToUpper();
                            else cDef.cdata.sp_cw_message_3 = value.ToUpper();
                            break;
                        case "SP_CW_MESSAGE_4":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].SP_CWMessage4 = value.ToUpper();
                            else cDef.cdata.sp_cw_message_4 = value.ToUpper();
                            break;
                        case "SP_CW_MESSAGE_5":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].SP_CWMessage5 = value.ToUpper();
                            else cDef.cdata.sp_cw_message_5 = value.ToUpper();
                            break;
                        case "SP_CW_MESSAGE_6":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].SP_CWMessage6 = value.ToUpper();
                            else cDef.cdata.sp_cw_message_6 = value.ToUpper();
                            break;
                        case "SP_CW_MESSAGE_7":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].SP_CWMessage7 = value.ToUpper();
                            else cDef.cdata.sp_cw_message_7 = value.ToUpper();
                            break;
                        case "SP_CW_MESSAGE_INS":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].SP_CWMessageINS = value.ToUpper();
                            else cDef.cdata.sp_cw_message_INS = value.ToUpper();
                            break;
                        case "SP_CW_MESSAGE_PLUS":
                            if (cDef.cdata.cwMessageList.Count > 0)
                                cDef.cdata.cwMessageList[cDef.cdata.cwMessageList.Count - 1].SP_CWMessagePLUS = value.ToUpper();
                            else cDef.cdata.sp_cw_message_PLUS = value.ToUpper();
                            break;
                        case "CW_MESSAGE_EXCHANGE_FILTER":
                            // Starts a new filter entry; every CW or SP CW message line after this
                            // one writes into it until the next filter line.
                            CFGDataCWMessage cwm1 = new CFGDataCWMessage(value);
                            cDef.cdata.cwMessageList.Add(cwm1);
                            break;

                        default:
                            // Unknown keys store nothing; the dialog appears only in check mode
                            // and quotes the raw line.
                            InvalidKeyword(cfg_line, FileName); break;
                    }
                }
                catch
                {
                    // Catches anything thrown above, including index and parse errors and
                    // exceptions from collection adds, and reports it as a parsing error for the
                    // current line.
                    ParsingError();
                }
            }
        }

        /// <summary>
        /// Recursively validates one ';' element of CABRILLO_LINE and reports through ParsingCheck.
        /// An element is either a conditional with two branches, a field with a format tag in
        /// braces, a quoted literal, or a plain field name.
        /// </summary>
        private void CheckCabrilloLineElement(string element)
        {
            // Long conditional form: "*RGX:" followed by a pattern, ">>", then two branches
            // separated by '/'.
            bool _rgx = Regex.IsMatch(element, @"\*RGX:.+>>.+/.+$");
            // Short conditional form: '*', one to three upper-case letters or digits with an
            // optional "/x" suffix, '>', then two branches separated by '/'.
            bool _rgxshort = Regex.IsMatch(element, @"\*[A-Z0-9]{1,3}(/[a-z])?>.+/.+$");
            if (_rgx | _rgxshort)
            {
                // Picks the separator of the matched form, so for "*RGX:^A>>CALL/NR" the text
                // after ">>" is "CALL/NR".
                string _rgxdef = _rgx ? @">>" : ">";
                // Uses the first occurrence of the separator; everything after it is treated as
                // the two branches.
                string _line1 = element.Substring(element.IndexOf(_rgxdef) + _rgxdef.Length);
                var _pos = _line1.IndexOf("/");
                // Splits at the first '/' and validates each side as its own element, e.g.
                // "CALL/NR" checks "CALL" and then "NR".
                CheckCabrilloLineElement(_line1.Substring(0, _pos));
                CheckCabrilloLineElement(_line1.Substring(_pos + 1));
            }
            else if (element.Contains("{"))
            {
                // Everything before the first '{' is the field part and the rest is the format
                // tag, e.g. "NR{F=R,4,0}" gives "NR" and "{F=R,4,0}".
                var _tag1pos = element.IndexOf("{");
                string _tag1 = element.Substring(0, _tag1pos);
                string _tag2 = element.Substring(_tag1pos);

                // The field part must be a quoted literal starting with a quote mark, or KEY,
                // "(KEY)" or "KEY*" with KEY in ValidCabrilloLineKeys. The tag must be "{FX=...}"
                // or "{F=L|R,width,char}" with an optional ",n", so "{F=R,4,0}" passes.
                if (!(Regex.IsMatch(_tag1, @"^'.+|^([A-Z_1234]+|\([A-Z_1234]+\)|[A-Z_1234]+\*)$") && (ValidCabrilloLineKeys.Contains(_tag1.Replace("*", "").Replace("(", "").Replace(")", "")) || _tag1.StartsWith("'")))
                    || !Regex.IsMatch(_tag2, @"^{(FX=.+|F=[LR],\d+,.(,\d+)?)}$"))
                    ParsingCheck(false);
            }
            else
            {
                // Elements starting with a quote mark are literal text and accepted as they are.
                if (!element.StartsWith("'"))
                {
                    // Plain names may use upper-case letters, '_' and the digits 1 to 4, in the
                    // forms KEY, "(KEY)" or "KEY*"; after stripping those marks the name must be
                    // in ValidCabrilloLineKeys, so "(NR)" and "PTS*" pass.
                    if (!Regex.IsMatch(element, @"^([A-Z_1234]+|\([A-Z_1234]+\)|[A-Z_1234]+\*)$") || !ValidCabrilloLineKeys.Contains(element.Replace("*", "").Replace("(", "").Replace(")", "")))
                        ParsingCheck(false);
                }
            }
        }

        /// <summary>
        /// Reports at most one error per call, on the first element not found in validvalues; empty
        /// strings pass only when emptyallowed is true.
        /// </summary>
        private void CheckValidArray(string[] values, string[] validvalues, bool emptyallowed)
        {
            foreach (string value in values)
            {
                // Lookup is exact and case-sensitive, so "cw" fails against a table holding "CW".
                if (!validvalues.Contains(value) && !(value == "" && emptyallowed == true))
                {
                    ParsingError(); break;
                }
            }
        }

        /// <summary>
        /// Inclusive at both ends: IsInside(10, 10, 240) and IsInside(240, 10, 240) are true, 241
        /// is false.
        /// </summary>
        private bool IsInside(int value, int lower, int upper)
        {
            return (value >= lower && value <= upper);
        }

        /// <summary>
        /// Same inclusive test for fractional values, used for POINTS_BAND_BONUS factors.
        /// </summary>
        private bool IsInside(double value, double lower, double upper)
        {
            return (value >= lower && value <= upper);
        }

        /// <summary>
        /// Takes the line and file name as parameters rather than reading the fields, and shows the
        /// dialog only in check mode.
        /// </summary>
        private void InvalidKeyword(string line, string filename)
        {
            if (check)
            {
                MessageBox.Show("Invalid keyword in line " + line + " in contest definition file " + filename, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Relies on Line and FileName having been set by the current Process_cfg_line call, so the
        /// dialog names the line being parsed.
        /// </summary>
        private void ParsingError()
        {
            if (check)
            {
                MessageBox.Show("Parsing error in line " + Line + " in contest definition file " + FileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reports only on false and always passes the result back, so callers can write "if
        /// (!ParsingCheck(...)) field = default" and get the same fallback whether or not checking
        /// is on.
        /// </summary>
        private bool ParsingCheck(bool success)
        {
            if (success == false)
                ParsingError();
            return success;
        }

        /// <summary>
        /// Passes only an absolute URI whose scheme is http or https; relative paths and other
        /// schemes such as ftp are reported.
        /// </summary>
        private void CheckURL(string url)
        {
            ParsingCheck((Uri.TryCreate(url, UriKind.Absolute, out var uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps)));
        }

        /// <summary>
        /// Scans a value for "CATEGORY-&gt;NAME" references and reports each one whose category or
        /// name is not in ValidRegex. It shows its own dialog, in check mode only, instead of going
        /// through ParsingError.
        /// </summary>
        private void CheckRegex(string expression)
        {
            // Splitting on these delimiters isolates each reference, e.g.
            // "X=SOURCE->DXCC;DEST->CALL" yields the pieces "SOURCE->DXCC" and "DEST->CALL".
            string[] noexpr = expression.Split(new char[] { ',', ':', ';', '=', '!', '{', '"' });
            foreach (string noreg in noexpr)
            {
                // Only the first "->" in a piece is examined; the name is everything after it to
                // the end of the piece.
                if (noreg.Contains("->"))
                {
                    int pos = noreg.IndexOf("->");
                    string field, regex;
                    field = noreg.Substring(0, pos);
                    regex = noreg.Substring(pos + 2);
                    // A reference fails when its category is unknown or its name is not listed for
                    // that category, e.g. "CONFIG->WPX" fails because WPX is listed only under
                    // SOURCE and DEST.
                    if ((!ValidRegex.ContainsKey(field) || !ValidRegex[field].Contains(regex)) && check)
                    {
                        MessageBox.Show("Invalid regular expression \"" + field + "->" + regex + "\" in line " + Line + " in contest definition file " + FileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
    }
}
