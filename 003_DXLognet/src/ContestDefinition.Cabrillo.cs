/*
 * Converts between Cabrillo log text and the program's QSO and QTC objects. The order of fields
 * comes from the field lists in cdata: cabrillo_line for QSO lines and cabrillo_qtc_line for QTC
 * lines. CreateQTCFromCabrilloLine and CreateCabrilloQTCLineFromQTC both walk cabrillo_qtc_line,
 * so a QTC is written and read back with the same field order. CreateCabrilloLineFromQSO handles
 * several kinds of field token: parenthesised names, slash-separated conditional alternatives,
 * {FX=...} Flee expressions, {F=...} alignment overrides and quoted literals. When slash-separated
 * exchanges are allowed, it writes one line for each combination of own-exchange part and received
 * part. All three methods read shared instance state: cdata, _dalHeader/DalHeader and MyDXCC.
 */
using DXLogDAL;
using System;
using System.Collections.Generic;
using DXLogCalculators;
using System.Linq;
using Flee.PublicTypes;
using System.Globalization;

namespace DXLog.net
{
    public partial class ContestDefinition
    {
        /// <summary>
        /// Splits the line into words, then gives each word in turn to the next recognised name in
        /// cdata.cabrillo_qtc_line. The word list must therefore line up with the recognised
        /// entries of that list.
        /// </summary>
        public QTCData CreateQTCFromCabrilloLine(string line)
        {
            List<string> wordList = new List<string>();
            QTCData _qtcData = new QTCData();

            // Walks the text one character at a time. Any run of spaces (tabs already turned into
            // spaces) counts as one separator, so "QTC:  14000\tCW" gives the words "QTC:",
            // "14000" and "CW".
            int currentPosition = 0;
            string word;
            // break a text into words
            string ln = line.Replace('\t', ' ');
            while (currentPosition < ln.Length)
            {
                // A separator at the very start of the text makes this pass collect an empty word,
                // which the check below drops.
                word = "";
                // read a word
                while ((currentPosition < ln.Length) && (ln.Substring(currentPosition, 1) != " "))
                {
                    word = word + ln.Substring(currentPosition, 1);
                    currentPosition += 1;
                }
                // add the word into the wordlist
                if (word != "")
                    wordList.Add(word);

                // remove spaces
                while ((currentPosition < ln.Length) && (ln.Substring(currentPosition, 1) == " "))
                {
                    currentPosition += 1;
                }
            }

            // Moves forward by exactly one word for each recognised name. Names the switch does
            // not match use up no word.
            int word_pos = 0;
            bool fieldService;
            foreach (string field in cdata.cabrillo_qtc_line)
            {
                fieldService = field.StartsWith("(");
                // Brackets are removed, so "(FREQ)" and "FREQ" are handled the same way.
                switch (field.Replace("(", "").Replace(")", ""))
                {
                    case "FREQ":
                        double freq = 0;
                        // If TryParse fails, freq stays 0 and the band is then worked out from 0.
                        // The overload without a culture parses in the current culture.
                        double.TryParse(wordList[word_pos], out freq);
                        _qtcData.Freq = freq;
                        _qtcData.Band = GetBandFromFreq((decimal)freq);
                        word_pos += 1;
                        break;
                    case "MODE":
                        _qtcData.Mode = wordList[word_pos];
                        word_pos += 1;
                        break;
                    case "DATE":
                        DateTime date;
                        // If parsing fails, date keeps its default value. SpecifyKind only marks
                        // the value as UTC and does not shift the clock time.
                        DateTime.TryParse(wordList[word_pos], out date);
                        _qtcData.Time = DateTime.SpecifyKind(date, DateTimeKind.Utc);
                        word_pos += 1;
                        break;
                    // TIME adds hours and minutes to whatever Time already holds. DATE must
                    // therefore come earlier in the list, or the DATE step would overwrite this.
                    // For example, "1435" adds 14 h and 35 min to the date's midnight.
                    case "TIME":
                        int hour;
                        int.TryParse(wordList[word_pos].Substring(0, 2), out hour);
                        int min;
                        int.TryParse(wordList[word_pos].Substring(2, 2), out min);
                        _qtcData.Time = _qtcData.Time.AddHours(hour);
                        _qtcData.Time = _qtcData.Time.AddMinutes(min);
                        word_pos += 1;
                        break;
                    case "RCVDBY":
                        // The check is an exact, case-sensitive match against the logged call. A
                        // receiver other than us means we sent this QTC, and the other station's
                        // call is stored. If we are the receiver, Callsign is left for SENTBY to
                        // fill in.
                        if (wordList[word_pos] != _dalHeader.Callsign)
                        {
                            _qtcData.IsSentQTC = true;
                            _qtcData.Callsign = wordList[word_pos];
                        }
                        else
                            _qtcData.IsSentQTC = false;
                        word_pos += 1;
                        break;
                    case "GRNUM":
                        // "003/10" gives Group 3 and Number 10. A word with no slash leaves both
                        // values unchanged but still uses up its word.
                        if (wordList[word_pos].Contains('/'))
                        {
                            string[] gnrs = wordList[word_pos].Split('/');
                            _qtcData.Group = int.Parse(gnrs[0]);
                            _qtcData.Number = int.Parse(gnrs[1]);
                        }
                        word_pos += 1;
                        break;
                    case "SENTBY":
                        // This mirrors RCVDBY. A sender other than us means we received the QTC,
                        // so that sender becomes Callsign.
                        if (wordList[word_pos] != _dalHeader.Callsign)
                        {
                            _qtcData.IsSentQTC = false;
                            _qtcData.Callsign = wordList[word_pos];
                        }
                        else
                            _qtcData.IsSentQTC = true;
                        word_pos += 1;
                        break;
                    case "QTCTIME":
                        // The QTC time, call and serial are stored as raw text, without parsing or
                        // padding.
                        _qtcData.QTCTime = wordList[word_pos];
                        word_pos += 1;
                        break;
                    case "QTCCALL":
                        _qtcData.QTCCallsign = wordList[word_pos];
                        word_pos += 1;
                        break;
                    case "QTCSERIAL":
                        _qtcData.QTCSerial = wordList[word_pos];
                        word_pos += 1;
                        break;
                }
            }

            return _qtcData;
        }

