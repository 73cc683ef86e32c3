/*
 * Converts one ADIF text record into a DXQSO for this contest definition. The record is first
 * split into a dictionary of upper-cased tags and values. After a validity check, the method fills
 * band and frequency, mode, time, callsign and DXCC, the sent number and the reports. It then
 * fills the received exchange fields Rcvd, RecInfo, RecInfo2 and RecInfo3, in that order. Those
 * four blocks share local flags that mark which ADIF source fields an earlier exchange field has
 * consumed, so reordering the blocks changes which field gets which value. Contest settings come
 * from cdata, and lookups for band, frequency, DXCC and the primary exchange type come from helper
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace DXLog.net
{
    // ContestDefinition encapsulates contest-specific rules and behaviors, including ADIF→DXQSO mapping.
    public partial class ContestDefinition
    {
        /// <summary>
        /// CreateQSOFromADIFRecord
        /// Parses a full ADIF record string into key-value pairs and converts them into a DXQSO object,
        /// setting all contest-specific fields (Nr, Rcvd, RecInfoX, XQSO, Operator, Stn) while honoring per-field rules.
        /// </summary>
        /// <param name="record">
        /// A single ADIF record (a sequence of &lt;TAG:LEN&gt;VALUE fields).
        /// </param>
        /// <param name="filtercall">
        /// If non-empty, QSOs whose STATION_CALLSIGN differs from this call are returned marked as XQSO.
        /// </param>
        /// <returns>
        /// A populated DXQSO, or null if the record has no CALL or neither FREQ nor BAND.
        /// </returns>
        public DXQSO CreateQSOFromADIFRecord(String record, String filtercall)
        {
            // 1) Parse every <TAG:LEN>VALUE from the record into a dictionary.
            var qsoData = new Dictionary<String, String>();
            // Set when any tag begins with APP_N1MM. Later it is the only gate that lets a STATE
            // field feed a default-type exchange field, so STATE in other records is ignored
            // there.
            bool _isN1 = false;
            // Matches tags such as <MODE:2> or <FREQ:6:N>: group 1 is the tag name, group 2 the
            // declared value length, and [^>]* skips an optional type indicator. The value is not
            // taken from the regex; it is cut from the record right after the closing bracket,
            // using that length.
            foreach (Match m in Regex.Matches(record, @"<(\w+):(\d+)[^>]*>"))
            {
                // Tag names are upper-cased so the lookups below can use fixed upper-case keys,
                // however the source wrote them.
                string key = m.Groups[1].Value.ToUpper();
                // Evaluated for every matched tag, including duplicates that are dropped just
                // below.
                _isN1 |= key.StartsWith("APP_N1MM");
                // On a duplicate tag the first occurrence wins and later ones are ignored.
                if (!qsoData.Keys.Contains(key))
                {
                    // Values are upper-cased too, for example "<MODE:2>cw" stores MODE = "CW".
                    // Every comparison below (filtercall, "Y", submode names) is therefore against
                    // upper-case text, and a lower-case filtercall never equals a stored
                    // STATION_CALLSIGN. A declared length running past the end of the record makes
                    // Substring throw, and nothing in this method catches it.
                    qsoData.Add(
                        key,
                        record.Substring(m.Index + m.Length, int.Parse(m.Groups[2].Value))
                              .ToUpper());
                }
            }

            // 2) Must have a CALL and either FREQ or BAND to be a valid ADIF record.
            if (!qsoData.Keys.Contains("CALL") ||
                (!qsoData.Keys.Contains("FREQ") && !qsoData.Keys.Contains("BAND")))
            {
                // Returning null means the caller gets no QSO at all, unlike the filter case
                // below, which returns a QSO flagged as XQSO.
                return null;
            }

            // The contest definition is passed in so the new QSO is built against this instance.
            var qso = new DXQSO(this);

            // Track which ADIF fields have already been used for an exchange field
            bool doneSrxString = false, doneSrx = false, doneState = false;
            // Rcvd sets these flags without checking them, RecInfo and RecInfo2 check and set
            // them, and RecInfo3 only checks them. As a result, each of SRX, SRX_STRING,
            // APP_N1MM_EXCHANGE1, APP_N1MM_EXCHANGE2 and STATE lands in at most one of the four
            // exchange fields: the earliest whose type selects it.
            bool doneCust1 = false, doneCust2 = false;

            // 3) Optional filter: mark QSOs from other station callsigns as XQSO.
            if (filtercall != "" &&
                qsoData.Keys.Contains("STATION_CALLSIGN") &&
                qsoData["STATION_CALLSIGN"] != filtercall)
            {
                // Records from another station call return right away with only XQSO set, skipping
                // all parsing below. Returning here also keeps the later XQSO assignment from
                // resetting the flag. The filter applies only when STATION_CALLSIGN is present, so
                // records without it are never filtered.
                qso.XQSO = true;
                return qso;
            }

            // 4) Band/frequency.
            if (qsoData.Keys.Contains("BAND"))
            {
                // BAND is mapped first, but it is overwritten below whenever a non-zero frequency
                // was parsed.
                qso.Band = GetBandFromADIFBand(qsoData["BAND"]);
            }

            if (qsoData.Keys.Contains("FREQ"))
            {
                try
                {
                    // ADIF FREQ is in MHz, and the en-US culture keeps '.' as the decimal
                    // separator on any system locale. For example, "14.025" becomes 14.025 × 1000
                    // = 14025 kHz.
                    qso.Frequency_kHz = decimal.Parse(
                        qsoData["FREQ"],
                        CultureInfo.GetCultureInfo("en-US")) * 1000M;
                }
                catch
                {
                    // An unparsable FREQ is treated like a zero frequency, so the band-based
                    // fallback below takes over.
                    qso.Frequency_kHz = 0M;
                }
            }

            // While Frequency_kHz is still zero, the frequency is derived from whatever Band
            // holds. Otherwise the frequency decides the band and overrides any BAND tag.
            if (qso.Frequency_kHz == 0M)
            {
                qso.Frequency_kHz = GetFreqFromBand(qso.Band);
            }
            else
            {
                // For example, FREQ "7.030" sets the band from 7030 kHz even if the BAND tag named
                // a different band.
                qso.Band = GetBandFromFreq(qso.Frequency_kHz);
            }

            // 5) Mode and submode mapping.
            if (qsoData.Keys.Contains("MODE"))
            {
                // MODE is already upper-case here, which is what lets the upper-case submode names
                // below match.
                switch (qsoData["MODE"])
                {
                    case "PSK":
                        // A PSK record keeps its SUBMODE only if it is one of the four listed
                        // rates; any other or missing submode becomes PSK31.
                        qso.Mode = qsoData.Keys.Contains("SUBMODE")
                            ? (qsoData["SUBMODE"] is "PSK31" or "PSK63" or "PSK125" or "PSK250"
                                ? qsoData["SUBMODE"] : "PSK31")
                            : "PSK31";
                        break;

                    case "MFSK":
                        // The MFSK submodes FT4, Q65, JS8 and FST4 pass through unchanged, MM2 and
                        // FT2 both become FT2, and anything else or a missing submode becomes FT4.
                        qso.Mode = qsoData.Keys.Contains("SUBMODE")
                            ? qsoData["SUBMODE"] switch
                            {
                                "FT4" or "Q65" or "JS8" or "FST4" => qsoData["SUBMODE"],
                                "MM2" or "FT2" => "FT2",
                                _ => "FT4"
                            }
                            : "FT4";
                        break;

                    default:
                        // Any other mode, for example CW or SSB, is stored exactly as the
                        // upper-cased MODE value, with no check against the contest's mode list.
                        qso.Mode = qsoData["MODE"];
                        break;
                }
            }
            else
            {
                // Without a MODE tag, the first mode configured for the contest is used.
                qso.Mode = cdata.Modes[0];
            }

            // 6) Parse QSO timestamp; fallback to a fixed date if missing/invalid.
            try
            {
                // QSO_DATE is read as YYYYMMDD and TIME_ON as HHMM or HHMMSS, both in UTC; for
                // example, TIME_ON "1234" gives 12:34:00 and "123456" gives 12:34:56. A missing
                // tag, a short string, non-digit text or an out-of-range value throws and lands in
                // the catch.
                qso.QSOTime = new DateTime(
                    int.Parse(qsoData["QSO_DATE"].Substring(0, 4)),
                    int.Parse(qsoData["QSO_DATE"].Substring(4, 2)),
                    int.Parse(qsoData["QSO_DATE"].Substring(6, 2)),
                    int.Parse(qsoData["TIME_ON"].Substring(0, 2)),
                    int.Parse(qsoData["TIME_ON"].Substring(2, 2)),
                    qsoData["TIME_ON"].Length == 6
                        ? int.Parse(qsoData["TIME_ON"].Substring(4, 2))
                        : 0,
                    DateTimeKind.Utc);
            }
            catch
            {
                // Every failure above, including a missing QSO_DATE or TIME_ON, falls back to the
                // same fixed noon-UTC timestamp instead of rejecting the record.
                qso.QSOTime = new DateTime(1970, 1, 1, 12, 0, 0, DateTimeKind.Utc);
            }

            // 7) Callsign and DXCC lookup.
            qso.Callsign = qsoData["CALL"];
            // The DXCC result can be null; the zone and continent fallbacks below check for that
            // before reading it.
            qso.QSODXCC = FindDXCC(qso.Callsign);

            // 8) Sent number: prefer explicit APP_DXLOG_NR, then STX.
            if (qsoData.Keys.Contains("APP_DXLOG_NR") &&
                int.TryParse(qsoData["APP_DXLOG_NR"], out var nr))
            {
                // APP_DXLOG_NR wins over STX. A non-numeric value in either is skipped, and if
                // neither parses, Nr is left untouched.
                qso.Nr = nr;
            }
            else if (qsoData.Keys.Contains("STX") &&
                     int.TryParse(qsoData["STX"], out var stx))
            {
                qso.Nr = stx;
            }

            // 9) Sent/received strings: pull any RST_SENT / RST_RCVD from ADIF, pad rcvd to at least 4 chars.
            if (qsoData.Keys.Contains("RST_SENT"))
            {
                // RST_SENT is copied as-is, and Sent is not touched when the tag is missing.
                qso.Sent = qsoData["RST_SENT"];
            }
            if (qsoData.Keys.Contains("RST_RCVD"))
            {
                // Padding to four characters places the exchange appended below after a
                // fixed-width report: "59" becomes "59  " and "599" becomes "599 ", so an NR
                // exchange of 15 ends up as "599 015". A report longer than four characters is not
                // truncated.
                qso.Rcvd = qsoData["RST_RCVD"].PadRight(4, ' ');
            }

            // Determine which exchange field is “primary” for rcvd & recinfo defaults
            string convPrimary = ConditionalExchangeType(qso, cdata);

            // Keep only the first token of SRX_STRING.
            if (qsoData.Keys.Contains("SRX_STRING"))
            {
                // Only the first token of SRX_STRING, split on semicolons and spaces, is kept; "15
                // ABC" becomes "15", and a value made only of separators becomes empty. This must
                // run before the exchange switches, because they parse and copy SRX_STRING.
                string[] srxParts = qsoData["SRX_STRING"].Split(new[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                qsoData["SRX_STRING"] = srxParts.Length > 0 ? srxParts[0] : string.Empty;
            }

            // 10) Rcvd handling: APP_DXLOG_RCVD has priority
            if (qsoData.ContainsKey("APP_DXLOG_RCVD"))
            {
                // An explicit APP_DXLOG_RCVD is appended after the padded report and sets no flag,
                // so all ADIF sources stay free for RecInfo, RecInfo2 and RecInfo3.
                qso.Rcvd += qsoData["APP_DXLOG_RCVD"];
            }
            else
            {
                // convPrimary comes from ConditionalExchangeType, which receives the partly built
                // qso after band, mode, callsign and DXCC have been filled in.
                switch (convPrimary)
                {
                    case "NR":
                        if (qsoData.Keys.Contains("SRX"))
                        {
                            // A non-numeric SRX still counts as consumed and yields 0, so Rcvd
                            // gets "000". The "000" format pads to at least three digits without
                            // truncating: 7 gives "007" and 1234 gives "1234".
                            int.TryParse(qsoData["SRX"], out var srx);
                            qso.Rcvd += srx.ToString("000");
                            doneSrx = true;
                        }
                        else if (qsoData.Keys.Contains("SRX_STRING") &&
                                 int.TryParse(qsoData["SRX_STRING"], out var s_sx))
                        {
                            qso.Rcvd += s_sx.ToString("000");
                            doneSrxString = true;
                        }
                        else
                        {
                            // With no numeric received serial at all, a zero placeholder keeps the
                            // number exchange non-empty.
                            qso.Rcvd += "000";
                        }
                        break;

                    case "NAME":
                        if (qsoData.Keys.Contains("SRX_STRING"))
                        {
                            qso.Rcvd += qsoData["SRX_STRING"];
                            doneSrxString = true;
                        }
                        else if (qsoData.Keys.Contains("NAME"))
                        {
                            // The NAME tag sets no flag, so the same name can also appear in a
                            // later exchange field of NAME type.
                            qso.Rcvd += qsoData["NAME"];
                        }
                        break;

                    case "CQZONE":
                        // Zone sources are tried in order. First comes a numeric SRX_STRING
                        // formatted to two digits ("5" gives "05"), then the CQZ tag as-is, then
                        // the zone from the DXCC lookup. Only the SRX_STRING branch marks its
                        // source as used, and a non-numeric SRX_STRING is skipped and stays free
                        // for later fields.
                        if (qsoData.Keys.Contains("SRX_STRING") &&
                            int.TryParse(qsoData["SRX_STRING"], out var s_cq))
                        {
                            qso.Rcvd += s_cq.ToString("00");
                            doneSrxString = true;
                        }
                        else if (qsoData.Keys.Contains("CQZ"))
                        {
                            qso.Rcvd += qsoData["CQZ"];
                        }
                        else if (qso.QSODXCC != null)
                        {
                            // The DXCC zone is copied without the two-digit formatting applied to
                            // SRX_STRING.
                            qso.Rcvd += qso.QSODXCC.CQZone;
                        }
                        break;

                    case "ITUZONE":
                        // Same order as the CQ zone case, with ITUZ and the DXCC ITU zone as the
                        // fallbacks.
                        if (qsoData.Keys.Contains("SRX_STRING") &&
                            int.TryParse(qsoData["SRX_STRING"], out var s_iz))
                        {
                            qso.Rcvd += s_iz.ToString("00");
                            doneSrxString = true;
                        }
                        else if (qsoData.Keys.Contains("ITUZ"))
                        {
                            qso.Rcvd += qsoData["ITUZ"];
                        }
                        else if (qso.QSODXCC != null)
                        {
                            qso.Rcvd += qso.QSODXCC.ITUZone;
                        }
                        break;

                    case "CONT":
                        // SRX_STRING is taken as text without a numeric check, then the CONT tag,
                        // then the continent from the DXCC lookup.
                        if (qsoData.Keys.Contains("SRX_STRING"))
                        {
                            qso.Rcvd += qsoData["SRX_STRING"];
                            doneSrxString = true;
                        }
                        else if (qsoData.Keys.Contains("CONT"))
                        {
                            qso.Rcvd += qsoData["CONT"];
                        }
                        else if (qso.QSODXCC != null)
                        {
                            qso.Rcvd += qso.QSODXCC.Continent;
                        }
                        break;

                    case "GRID":
                    case "GRID4":
                    case "GRID6":
                        // All three grid types take SRX_STRING, else GRIDSQUARE, with no trimming
                        // to four or six characters.
                        if (qsoData.Keys.Contains("SRX_STRING"))
                        {
                            qso.Rcvd += qsoData["SRX_STRING"];
                            doneSrxString = true;
                        }
                        else if (qsoData.Keys.Contains("GRIDSQUARE"))
                        {
                            qso.Rcvd += qsoData["GRIDSQUARE"];
                        }
                        break;

                    default:
                        // For any other exchange type the sources are ranked APP_N1MM_EXCHANGE1,
                        // APP_N1MM_EXCHANGE2, SRX_STRING, then STATE. Only the first one present
                        // is used and marked, and STATE counts only in records carrying N1MM tags.
                        // If none is present, Rcvd keeps just the report.
                        if (qsoData.Keys.Contains("APP_N1MM_EXCHANGE1"))
                        {
                            qso.Rcvd += qsoData["APP_N1MM_EXCHANGE1"];
                            doneCust1 = true;
                        }
                        else if (qsoData.Keys.Contains("APP_N1MM_EXCHANGE2"))
                        {
                            qso.Rcvd += qsoData["APP_N1MM_EXCHANGE2"];
                            doneCust2 = true;
                        }
                        else if (qsoData.Keys.Contains("SRX_STRING"))
                        {
                            // This is the first-token value set above, so a multi-part received
                            // string contributes only its first part.
                            qso.Rcvd += qsoData["SRX_STRING"];
                            doneSrxString = true;
                        }
                        else if (qsoData.Keys.Contains("STATE") && _isN1)
                        {
                            qso.Rcvd += qsoData["STATE"];
                            doneState = true;
                        }
                        break;
                }
            }

            // An explicit APP_DXLOG_RECINFO overrides every rule below and sets no flag.
            if (qsoData.Keys.Contains("APP_DXLOG_RECINFO"))
            {
                qso.RecInfo = qsoData["APP_DXLOG_RECINFO"];
            }
            else
            {
                // When the contest hides this field, RecInfo is left unset and no source is
                // consumed, which leaves those sources available for RecInfo2.
                if (cdata.field_recinfo_visible_flag > 0)
                {
                    switch (cdata.field_recinfo_type)
                    {
                        case "NR":
                            // These branches mirror the Rcvd switch but skip any source an earlier
                            // field already consumed. For example, when Rcvd took SRX for an NR
                            // exchange and RecInfo is also NR, RecInfo falls to an unused numeric
                            // SRX_STRING, or else to "000".
                            if (qsoData.Keys.Contains("SRX") && !doneSrx)
                            {
                                int.TryParse(qsoData["SRX"], out var srx2);
                                qso.RecInfo = srx2.ToString("000");
                                doneSrx = true;
                            }
                            else if (qsoData.Keys.Contains("SRX_STRING") &&
                                     int.TryParse(qsoData["SRX_STRING"], out var s_sx2) &&
                                     !doneSrxString)
                            {
                                // Unlike SRX, SRX_STRING must parse as a number to be used here.
                                qso.RecInfo = s_sx2.ToString("000");
                                doneSrxString = true;
                            }
                            else
                            {
                                // Also reached when SRX_STRING is present but non-numeric or
                                // already used.
                                qso.RecInfo = "000";
                            }
                            break;

                        case "NAME":
                            if (qsoData.Keys.Contains("SRX_STRING") && !doneSrxString)
                            {
                                qso.RecInfo = qsoData["SRX_STRING"];
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("NAME"))
                            {
                                qso.RecInfo = qsoData["NAME"];
                            }
                            break;

                        case "CQZONE":
                            // A used or non-numeric SRX_STRING falls through to the CQZ tag or the
                            // DXCC zone. Those carry no flag, so they may repeat what Rcvd already
                            // shows.
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                int.TryParse(qsoData["SRX_STRING"], out var s_cq2) &&
                                !doneSrxString)
                            {
                                qso.RecInfo = s_cq2.ToString("00");
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("CQZ"))
                            {
                                qso.RecInfo = qsoData["CQZ"];
                            }
                            else if (qso.QSODXCC != null)
                            {
                                qso.RecInfo = qso.QSODXCC.CQZone;
                            }
                            break;

                        case "ITUZONE":
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                int.TryParse(qsoData["SRX_STRING"], out var s_iz2) &&
                                !doneSrxString)
                            {
                                qso.RecInfo = s_iz2.ToString("00");
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("ITUZ"))
                            {
                                qso.RecInfo = qsoData["ITUZ"];
                            }
                            else if (qso.QSODXCC != null)
                            {
                                qso.RecInfo = qso.QSODXCC.ITUZone;
                            }
                            break;

                        case "CONT":
                            // The CONT tag and the DXCC continent carry no flag, so only
                            // SRX_STRING is kept from being reused here.
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                !doneSrxString)
                            {
                                qso.RecInfo = qsoData["SRX_STRING"];
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("CONT"))
                            {
                                qso.RecInfo = qsoData["CONT"];
                            }
                            else if (qso.QSODXCC != null)
                            {
                                qso.RecInfo = qso.QSODXCC.Continent;
                            }
                            break;

                        case "GRID":
                        case "GRID4":
                        case "GRID6":
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                !doneSrxString)
                            {
                                qso.RecInfo = qsoData["SRX_STRING"];
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("GRIDSQUARE"))
                            {
                                qso.RecInfo = qsoData["GRIDSQUARE"];
                            }
                            break;

                        default:
                            // Each candidate must be both present and unused; a consumed source is
                            // passed over for the next. So RecInfo receives APP_N1MM_EXCHANGE2
                            // when Rcvd already took APP_N1MM_EXCHANGE1.
                            if (qsoData.Keys.Contains("APP_N1MM_EXCHANGE1") &&
                                !doneCust1)
                            {
                                qso.RecInfo = qsoData["APP_N1MM_EXCHANGE1"];
                                doneCust1 = true;
                            }
                            else if (qsoData.Keys.Contains("APP_N1MM_EXCHANGE2") &&
                                     !doneCust2)
                            {
                                qso.RecInfo = qsoData["APP_N1MM_EXCHANGE2"];
                                doneCust2 = true;
                            }
                            else if (qsoData.Keys.Contains("SRX_STRING") &&
                                     !doneSrxString)
                            {
                                qso.RecInfo = qsoData["SRX_STRING"];
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("STATE") &&
                                     !doneState &&
                                     _isN1)
                            {
                                qso.RecInfo = qsoData["STATE"];
                                doneState = true;
                            }
                            break;
                    }
                }
            }

            // If the ADIF record included APP_DXLOG_RECINFO2, use it immediately.
            if (qsoData.Keys.Contains("APP_DXLOG_RECINFO2"))
            {
                // An explicit APP_DXLOG_RECINFO2 is used as-is and marks nothing.
                qso.RecInfo2 = qsoData["APP_DXLOG_RECINFO2"];
            }
            else
            {
                // Only try to fill RecInfo2 if the contest wants it visible.
                if (cdata.field_recinfo2_visible_flag > 0)
                {
                    // Same source rules as RecInfo, now also skipping anything RecInfo consumed.
                    // For example, with NR as the type of all three fields and only SRX and a
                    // numeric SRX_STRING present, Rcvd takes SRX, RecInfo takes SRX_STRING and
                    // RecInfo2 gets "000".
                    switch (cdata.field_recinfo2_type)
                    {
                        case "NR":
                            if (qsoData.Keys.Contains("SRX") && !doneSrx)
                            {
                                int.TryParse(qsoData["SRX"], out var srx2);
                                qso.RecInfo2 = srx2.ToString("000");
                                doneSrx = true;
                            }
                            else if (qsoData.Keys.Contains("SRX_STRING") &&
                                     int.TryParse(qsoData["SRX_STRING"], out var s_sx2) &&
                                     !doneSrxString)
                            {
                                qso.RecInfo2 = s_sx2.ToString("000");
                                doneSrxString = true;
                            }
                            else
                            {
                                // Placeholder when neither SRX nor a numeric SRX_STRING is still
                                // unused.
                                qso.RecInfo2 = "000";
                            }
                            break;

                        case "NAME":
                            if (qsoData.Keys.Contains("SRX_STRING") && !doneSrxString)
                            {
                                qso.RecInfo2 = qsoData["SRX_STRING"];
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("NAME"))
                            {
                                qso.RecInfo2 = qsoData["NAME"];
                            }
                            break;

                        case "CQZONE":
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                int.TryParse(qsoData["SRX_STRING"], out var s_cq2) &&
                                !doneSrxString)
                            {
                                qso.RecInfo2 = s_cq2.ToString("00");
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("CQZ"))
                            {
                                qso.RecInfo2 = qsoData["CQZ"];
                            }
                            else if (qso.QSODXCC != null)
                            {
                                qso.RecInfo2 = qso.QSODXCC.CQZone;
                            }
                            break;

                        case "ITUZONE":
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                int.TryParse(qsoData["SRX_STRING"], out var s_iz2) &&
                                !doneSrxString)
                            {
                                qso.RecInfo2 = s_iz2.ToString("00");
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("ITUZ"))
                            {
                                qso.RecInfo2 = qsoData["ITUZ"];
                            }
                            else if (qso.QSODXCC != null)
                            {
                                qso.RecInfo2 = qso.QSODXCC.ITUZone;
                            }
                            break;

                        case "CONT":
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                !doneSrxString)
                            {
                                qso.RecInfo2 = qsoData["SRX_STRING"];
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("CONT"))
                            {
                                qso.RecInfo2 = qsoData["CONT"];
                            }
                            else if (qso.QSODXCC != null)
                            {
                                qso.RecInfo2 = qso.QSODXCC.Continent;
                            }
                            break;

                        case "GRID":
                        case "GRID4":
                        case "GRID6":
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                !doneSrxString)
                            {
                                qso.RecInfo2 = qsoData["SRX_STRING"];
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("GRIDSQUARE"))
                            {
                                qso.RecInfo2 = qsoData["GRIDSQUARE"];
                            }
                            break;

                        default:
                            // With APP_N1MM_EXCHANGE1 taken by Rcvd and APP_N1MM_EXCHANGE2 by
                            // RecInfo, this field moves on to SRX_STRING and then STATE.
                            if (qsoData.Keys.Contains("APP_N1MM_EXCHANGE1") &&
                                !doneCust1)
                            {
                                qso.RecInfo2 = qsoData["APP_N1MM_EXCHANGE1"];
                                doneCust1 = true;
                            }
                            else if (qsoData.Keys.Contains("APP_N1MM_EXCHANGE2") &&
                                     !doneCust2)
                            {
                                qso.RecInfo2 = qsoData["APP_N1MM_EXCHANGE2"];
                                doneCust2 = true;
                            }
                            else if (qsoData.Keys.Contains("SRX_STRING") &&
                                     !doneSrxString)
                            {
                                qso.RecInfo2 = qsoData["SRX_STRING"];
                                doneSrxString = true;
                            }
                            else if (qsoData.Keys.Contains("STATE") &&
                                     !doneState &&
                                     _isN1)
                            {
                                qso.RecInfo2 = qsoData["STATE"];
                                doneState = true;
                            }
                            break;
                    }
                }
            }

            // If the ADIF contained RECINFO3, use it directly; otherwise rebuild like RECINFO1/2 without marking fields as used.
            if (qsoData.Keys.Contains("APP_DXLOG_RECINFO3"))
            {
                // An explicit APP_DXLOG_RECINFO3 is used as-is.
                qso.RecInfo3 = qsoData["APP_DXLOG_RECINFO3"];
            }
            else
            {
                if (cdata.field_recinfo3_visible_flag > 0)
                {
                    // RecInfo3 checks the flags but never sets them, because no later field reads
                    // them. It can still take a source nobody used, such as a leftover
                    // APP_N1MM_EXCHANGE2.
                    switch (cdata.field_recinfo3_type)
                    {
                        case "NR":
                            if (qsoData.Keys.Contains("SRX") && !doneSrx)
                            {
                                // As in the earlier fields, a non-numeric SRX yields 0 and so
                                // "000".
                                int.TryParse(qsoData["SRX"], out var srx3);
                                qso.RecInfo3 = srx3.ToString("000");
                            }
                            else if (qsoData.Keys.Contains("SRX_STRING") &&
                                     int.TryParse(qsoData["SRX_STRING"], out var s_sx3) &&
                                     !doneSrxString)
                            {
                                qso.RecInfo3 = s_sx3.ToString("000");
                            }
                            else
                            {
                                // Same placeholder as in the earlier NR cases.
                                qso.RecInfo3 = "000";
                            }
                            break;

                        case "NAME":
                            // Only SRX_STRING is flag-checked here; the NAME tag may repeat what
                            // an earlier field shows.
                            if (qsoData.Keys.Contains("SRX_STRING") && !doneSrxString)
                                qso.RecInfo3 = qsoData["SRX_STRING"];
                            else if (qsoData.Keys.Contains("NAME"))
                                qso.RecInfo3 = qsoData["NAME"];
                            break;

                        case "CQZONE":
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                int.TryParse(qsoData["SRX_STRING"], out var s_cq3) &&
                                !doneSrxString)
                            {
                                qso.RecInfo3 = s_cq3.ToString("00");
                            }
                            else if (qsoData.Keys.Contains("CQZ"))
                            {
                                qso.RecInfo3 = qsoData["CQZ"];
                            }
                            else if (qso.QSODXCC != null)
                            {
                                qso.RecInfo3 = qso.QSODXCC.CQZone;
                            }
                            break;

                        case "ITUZONE":
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                int.TryParse(qsoData["SRX_STRING"], out var s_iz3) &&
                                !doneSrxString)
                            {
                                qso.RecInfo3 = s_iz3.ToString("00");
                            }
                            else if (qsoData.Keys.Contains("ITUZ"))
                            {
                                qso.RecInfo3 = qsoData["ITUZ"];
                            }
                            else if (qso.QSODXCC != null)
                            {
                                qso.RecInfo3 = qso.QSODXCC.ITUZone;
                            }
                            break;

                        case "CONT":
                            // The CONT tag and the DXCC continent carry no flag, so they may
                            // repeat an earlier field's value.
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                !doneSrxString)
                                qso.RecInfo3 = qsoData["SRX_STRING"];
                            else if (qsoData.Keys.Contains("CONT"))
                                qso.RecInfo3 = qsoData["CONT"];
                            else if (qso.QSODXCC != null)
                                qso.RecInfo3 = qso.QSODXCC.Continent;
                            break;

                        case "GRID":
                        case "GRID4":
                        case "GRID6":
                            // A used SRX_STRING falls back to GRIDSQUARE, which can therefore
                            // match a grid already shown elsewhere.
                            if (qsoData.Keys.Contains("SRX_STRING") &&
                                !doneSrxString)
                                qso.RecInfo3 = qsoData["SRX_STRING"];
                            else if (qsoData.Keys.Contains("GRIDSQUARE"))
                                qso.RecInfo3 = qsoData["GRIDSQUARE"];
                            break;

                        default:
                            // Same ranking as the other default cases; when no present and unused
                            // source remains, RecInfo3 is left unset.
                            if (qsoData.Keys.Contains("APP_N1MM_EXCHANGE1") &&
                                !doneCust1)
                                qso.RecInfo3 = qsoData["APP_N1MM_EXCHANGE1"];
                            else if (qsoData.Keys.Contains("APP_N1MM_EXCHANGE2") &&
                                     !doneCust2)
                                qso.RecInfo3 = qsoData["APP_N1MM_EXCHANGE2"];
                            else if (qsoData.Keys.Contains("SRX_STRING") &&
                                     !doneSrxString)
                                qso.RecInfo3 = qsoData["SRX_STRING"];
                            else if (qsoData.Keys.Contains("STATE") &&
                                     !doneState &&
                                     _isN1)
                                qso.RecInfo3 = qsoData["STATE"];
                            break;
                    }
                }
            }

            // 14) XQSO flag: set when APP_DXLOG_XQSO is "Y"
            qso.XQSO = qsoData.Keys.Contains("APP_DXLOG_XQSO") &&
                       qsoData["APP_DXLOG_XQSO"] == "Y";

            // 15) Operator: if ADIF contained <OPERATOR:x>, use it, otherwise leave blank
            qso.Operator = qsoData.Keys.Contains("OPERATOR")
                ? qsoData["OPERATOR"]
                : string.Empty;

            // 16) Stn: if ADIF contained <APP_DXLOG_STN:x>, use it, otherwise "R"
            qso.Stn = qsoData.Keys.Contains("APP_DXLOG_STN")
                ? qsoData["APP_DXLOG_STN"]
                : "R";

            // 17) Finally, return our populated qso
            return qso;
        }
    } // end class
} // end namespace
