using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace DXLog.net
{
    /// <summary>
    /// Static helpers for fonts, padding, filter matching and text conversion. The private font
    /// collection is shared by every call in the process.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Registers font data with GDI privately for this process; the returned handle is what
        /// RemoveFontMemResourceEx takes.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr AddFontMemResourceEx(byte[] pbFont, int cbFont, IntPtr pdv, out uint pcFonts);

        [DllImport("gdi32.dll")]
        internal static extern bool RemoveFontMemResourceEx(IntPtr fh);

        private static readonly PrivateFontCollection m_pfc = new PrivateFontCollection();
        // The one monospace family of the Mono stand-in fonts: a family made for each font and left
        // to the finalizer is freed by libgdiplus while another font is being made from it.
        private static readonly FontFamily m_monoFamily = Type.GetType("Mono.Runtime") != null ? FontFamily.GenericMonospace : null;
        #region Functions
        /// <summary>
        /// Builds a new DXQSO for ctDef and copies every public property by name. Values are copied
        /// as they are, so reference-type properties end up shared with the source. Each matched
        /// property must be writable, or SetValue throws.
        /// </summary>
        public DXQSO CopyDXQSOObject1(DXQSO sourceObject, ContestDefinition ctDef)
        {
            DXQSO destinationObject = new DXQSO(ctDef);
            Type sourceType = sourceObject.GetType();
            Type destinationType = destinationObject.GetType();
            foreach (PropertyInfo sourcePropertyInfo in sourceType.GetProperties())
            {
                // verify destination object's matching property
                PropertyInfo destinationPropertyInfo = destinationType.GetProperty(sourcePropertyInfo.Name);
                if (destinationPropertyInfo == null) continue;
                destinationPropertyInfo.SetValue(destinationObject, sourcePropertyInfo.GetValue(sourceObject, null), null);
            }
            return destinationObject;
        }

        public static int MeasureDisplayStringWidth(Graphics graphics, string text, Font font)
        {
            // Rounded up so the returned width never falls below the measured one.
            return Convert.ToInt32(Math.Ceiling(graphics.MeasureString(text, font).Width));
        }

        public static string AlignString(string inStr, string[] alStrArr)
        {
            string alStr = inStr;
            int maxWidth = -1;
            if (alStrArr.GetLength(0) == 4)
            {
                // A fourth element sets a minimum total width, filled with spaces. If it does not
                // parse, maxWidth becomes 0 and nothing is added. Example: "AB" with
                // {"R","4","0","6"} gives "00AB  ".
                int.TryParse(alStrArr[3], out maxWidth);
            }
            // Direction is case-insensitive, and any letter other than L or R skips the pad step.
            // The width must parse as an int and the pad string must be non-empty, or this throws.
            // Padding never truncates.
            switch (alStrArr[0].ToUpper())
            {
                case "L":                    
                    alStr = inStr.PadRight(int.Parse(alStrArr[1]), alStrArr[2].ToCharArray()[0]);
                    break;
                case "R":                    
                    alStr = inStr.PadLeft(int.Parse(alStrArr[1]), alStrArr[2].ToCharArray()[0]);
                    break;
            }
            if (maxWidth > alStr.Length) alStr = alStr + new string(' ', maxWidth - alStr.Length);
            return alStr;
        }

        private static Font GetFont(string fontFamily, string resourceName, FontStyle style, float size)
        {
            Font fnt = null;
            bool addFont = true;

            if (m_pfc != null)
            {
                foreach (FontFamily ff in m_pfc.Families)
                {
                    // Names are matched by substring, so the key only needs to appear inside the
                    // family name. A family already in the shared collection is reused rather than
                    // loaded again.
                    if (ff.Name.Contains(fontFamily))
                    {
                        addFont = false;
                        break;
                    }
                }
            }

            //If the font was not already loaded add it to the Private Font resources
            if (addFont)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                Stream stream = assembly.GetManifestResourceStream(resourceName);
                if (stream != null)
                {
                    {
                        byte[] fontData = new byte[stream.Length];
                        stream.Read(fontData, 0, fontData.Length);
                        // The font is registered twice: with GDI for this process, and below in
                        // the PrivateFontCollection that the Font objects are built from. The
                        // collection reads the font from this memory for as long as it lives (the
                        // whole run), so the memory is not freed.
                        var fnt_handle = Helper.AddFontMemResourceEx(fontData, fontData.Length, IntPtr.Zero, out _);

                        IntPtr data = Marshal.AllocCoTaskMem(fontData.Length);
                        Marshal.Copy(fontData, 0, data, fontData.Length);
                        m_pfc.AddMemoryFont(data, fontData.Length);
                    }
                }
            }

            // pick fthe first matching font
            if (m_pfc != null && m_pfc.Families.Length > 0)
            {
                for (int i = 0; i < m_pfc.Families.Length; i++)
                {
                    if (m_pfc.Families[i].Name.Contains(fontFamily))
                    {
                        fnt = new Font(m_pfc.Families[i], size, style);
                        break;
                    }
                }

            }
            // Under Mono, libgdiplus draws the glyphs of a PrivateFontCollection font as empty
            // boxes, so there a monospace system font stands in for the embedded one.
            if (fnt != null && m_monoFamily != null)
            {
                fnt.Dispose();
                fnt = new Font(m_monoFamily, size, style);
            }
            // Null when the resource is missing and no loaded family contains the key.
            return fnt;
        }

        public static Font GetSpecialFont(FontStyle style, float size)
        {
            return GetFont("Andale", "DXLog.net.Resources.AndaleMono.ttf", style, size);
        }

        public static Font GetLCDFont(FontStyle style, float size)
        {
            return GetFont("LCD", "DXLog.net.Resources.LCD2B.TTF", style, size);
        }

        public static Font GetBandmapSevenSegmentFont(FontStyle style, float size)
        {
            return GetFont("DXL Bandmap Font", "DXLog.net.Resources.DXLBandmapFont-Regular.ttf", style, size);
        }

        public static Boolean CheckSingleChar(char c, string str)
        {
            // True for an empty string; otherwise true only if every character equals c.
            Boolean ret = true;

            foreach (char c1 in str.ToCharArray())
            {
                if (c1 != c)
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        public static Boolean CheckRgxPattern(string[] rgxValues, DXQSO _qso, ContestDefinition cDef)            
        {
            // check if any value matches. if so, return true
            Boolean ret = false;
            Helper h = new Helper();

            foreach (string fValue1 in rgxValues)
            {
                Boolean fltBool;
                string fltCmp;
                string fltRgx;
                h.ExtractRgxValues(fValue1, _qso, cDef, out fltBool, out fltCmp, out fltRgx);

                if (fltRgx == "CUSTOM_MULT_LIST" && cDef.CustomMultKeys != null)
                {
                    //REGEX "(RLD|CAD|WYO|DAN)"
                    fltRgx = @"^(" + string.Join("|", cDef.CustomMultKeys.Keys) + ")" + "$";
                }

                // Entries are OR-ed: the first match returns true, and an empty array gives false.
                // A regex side of ALL accepts any contact. With no custom keys, the text
                // CUSTOM_MULT_LIST is itself used as the pattern. Building the Regex throws on an
                // invalid pattern.
                if (fltRgx == "ALL" || new Regex(fltRgx).IsMatch(fltCmp) == fltBool)
                {
                    ret = true;
                    break;
                }
            }
            return  ret;
        }

        public static Boolean CheckRgxANDPattern(string[] rgxValues, DXQSO _qso, ContestDefinition cDef)
        {
            Helper h = new Helper();

            foreach (string fValue1 in rgxValues)
            {
                Boolean fltBool;
                string fltCmp;
                string fltRgx;
                h.ExtractRgxValues(fValue1, _qso, cDef, out fltBool, out fltCmp, out fltRgx);

                if (fltRgx == "CUSTOM_MULT_LIST" && cDef.CustomMultKeys != null)
                {
                    // This builds the same anchored alternation as the OR check, written as
                    // ^A$|^B$. With no keys the pattern stays empty and matches every value.
                    string ls = string.Empty;
                    foreach (string s in cDef.CustomMultKeys.Keys)
                        ls = ls + (ls == string.Empty ? "^" : "|^") + s + "$";
                    fltRgx = @ls;
                }

                // Entries are AND-ed: the first failing one returns false, and an empty array
                // gives true. Here it is a compare side of ALL that lets an entry pass.
                if (!(fltCmp == "ALL" || new Regex(fltRgx).IsMatch(fltCmp) == fltBool))
                {
                    return false;
                }
            }
            return true;
        }

        public void ExtractRgxValues(string filterValue, DXQSO calcQSO, ContestDefinition cDef, out Boolean fltBool, out string fltCmp, out string fltRgx)
        {
            string fltValue = filterValue;
            // A leading "!" inverts the entry, so it counts as a match when the regex does not
            // match.
            fltBool = !fltValue.StartsWith("!");
            if (!fltBool) fltValue = fltValue.Substring(1);
            // The text is split at the first colon only, so the regex side may itself contain
            // colons. With no colon the regex is empty, and an empty regex matches every compare
            // value.
            int j = fltValue.IndexOf(':');
            if (j < 0)
            {
                fltCmp = fltValue;
                fltRgx = string.Empty;
            }
            else
            {
                string[] fltValuePair = { fltValue.Substring(0, j), fltValue.Substring(j + 1).Trim() };
                // Neither the compare side nor the source name before "->" is trimmed. A space
                // before the arrow makes the lookup return the text ERROR.
                if (fltValuePair[0].Contains("->")) fltCmp = GetCmpValue(calcQSO, cDef, fltValuePair[0]); else fltCmp = fltValuePair[0];
                // A value resolved on the regex side is anchored, so it must match the whole
                // compare value, but it is still read as pattern text. Example:
                // "!DEST->DXCC:SOURCE->DXCC" tests the contact's main prefix against ^ownprefix$
                // and, being negated, succeeds only when the two differ. A literal regex side
                // stays unanchored, so "DEST->CONT:EU" matches any value that merely contains EU.
                if (fltValuePair[1].Contains("->")) fltRgx = '^' + GetCmpValue(calcQSO, cDef, fltValuePair[1]) + '$';
                else fltRgx  = fltValuePair[1];
            }

        }

        private string GetCmpValue(DXQSO calcQSO, ContestDefinition cDef, string fieldValue)
        {
            string valueSource = "SOURCE";
            string retStr = "";
            string afterStr = "";

            // A null QSO or DXCC is replaced by blank objects, so DEST lookups read empty data
            // rather than throw. When a QSO is passed in, the DXCC assignment below lands on the
            // caller's object, which keeps the empty DXCC afterwards.
            if (calcQSO == null) calcQSO = new DXQSO(cDef);
            if (calcQSO.QSODXCC == null) calcQSO.QSODXCC = new DXLogCalculators.DXCC();
            int sepPos;
            string fieldValue1;
            if (fieldValue.Contains("->"))
            {
                sepPos = fieldValue.IndexOf("->");
                valueSource = fieldValue.Substring(0, sepPos).ToUpper();
                fieldValue1 = fieldValue.Substring(sepPos + 2).ToUpper().Trim();
            }
            else
            {
                fieldValue1 = fieldValue.ToUpper().Trim();
            }
            int sepPFPos;
            if (fieldValue1.Contains("{F="))
            {
                sepPFPos = fieldValue1.IndexOf("{F=");
                // Everything from "{F=" to the end of the text becomes the format spec. A
                // "+suffix" must therefore come before the "{F=...}" block, because one placed
                // after it ends up inside the spec. Example: "DEST->CALL+X{F=L,8,_}" pads the
                // callsign to 8 with underscores on the right and then appends X.
                retStr = fieldValue1.Substring(sepPFPos).Replace("{F=", "").Replace("}", "");
                fieldValue1 = fieldValue1.Substring(0, sepPFPos);
            }
            int sepSumPos;
            if (fieldValue1.Contains("+"))
            {
                sepSumPos = fieldValue1.IndexOf("+");
                afterStr = fieldValue1.Substring(sepSumPos+1);
                fieldValue1 = fieldValue1.Substring(0, sepSumPos);
            }
            string returnValue;
            // Regex matching is case-sensitive. Some fields below are upper-cased, while others
            // such as operator name, power, state, exchange, grid and the received fields are
            // returned as stored, so patterns must use that case.
            switch (fieldValue1)
            {
                case "ARRLRR":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            // Two-digit years are not zero-padded. A year ending in 05 gives
                            // (5|4|3|2), and one ending in 01 gives (1|0|99|98).
                            returnValue = String.Format("({0}|{1}|{2}|{3})", calcQSO.QSOTime.Year % 100, (calcQSO.QSOTime.Year - 1) % 100, (calcQSO.QSOTime.Year - 2) % 100, (calcQSO.QSOTime.Year - 3) % 100);
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "DXCC":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            // The header prefix is tested trimmed but returned untrimmed.
                            if (cDef.DalHeader.DXCCPrefix.Trim() != "")
                                returnValue = cDef.DalHeader.DXCCPrefix;
                            else
                                returnValue = cDef.MyDXCC.MainPrefix;
                            break;
                        case "SOURCE":
                            returnValue = cDef.MyDXCC.MainPrefix;
                            break;
                        case "DEST":
                            returnValue = calcQSO.QSODXCC.MainPrefix;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "WPX":
                    switch (valueSource)
                    {
                        case "SOURCE":
                            returnValue = new DXLogCalculators.WPX().GetWPXPrefix(cDef.DalHeader.Callsign);
                            break;
                        case "DEST":
                            returnValue = new DXLogCalculators.WPX().GetWPXPrefix(calcQSO.Callsign);
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "CONT":
                    switch (valueSource)
                    {
                        case "SOURCE":
                            returnValue = cDef.MyDXCC.Continent;
                            break;
                        case "DEST":
                            returnValue = calcQSO.QSODXCC.Continent;
                            break;                        
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "RECINFO":
                    switch (valueSource)
                    {
                        case "DEST":
                            returnValue = calcQSO.RecInfo;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "RECINFO2":
                    switch (valueSource)
                    {
                        case "DEST":
                            returnValue = calcQSO.RecInfo2;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "RECINFO3":
                    switch (valueSource)
                    {
                        case "DEST":
                            returnValue = calcQSO.RecInfo3;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "CALL":
                    switch (valueSource)
                    {
                        case "CONFIG":
                        case "SOURCE":
                            returnValue = cDef.DalHeader.Callsign;
                            break;
                        case "DEST":
                            returnValue = calcQSO.Callsign;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "RCVD":
                    switch (valueSource)
                    {
                        case "DEST":
                            returnValue = calcQSO.Rcvd4;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "ITUZONE":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            if (cDef.DalHeader.ITUZone.Trim() != "")
                                returnValue = cDef.DalHeader.ITUZone.PadLeft(2, '0');
                            else
                                returnValue = cDef.MyDXCC.ITUZone;
                            break;
                        case "SOURCE":
                            returnValue = cDef.MyDXCC.ITUZone;
                            break;
                        case "DEST":
                            returnValue = calcQSO.QSODXCC.ITUZone;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "CQZONE":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            if (cDef.DalHeader.CQZone.Trim() != "")
                                returnValue = cDef.DalHeader.CQZone.PadLeft(2, '0');
                            else
                                returnValue = cDef.MyDXCC.CQZone;
                            break;
                        case "SOURCE":
                            returnValue = cDef.MyDXCC.CQZone;
                            break;
                        case "DEST":
                            returnValue = calcQSO.QSODXCC.CQZone;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "EXCHANGE":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.Exchange;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "GRID":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.GridSquare;
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "OPNAME":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.ContestOPName.Trim();
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "CLASS":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.ContestClass.ToUpper().Trim();
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "POWER":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.ContestPower.Trim();
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "STATE":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.State.Trim();
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "MODE":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.ContestMode.ToUpper();
                            break;
                        case "DEST":
                            returnValue = calcQSO.Mode.ToUpper();
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "OVERLAY":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.ContestOverlay.ToUpper();
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "CATEGORY":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.ContestCategory.ToUpper();
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "STATION":
                    switch (valueSource)
                    {
                        case "CONFIG":
                            returnValue = cDef.DalHeader.ContestStation.ToUpper();
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "TIME_HOUR":
                    switch (valueSource)
                    {
                        case "DEST":
                            // The hour runs 0 to 23 without zero padding, so 7 o'clock gives "7".
                            returnValue = calcQSO.QSOTime.Hour.ToString();
                            break;
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                case "PFX_AREA":
                    switch (valueSource)
                    {
                        case "SOURCE":
                            // Empty when the own DXCC is unknown or has no main prefix.
                            returnValue = cDef.MyDXCC != null && cDef.MyDXCC.MainPrefix != "" ? new DXLogCalculators.WPX().GetPrefixArea(cDef.MyDXCC.MainPrefix, cDef.DalHeader.Callsign) : "";
                            break;
                        case "DEST":
                            returnValue = calcQSO.QSODXCC != null && calcQSO.QSODXCC.MainPrefix != "" ? new DXLogCalculators.WPX().GetPrefixArea(calcQSO.QSODXCC.MainPrefix, calcQSO.Callsign) : "";
                            break;                        
                        default:
                            returnValue = Error(fieldValue);
                            break;
                    }
                    break;
                default:
                    returnValue = Error(fieldValue);
                    break;
            }

            string baseStr = returnValue;
            // Padding applies only to a non-empty value. "L" pads on the right and any other
            // letter pads on the left; the width never truncates. Example: "{F=R,3,0}" turns "7"
            // into "007".
            if (baseStr != "" && retStr != "")  // length for the field requested
            {
                string[] retArr = retStr.Split(',');
                if (retArr[0] == "L") baseStr = baseStr.PadRight(int.Parse(retArr[1]), retArr[2].ToCharArray()[0]); else baseStr = baseStr.PadLeft(int.Parse(retArr[1]), retArr[2].ToCharArray()[0]);
            }
            return baseStr + afterStr;
        }

        /// <summary>
        /// Every unsupported field or source comes back as the literal text ERROR, whatever the
        /// argument. Callers match it like any other value, so a misspelt filter does not throw.
        /// </summary>
        private string Error(string fieldvalue)
        {
            return "ERROR";
        }


        public static byte[] GetBytes(string str)
        {
            // Characters outside 0 to 127 become '?'.
            return Encoding.ASCII.GetBytes(str);
        }

        public static string GetString(byte[] bytes)
        {
            // Bytes above 127 decode to '?'.
            return Encoding.ASCII.GetString(bytes);
        }

        public static string GetSuffix(string callsign)
        {            
            string pureCall = ContestDefinition.HelperFunc.GetPureCall(callsign, false);
            string prefix = new DXLogCalculators.WPX().GetWPXPrefix(pureCall);
            // Replace removes every occurrence of the prefix text, not only the leading one, and
            // an empty prefix makes Replace throw.
            return pureCall.Replace(prefix, "");
        }

        public static DialogResult ShowMsgBox(string msgTxt, string msgCaption, MessageBoxButtons btn, MessageBoxIcon icn, string httpLink, string exchTxt)
        {
            // An exchange hint takes precedence. The rules link is added only when there is no
            // hint and the message does not already contain it.
            if (exchTxt != string.Empty) msgTxt = msgTxt + "\n\n" + "For correct exchange see:" + "\n" + exchTxt + "\n";
            else if (httpLink != string.Empty && !msgTxt.Contains(httpLink)) // do not add if the same value exist already from before
            {
                    msgTxt = msgTxt + "\n\n" + "Contest rules:" + "\n" + httpLink + "\n";
            }
            FrmMessageBox fmb = new FrmMessageBox(msgTxt, msgCaption);

            fmb.ShowDialog();
            // Always OK, whatever the dialog returned.
            return DialogResult.OK;
        }
        #endregion
    }
}
