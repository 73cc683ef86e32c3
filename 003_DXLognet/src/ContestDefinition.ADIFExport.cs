/*
 * Builds one ADIF record per QSO as a single line of text: ADIFQSOLine appends tagged fields to a
 * string and ends it with <EOR>. Every field goes through ADIFelement, which reads and fills the
 * shared UsedADIFkeys list. Except for forced fields, the first non-empty value of a key wins and
 * later ones are dropped. ADIFQSOLine clears that list first, so keys are deduplicated per record
 * and the order of appends decides precedence. After the core fields come contest-configured rows
 * from cdata.adifKeysList, then comments, the sent exchange and the received exchange.
 * ConditionalExchangeType picks the received exchange type and ADIFvalid checks each typed value
 * before it is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using DXLogCalculators;
using DXLogDAL;

namespace DXLog.net
{
    public partial class ContestDefinition
    {
        /// <summary>
        /// Returns the ADIF text of one QSO. With minimalData only the date, time, station,
        /// frequency, band, contest, mode, call, RST and operator fields are written. Otherwise the
        /// app-specific, configured, comment and exchange fields follow. qso can be changed as a
        /// side effect: a zero Frequency_kHz is filled in from the band and a missing QSODXCC is
        /// looked up.
        /// </summary>
        public string ADIFQSOLine(DXQSO qso, bool includeXQSO, bool includeMultComments, bool timeInMinutesOnly, bool minimalData, string commonQsoComment, string qslMessage)
        {
            // Must run before any ADIFelement call, because the duplicate check in ADIFelement
            // reads this list; clearing it here keeps keys from one record from suppressing the
            // next record.
            UsedADIFkeys = new List<string>();
            string s = ADIFelement("QSO_DATE", qso.QSOTime.ToString("yyyyMMdd"), true);
            // TIME_OFF is written with the same value as TIME_ON.
            string timeOn = qso.QSOTime.ToString(timeInMinutesOnly ? "HHmm" : "HHmmss");
            s += ADIFelement("TIME_ON", timeOn, true) + ADIFelement("TIME_OFF", timeOn, true);
            s += ADIFelement("STATION_CALLSIGN", DalHeader.Callsign, true);
            // The derived frequency is written back into qso, so the caller's object keeps it
            // after the call.
            if (qso.Frequency_kHz == 0) qso.Frequency_kHz = GetFreqFromBand(qso.Band);
            // Converts kHz to MHz with four decimals; en-US formatting makes the decimal separator
            // a period whatever the machine culture is.
            s += ADIFelement("FREQ", (qso.Frequency_kHz / 1000).ToString("0.0000", System.Globalization.CultureInfo.GetCultureInfo("en-US")), true);
            s += ADIFelement("BAND", GetADIFBandFromFreq(qso.Frequency_kHz), true);

            string adifContestID = "CONTEST";
            // The contest ID comes from the Cabrillo name, then from the livescore name, and falls
            // back to the literal CONTEST.
            if (cdata.cabrillo_contest_name != null && cdata.cabrillo_contest_name != "") adifContestID = cdata.cabrillo_contest_name;
            else if (cdata.livescore_contest_name != null && cdata.livescore_contest_name != "") adifContestID = cdata.livescore_contest_name;
            // A {MODE} placeholder takes the contest mode, e.g. "cq-ww-{mode}" with mode "cw"
            // becomes "CQ-WW-CW"; ToUpper runs first, so the placeholder matches in either case.
            s += ADIFelement("CONTEST_ID", adifContestID.ToUpper().Replace("{MODE}", DalHeader.ContestMode.ToUpper()), true);
            // PSK and the listed MFSK-family modes are written as a main MODE plus SUBMODE; the
            // RTTY variants collapse to plain RTTY with no submode; any other mode is passed
            // through as is.
            switch (qso.Mode)
            {
                case "PSK31": case "PSK63": case "PSK125": case "PSK250": s += ADIFelement("MODE", "PSK", true) + ADIFelement("SUBMODE", qso.Mode, true); break;
                case "RTTY": case "RTTY45": case "RTTY50": case "RTTY75": s += ADIFelement("MODE", "RTTY", true); break;
                case "FT4": case "JS8": case "Q65": case "FST4": s += ADIFelement("MODE", "MFSK", true) + ADIFelement("SUBMODE", qso.Mode, true); break;
                case "FT2": s += ADIFelement("MODE", "MFSK", true) + ADIFelement("SUBMODE", "FT2", true); break;
                default: s += ADIFelement("MODE", qso.Mode, true); break;
            }

            s += ADIFelement("CALL", qso.Callsign, true);
            s += ADIFelement("RST_SENT", qso.Sent, true);

            // Only the first four characters of the received report are kept, then trimmed.
            s += ADIFelement("RST_RCVD", (qso.Rcvd.Length <= 4 ? qso.Rcvd : qso.Rcvd.Substring(0, 4)).Trim(), true);


            // Bandaid for sporadic incorrectly logged @ in operator fields
            string qrv = "";
            // Picks the operator in this order: the per-QSO operator; the contest operators (with
            // @ removed) if they form one token of digits and uppercase letters; the station
            // callsign if no contest operators are set. Otherwise qrv stays empty, and OPERATOR is
            // still written with length 0 because the field is forced.
            string contestOperator = DalHeader.ContestOperators.Trim().Replace("@", "");
            if (qso.Operator.Trim() != "") qrv = qso.Operator.Trim();
            else if (Regex.IsMatch(contestOperator, "^[0-9A-Z]+$")) qrv = contestOperator;
            else if (contestOperator == "") qrv = DalHeader.Callsign;
            s += ADIFelement("OPERATOR", qrv, true);

            // When minimalData is false, the record continues with the fields below, in this
            // order.
            if (!minimalData)
            {
                // The RECINFO fields are exported only when the contest shows them; an empty value
                // is dropped by ADIFelement.
                s += ADIFelement("APP_DXLOG_RCVD", qso.Rcvd4.Trim(), false);
                if (cdata.field_recinfo_visible_flag != 0) s += ADIFelement("APP_DXLOG_RECINFO", qso.RecInfo, false);
                if (cdata.field_recinfo2_visible_flag != 0) s += ADIFelement("APP_DXLOG_RECINFO2", qso.RecInfo2, false);
                if (cdata.field_recinfo3_visible_flag != 0) s += ADIFelement("APP_DXLOG_RECINFO3", qso.RecInfo3, false);
                s += ADIFelement("APP_DXLOG_POINTS", string.Format("{0}", qso.Points), false);
                s += ADIFelement("APP_DXLOG_STNID", qso.OriginStnID, false);
                s += ADIFelement("APP_DXLOG_STN", qso.Stn, false);
                // A multiplier value is written only when the QSO counts for that multiplier;
                // otherwise the empty string makes ADIFelement skip it.
                s += ADIFelement("APP_DXLOG_MULT1", qso.IsMultiplier(1) ? qso.Mult1 : "", false);
                s += ADIFelement("APP_DXLOG_MULT2", qso.IsMultiplier(2) ? qso.Mult2 : "", false);
                s += ADIFelement("APP_DXLOG_MULT3", qso.IsMultiplier(3) ? qso.Mult3 : "", false);
                s += ADIFelement("APP_DXLOG_NR", String.Format("{0}", qso.Nr), true);

                s += ADIFelement("MY_GRIDSQUARE", DalHeader.GridSquare, false);
                s += ADIFelement("MY_NAME", DalHeader.ContestOPName, false);
                s += ADIFelement("MY_ITU_ZONE", DalHeader.ITUZone, false);
                s += ADIFelement("MY_CQ_ZONE", DalHeader.CQZone, false);
                // PFX is computed from the worked callsign with the WPX calculator.
                s += ADIFelement("PFX", new WPX().GetWPXPrefix(qso.Callsign), false);
                if (DalHeader.ContestOperators.Contains("@"))
                {
                    // Takes the first "@" followed by three or more letters or digits and ending
                    // at a space, a comma or the end, then strips the "@". For example "DL1ABC
                    // @DK0XX" gives "DK0XX".
                    string opCallsign = Regex.Match(Regex.Match(DalHeader.ContestOperators, "@[A-Z0-9]{3,}([ ,]|$)").Value, "[A-Z0-9]+").Value;
                    s += ADIFelement("OWNER_CALLSIGN", opCallsign, false);
                }

                string txPwr = "";
                // "K" or "KW" means 1000; a purely numeric power has its comma changed to a period
                // ("100,5" becomes "100.5"); anything else leaves txPwr empty, so TX_PWR is
                // omitted.
                if (Regex.IsMatch(DalHeader.ContestPower, "^KW?$")) txPwr = "1000";
                else if (Regex.IsMatch(DalHeader.ContestPower, "^[0-9.,]+$")) txPwr = DalHeader.ContestPower.Replace(',', '.');
                s += ADIFelement("TX_PWR", txPwr, false);

                // cs collects COMMENT text from configured rows so it can be merged with the
                // common comment and multiplier notes into one COMMENT field.
                string cs = "";
                // Configured rows are applied in list order. They come after the standard fields,
                // so a row whose key was already written is dropped. They come before the exchange
                // fields below, so a row can take SRX, NAME, CQZ and similar keys first.
                foreach (ADIFKeys adifRow in cdata.adifKeysList)
                {
                    try
                    {
                        // Because && binds tighter than ||, an empty RGXFilter accepts the row
                        // without checking RGXFilter2; otherwise RGXFilter must match, and
                        // RGXFilter2 must also match when it is set.
                        if (adifRow.RGXFilter == "" || Helper.CheckRgxPattern(new string[] { adifRow.RGXFilter }, qso, this) && (adifRow.RGXFilter2 == "" || Helper.CheckRgxPattern(new string[] { adifRow.RGXFilter2 }, qso, this)))
                        {
                            // The row's source text is the default value, so a value without "$"
                            // is written verbatim as a constant.
                            string qsoa = adifRow.DXValueFrom;

                            switch (adifRow.DXValueFrom)
                            {
                                case "$VALUE.Rcvd4": qsoa = qso.Rcvd4; break;
                                case "$VALUE.Recinfo": qsoa = qso.RecInfo; break;
                                case "$VALUE.Recinfo2": qsoa = qso.RecInfo2; break;
                                case "$VALUE.Recinfo3": qsoa = qso.RecInfo3; break;

                                case "$EXCHANGE": qsoa = DalHeader.Exchange; break;
                                case "$POWER": qsoa = DalHeader.ContestPower; break;
                                case "$STATE": if (DalHeader.State != "NONE") qsoa = DalHeader.State; break;
                                case "$CQZONE": qsoa = DalHeader.CQZone; break;
                                case "$ITUZONE": qsoa = DalHeader.ITUZone; break;
                                case "$OPNAME": qsoa = DalHeader.ContestOPName; break;
                                case "$GRID": qsoa = DalHeader.GridSquare; break;
                                // Keeps the first four characters of the grid, e.g. "JN58td"
                                // becomes "JN58"; shorter grids are kept whole.
                                case "$GRID4": qsoa = DalHeader.GridSquare.Length > 4 ? DalHeader.GridSquare.Substring(0, 4) : DalHeader.GridSquare; break;
                                case "$DXCC": qsoa = DalHeader.DXCCPrefix; break;
                                // Pads the serial to at least three digits: 7 gives "007", 1234
                                // gives "1234".
                                case "$SERIAL": qsoa = qso.Nr.ToString("000"); break;
                                case "$TIME": qsoa = qso.QSOTime.ToString("HHmm"); break;
                                default:
                                    // Any other text containing "$" is treated as a string
                                    // expression compiled by Flee, with the tokens mapped to the
                                    // variables set below.
                                    if (adifRow.DXValueFrom.Contains("$"))
                                    {
                                        Flee.PublicTypes.ExpressionContext context = new Flee.PublicTypes.ExpressionContext();
                                        // en-US makes numeric literals in the expression parse
                                        // with a period as the decimal separator.
                                        context.Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                                        // The whole QSO object is exposed, so a source such as
                                        // "$VALUE.Callsign" becomes member access on qsoValue.
                                        context.Variables["qsoValue"] = qso;
                                        context.Variables["exchangeValue"] = DalHeader.Exchange;
                                        context.Variables["powerValue"] = DalHeader.ContestPower;
                                        context.Variables["stateValue"] = DalHeader.State;
                                        context.Variables["cqzoneValue"] = DalHeader.CQZone;
                                        context.Variables["ituzoneValue"] = DalHeader.ITUZone;
                                        context.Variables["opnameValue"] = DalHeader.ContestOPName;
                                        context.Variables["gridValue"] = DalHeader.GridSquare;
                                        context.Variables["grid4Value"] = DalHeader.GridSquare.Length > 4 ? DalHeader.GridSquare.Substring(0, 4) : DalHeader.GridSquare;
                                        context.Variables["dxccValue"] = DalHeader.DXCCPrefix;
                                        context.Variables["serialValue"] = qso.Nr.ToString("000");
                                        context.Variables["qsoTime"] = qso.QSOTime.ToString("HHmm");

                                        // $GRID4 is replaced before $GRID; in the reverse order
                                        // "$GRID4" would become "gridValue4".
                                        var newValue = adifRow.DXValueFrom
                                           .Replace("$VALUE", "qsoValue")
                                           .Replace("$EXCHANGE", "exchangeValue")
                                           .Replace("$POWER", "powerValue")
                                           .Replace("$STATE", "stateValue")
                                           .Replace("$CQZONE", "cqzoneValue")
                                           .Replace("$ITUZONE", "ituzoneValue")
                                           .Replace("$OPNAME", "opnameValue")
                                           .Replace("$GRID4", "grid4Value")
                                           .Replace("$GRID", "gridValue")
                                           .Replace("$SERIAL", "serialValue")
                                           .Replace("$DXCC", "dxccValue")
                                           .Replace("$TIME", "qsoTime")
                                            ;
                                        try
                                        {
                                            // If compiling or evaluating fails, qsoa keeps the
                                            // row's raw text.
                                            Flee.PublicTypes.IGenericExpression<string> eGeneric = context.CompileGeneric<string>(newValue);
                                            qsoa = eGeneric.Evaluate();
                                        }
                                        catch { /* Invalid evaluation, intended behavior ... value not set */ }
                                    }
                                    break;
                            }

                            // COMMENT rows are joined with ". " into cs instead of being written
                            // now; other keys go straight through ADIFelement with its duplicate
                            // check.
                            if (adifRow.ADIFKey == "COMMENT")
                            {
                                if (cs != "" && qsoa != "") cs += ". ";
                                cs += qsoa;
                            }
                            else
                            {
                                s += ADIFelement(adifRow.ADIFKey, qsoa, false);
                            }
                        }
                    }
                    catch { }
                }

                string cw = "";
                if (includeMultComments)
                {
                    // A duplicate QSO gets only the duplicate note, never a multiplier note.
                    if (qso.DoubleQSO)
                    {
                        cw = "Duplicate QSO";
                    }
                    else
                    {
                        // mults is filled without gaps: if only multipliers 1 and 3 apply, j ends
                        // at 2 and the note reads Double multiplier QSO ("Mult1", "Mult3").
                        int j = 0;
                        string[] mults = new string[3];
                        if (qso.IsMultiplier(1)) mults[j++] = qso.Mult1;
                        if (qso.IsMultiplier(2)) mults[j++] = qso.Mult2;
                        if (qso.IsMultiplier(3)) mults[j++] = qso.Mult3;
                        cw = j == 1 ? "Multiplier QSO (\"" + mults[0] + "\")"
                            : j == 2 ? "Double multiplier QSO (\"" + mults[0] + "\", \"" + mults[1] + "\")"
                            : j == 3 ? "Triple multiplier QSO (\"" + mults[0] + "\", \"" + mults[1] + "\", \"" + mults[2] + "\")"
                            : "";
                    }
                }


                // Joins the configured comment, the common comment and the multiplier note,
                // skipping empty parts.
                if (cs != "" && commonQsoComment != "") cs += (commonQsoComment.EndsWith(".") ? " " : ". "); // make sure to add period between comments
                cs += commonQsoComment;
                if (cs != "" && cw != "") cs += ". ";
                cs += cw;

                // A final period is added only if some part already contains one. "Duplicate QSO"
                // alone stays bare, while "X" plus "Duplicate QSO" gives "X. Duplicate QSO.".
                if (cs.Contains(".")) cs += ".";
                s += ADIFelement("COMMENT", cs, false);
                s += ADIFelement("QSLMSG", qslMessage, false);

                // exchange ADIF
                if ((cdata.field_nr_hidden_dxcc == null || !cdata.field_nr_hidden_dxcc.Contains(MyDXCC.MainPrefix)) &&
                    (cdata.field_nr_hidden_rgx == null || !Helper.CheckRgxPattern(cdata.field_nr_hidden_rgx, new DXQSO(this), this)))
                {
                    if (cdata.field_nr_visible) s += ADIFelement("STX", String.Format("{0}", qso.Nr), false);
                }

                // The sent exchange string is skipped when it is empty, "DX" or "NONE".
                s += ("" == DalHeader.Exchange || "DX" == DalHeader.Exchange || "NONE" == DalHeader.Exchange) ? "" : ADIFelement("STX_STRING", DalHeader.Exchange, false);

                // The type can depend on the worked station's DXCC, so it is resolved per QSO.
                string rcvd_type = ConditionalExchangeType(qso, cdata);
                string rcvd = qso.Rcvd4.Trim();

                // SRX_STRING is Rcvd4 followed by the RECINFO fields whose visible flag is 1 or 3
                // and whose value is non-empty, separated by spaces.
                string text = $"{rcvd}";
                if ((cdata.field_recinfo_visible_flag == 1 || cdata.field_recinfo_visible_flag == 3) && qso.RecInfo != "") text = $"{rcvd} {qso.RecInfo.Trim()}";
                if ((cdata.field_recinfo2_visible_flag == 1 || cdata.field_recinfo2_visible_flag == 3) && qso.RecInfo2 != "") text = $"{text} {qso.RecInfo2.Trim()}";
                if ((cdata.field_recinfo3_visible_flag == 1 || cdata.field_recinfo3_visible_flag == 3) && qso.RecInfo3 != "") text = $"{text} {qso.RecInfo3.Trim()}";

                s += ADIFelement("SRX_STRING", text, false);

                // Typed fields are written only if ADIFvalid accepts them. Since the first value
                // of a key wins, the main received field takes precedence over RECINFO, RECINFO2
                // and RECINFO3, in that order.
                switch (rcvd_type)
                {
                    case "NR":
                        // Leading zeros are removed, but an all-zero value becomes "0": "007"
                        // gives "7", "000" gives "0".
                        string srx = rcvd.TrimStart('0').PadLeft(1, '0');
                        if (ADIFvalid(srx, rcvd_type)) s += ADIFelement("SRX", srx, false);
                        break;
                    case "NAME":
                        if (ADIFvalid(rcvd, rcvd_type))
                        {
                            // Names must be all capital letters to pass ADIFvalid and are then
                            // title-cased in the current culture: "SMITH" becomes "Smith".
                            string name = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(rcvd.ToLower());
                            s += ADIFelement("NAME", name, false);
                        }
                        break;
                    case "CQZONE": if (ADIFvalid(rcvd, rcvd_type)) s += ADIFelement("CQZ", rcvd, false); break;
                    case "ITUZONE": if (ADIFvalid(rcvd, rcvd_type)) s += ADIFelement("ITUZ", rcvd, false); break;
                    case "CONT": if (ADIFvalid(rcvd, rcvd_type)) s += ADIFelement("CONT", rcvd, false); break;
                    case "GRID": case "GRID4": case "GRID6": if (ADIFvalid(rcvd, rcvd_type)) s += ADIFelement("GRIDSQUARE", rcvd, false); break;
                }

                // Same mapping as for the main received field, applied to RECINFO when it is
                // visible and using its own configured type.
                if (cdata.field_recinfo_visible_flag != 0)
                {
                    switch (cdata.field_recinfo_type)
                    {
                        case "NR":
                            string srx = qso.RecInfo.TrimStart('0').PadLeft(1, '0');
                            if (ADIFvalid(srx, cdata.field_recinfo_type)) s += ADIFelement("SRX", srx, false);
                            break;
                        case "NAME":
                            if (ADIFvalid(qso.RecInfo, cdata.field_recinfo_type))
                            {
                                string name = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(qso.RecInfo.ToLower());
                                s += ADIFelement("NAME", name, false);
                            }
                            break;
                        case "CQZONE": if (ADIFvalid(qso.RecInfo, cdata.field_recinfo_type)) s += ADIFelement("CQZ", qso.RecInfo, false); break;
                        case "ITUZONE": if (ADIFvalid(qso.RecInfo, cdata.field_recinfo_type)) s += ADIFelement("ITUZ", qso.RecInfo, false); break;
                        case "CONT": if (ADIFvalid(qso.RecInfo, cdata.field_recinfo_type)) s += ADIFelement("CONT", qso.RecInfo, false); break;
                        case "GRID": case "GRID4": case "GRID6": if (ADIFvalid(qso.RecInfo, cdata.field_recinfo_type)) s += ADIFelement("GRIDSQUARE", qso.RecInfo, false); break;
                    }
                }

                if (cdata.field_recinfo2_visible_flag != 0)
                {
                    switch (cdata.field_recinfo2_type)
                    {
                        case "NR":
                            string srx = qso.RecInfo2.TrimStart('0').PadLeft(1, '0');
                            if (ADIFvalid(srx, cdata.field_recinfo2_type)) s += ADIFelement("SRX", srx, false);
                            break;
                        case "NAME":
                            if (ADIFvalid(qso.RecInfo2, cdata.field_recinfo2_type))
                            {
                                string name = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(qso.RecInfo2.ToLower());
                                s += ADIFelement("NAME", name, false);
                            }
                            break;
                        case "CQZONE": if (ADIFvalid(qso.RecInfo2, cdata.field_recinfo2_type)) s += ADIFelement("CQZ", qso.RecInfo2, false); break;
                        case "ITUZONE": if (ADIFvalid(qso.RecInfo2, cdata.field_recinfo2_type)) s += ADIFelement("ITUZ", qso.RecInfo2, false); break;
                        case "CONT": if (ADIFvalid(qso.RecInfo2, cdata.field_recinfo2_type)) s += ADIFelement("CONT", qso.RecInfo2, false); break;
                        case "GRID": case "GRID4": case "GRID6": if (ADIFvalid(qso.RecInfo2, cdata.field_recinfo2_type)) s += ADIFelement("GRIDSQUARE", qso.RecInfo2, false); break;
                    }
                }

                if (cdata.field_recinfo3_visible_flag != 0)
                {
                    switch (cdata.field_recinfo3_type)
                    {
                        case "NR":
                            string srx = qso.RecInfo3.TrimStart('0').PadLeft(1, '0');
                            if (ADIFvalid(srx, cdata.field_recinfo3_type)) s += ADIFelement("SRX", srx, false);
                            break;
                        case "NAME":
                            if (ADIFvalid(qso.RecInfo3, cdata.field_recinfo3_type))
                            {
                                string name = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(qso.RecInfo3.ToLower());
                                s += ADIFelement("NAME", name, false);
                            }
                            break;
                        case "CQZONE": if (ADIFvalid(qso.RecInfo3, cdata.field_recinfo3_type)) s += ADIFelement("CQZ", qso.RecInfo3, false); break;
                        case "ITUZONE": if (ADIFvalid(qso.RecInfo3, cdata.field_recinfo3_type)) s += ADIFelement("ITUZ", qso.RecInfo3, false); break;
                        case "CONT": if (ADIFvalid(qso.RecInfo3, cdata.field_recinfo3_type)) s += ADIFelement("CONT", qso.RecInfo3, false); break;
                        case "GRID": case "GRID4": case "GRID6": if (ADIFvalid(qso.RecInfo3, cdata.field_recinfo3_type)) s += ADIFelement("GRIDSQUARE", qso.RecInfo3, false); break;
                    }
                }

                // These two flags are forced and carry opposite encodings of the same state: an
                // X-QSO gives XQSO "Y" and CLAIMEDQSO "0".
                if (includeXQSO)
                {
                    s += ADIFelement("APP_DXLOG_XQSO", qso.XQSO ? "Y" : "N", true);
                    s += ADIFelement("APP_N1MM_CLAIMEDQSO", qso.XQSO ? "0" : "1", true);
                }
            }

            return s + "<EOR>";
        }

        /// <summary>
        /// Returns field_rcvd_type unchanged unless it contains ";". In that case it is a list of
        /// "DXCC:regex=TYPE" or "!DXCC:regex=TYPE" entries checked in order against the QSO's main
        /// DXCC prefix, and the first hit wins. For "DXCC:^K$=STATE;!DXCC:^K$=NR", prefix K gives
        /// "STATE" and any other prefix gives "NR". Entries without exactly one "=" or without
        /// either prefix are ignored, and if nothing matches the result is "".
        /// </summary>
        public string ConditionalExchangeType(DXQSO qso, ContestConfigData cdata)
        {
            string qrv = "";
            if (cdata.field_rcvd_type.Contains(";"))
            {
                // The DXCC lookup is stored in qso, so later calls reuse it; an unresolved
                // callsign leaves the prefix empty, which only "!DXCC:" entries or patterns
                // matching empty text can select.
                if (qso.QSODXCC == null) qso.QSODXCC = FindDXCC(qso.Callsign);
                string qsoDXCCPrefix = qso.QSODXCC != null ? qso.QSODXCC.MainPrefix : "";

                string[] exchangeDefinitions = cdata.field_rcvd_type.Split(';');
                foreach (string exchangeDefinition in exchangeDefinitions)
                {
                    string[] definitionSplit = exchangeDefinition.Split('=');
                    if (definitionSplit.Length == 2)
                    {
                        if (definitionSplit[0].StartsWith("DXCC:"))
                        {
                            // Regex.IsMatch finds a match anywhere in the prefix unless the
                            // pattern is anchored with ^ and $.
                            if (Regex.IsMatch(qsoDXCCPrefix, definitionSplit[0].Replace("DXCC:", "").Trim()))
                            {
                                qrv = definitionSplit[1];
                                break;
                            }
                        }
                        else if (definitionSplit[0].StartsWith("!DXCC:"))
                        {
                            if (!Regex.IsMatch(qsoDXCCPrefix, definitionSplit[0].Replace("!DXCC:", "").Trim()))
                            {
                                qrv = definitionSplit[1];
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                qrv = cdata.field_rcvd_type;
            }

            return qrv;
        }

        /// <summary>
        /// Formats one ADIF field as "&lt;KEY:length&gt;value " with a trailing space, e.g.
        /// ("CALL", "DL1ABC") gives "&lt;CALL:6&gt;DL1ABC ". The length counts string characters.
        /// </summary>
        private string ADIFelement(string key, string value, bool force)
        {
            string s = "";

            // A forced field is always written, even if empty or already used. An unforced field
            // is written only if its value is non-empty and the key is not yet in UsedADIFkeys.
            if (!UsedADIFkeys.Contains(key) && value != "" || force)
            {
                UsedADIFkeys.Add(key);
                s = string.Format("<{0}:{1}>{2} ", key, value.Length, value);
            }

            return s;
        }

        /// <summary>
        /// Checks a value against an exchange type before it becomes a typed ADIF field; letter
        /// checks need uppercase input.
        /// </summary>
        private bool ADIFvalid(string value, string fieldtype)
        {
            bool b = false;

            switch (fieldtype)
            {
                // Accepts anything int.TryParse accepts; the CQ zone must be 1 to 40 and the ITU
                // zone 1 to 90.
                case "NR": int nr; b = int.TryParse(value, out nr); break;
                case "NAME": b = Regex.IsMatch(value, "^[A-Z]+$"); break;
                case "CQZONE": int cqz; bool res = int.TryParse(value, out cqz); b = res && cqz >= 1 && cqz <= 40; break;
                case "ITUZONE": int cont; bool res2 = int.TryParse(value, out cont); b = res2 && cont >= 1 && cont <= 90; break;
                case "CONT": b = Regex.IsMatch(value, "^[A-Z]{2}$"); break;
                // GRID accepts four or six characters: two field letters A-R, two digits, then
                // optionally two subsquare letters A-X, e.g. "JN58" or "JN58TD".
                case "GRID": b = Regex.IsMatch(value, "^[A-R]{2}[0-9]{2}([A-X]{2}){0,1}$"); break;
                case "GRID4": b = Regex.IsMatch(value, "^[A-R]{2}[0-9]{2}$"); break;
                case "GRID6": b = Regex.IsMatch(value, "^[A-R]{2}[0-9]{2}[A-X]{2}$"); break;
                // Unknown types only need a non-empty value.
                default: b = value != ""; break;
            }

            return b;
        }
    }
}