        /// <summary>
        /// Builds the Cabrillo text for one QSO, which is one or more lines, each ending in CRLF.
        /// prevQSO feeds the PREV_* fields. When prevQSO is null, the configured first_prev_*
        /// values are used instead. _header is read only to count the parts of the own exchange.
        /// </summary>
        public string CreateCabrilloLineFromQSO(DALHeader _header, DXQSO qso, DXQSO prevQSO)
        {
            bool _fieldService;
            string[] fieldFormat = null;
            // Both counters start at 1, which gives a single line. Each one is raised to the
            // number of slash-separated parts in its field.
            int slashRepeatMultis = 1;
            int slashRepeatReceived = 1;
            string qsoLine;
            int originalRepeat;

            if (cdata.cfg_mult_slash_allowed)
            {
                // For example, an own exchange of "A/B" sets slashRepeatMultis to 2.
                if (_header.Exchange.Contains('/'))
                {
                    string[] vals = _header.Exchange.Split('/');
                    slashRepeatMultis = vals.Length;

                }
            }
            // The received count comes only from the first field in the order Rcvd4, RecInfo,
            // RecInfo2, RecInfo3 that is slash-enabled and contains a slash. Later steps split
            // every slash-enabled received field with this same index.
            if (cdata.field_rcvd_slash_allowed && qso.Rcvd4.Contains('/'))
            {
                string[] vals = qso.Rcvd4.Split('/');
                slashRepeatReceived = vals.Length;
            }
            else
            {
                if (cdata.field_recinfo_slash_allowed && qso.RecInfo.Contains('/'))
                {
                    string[] vals = qso.RecInfo.Split('/');
                    slashRepeatReceived = vals.Length;
                }
                else
                    if (cdata.field_recinfo2_slash_allowed && qso.RecInfo2.Contains('/'))
                {
                    string[] vals = qso.RecInfo2.Split('/');
                    slashRepeatReceived = vals.Length;
                }
                else
                        if (cdata.field_recinfo3_slash_allowed && qso.RecInfo3.Contains('/'))
                {
                    string[] vals = qso.RecInfo3.Split('/');
                    slashRepeatReceived = vals.Length;
                }
            }

            qsoLine = string.Empty;
            // The full received count is kept so that it can be restored for each part of the own
            // exchange.
            originalRepeat = slashRepeatReceived;
            // Writes slashRepeatMultis × slashRepeatReceived lines, with both counters counting
            // down. For example, exchange "A/B" and RecInfo "X/Y/Z" give six lines in this order:
            // B Z, B Y, B X, A Z, A Y, A X.
            while (slashRepeatMultis > 0)
            {
                if (qso.XQSO)
                    qsoLine += "X-QSO:";
                else
                    qsoLine += "QSO:";

                string field = string.Empty;
                string specialDynamicField;

                foreach (string fieldLine in cdata.cabrillo_line)
                {
                    fieldFormat = null;
                    specialDynamicField = string.Empty;

                    // A leading "(" is dropped, and the first ")" is cut out wherever it appears.
                    // For example, "(FREQ)" becomes "FREQ", and "(CALL){F=L,10, }" becomes
                    // "CALL{F=L,10, }".
                    _fieldService = fieldLine.StartsWith("(");
                    if (_fieldService)
                    {
                        field = fieldLine.Substring(1);
                        int fieldEnd = field.IndexOf(')');
                        if (fieldEnd > -1)
                        {
                            if (fieldEnd == field.Length - 1)
                            {
                                field = field.Substring(0, fieldEnd);
                            }
                            else
                            {
                                field = field.Substring(0, fieldEnd) + field.Substring(fieldEnd + 1);
                            }
                        }
                    }
                    else
                    {
                        field = fieldLine;
                    }

                    // A token with slashes holds alternatives. The first alternative wins if it is
                    // of the form "*PREFIX>name" with our own DXCC main prefix, or
                    // "*RGX:patterns>>name" whose patterns pass Helper.CheckRgxPattern. If none
                    // matches, the last alternative is used. For example, with
                    // "*XX>RECINFO/RCVD2", an own prefix of XX gives RECINFO and any other prefix
                    // gives RCVD2.
                    if (field.Contains('/'))
                    {
                        string[] splittedFields = field.Split('/');
                        foreach (string specialService in splittedFields)
                        {
                            // Only the token is upper-cased, not MainPrefix. The name after '>'
                            // keeps its original case.
                            if (specialService.ToUpper().StartsWith("*" + MyDXCC.MainPrefix + ">"))
                            {
                                specialDynamicField = specialService.Substring(specialService.IndexOf('>') + 1);
                                break;
                            }
                            else
                            {
                                if (specialService.ToUpper().StartsWith("*RGX:"))
                                {
                                    // Takes the text between the first ':' and the first ">>",
                                    // upper-cases it and splits it on ';'. For example,
                                    // "*RGX:A;B>>RECINFO" checks the patterns ["A", "B"] and, if
                                    // they pass, selects RECINFO.
                                    string regParam = specialService.Substring(specialService.IndexOf(':') + 1, specialService.IndexOf(">>") - specialService.IndexOf(':') - 1).ToUpper();
                                    if (Helper.CheckRgxPattern(regParam.Split(';'), qso, this))
                                    {
                                        specialDynamicField = specialService.Substring(specialService.IndexOf(">>") + 2);
                                        break;
                                    }

                                }
                            }
                        }
                        if (specialDynamicField == string.Empty)
                            field = splittedFields[splittedFields.GetUpperBound(0)];
                        else
                            field = specialDynamicField;
                    }
                    string expression = string.Empty;
                    string formatExpression = string.Empty;

                    // Cuts "{FX=...}" (up to its first '}') out of the token and keeps only the
                    // expression inside. For example, "RECINFO{FX=expr}" leaves field "RECINFO"
                    // and formatExpression "expr". This part is cut out before {F=} is handled, so
                    // the two may appear in either order.
                    if (field.ToUpper().Contains("{FX="))
                    {
                        int expBeg = field.ToUpper().IndexOf("{FX=");
                        int expEnd = field.IndexOf("}", expBeg);
                        formatExpression = field.Substring(expBeg, expEnd - expBeg + 1);
                        field = field.Replace(formatExpression, "");
                        formatExpression = formatExpression.Substring(4).Replace("}", "");
                        // A literal '/' inside the expression would already have been split by the
                        // alternative handling above. The expression therefore writes $SLASH,
                        // which is turned back into '/' here.
                        formatExpression = formatExpression.Replace("$SLASH", "/");
                    }

                    // Everything from "{F=" to the end of the token is taken as the format, so it
                    // must come last. Its comma-separated values replace the default array given
                    // to Helper.AlignString. For example, "CALL{F=L,10, }" gives the format ["L",
                    // "10", " "].
                    if (field.ToUpper().Contains("{F="))
                    {
                        int formatFieldBeg = field.ToUpper().IndexOf("{F=");
                        expression = field.Substring(formatFieldBeg);
                        field = field.Replace(expression, "");
                        expression = expression.Replace("{F=", "").Replace("}", "");
                        fieldFormat = expression.Split(',');
                    }

                    // A token starting with an apostrophe is constant text. Apostrophes and
                    // asterisks are removed from it. A trailing '*' suppresses the following
                    // space, so "'599*" writes "599" with no gap after it.
                    if (field.StartsWith("'"))
                    {
                        qsoLine += Helper.AlignString(field.Replace("'", "").Replace("*", ""), fieldFormat ?? new string[] { "L", "6", " " });
                        if (!field.EndsWith("*"))
                            qsoLine += " ";
                    }
                    else
                    {
                        // Asterisks are removed only for matching. The trailing-'*' space rule
                        // below still looks at the unmodified token.
                        switch (field.ToUpper().Replace("*", ""))
                        {
                            case "FREQ":
                                string cabrilloFreq;
                                // The logged frequency is used only if it is non-zero and falls in
                                // the logged band. Otherwise a frequency is derived from the band,
                                // so a band change without a new frequency still writes a
                                // consistent value.
                                if (qso.Frequency_kHz != 0 && qso.Band == GetBandFromFreq(qso.Frequency_kHz))
                                    cabrilloFreq = GetCabrilloFreqFromFreq(qso.Frequency_kHz);
                                else
                                    cabrilloFreq = GetCabrilloFreqFromFreq(GetFreqFromBand(qso.Band));
                                qsoLine += Helper.AlignString(cabrilloFreq, fieldFormat ?? new string[] { "R", "6", " " });
                                break;
                            case "MODE":
                                // Modes and Cabrillo_Modes are parallel arrays matched by index. A
                                // mode missing from the list is written as "CW" if it is CW, and
                                // as "PH" otherwise.
                                if (cdata.Modes.Contains(qso.Mode))
                                    qsoLine += Helper.AlignString(cdata.Cabrillo_Modes[Array.IndexOf(cdata.Modes, qso.Mode)], fieldFormat ?? new string[] { "L", "2", " " });
                                else
                                    qsoLine += Helper.AlignString(qso.Mode == "CW" ? "CW" : "PH", fieldFormat ?? new string[] { "L", "2", " " });
                                break;
                            case "DATE":
                                qsoLine += Helper.AlignString(qso.QSOTime.ToString("yyyy-MM-dd"), fieldFormat ?? new string[] { "L", "10", " " });
                                break;
                            case "TIME":
                                qsoLine += Helper.AlignString(qso.QSOTime.ToString("HHmm"), fieldFormat ?? new string[] { "L", "4", " " });
                                break;
                            case "PERIOD":
                                qsoLine += Helper.AlignString(qso.Period.ToString(), fieldFormat ?? new string[] { "L", "2", " " });
                                break;
                            case "MYCALL":
                                qsoLine += Helper.AlignString(_dalHeader.Callsign, fieldFormat ?? new string[] { "L", "13", " " });
                                break;
                            case "SENT":
                                qsoLine += Helper.AlignString(qso.Sent, fieldFormat ?? new string[] { "L", "3", " " });
                                break;
                            case "NR":
                                qsoLine += Helper.AlignString(qso.Nr.ToString(), fieldFormat ?? new string[] { "R", "3", "0", "6" });
                                break;
                            case "PREV_RCVD":
                                // On the first QSO (prevQSO null), the configured default is
                                // written, and the keyword "EXCHANGE" in it stands for the header
                                // exchange. Later QSOs write the previous QSO's Rcvd from index 4,
                                // which is the same part that RCVD2 writes.
                                string prevRcvd = cdata.first_prev_rcvd;
                                switch (prevRcvd)
                                {
                                    case "EXCHANGE":
                                        prevRcvd = DalHeader.Exchange;
                                        break;
                                }
                                qsoLine += Helper.AlignString(prevQSO == null ? prevRcvd : prevQSO.Rcvd.Substring(4).ToString(), fieldFormat ?? new string[] { "R", "3", "0" });
                                break;
                            case "PREV_RECINFO":
                                string prevRecinfo = cdata.first_prev_recinfo;
                                switch (prevRecinfo)
                                {
                                    case "EXCHANGE":
                                        prevRecinfo = DalHeader.Exchange;
                                        break;
                                }
                                qsoLine += Helper.AlignString(prevQSO == null ? prevRecinfo : prevQSO.RecInfo.ToString(), fieldFormat ?? new string[] { "R", "3", "0" });
                                break;
                            case "PREV_RECINFO2":
                                string prevRecinfo2 = cdata.first_prev_recinfo2;
                                switch (prevRecinfo2)
                                {
                                    case "EXCHANGE":
                                        prevRecinfo2 = DalHeader.Exchange;
                                        break;
                                }
                                qsoLine += Helper.AlignString(prevQSO == null ? prevRecinfo2 : prevQSO.RecInfo2.ToString(), fieldFormat ?? new string[] { "R", "3", "0" });
                                break;
                            case "PREV_RECINFO3":
                                string prevRecinfo3 = cdata.first_prev_recinfo3;
                                switch (prevRecinfo3)
                                {
                                    case "EXCHANGE":
                                        prevRecinfo3 = DalHeader.Exchange;
                                        break;
                                }
                                qsoLine += Helper.AlignString(prevQSO == null ? prevRecinfo3 : prevQSO.RecInfo3.ToString(), fieldFormat ?? new string[] { "R", "3", "0" });
                                break;
                            case "EXCHANGE":
                                // Applies an {FX=} expression, if there is one, with Flee. The
                                // exchange is bound to the variable fieldValue, and the
                                // $FIELDVALUE placeholder is renamed to match. The en-US parse
                                // culture fixes how numeric literals in the expression are read.
                                // Any compile or evaluation error is swallowed and leaves the
                                // unformatted exchange.
                                string Exch = _dalHeader.Exchange;
                                if (formatExpression != string.Empty)
                                {
                                    ExpressionContext context = new ExpressionContext();
                                    context.Options.ParseCulture = CultureInfo.GetCultureInfo("en-US");
                                    context.Variables["fieldValue"] = Exch;
                                    try
                                    {
                                        IGenericExpression<String> e = context.CompileGeneric<String>(formatExpression.Replace("$FIELDVALUE", "fieldValue"));
                                        string formattedExch = e.Evaluate();
                                        Exch = formattedExch;
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (cdata.cfg_mult_slash_allowed)
                                {
                                    if (Exch.Contains('/'))
                                    {
                                        // Picks the part for the current own-exchange pass. With
                                        // "A/B", the first pass (slashRepeatMultis 2) writes "B"
                                        // and the second writes "A".
                                        Exch = Exch.Split('/')[slashRepeatMultis - 1];
                                    }
                                }
                                qsoLine += Helper.AlignString(Exch, fieldFormat ?? new string[] { "L", "6", " " });
                                break;
                            case "CALL":
                                qsoLine += Helper.AlignString(qso.Callsign, fieldFormat ?? new string[] { "L", "13", " " });
                                break;
                            case "RCVD1":
                                // Rcvd holds a leading report part and the rest from index 4
                                // onward. For example, "599 15" gives RCVD1 "599" and RCVD2 "15".
                                // An Rcvd of four characters or fewer gives an empty RCVD2.
                                qsoLine += Helper.AlignString(qso.Rcvd.Substring(0, 3).Trim(), fieldFormat ?? new string[] { "L", "3", " " });
                                break;
                            case "RCVD2":
                                string rcvd2 = qso.Rcvd.Length <= 4 ? string.Empty : qso.Rcvd.Substring(4);
                                if (formatExpression != string.Empty)
                                {
                                    ExpressionContext context = new ExpressionContext();
                                    context.Options.ParseCulture = CultureInfo.GetCultureInfo("en-US");
                                    context.Variables["fieldValue"] = rcvd2;
                                    try
                                    {
                                        IGenericExpression<String> e = context.CompileGeneric<String>(formatExpression.Replace("$FIELDVALUE", "fieldValue"));
                                        string formattedRecInfo = e.Evaluate();
                                        rcvd2 = formattedRecInfo;
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (cdata.field_rcvd_slash_allowed)
                                {
                                    if (rcvd2.Contains('/'))
                                    {
                                        // Picks the received part for the current line, using the
                                        // counter shared by all slash-enabled received fields.
                                        rcvd2 = rcvd2.Split('/')[slashRepeatReceived - 1];
                                    }
                                }
                                qsoLine += Helper.AlignString(rcvd2, fieldFormat ?? new string[] { "L", "6", " " });
                                break;
                            case "RECINFO":
                                // If RecInfo is empty and a default is configured, the default is
                                // written as is. That path skips both the {FX=} expression and the
                                // slash split.
                                if (qso.RecInfo == string.Empty && cdata.cabrillo_def_recinfo != string.Empty)
                                    qsoLine += Helper.AlignString(cdata.cabrillo_def_recinfo, fieldFormat ?? new string[] { "L", "5", " " });
                                else
                                {
                                    string recInfo = qso.RecInfo;
                                    if (formatExpression != string.Empty)
                                    {
                                        ExpressionContext context = new ExpressionContext();
                                        context.Options.ParseCulture = CultureInfo.GetCultureInfo("en-US");
                                        context.Variables["fieldValue"] = recInfo;
                                        try
                                        {
                                            IGenericExpression<String> e = context.CompileGeneric<String>(formatExpression.Replace("$FIELDVALUE", "fieldValue"));
                                            string formattedRecInfo = e.Evaluate();
                                            recInfo = formattedRecInfo;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (cdata.field_recinfo_slash_allowed)
                                    {
                                        if (recInfo.Contains('/'))
                                        {
                                            recInfo = recInfo.Split('/')[slashRepeatReceived - 1];
                                        }
                                    }
                                    qsoLine += Helper.AlignString(recInfo, fieldFormat ?? new string[] { "L", "5", " " });
                                }
                                break;
                            case "RECINFO2":
                                // This follows the RECINFO rules, applied to RecInfo2 with its own
                                // default and slash flag.
                                if (qso.RecInfo2 == string.Empty && cdata.cabrillo_def_recinfo2 != string.Empty)
                                    qsoLine += Helper.AlignString(cdata.cabrillo_def_recinfo2, fieldFormat ?? new string[] { "L", "5", " " });
                                else
                                {
                                    string recInfo2 = qso.RecInfo2;
                                    if (formatExpression != string.Empty)
                                    {
                                        ExpressionContext context = new ExpressionContext();
                                        context.Options.ParseCulture = CultureInfo.GetCultureInfo("en-US");
                                        context.Variables["fieldValue"] = recInfo2;
                                        try
                                        {
                                            IGenericExpression<String> e = context.CompileGeneric<String>(formatExpression.Replace("$FIELDVALUE", "fieldValue"));
                                            string formattedRecInfo = e.Evaluate();
                                            recInfo2 = formattedRecInfo;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (cdata.field_recinfo2_slash_allowed)
                                    {
                                        if (recInfo2.Contains('/'))
                                        {
                                            recInfo2 = recInfo2.Split('/')[slashRepeatReceived - 1];
                                        }
                                    }
                                    qsoLine += Helper.AlignString(recInfo2, fieldFormat ?? new string[] { "L", "5", " " });
                                }
                                break;
                            case "RECINFO3":
                                // This follows the RECINFO rules, applied to RecInfo3 with its own
                                // default and slash flag.
                                if (qso.RecInfo3 == string.Empty && cdata.cabrillo_def_recinfo3 != string.Empty)
                                    qsoLine += Helper.AlignString(cdata.cabrillo_def_recinfo3, fieldFormat ?? new string[] { "L", "5", " " });
                                else
                                {
                                    string recInfo3 = qso.RecInfo3;
                                    if (formatExpression != string.Empty)
                                    {
                                        ExpressionContext context = new ExpressionContext();
                                        context.Options.ParseCulture = CultureInfo.GetCultureInfo("en-US");
                                        context.Variables["fieldValue"] = recInfo3;
                                        try
                                        {
                                            IGenericExpression<String> e = context.CompileGeneric<String>(formatExpression.Replace("$FIELDVALUE", "fieldValue"));
                                            string formattedRecInfo = e.Evaluate();
                                            recInfo3 = formattedRecInfo;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (cdata.field_recinfo3_slash_allowed)
                                    {
                                        if (recInfo3.Contains('/'))
                                        {
                                            recInfo3 = recInfo3.Split('/')[slashRepeatReceived - 1];
                                        }
                                    }
                                    qsoLine += Helper.AlignString(recInfo3, fieldFormat ?? new string[] { "L", "5", " " });
                                }
                                break;
                            case "MYCQZONE":
                                // A zone set in the header takes priority. An empty one falls back
                                // to the zone of our DXCC entity. MYITUZONE and MYDXCC below
                                // follow the same rule.
                                qsoLine += Helper.AlignString(_dalHeader.CQZone == string.Empty ? MyDXCC.CQZone : _dalHeader.CQZone, fieldFormat ?? new string[] { "R", "2", "0", "6" });
                                break;
                            case "MYITUZONE":
                                qsoLine += Helper.AlignString(_dalHeader.ITUZone == string.Empty ? MyDXCC.ITUZone : _dalHeader.ITUZone, fieldFormat ?? new string[] { "R", "2", "0", "6" });
                                break;
                            case "MYDXCC":
                                qsoLine += Helper.AlignString(_dalHeader.DXCCPrefix == string.Empty ? MyDXCC.MainPrefix : _dalHeader.DXCCPrefix, fieldFormat ?? new string[] { "L", "6", " " });
                                break;
                            case "DXCC":
                                // A QSO with no resolved DXCC entity writes an empty padded field.
                                qsoLine += Helper.AlignString(qso.QSODXCC == null ? string.Empty : qso.QSODXCC.MainPrefix, fieldFormat ?? new string[] { "L", "6", " " });
                                break;
                            case "STATE":
                                qsoLine += Helper.AlignString(_dalHeader.State.Trim(), fieldFormat ?? new string[] { "L", "5", " " });
                                break;
                            case "POWER":
                                qsoLine += Helper.AlignString(_dalHeader.ContestPower.Trim(), fieldFormat ?? new string[] { "L", "6", " " });
                                break;
                            case "OPNAME":
                                qsoLine += Helper.AlignString(_dalHeader.ContestOPName.ToUpper().Trim(), fieldFormat ?? new string[] { "L", "10", " " });
                                break;
                            case "GRID":
                                qsoLine += Helper.AlignString(_dalHeader.GridSquare, fieldFormat ?? new string[] { "L", "6", " " });
                                break;
                            case "GRID4":
                                // Only the first four characters of the grid locator are written.
                                qsoLine += Helper.AlignString(_dalHeader.GridSquare.Substring(0, 4), fieldFormat ?? new string[] { "L", "6", " " });
                                break;
                            case "PTS":
                                qsoLine += Helper.AlignString(qso.Points.ToString(), fieldFormat ?? new string[] { "R", "3", "0" });
                                break;
                            case "DUMMY":
                                qsoLine += Helper.AlignString(string.Empty, fieldFormat ?? new string[] { "L", "5", " " });
                                break;
                            case "SLASH":
                                // The slash still gets the usual trailing space unless the token
                                // is written as "SLASH*".
                                qsoLine += "/";
                                break;
                            // Nothing is written, but a space is still added unless the token ends
                            // in '*'.
                            case "NOTHING":
                                break;
                            case "STN":
                                // Run codes map to "0" and multiplier codes map to "1". Any code
                                // not listed keeps the "0" default.
                                string stnNr = "0"; //Single
                                switch (qso.Stn)
                                {
                                    case "R":
                                    case "R+":
                                    case "R1":
                                        stnNr = "0";
                                        break;
                                    case "M":
                                        stnNr = "1"; //Multi
                                        break;
                                    case "R2":
                                        stnNr = "1"; //Multi
                                        break;
                                }

                                qsoLine += Helper.AlignString(stnNr, fieldFormat ?? new string[] { "L", "2", " " });
                                break;
                            default:
                                // An unrecognised name is written as it stands, including any
                                // asterisks.
                                qsoLine += field;
                                break;
                        }
                        // Every non-literal field is followed by one space unless its token ends
                        // in '*', which lets fields be joined without a gap.
                        if (!field.ToUpper().EndsWith("*"))
                            qsoLine += " ";
                    }
                }
                // Counts down the received part first. Once it reaches zero, the own-exchange part
                // moves on and the received counter is reset, giving the line order described at
                // the loop.
                slashRepeatReceived--;
                if (slashRepeatReceived == 0)
                {
                    slashRepeatMultis--;
                    if (slashRepeatMultis > 0)
                    {
                        slashRepeatReceived = originalRepeat;
                    }
                }
                // Each generated line ends in CRLF, so the result can hold several lines.
                qsoLine += "\r\n";
            }
            return qsoLine;
        }

        /// <summary>
        /// Writes one "QTC:" line in the order of cdata.cabrillo_qtc_line. Widths here are fixed,
        /// and {F=} overrides are not read. RCVDBY/SENTBY and GRNUM are written so that
        /// CreateQTCFromCabrilloLine reads them back the same way.
        /// </summary>
        public string CreateCabrilloQTCLineFromQTC(QTCData qtcData)
        {
            string qtcLine = "QTC:";
            foreach (string fieldLine in cdata.cabrillo_qtc_line)
            {
                bool _fieldService = fieldLine.StartsWith("(");
                switch (fieldLine.Replace("(", "").Replace(")", ""))
                {
                    case "FREQ":
                        string freq;
                        // A zero frequency falls back to the band's frequency, written without
                        // decimals. Otherwise the fractional part is cut off by the int cast.
                        // Either way the value is right-aligned in 6 characters, with no trailing
                        // space. The MODE field below starts with its own space.
                        if (qtcData.Freq == 0)
                            freq = GetFreqFromBand(qtcData.Band).ToString("0");
                        else
                            freq = ((int)qtcData.Freq).ToString();
                        qtcLine += freq.PadLeft(6, ' ');
                        break;
                    case "MODE":
                        try
                        {
                            // Sideband modes ending in "SB" are stored back on qtcData as "SSB"
                            // before the lookup. If the mode is still not in Modes, IndexOf gives
                            // -1, indexing throws, and the catch writes the first Cabrillo mode
                            // instead.
                            if (qtcData.Mode.EndsWith("SB"))
                                qtcData.Mode = "SSB";
                            qtcLine += " " + cdata.Cabrillo_Modes[Array.IndexOf(cdata.Modes, qtcData.Mode)].PadRight(3, ' ') + " ";
                        }
                        catch
                        {
                            qtcLine += " " + cdata.Cabrillo_Modes[0].PadRight(3, ' ') + " ";
                        }
                        break;
                    case "DATE":
                        qtcLine += qtcData.Time.ToString("yyyy-MM-dd") + " ";
                        break;
                    case "TIME":
                        qtcLine += qtcData.Time.ToString("HHmm") + " ";
                        break;
                    case "RCVDBY":
                        // For a QTC we sent, the receiver is the other station. Otherwise we are
                        // the receiver. SENTBY below is the reverse, matching how the parser sets
                        // IsSentQTC.
                        if (qtcData.IsSentQTC)
                            qtcLine += qtcData.Callsign.PadRight(13, ' ') + " ";
                        else
                            qtcLine += _dalHeader.Callsign.PadRight(13, ' ') + " ";
                        break;
                    case "GRNUM":
                        // Group 3 and number 10 give "003/10", padded on the right to 10
                        // characters.
                        qtcLine += (qtcData.Group.ToString("000") + "/" + qtcData.Number.ToString()).PadRight(10, ' ') + " ";
                        break;
                    case "SENTBY":
                        if (qtcData.IsSentQTC)
                            qtcLine += _dalHeader.Callsign.PadRight(13, ' ') + " ";
                        else
                            qtcLine += qtcData.Callsign.PadRight(13, ' ') + " ";
                        break;
                    case "QTCTIME":
                        // The QTC time is written exactly as stored, with no padding.
                        qtcLine += qtcData.QTCTime + " ";
                        break;
                    case "QTCCALL":
                        qtcLine += qtcData.QTCCallsign.PadRight(13, ' ') + " ";
                        break;
                    case "QTCSERIAL":
                        // The serial is zero-padded on the left to three digits, so "7" becomes
                        // "007".
                        qtcLine += qtcData.QTCSerial.PadLeft(3, '0') + " ";
                        break;
                }
            }

            // Every field adds its own trailing space, so the line ends in a space before CRLF.
            return qtcLine + "\r\n";
        }
    }
}
