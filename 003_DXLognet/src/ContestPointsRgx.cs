using System;
using System.Text.RegularExpressions;

namespace DXLog.net
{
    /// <summary>
    /// One POINTS_FIELD_BAND_MODE rule of a CALC contest: "FILTER[;FILTER...];BAND;MODE;POINTS".
    /// The filters are regex filters as in Helper.ExtractRgxValues ("DEST->CONT:EU",
    /// "!DEST->DXCC:SOURCE->DXCC", "ALL") and must all match; BAND and MODE are ALL or a regex of
    /// the whole band or mode. Example: "DEST->CONT:SOURCE->CONT;ALL;ALL;1".
    /// </summary>
    public class ContestPointsRgx
    {
        public string[] FieldFilter;
        public string BandFilter = "ALL";
        public string ModeFilter = "ALL";
        public int Points;

        /// <summary>
        /// Fewer than four parts or points that are not a number throw, and the caller reports the
        /// line.
        /// </summary>
        public ContestPointsRgx(string values)
        {
            string[] valsplit = values.Split(';');
            if (valsplit.Length < 4)
                throw new ArgumentException("POINTS_FIELD_BAND_MODE needs FIELD;BAND;MODE;POINTS");
            FieldFilter = new string[valsplit.Length - 3];
            Array.Copy(valsplit, FieldFilter, FieldFilter.Length);
            BandFilter = valsplit[valsplit.Length - 3].Trim();
            ModeFilter = valsplit[valsplit.Length - 2].Trim();
            Points = int.Parse(valsplit[valsplit.Length - 1].Trim());
        }

        /// <summary>
        /// True with the rule's points when the contact matches band, mode and every filter.
        /// </summary>
        public bool CalcPoints(DXQSO calcQSO, ContestDefinition cDef, out int points)
        {
            points = -1;
            if (BandFilter != "ALL" && !Regex.IsMatch(calcQSO.Band, "^(" + BandFilter + ")$"))
                return false;
            if (ModeFilter != "ALL" && !Regex.IsMatch(calcQSO.Mode, "^(" + ModeFilter + ")$"))
                return false;
            if (!Helper.CheckRgxANDPattern(FieldFilter, calcQSO, cDef))
                return false;
            points = Points;
            return true;
        }
    }
}
