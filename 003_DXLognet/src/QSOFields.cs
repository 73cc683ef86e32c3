/*
 * Holds the column layout of a QSO entry row: for each field a header name, a visibility flag,
 * input rules and a pixel width. The constructor copies contest-specific values from a
 * ContestDefinition over the defaults. SetSize then turns a font choice into widths by measuring a
 * sample string for each column in a bold font. SetSize reads the lengths and names the
 * constructor set, so it belongs after construction and again whenever the font type changes;
 * fields the constructor never assigns, such as freqVisible, opVisible or bandName, keep their
 * declared defaults.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace DXLog.net
{
    public class QSOFields
    {
        public string idName = "QSO";
        public string freqName = "Freq";
        public string bandName = "Band";
        public string modeName = "Mode";
        /// <summary>
        /// Stays -1 when the contest lists no modes; SetSize then measures an empty sample string
        /// for the mode column.
        /// </summary>
        public int maxModeLength = -1;
        public bool freqVisible = false;
        public bool modeVisible = false;
        public string periodName = "P";
        public bool periodVisible = false;
        public string utcName = "Time";
        public string callsignName = "Callsign";
        public string sentName = "Sent";
        public bool sentNumeric = true;
        public bool sentVisible = true;
        public string nrName = "Nr";
        public bool nrNumeric = true;
        public bool nrVisible = false;
        public bool rstVisible = true;
        public string rcvdName = "Rcvd";
        public bool rcvdNumeric = false;
        /// <summary>
        /// Upper bound on characters in the received field; SetSize pads its sample with 'Q' up to
        /// this length, so raising it widens the column.
        /// </summary>
        public int rcvdMaxLength = 10;
        public bool rcvdSlashAllowed = false;
        public string recInfoName = "Loc";
        public bool recInfoNumeric = false;
        public bool recInfoVisible = false;
        public bool recInfoMandatory = false;
        /// <summary>
        /// SetSize measures this many '9' characters for the recInfo column, e.g. 6 gives "999999";
        /// the same holds for recInfo2 and recInfo3 below.
        /// </summary>
        public int recInfoMaxLength = 6;
        public bool recInfoSlashAllowed = false;
        public string recInfo2Name = "Loc";
        public bool recInfo2Numeric = false;
        public bool recInfo2Visible = false;
        public bool recInfo2Mandatory = false;
        public int recInfo2MaxLength = 6;
        public bool recInfo2SlashAllowed = false;
        public string recInfo3Name = "Loc";
        public bool recInfo3Numeric = false;
        public bool recInfo3Visible = false;
        public bool recInfo3Mandatory = false;
        public int recInfo3MaxLength = 6;
        public bool recInfo3SlashAllowed = false;
        public bool idVisible = true;
        
        public string ptsName = "Pts";
        public bool ptsVisible = true;
        public string multName = "Mult";
        /// <summary>
        /// SetSize measures this many 'Q' characters for the mult column.
        /// </summary>
        public int multMaxLength = 5;
        public bool multVisible = true;
        public string azName = "Az";
        public bool azVisible = false;
        public string stnName = "Stn";
        public bool stnVisible = true;
        public string opName = "Operator";
        public bool opVisible = false;
        public string dateName = "Date";
        public bool dateVisible = false;
        // dimension
        public int fieldStart = 3;
        public int fieldSpace = 3;
        /// <summary>
        /// SetSize measures "9999" when this is 4, "999999" when it is 6, and "99999" for any other
        /// value.
        /// </summary>
        public int idDigits = 5;
        /// <summary>
        /// Pixel widths in effect until SetSize runs with a recognised font type.
        /// </summary>
        public int idSize = 52;
        public int freqSize = 64;
        public int bandSize = 43;
        public int modeSize = 43;
        public int periodSize = 23;
        public int utcSize = 48;
        public int callsignSize = 125;
        public int sentSize = 40;
        public int nrSize = 41;
        public int rcvdSize = 76;
        public int recInfoSize = 65;
        public int recInfo2Size = 65;
        public int recInfo3Size = 65;
        public int ptsSize = 32;
        public int multSize = 58;
        public int azSize = 36;
        public int stnSize = 36;
        public int opSize = 82;
        public int dateSize = 58;
        // font height
        public int FontSize = 11;
        public int FontHeight = 18;

        /// <summary>
        /// Overwrites the defaults with contest settings; fields not assigned here keep their
        /// declared values.
        /// </summary>
        public QSOFields(ContestDefinition cdef)
        {
            // get initial values as defined in ContestDefinition!
            modeVisible = cdef.cdata.field_mode_visible;
            // mode name can be set at the same time
            modeName = cdef.cdata.field_mode_name;
            // Keeps the longest mode name, e.g. modes CW, SSB, RTTY give 4; with no modes it stays
            // -1.
            foreach (string m in cdef.cdata.Modes)
                if (m.Length > maxModeLength)
                    maxModeLength = m.Length;
            periodVisible = cdef.cdata.field_period_visible;
            periodName = cdef.cdata.field_period_name;
            // The Nr column is forced hidden when the own DXCC main prefix is in the hidden list
            // or the hidden regex matches a blank DXQSO built from this contest; only otherwise
            // does the contest's own visibility flag apply.
            if ((cdef.cdata.field_nr_hidden_dxcc != null && cdef.cdata.field_nr_hidden_dxcc.Contains(cdef.MyDXCC.MainPrefix)) 
                || (cdef.cdata.field_nr_hidden_rgx != null && Helper.CheckRgxPattern(cdef.cdata.field_nr_hidden_rgx, new DXQSO(cdef), cdef)))
                nrVisible = false;                
            else
                nrVisible = cdef.cdata.field_nr_visible;
                
            sentVisible = cdef.cdata.field_sent_visible;
            rcvdNumeric = cdef.cdata.field_rcvd_numeric;
            rcvdMaxLength = cdef.cdata.field_rcvd_max_length;
            rcvdSlashAllowed = cdef.cdata.field_rcvd_slash_allowed;
            rcvdName = cdef.cdata.field_rcvd_name;
            rstVisible = cdef.cdata.field_rst_visible;
            // Only a flag of exactly 1 shows the column; any other value hides it.
            recInfoVisible = cdef.cdata.field_recinfo_visible_flag == 1;
            recInfoMandatory = cdef.cdata.field_recinfo_mandatory;
            recInfoName = cdef.cdata.field_recinfo_name;
            recInfoNumeric = cdef.cdata.field_recinfo_numeric;
            recInfoMaxLength = cdef.cdata.field_recinfo_max_length;
            recInfoSlashAllowed = cdef.cdata.field_recinfo_slash_allowed;
            recInfo2Visible = cdef.cdata.field_recinfo2_visible_flag == 1;
            recInfo2Mandatory = cdef.cdata.field_recinfo2_mandatory;
            recInfo2Name = cdef.cdata.field_recinfo2_name;
            recInfo2Numeric = cdef.cdata.field_recinfo2_numeric;
            recInfo2MaxLength = cdef.cdata.field_recinfo2_max_length;            
            recInfo2SlashAllowed = cdef.cdata.field_recinfo2_slash_allowed;
            recInfo3Visible = cdef.cdata.field_recinfo3_visible_flag == 1;
            recInfo3Mandatory = cdef.cdata.field_recinfo3_mandatory;
            recInfo3Name = cdef.cdata.field_recinfo3_name;
            recInfo3Numeric = cdef.cdata.field_recinfo3_numeric;
            recInfo3MaxLength = cdef.cdata.field_recinfo3_max_length;                   
            recInfo3SlashAllowed = cdef.cdata.field_recinfo3_slash_allowed;
            ptsVisible = cdef.cdata.field_pts_visible;
            ptsName = cdef.cdata.field_pts_name;
            multName = cdef.cdata.field_mult_name;
            multVisible = cdef.cdata.field_mult_visible;
            multMaxLength = cdef.cdata.field_mult_max_length;
            azVisible = cdef.cdata.field_az_visible;
            stnVisible = cdef.cdata.field_stn_visible;
        }

        /// <summary>
        /// The string match is case-sensitive, and an unknown font type returns before any
        /// measuring, so FontSize, FontHeight and every width keep their previous values.
        /// </summary>
        public void SetSize(string fontType)
        {
            switch (fontType)
            {
                case "SMALL":
                    FontSize = 8;
                    break;
                case "MEDIUM":
                    FontSize = 10;
                    break;
                case "LARGE":
                    FontSize = 12;
                    break;
                case "EXTRALARGE":
                    FontSize = 16;
                    break;
                case "EXTRAEXTRALARGE":
                    FontSize = 20;
                    break;
                default:
                    return;
            }

            // The label exists only to supply a Graphics object for measuring text in the chosen
            // font.
            Label lbl = new Label();
            lbl.AutoSize = true;

            Font fnt = Helper.GetSpecialFont(FontStyle.Bold, FontSize);
            lbl.Font = fnt;
            Graphics g = lbl.CreateGraphics();
            string idstr = (idDigits == 4) ? "9999" : ((idDigits == 6) ? "999999" : "99999");
            // Every column adds 7 pixels of padding to its measured sample width.
            idSize = Helper.MeasureDisplayStringWidth(g, idstr, fnt) + 7;
            freqSize = Helper.MeasureDisplayStringWidth(g, "9999999.9", fnt) + 7;
            bandSize = Helper.MeasureDisplayStringWidth(g, bandName, fnt) + 7;
            modeSize = Helper.MeasureDisplayStringWidth(g, modeName, fnt) + 7;
            // Widest mode as a run of 'Q', e.g. maxModeLength 4 measures "QQQQ"; a negative length
            // is clamped to 0, so only the 7 pixels of padding remain.
            int modeSizeFF = Helper.MeasureDisplayStringWidth(g,new string('Q', maxModeLength < 0 ? 0 : maxModeLength), fnt) + 7;
            // The mode column grows to fit the widest mode only when it is visible; otherwise the
            // header width stands.
            if (modeVisible && modeSizeFF > modeSize)
                modeSize = modeSizeFF; // take width of if wider
            periodSize = Helper.MeasureDisplayStringWidth(g, periodName, fnt) + 7;
            dateSize = Helper.MeasureDisplayStringWidth(g, "99.99.99999", fnt) + 7;
            utcSize = Helper.MeasureDisplayStringWidth(g, "23:59", fnt) + 7;
            callsignSize = Helper.MeasureDisplayStringWidth(g, "AB1CDE/FG2HIJKL", fnt) + 7;
            sentSize = Helper.MeasureDisplayStringWidth(g, sentName, fnt) + 7;
            nrSize = Helper.MeasureDisplayStringWidth(g, "9999", fnt) + 7;
            if (rstVisible)
            {
                // With RST shown the sample is the report plus the rest of the allowed length,
                // e.g. rcvdMaxLength 10 gives "599 QQQQQQ", ten characters in all.
                string rcvdString = "599 " + new string('Q', rcvdMaxLength - 4);
                rcvdSize = Helper.MeasureDisplayStringWidth(g, rcvdString, fnt) + 7;
            }
            else
                rcvdSize = Helper.MeasureDisplayStringWidth(g, new string('Q', rcvdMaxLength), fnt) + 7;
            recInfoSize = Helper.MeasureDisplayStringWidth(g, new string('9', recInfoMaxLength), fnt) + 7;
            recInfo2Size = Helper.MeasureDisplayStringWidth(g, new string('9', recInfo2MaxLength), fnt) + 7;
            recInfo3Size = Helper.MeasureDisplayStringWidth(g, new string('9', recInfo3MaxLength), fnt) + 7;
            // Headers longer than four characters are measured as they are; shorter ones fall back
            // to "9999" so four-digit points still fit.
            ptsSize = Helper.MeasureDisplayStringWidth(g, ((ptsName.Length > 4) ? ptsName : "9999"), fnt) + 7;
            multSize = Helper.MeasureDisplayStringWidth(g, new string('Q', multMaxLength), fnt) + 7;
            azSize = Helper.MeasureDisplayStringWidth(g, "999", fnt) + 7;
            stnSize = Helper.MeasureDisplayStringWidth(g, stnName, fnt) + 7;
            opSize = Helper.MeasureDisplayStringWidth(g, opName, fnt) + 7;

            // Row height comes from the measured height of a sample word in the same bold font,
            // truncated to whole pixels.
            SizeF stringSize = g.MeasureString("Callsign", fnt);
            FontHeight = (int)stringSize.Height;

        }
    }

}
