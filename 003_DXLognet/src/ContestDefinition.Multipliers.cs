/*
 * Computes one of a contact's three multiplier values, stores it on the contact, and returns an
 * error text only when asked. CalculateMult copies the slot's source field, type, expression and
 * options from cdata and looks up the contact's DXCC entity. When an entity is found, it also
 * picks the first matching rule from that slot's exception list. It then takes a raw value from
 * the chosen source (DXCC data, WPX prefix, received exchange, one of three received-info fields
 * or the callsign) and shapes it by type, and a matching exception may replace the result through
 * GetMult. Flee expressions are compiled once per slot into execContextMult/eGenericMult or
 * execContextFormat/eGenericFormat, then only rebound on later calls. The HQ type reads Mult1 and
 * Mult2 already on the contact, so lower slots must be calculated first.
 */
using Flee.PublicTypes;
using DXLogCalculators;
using DXLogDAL;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace DXLog.net
{
    public partial class ContestDefinition
    {
        #region Calculate Fields

        /// <summary>
        /// Calculate the multiplier for the selected Contest at QSO Level
        /// </summary>
        public string CalculateMult(int multNo, DXQSO _qso, bool showErrors)
        {
            // Holds the most recent validation failure; a later failure in the same call
            // overwrites an earlier one, and the text is returned only when showErrors is true.
            string errorMsg = string.Empty;

            // Blanks the slot by name before any branch runs, so a branch that assigns nothing, or
            // one that fails, leaves the multiplier empty.
            _qso.ChangeSilent(string.Format("Mult{0}", multNo), "");
            string field = string.Empty;
            string type = string.Empty;
            string fx = string.Empty;
            bool add_dxcc = false;
            string[] continent_list = null;
            // Copies the slot's settings into locals so the rest of the method can branch without
            // caring which slot it serves; a multNo other than 1, 2 or 3 leaves field empty, which
            // falls into the no-multiplier case below.
            switch (multNo)
            {
                case 1:
                    field = cdata.mult1_field;
                    type = cdata.mult1_type;
                    fx = cdata.mult1_fx;
                    continent_list = cdata.mult1_continent_list;
                    add_dxcc = cdata.mult1_add_dxcc;
                    _qso.Mult1 = string.Empty;
                    break;
                case 2:
                    field = cdata.mult2_field;
                    type = cdata.mult2_type;
                    fx = cdata.mult2_fx;
                    continent_list = cdata.mult2_continent_list;
                    add_dxcc = cdata.mult2_add_dxcc;
                    _qso.Mult2 = string.Empty;
                    break;
                case 3:
                    field = cdata.mult3_field;
                    type = cdata.mult3_type;
                    fx = cdata.mult3_fx;
                    continent_list = cdata.mult3_continent_list;
                    add_dxcc = cdata.mult3_add_dxcc;
                    _qso.Mult3 = string.Empty;
                    break;
            }

            // The lookup is redone on every call and stored on the contact, so QSODXCC matches the
            // current callsign; a null result skips the exception scan and blanks or limits
            // several branches below.
            _qso.QSODXCC = _dxccSearcher.findDXCC(_qso.Callsign);
            string dxccmain = "";

            // First exception rule of this slot that matches the contact; while it stays null each
            // branch stores its derived value directly, otherwise that value is handed to GetMult
            // and its result is stored instead.
            MultException exMult = null;
            // Exceptions are searched only for a known entity; the main prefix is kept here for
            // the HQ type's add_dxcc suffix and stays empty otherwise.
            if (_qso.QSODXCC != null)
            {
                dxccmain = _qso.QSODXCC.MainPrefix;
                switch (multNo)
                {
                    case 1:
                        // Scans in list order and stops at the first hit, so the order of
                        // Mult1_Exception sets priority between overlapping rules.
                        foreach (var mu1 in Mult1_Exception)
                        {
                            // Keys beginning with FX( are custom expressions evaluated as a
                            // condition on this contact and this definition; any other key is
                            // tested with the rule's own CheckPattern.
                            if (mu1.Key.StartsWith("FX("))
                            {

                                if (HelperFunc.EvaluateCustomFX(mu1.Key, _qso, this))
                                {
                                    exMult = mu1;
                                    break;
                                }
                            }
                            else
                            {
                                if (mu1.CheckPattern(_qso, this))
                                {
                                    exMult = mu1;
                                    break;
                                }
                            }
                        }
                        break;
                    case 2:
                        // Same first-match scan as for slot 1, over Mult2_Exception.
                        foreach (var mu2 in Mult2_Exception)
                        {
                            if (mu2.Key.StartsWith("FX("))
                            {
                                if (HelperFunc.EvaluateCustomFX(mu2.Key, _qso, this))
                                {
                                    exMult = mu2;
                                    break;
                                }
                            }
                            else
                            {
                                if (mu2.CheckPattern(_qso, this))
                                {
                                    exMult = mu2;
                                    break;
                                }
                            }
                        }
                        break;
                    case 3:
                        // Same first-match scan, over Mult3_Exception.
                        foreach (var mu3 in Mult3_Exception)
                        {
                            if (mu3.Key.StartsWith("FX("))
                            {
                                if (HelperFunc.EvaluateCustomFX(mu3.Key, _qso, this))
                                {
                                    exMult = mu3;
                                    break;
                                }
                            }
                            else
                            {
                                if (mu3.CheckPattern(_qso, this))
                                {
                                    exMult = mu3;
                                    break;
                                }
                            }
                        }
                        break;
                }
            }
            // field selects where the raw value comes from; type, tested inside each source,
            // decides how that value becomes the multiplier.
            switch (field)
            {
                // An empty or NONE source means the slot has no multiplier: it stays blank and no
                // error is raised.
                case "":
                case "NONE":
                    //NOT MULT DEFINED
                    break;
                // FROM_DXCC builds the value from the entity found above; type picks which part of
                // it is used.
                case "FROM_DXCC":
                    // Without an entity nothing can be derived, so the slot stays blank and,
                    // unlike most other branches, no error text is set.
                    if (_qso.QSODXCC == null)
                    {
                        switch (multNo)
                        {
                            case 1:
                                _qso.Mult1 = string.Empty;
                                break;
                            case 2:
                                _qso.Mult2 = string.Empty;
                                break;
                            case 3:
                                _qso.Mult3 = string.Empty;
                                break;
                        }
                    }
                    else
                    {
                        switch (type)
                        {
                            // Here fieldValue is bound to the DXCC entity object itself rather
                            // than a string, and callValue to the callsign.
                            case "FX":
                                try
                                {
                                    // The context and compiled expression are cached per slot at
                                    // index multNo - 1 and built only while that slot's context is
                                    // still null, so the fx text is read only on that first build.
                                    if (execContextMult[multNo - 1] == null)
                                    {
                                        execContextMult[multNo - 1] = new ExpressionContext();
                                        // An en-US parse culture makes numeric literals in the
                                        // expression read with a period as decimal separator,
                                        // whatever the machine's culture is.
                                        execContextMult[multNo - 1].Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                                        //Import our static class so that it can be used in our expression
                                        execContextMult[multNo - 1].Imports.AddType(typeof(HelperFunc), "Helpers");
                                        //'Next we'll define some variables.
                                        execContextMult[multNo - 1].Variables["fieldValue"] = _qso.QSODXCC;
                                        execContextMult[multNo - 1].Variables["callValue"] = _qso.Callsign;
                                        // The $FIELDVALUE and $CALLSIGN placeholders are rewritten
                                        // to the variable names defined above before compiling to
                                        // a string-returning expression; for example, text
                                        // containing $CALLSIGN compiles as a reference to
                                        // callValue.
                                        eGenericMult[multNo - 1] = execContextMult[multNo - 1].CompileGeneric<string>(fx.Replace("$FIELDVALUE", "fieldValue")
                                                                                                                 .Replace("$CALLSIGN", "callValue"));
                                    }
                                    // Variables are rebound on every call because the cached
                                    // context still holds the values from the contact it last
                                    // evaluated.
                                    execContextMult[multNo - 1].Variables["fieldValue"] = _qso.QSODXCC;
                                    execContextMult[multNo - 1].Variables["callValue"] = _qso.Callsign;

                                    // A compile or evaluation failure, or one thrown by GetMult,
                                    // reaches the catch below and leaves the slot blank with
                                    // INVALID ENTRY.
                                    string m = eGenericMult[multNo - 1].Evaluate();
                                    switch (multNo)
                                    {
                                        case 1:_qso.Mult1 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, m); break;
                                        case 2:_qso.Mult2 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, m); break;
                                        case 3:_qso.Mult3 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, m); break;
                                    }
                                }
                                catch { errorMsg = "INVALID ENTRY"; }
                                break;
                            // CONT uses the entity's continent code as the multiplier.
                            case "CONT":
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? _qso.QSODXCC.Continent : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, _qso.QSODXCC.Continent); break;
                                    case 2: _qso.Mult2 = exMult == null ? _qso.QSODXCC.Continent : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, _qso.QSODXCC.Continent); break;
                                    case 3: _qso.Mult3 = exMult == null ? _qso.QSODXCC.Continent : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, _qso.QSODXCC.Continent); break;
                                }
                                break;
                            // PFX_AREA asks WPX for the prefix area from the main prefix and the
                            // callsign; a matching exception is given the main prefix rather than
                            // the area.
                            case "PFX_AREA":
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? new WPX().GetPrefixArea(_qso.QSODXCC.MainPrefix, _qso.Callsign) : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, _qso.QSODXCC.MainPrefix); break;
                                    case 2: _qso.Mult2 = exMult == null ? new WPX().GetPrefixArea(_qso.QSODXCC.MainPrefix, _qso.Callsign) : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, _qso.QSODXCC.MainPrefix); break;
                                    case 3: _qso.Mult3 = exMult == null ? new WPX().GetPrefixArea(_qso.QSODXCC.MainPrefix, _qso.Callsign) : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, _qso.QSODXCC.MainPrefix); break;
                                }
                                break;
                            // Any other type, an empty one included, uses the entity's main
                            // prefix.
                            default:
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? _qso.QSODXCC.MainPrefix : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, _qso.QSODXCC.MainPrefix); break;
                                    case 2: _qso.Mult2 = exMult == null ? _qso.QSODXCC.MainPrefix : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, _qso.QSODXCC.MainPrefix); break;
                                    case 3: _qso.Mult3 = exMult == null ? _qso.QSODXCC.MainPrefix : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, _qso.QSODXCC.MainPrefix); break;
                                }
                                break;
                        }
                    }
                    break;
                case "FROM_WPX":
                    // FROM_WPX needs no entity, since the prefix comes from the callsign alone;
                    // exMult is always null when QSODXCC is, because the exception scan needs an
                    // entity.
                    WPX wpx = new WPX();
                    switch (multNo)
                    {
                        case 1: _qso.Mult1 = exMult == null ? wpx.GetWPXPrefix(_qso.Callsign) : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, wpx.GetWPXPrefix(_qso.Callsign)); break;
                        case 2: _qso.Mult2 = exMult == null ? wpx.GetWPXPrefix(_qso.Callsign) : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, wpx.GetWPXPrefix(_qso.Callsign)); break;
                        case 3: _qso.Mult3 = exMult == null ? wpx.GetWPXPrefix(_qso.Callsign) : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, wpx.GetWPXPrefix(_qso.Callsign)); break;
                    }
                    break;
                case "RCVD":
                    // RCVD takes the Rcvd4 field, trimmed, as the raw value id.
                    string id = _qso.Rcvd4.Trim();
                    // An optional format expression reshapes id before the type is applied; it is
                    // skipped when none is configured or id is empty.
                    if (cdata.field_rcvd_check_format_fx != string.Empty && id != string.Empty)
                    {

                        try
                        {
                            // The format expression has its own per-slot cache, separate from the
                            // multiplier expression, and the RECINFO branches of the same slot use
                            // the same cache.
                            if (execContextFormat[multNo - 1] == null)
                            {
                                execContextFormat[multNo - 1] = new ExpressionContext();
                                execContextFormat[multNo - 1].Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                                //Import our static class so that it can be used in our expression
                                execContextFormat[multNo - 1].Imports.AddType(typeof(HelperFunc), "Helpers");
                                //'Next we'll define some variables.
                                execContextFormat[multNo - 1].Variables["fieldValue"] = id;
                                eGenericFormat[multNo - 1] = execContextFormat[multNo - 1].CompileGeneric<string>(cdata.field_rcvd_check_format_fx.Replace("$FIELDVALUE", "fieldValue"));
                            }
                            // If compiling or evaluating throws, the empty catch swallows it and
                            // id keeps its trimmed, unformatted value with no error reported.
                            execContextFormat[multNo - 1].Variables["fieldValue"] = id;
                            // The formatted result replaces id for every type check below.
                            string result = eGenericFormat[multNo - 1].Evaluate();
                            id = result;
                        }
                        catch { }
                    }

                    // Each type turns id into the slot value; a type not listed here leaves the
                    // slot blank without an error.
                    switch (type)
                    {
                        case "LASTLETTER":
                            string result1 = string.Empty;
                            string input1 = id;
                            // result1 is overwritten at each letter, so it ends as the last one:
                            // '12AB3' gives 'B', and text with no letters gives an empty
                            // multiplier.
                            foreach (char c in input1)
                            {
                                if (char.IsLetter(c))
                                {
                                    result1 = c.ToString();
                                }
                            }
                            switch (multNo)
                            {
                                // A matching exception receives the whole id, not the extracted
                                // letter.
                                case 1: _qso.Mult1 = exMult == null ? result1 == string.Empty ? string.Empty : result1 : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                case 2: _qso.Mult2 = exMult == null ? result1 == string.Empty ? string.Empty : result1 : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                case 3: _qso.Mult3 = exMult == null ? result1 == string.Empty ? string.Empty : result1 : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                            }
                            break;
                        case "FX":
                            // An empty id leaves the slot blank with no error, since the
                            // expression is never run.
                            if (id != string.Empty)
                            {
                                try
                                {
                                    if (execContextMult[multNo - 1] == null)
                                    {
                                        execContextMult[multNo - 1] = new ExpressionContext();
                                        execContextMult[multNo - 1].Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                                        //Import our static class so that it can be used in our expression
                                        execContextMult[multNo - 1].Imports.AddType(typeof(HelperFunc), "Helpers");
                                        //'Next we'll define some variables.
                                        execContextMult[multNo - 1].Variables["fieldValue"] = id;
                                        execContextMult[multNo - 1].Variables["callValue"] = _qso.Callsign;
                                        eGenericMult[multNo - 1] = execContextMult[multNo - 1].CompileGeneric<string>(fx.Replace("$FIELDVALUE", "fieldValue")
                                                                                                                 .Replace("$CALLSIGN", "callValue"));
                                    }
                                    execContextMult[multNo - 1].Variables["fieldValue"] = id;
                                    execContextMult[multNo - 1].Variables["callValue"] = _qso.Callsign;

                                    // fieldValue is the formatted id string on this path and
                                    // callValue the callsign; failures give INVALID ENTRY as on
                                    // the DXCC path.
                                    string m = eGenericMult[multNo - 1].Evaluate();
                                    switch (multNo)
                                    {
                                        case 1: _qso.Mult1 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, m); break;
                                        case 2: _qso.Mult2 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, m); break;
                                        case 3: _qso.Mult3 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, m); break;
                                    }
                                }
                                catch { errorMsg = "INVALID ENTRY"; }
                            }
                            break;
                        // CQZONE checks and normalises a received CQ zone number.
                        case "CQZONE":
                            // With no zone received, the entity's CQ zone is used instead, so a
                            // known callsign still gets a zone.
                            if (id == string.Empty && _qso.QSODXCC != null) id = _qso.QSODXCC.CQZone;
                            // A failed parse leaves z at 0, which the range check then rejects.
                            int.TryParse(id, out int z);
                            // Valid CQ zones are 1 to 40; the zone is padded to two digits, so '5'
                            // and '05' both become '05' and count as one multiplier.
                            if (z < 1 || z > 40) errorMsg = "INVALID ZONE"; else
                            {
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? z.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z.ToString("00")); break;
                                    case 2: _qso.Mult2 = exMult == null ? z.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z.ToString("00")); break;
                                    case 3: _qso.Mult3 = exMult == null ? z.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z.ToString("00")); break;
                                }
                            }
                            break;
                        // ITUZONE works like CQZONE, with the entity's ITU zone as fallback.
                        case "ITUZONE":
                            if (id == string.Empty && _qso.QSODXCC != null) id = _qso.QSODXCC.ITUZone;
                            int.TryParse(id, out int z1);
                            // ITU zones run 1 to 90 with the same two-digit padding: '8' gives
                            // '08', while '91' or non-numeric text gives INVALID ZONE and a blank
                            // slot.
                            if (z1 < 1 || z1 > 90) errorMsg = "INVALID ZONE"; else
                            {
                                switch (multNo)
                                {
                                    case 1:_qso.Mult1 = exMult == null ? z1.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z1.ToString("00"));break;
                                    case 2:_qso.Mult2 = exMult == null ? z1.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z1.ToString("00"));break;
                                    case 3:_qso.Mult3 = exMult == null ? z1.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z1.ToString("00"));break;
                                }     
                            }
                            break;
                        case "CONT":
                            // The received continent must be in the slot's configured list,
                            // compared exactly; a null list rejects every value.
                            if (continent_list == null || !continent_list.Contains(id))
                            {
                                errorMsg = "INVALID CONTINENT";
                            }
                            else
                            {
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? id : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                    case 2: _qso.Mult2 = exMult == null ? id : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                    case 3: _qso.Mult3 = exMult == null ? id : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                }
                            }
                            break;
                        case "CUSTOM":
                            // Without a DXCC entity only one exact CustomMultKeys key is accepted
                            // and mapped to its value; no exception applies because none was
                            // searched.
                            if (_qso.QSODXCC == null)
                            {
                                if (CustomMultKeys.Keys.Contains(id))
                                {
                                    switch (multNo)
                                    {
                                        case 1: _qso.Mult1 = CustomMultKeys[id]; break;
                                        case 2: _qso.Mult2 = CustomMultKeys[id]; break;
                                        case 3: _qso.Mult3 = CustomMultKeys[id]; break;
                                    }
                                }
                                else
                                    errorMsg = "INVALID MULTIPLIER";
                            }
                            else
                            {
                                // With an entity known the received text may hold several
                                // multipliers; the slot is rebuilt from empty, and any exception
                                // thrown while doing so becomes the error text.
                                try
                                {
                                    switch (multNo)
                                    {
                                        case 1: _qso.Mult1 = string.Empty; break;
                                        case 2: _qso.Mult2 = string.Empty; break;
                                        case 3: _qso.Mult3 = string.Empty; break;
                                    }
                                    string[] strmults;
                                    // Splitting on '/' happens only when field_rcvd_slash_allowed
                                    // is set; otherwise the whole id is a single piece.
                                    if (cdata.field_rcvd_slash_allowed) strmults = id.Split('/'); else strmults = new string[] { id };
                                    foreach (string mult in strmults)
                                    {
                                        switch (multNo)
                                        {
                                            case 1:
                                                // Each piece is mapped through CustomMultKeys when
                                                // it is a key and kept as is otherwise; a matching
                                                // exception gets instead either the piece or, when
                                                // its ExcType starts with FX(, the string that
                                                // expression yields for the contact.
                                                string m1 = exMult == null ? CustomMultKeys.Keys.Contains(mult) ? CustomMultKeys[mult] : mult : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, exMult.ExcType.StartsWith("FX(") ? HelperFunc.EvaluateCustomFXString(exMult.ExcType, _qso, this): mult);
                                                // The mapped value must be a key of CustomMultList;
                                                // an invalid piece wipes what was collected and sets
                                                // the error, yet the loop goes on, so for 'A/X/B'
                                                // with only X invalid the slot ends as 'B'.
                                                if (m1 != string.Empty && !CustomMultList.Keys.Contains(m1))
                                                {
                                                    _qso.Mult1 = string.Empty;
                                                    errorMsg = "INVALID MULTIPLIER";
                                                }
                                                else
                                                {
                                                    // Joins with '/' only when both sides are non-empty,
                                                    // so there is no leading or doubled slash: pieces
                                                    // 'A' and 'B' give 'A/B', and an empty mapped piece
                                                    // adds nothing.
                                                    _qso.Mult1 = _qso.Mult1 + ((_qso.Mult1 == string.Empty || m1 == string.Empty) ? "" : "/") + m1;
                                                }

                                                break;
                                            case 2:

                                                // Same mapping, validation and joining as for slot
                                                // 1, accumulated into Mult2.
                                                string m2 = exMult == null ? CustomMultKeys.Keys.Contains(mult) ? CustomMultKeys[mult] : mult : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, exMult.ExcType.StartsWith("FX(") ? HelperFunc.EvaluateCustomFXString(exMult.ExcType, _qso, this) : mult);
                                                if (m2 != string.Empty && !CustomMultList.Keys.Contains(m2))
                                                {
                                                    _qso.Mult2 = string.Empty;
                                                    errorMsg = "INVALID MULTIPLIER";
                                                }
                                                else
                                                {
                                                    _qso.Mult2 = _qso.Mult2 + ((_qso.Mult2 == string.Empty || m2 == string.Empty) ? "" : "/") + m2;
                                                }

                                                break;
                                            case 3:

                                                // Same mapping, validation and joining, accumulated
                                                // into Mult3.
                                                string m3 = exMult == null ? CustomMultKeys.Keys.Contains(mult) ? CustomMultKeys[mult] : mult : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, exMult.ExcType.StartsWith("FX(") ? HelperFunc.EvaluateCustomFXString(exMult.ExcType, _qso, this) : mult);
                                                if (m3 != string.Empty && !CustomMultList.Keys.Contains(m3))
                                                {
                                                    _qso.Mult3 = string.Empty;
                                                    errorMsg = "INVALID MULTIPLIER";
                                                }
                                                else
                                                {
                                                    _qso.Mult3 = _qso.Mult3 + ((_qso.Mult3 == string.Empty || m3 == string.Empty) ? "" : "/") + m3;
                                                }
                                                break;
                                        }

                                    }
                                }
                                catch (Exception e) { errorMsg = e.Message; }
                            }
                            break;
                        case "HQ":
                            // HQ fills slot 2 only while Mult1 is blank and slot 3 only while
                            // Mult1 and Mult2 are both blank; those values are read from the
                            // contact, so they must already hold this contact's results.
                            if ((multNo == 2 && _qso.Mult1 == string.Empty) || (multNo == 3 && _qso.Mult1 == string.Empty && _qso.Mult2 == string.Empty))
                            {
                                // With add_dxcc set, '*' and the entity's main prefix are
                                // appended, so 'ABC' with main prefix 'XY' gives 'ABC*XY'; without
                                // an entity the result ends in a bare '*'.
                                if (add_dxcc) id = id + "*" + dxccmain;
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? id : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                    case 2: _qso.Mult2 = exMult == null ? id : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                    case 3: _qso.Mult3 = exMult == null ? id : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                }
                            }
                            break;
                        case "NUM":
                            try
                            {
                                // int.Parse normalises the number, so '007' becomes '7'; text that
                                // is not an integer or overflows int throws and gives INVALID
                                // MULTIPLIER.
                                int z2 = int.Parse(id);
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? z2.ToString() : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z2.ToString()); break;
                                    case 2: _qso.Mult2 = exMult == null ? z2.ToString() : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z2.ToString()); break;
                                    case 3: _qso.Mult3 = exMult == null ? z2.ToString() : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z2.ToString()); break;
                                }
                            }
                            catch
                            {
                                errorMsg = "INVALID MULTIPLIER";
                            }
                            break;
                        // FIELD stores the possibly formatted id verbatim; only a throwing GetMult
                        // can produce the error.
                        case "FIELD":
                            try
                            {
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? id : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                    case 2: _qso.Mult2 = exMult == null ? id : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                    case 3: _qso.Mult3 = exMult == null ? id : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                }
                            }
                            catch
                            {
                                errorMsg = "INVALID MULTIPLIER";
                            }
                            break;
                        case "LETTER1":
                            string result = string.Empty;
                            string input = id;
                            // Stops at the first letter, so '12AB' gives 'A'; with no letters the
                            // slot stays empty.
                            for (int i = 0; i < input.Length; i++)
                            {
                                char character = input[i];
                                if (char.IsLetter(character))
                                {
                                    result += character.ToString();
                                    break;
                                }
                            }
                            switch (multNo)
                            {
                                // As with LASTLETTER, a matching exception receives the whole id
                                // rather than the letter.
                                case 1: _qso.Mult1 = exMult == null ? result == string.Empty ? string.Empty : result.Substring(0, 1) : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                case 2: _qso.Mult2 = exMult == null ? result == string.Empty ? string.Empty : result.Substring(0, 1) : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                                case 3: _qso.Mult3 = exMult == null ? result == string.Empty ? string.Empty : result.Substring(0, 1) : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, id); break;
                            }
                            break;
                    }
                    break;
                // The three received-info sources share one path; the inner switch only picks
                // which field, format expression, validation regex and slash option apply.
                case "RECINFO":
                case "RECINFO2":
                case "RECINFO3":
                    string recinfo = string.Empty;
                    string format = string.Empty;
                    string rgx_check = string.Empty;
                    bool RecInfo_slash_allowed = false;
                    switch (field)
                    {
                        case "RECINFO":
                            // A null field leaves recinfo empty instead of failing on Trim.
                            if (_qso.RecInfo != null) recinfo = _qso.RecInfo.Trim();
                            format = cdata.field_recinfo_format_check_fx;
                            rgx_check = cdata.field_recinfo_rgx_check;
                            RecInfo_slash_allowed = cdata.field_recinfo_slash_allowed;
                            break;
                        case "RECINFO2":
                            if (_qso.RecInfo2 != null) recinfo = _qso.RecInfo2.Trim();
                            format = cdata.field_recinfo2_format_check_fx;
                            rgx_check = cdata.field_recinfo2_rgx_check;
                            RecInfo_slash_allowed = cdata.field_recinfo2_slash_allowed;
                            break;
                        case "RECINFO3":
                            if (_qso.RecInfo3 != null) recinfo = _qso.RecInfo3.Trim();
                            format = cdata.field_recinfo3_format_check_fx;
                            rgx_check = cdata.field_recinfo3_rgx_check;
                            RecInfo_slash_allowed = cdata.field_recinfo3_slash_allowed;
                            break;
                    }

                    // A format with ';' or '>>' is a list of alternatives split on ';'. A
                    // 'condition>>expression' entry is taken when Helper.CheckRgxPattern accepts
                    // the condition for this contact; an entry without '>>' is taken
                    // unconditionally and ends the scan, so it works as a fallback only when
                    // placed last. E.g. 'C1>>F1;F2' uses F1 when C1 matches, else F2.
                    if (format.Contains(";") || format.Contains(">>"))
                    {
                        string[] fun = format.Split(';');
                        bool a = false;
                        foreach (string f in fun)
                        {
                            // The text before '>>' is the condition and the text after it the
                            // expression.
                            int c = f.IndexOf(">>");
                            if (c >= 0)
                            {
                                string cond = f.Substring(0, c);
                                string funx = f.Substring(c + 2);
                                if (Helper.CheckRgxPattern(new string[] { cond }, _qso, this))
                                {
                                    format = funx;
                                    a = true;
                                    break;
                                }
                            }
                            else
                            {
                                format = f;
                                a = true;
                                break;
                            }
                        }
                        // When no entry is selected there is no reformatting at all.
                        if (!a) format = string.Empty;
                    }

                    // Formatting runs only with a non-empty value and a selected format; failures
                    // are swallowed and recinfo keeps its trimmed value.
                    if (recinfo != string.Empty && format != string.Empty)
                    {

                        try
                        {
                            // Uses the slot's format cache shared with the RCVD branch; the
                            // selected expression is compiled only while that cache is still
                            // empty.
                            if (execContextFormat[multNo - 1] == null)
                            {
                                execContextFormat[multNo - 1] = new ExpressionContext();
                                execContextFormat[multNo - 1].Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                                //Import our static class so that it can be used in our expression
                                execContextFormat[multNo - 1].Imports.AddType(typeof(HelperFunc), "Helpers");
                                //'Next we'll define some variables.
                                execContextFormat[multNo - 1].Variables["fieldValue"] = recinfo;
                                eGenericFormat[multNo - 1] = execContextFormat[multNo - 1].CompileGeneric<string>(format.Replace("$FIELDVALUE", "fieldValue"));
                            }
                            execContextFormat[multNo - 1].Variables["fieldValue"] = recinfo;
                            // The formatted result replaces recinfo for every type check below.
                            string result = eGenericFormat[multNo - 1].Evaluate();
                            recinfo = result;
                        }
                        catch { }
                    }

                    switch (type)
                    {
                        // FIELD stores the possibly formatted received info as is, even when it is
                        // empty.
                        case "FIELD":
                            switch (multNo)
                            {
                                case 1: _qso.Mult1 = exMult == null ? recinfo : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, recinfo); break;
                                case 2: _qso.Mult2 = exMult == null ? recinfo : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, recinfo); break;
                                case 3: _qso.Mult3 = exMult == null ? recinfo : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, recinfo); break;
                            }
                            break;
                        case "FX":
                            if (recinfo != string.Empty)
                            {
                                try
                                {
                                    if (execContextMult[multNo - 1] == null)
                                    {
                                        execContextMult[multNo - 1] = new ExpressionContext();
                                        execContextMult[multNo - 1].Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                                        //Import our static class so that it can be used in our expression
                                        execContextMult[multNo - 1].Imports.AddType(typeof(HelperFunc), "Helpers");
                                        //'Next we'll define some variables.
                                        execContextMult[multNo - 1].Variables["fieldValue"] = recinfo;
                                        // When the context is built here only $FIELDVALUE is
                                        // replaced, and only fieldValue is rebound on each call.
                                        eGenericMult[multNo - 1] = execContextMult[multNo - 1].CompileGeneric<string>(fx.Replace("$FIELDVALUE", "fieldValue"));
                                    }
                                    execContextMult[multNo - 1].Variables["fieldValue"] = recinfo;
                                    string m = eGenericMult[multNo - 1].Evaluate();
                                    switch (multNo)
                                    {
                                        case 1: _qso.Mult1 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, m); break;
                                        case 2: _qso.Mult2 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, m); break;
                                        case 3: _qso.Mult3 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, m); break;
                                    }
                                }
                                catch { errorMsg = "INVALID ENTRY"; }
                            }
                            break;
                        case "CQZONE":
                            // There is no fallback to the entity's zone here: an empty or
                            // non-numeric value parses to 0 and gives INVALID ZONE.
                            int.TryParse(recinfo, out int z);
                            if (z < 1 || z > 40) errorMsg = "INVALID ZONE"; else
                            {
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? z.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z.ToString("00")); break;
                                    case 2: _qso.Mult2 = exMult == null ? z.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z.ToString("00")); break;
                                    case 3: _qso.Mult3 = exMult == null ? z.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z.ToString("00")); break;
                                }
                            }
                            break;
                        case "ITUZONE":
                            // Same 1 to 90 range and two-digit padding as the RCVD ITU zone path,
                            // again with no entity fallback.
                            int.TryParse(recinfo, out int z1);
                            if (z1 < 1 || z1 > 90) errorMsg = "INVALID ZONE"; else
                            {
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? z1.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z1.ToString("00")); break;
                                    case 2: _qso.Mult2 = exMult == null ? z1.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z1.ToString("00")); break;
                                    case 3: _qso.Mult3 = exMult == null ? z1.ToString("00") : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, z1.ToString("00")); break;
                                }
                            }
                            break;
                        case "CONT":
                            // Accepts only these seven two-letter continent codes in exact case;
                            // the slot's continent_list is not consulted on this path.
                            if (recinfo != "EU" && recinfo != "AF" && recinfo != "AS" && recinfo != "NA" && recinfo != "SA" && recinfo != "OC" && recinfo != "AN")
                            {
                                errorMsg = "INVALID CONTINENT";
                            }
                            else
                            {
                                switch (multNo)
                                {
                                    case 1: _qso.Mult1 = exMult == null ? recinfo : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, recinfo); break;
                                    case 2: _qso.Mult2 = exMult == null ? recinfo : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, recinfo); break;
                                    case 3: _qso.Mult3 = exMult == null ? recinfo : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, recinfo); break;
                                }
                            }
                            break;
                        case "CUSTOM":
                            // Without an entity a CustomMultKeys key is mapped directly. Otherwise
                            // a configured rgx_check that matches accepts the value but leaves the
                            // slot blank with no error, and anything else gives INVALID
                            // MULTIPLIER.
                            if (_qso.QSODXCC == null)
                            {
                                if (CustomMultKeys.Keys.Contains(recinfo))
                                {
                                    switch (multNo)
                                    {
                                        case 1: _qso.Mult1 = CustomMultKeys[recinfo]; break;
                                        case 2: _qso.Mult2 = CustomMultKeys[recinfo]; break;
                                        case 3: _qso.Mult3 = CustomMultKeys[recinfo]; break;
                                    }
                                }
                                else
                                    if (rgx_check != string.Empty)
                                {
                                    if (Regex.IsMatch(recinfo, rgx_check))
                                    {
                                        switch (multNo)
                                        {
                                            case 1: _qso.Mult1 = string.Empty; break;
                                            case 2: _qso.Mult2 = string.Empty; break;
                                            case 3: _qso.Mult3 = string.Empty; break;
                                        }
                                    }
                                    else
                                        errorMsg = "INVALID MULTIPLIER";
                                }
                                else
                                    errorMsg = "INVALID MULTIPLIER";
                            }
                            else
                            {
                                // With an entity known, the slot is rebuilt from empty, and any
                                // exception thrown becomes the error text, as in the RCVD path.
                                try
                                {
                                    switch (multNo)
                                    {
                                        case 1: _qso.Mult1 = string.Empty; break;
                                        case 2: _qso.Mult2 = string.Empty; break;
                                        case 3: _qso.Mult3 = string.Empty; break;
                                    }
                                    string[] strmults;
                                    // Splitting on '/' depends on the slash option of the chosen
                                    // received-info field.
                                    if (RecInfo_slash_allowed) strmults = recinfo.Split('/'); else strmults = new string[] { recinfo };
                                    foreach (string mult in strmults)
                                    {
                                        switch (multNo)
                                        {
                                            case 1:
                                                // Unlike the RCVD path, a matching exception always
                                                // receives the piece itself, with no FX( evaluation
                                                // of its ExcType.
                                                string m1 = exMult == null ? CustomMultKeys.Keys.Contains(mult) ? CustomMultKeys[mult] : mult : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, mult);
                                                // A valid piece is appended only when the slot's
                                                // whole current text differs from it, so 'X/X'
                                                // yields 'X', but 'X/Y/X' yields 'X/Y/X' because
                                                // 'X/Y' differs from 'X'.
                                                if (m1 != string.Empty && !CustomMultList.Keys.Contains(m1))
                                                {
                                                    _qso.Mult1 = string.Empty;
                                                    errorMsg = "INVALID MULTIPLIER";
                                                }
                                                else
                                                if (_qso.Mult1 != m1) _qso.Mult1 = _qso.Mult1 + ((_qso.Mult1 == string.Empty || m1 == string.Empty) ? "" : "/") + m1;

                                                break;
                                            case 2:
                                                string m2 = exMult == null ? CustomMultKeys.Keys.Contains(mult) ? CustomMultKeys[mult] : mult : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, mult);
                                                if (m2 != string.Empty && !CustomMultList.Keys.Contains(m2))
                                                {
                                                    _qso.Mult2 = string.Empty;
                                                    errorMsg = "INVALID MULTIPLIER";
                                                }
                                                else
                                                if (_qso.Mult2 != m2) _qso.Mult2 = _qso.Mult2 + ((_qso.Mult2 == string.Empty || m2 == string.Empty) ? "" : "/") + m2;

                                                break;
                                            case 3:

                                                string m3 = exMult == null ? CustomMultKeys.Keys.Contains(mult) ? CustomMultKeys[mult] : mult : exMult.GetMult(_qso, _qso.QSODXCC, CustomMultKeys, mult);
                                                if (m3 != string.Empty && !CustomMultList.Keys.Contains(m3))
                                                {
                                                    _qso.Mult3 = string.Empty;
                                                    errorMsg = "INVALID MULTIPLIER";
                                                }
                                                else
                                                if (_qso.Mult3 != m3) _qso.Mult3 = _qso.Mult3 + ((_qso.Mult3 == string.Empty || m3 == string.Empty) ? "" : "/") + m3;

                                                break;
                                        }

                                    }
                                }
                                catch (Exception e) { errorMsg = e.Message; }
                            }
                            break;
                    }
                    break;
                case "CALLSIGN":
                    // With an expression and a non-empty callsign the callsign is reshaped by fx;
                    // otherwise the callsign itself becomes the multiplier.
                    if (_qso.Callsign != string.Empty && fx != string.Empty)
                    {
                        try
                        {
                            if (execContextMult[multNo - 1] == null)
                            {
                                execContextMult[multNo - 1] = new ExpressionContext();
                                execContextMult[multNo - 1].Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                                //Import our static class so that it can be used in our expression
                                execContextMult[multNo - 1].Imports.AddType(typeof(HelperFunc), "Helpers");
                                //'Next we'll define some variables.
                                execContextMult[multNo - 1].Variables["fieldValue"] = _qso.Callsign;
                                // Only $FIELDVALUE is replaced, and it stands for the callsign.
                                eGenericMult[multNo - 1] = execContextMult[multNo - 1].CompileGeneric<string>(fx.Replace("$FIELDVALUE", "fieldValue"));
                            }
                            execContextMult[multNo - 1].Variables["fieldValue"] = _qso.Callsign;
                            string m = eGenericMult[multNo - 1].Evaluate();
                            switch (multNo)
                            {
                                // On both callsign paths GetMult is passed null in place of
                                // CustomMultKeys.
                                case 1: _qso.Mult1 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, null, m); break;
                                case 2: _qso.Mult2 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, null, m); break;
                                case 3: _qso.Mult3 = exMult == null ? m : exMult.GetMult(_qso, _qso.QSODXCC, null, m); break;
                            }
                        }
                        catch { errorMsg = "INVALID ENTRY"; }
                    }
                    else
                    {
                        switch (multNo)
                        {
                            case 1: _qso.Mult1 = exMult == null ? _qso.Callsign : exMult.GetMult(_qso, _qso.QSODXCC, null, _qso.Callsign); break;
                            case 2: _qso.Mult2 = exMult == null ? _qso.Callsign : exMult.GetMult(_qso, _qso.QSODXCC, null, _qso.Callsign); break;
                            case 3: _qso.Mult3 = exMult == null ? _qso.Callsign : exMult.GetMult(_qso, _qso.QSODXCC, null, _qso.Callsign); break;
                        }
                    }
                    break;
            }

            // The slot is assigned whether or not errors are shown; showErrors only controls
            // whether the last error text is returned, and an empty string means either no error
            // or suppressed errors.
            if (!showErrors) return string.Empty; else return errorMsg;
        }



        #endregion
    }
}
