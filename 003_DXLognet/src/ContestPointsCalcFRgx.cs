/*
 * Holds one points rule, parsed from a semicolon-separated string into a source filter, a formula,
 * an optional band regex and an optional NCalc condition. CalcFormula checks a QSO against the
 * band regex, then the condition with QRB replaced by the distance, then the source regex. When
 * all of these pass, it hands back the formula text. CalcPoints then turns that text into points,
 * using the formula as a plain integer or evaluating it with VALUE replaced by the current points.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using NCalc;


namespace DXLog.net
{
    public class ContestPointsCalcFRgx
    {
        public string SourceFilter = string.Empty;
        public string BandFilter = string.Empty;
        public string CalcFilter = string.Empty;
        public string Formula = string.Empty;

        public ContestPointsCalcFRgx(string values)
        {
            try
            {
                // For example, "A;VALUE*2;^20$;QRB > 500" sets all four parts. Fewer than two
                // parts make valsplit[1] throw IndexOutOfRangeException, which the catch rethrows,
                // and a null string throws at Split.
                string[] valsplit = values.Split(';');
                SourceFilter = valsplit[0];
                Formula = valsplit[1];

                if (valsplit.Length > 2)
                    BandFilter = valsplit[2];

                if (valsplit.Length > 3)
                    CalcFilter = valsplit[3];
            }
            catch (Exception calcExp)
            {
                throw calcExp;
            }
        }

        public bool CalcFormula(DXQSO calcQSO, ContestDefinition cDef, int distance, out string formula)
        {
            // get source fields
            Helper lHelp = new Helper();
            bool filter;
            string sourceValues, sourceFilter;
            // Helper fills three outputs. sourceFilter is the regex, or "ALL"; sourceValues is the
            // text it is tested against; filter is the match result that counts as passing.
            lHelp.ExtractRgxValues(this.SourceFilter, calcQSO, cDef, out filter, out sourceValues, out sourceFilter);

            // filter for band
            if (this.BandFilter != string.Empty && this.BandFilter != "ALL")
            {
                // Reached only when BandFilter is set and not ALL. The pattern is unanchored, so
                // use "^20$" rather than "20" to avoid matching other bands that contain "20".
                Regex rgx = new Regex(this.BandFilter);

                if (!rgx.IsMatch(calcQSO.Band))
                {
                    formula = string.Empty;
                    return false;
                }
            }

            if (this.CalcFilter != string.Empty)
            {
                string substCalcFilter = this.CalcFilter;
                // Every QRB is replaced by the distance as text. For example, with distance 620,
                // "QRB > 500" becomes "620 > 500", which evaluates to true.
                if (substCalcFilter.Contains(@"QRB"))
                    substCalcFilter = substCalcFilter.Replace(@"QRB", distance.ToString());

                NCalc.Expression calcExpression = new NCalc.Expression(substCalcFilter);

                // The condition must evaluate to a boolean; a numeric result makes this cast
                // throw.
                bool found = (bool)calcExpression.Evaluate();

                if (!found)
                {
                    formula = string.Empty;
                    return false;
                }

            }

            // ALL passes every QSO that got through the band and condition checks, without any
            // regex test.
            if (sourceFilter == "ALL") // ALL QSO
            {
                formula = this.Formula;
                return true;
            }
            else
            {
                Regex rgx = new Regex(sourceFilter);

                // With filter false the rule passes when the regex does not match, so a single
                // pattern can select either side.
                if (rgx.IsMatch(sourceValues) == filter)
                {
                    formula = this.Formula;
                    return true;
                }
                else
                {
                    formula = string.Empty;
                    return false;
                }
            }
        }

        /// <summary>
        /// A formula that parses as an integer is returned unchanged, even 0 or -5. Otherwise, with
        /// curValue 3, "VALUE*2" becomes "3*2+0.0" and yields 6, while "VALUE/2" yields 1.5,
        /// truncated to 1.
        /// </summary>
        public int CalcPoints(int curValue, string newFormula)
        {
            int fixValue;
            if (Int32.TryParse(newFormula, out fixValue))
            {
                return fixValue;
            }
            else
            {
                string substFormula = newFormula.Replace(@"VALUE", curValue.ToString());

                // + 0.0 makes the expression calculate with floats
                substFormula = substFormula + @"+0.0";

                NCalc.Expression calcExpression = new Expression(substFormula);
                // Appending +0.0 makes the result a double, so the (double) unboxing succeeds; the
                // int cast then drops the fraction.
                Int32 ptsReturnValue = (Int32)(double)calcExpression.Evaluate();

                // Evaluated results of zero or below, and exactly Int32.MaxValue, become 0.
                if (ptsReturnValue > 0 && ptsReturnValue < Int32.MaxValue)
                    return ptsReturnValue;
                else
                    return 0;
            }
        }

    }
}
