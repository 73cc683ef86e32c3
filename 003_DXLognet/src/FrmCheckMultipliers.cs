using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DXLog.net
{
    /// <summary>
    /// For the call on the focused entry line: on each band of the contest the multipliers it
    /// would be new for (ContestData.CheckMultipliers on the line's QSO moved to that band), or
    /// dupe.
    /// </summary>
    public class FrmCheckMultipliers : KLinesForm
    {
        public FrmCheckMultipliers(ContestData cdata) : base(cdata, "Check multipliers")
        {
            FollowsEntryLine = true;
            SizeToLines = true;
            ColorSetTypes = new string[] { "Background", "Text", "Multiplier" };
            DefaultColors = new Color[] { Color.White, Color.Black, Color.Red };
        }

        protected override IEnumerable<Line> Lines()
        {
            DXQSO q = EntryQSO;
            yield return new Line(q?.Callsign ?? string.Empty);
            if (q == null || q.Callsign == string.Empty)
                yield break;
            foreach (string band in _cdata.activeContest.cdata.Bands)
            {
                DXQSO b = new DXQSO(_cdata.activeContest, q) { IDQSO = 0, Band = band };
                if (_cdata.CheckDoubleQSO(0, b.Callsign, b.Period, band, b.Mode, b.Rcvd4, b.RecInfo, b.QSOTime, true) != 0)
                {
                    yield return new Line(band.PadRight(6) + "dupe");
                    continue;
                }
                string[] mults = _cdata.CalculateMultipliers(b, false, false);
                int key = _cdata.CheckMultipliers(b);
                string text = string.Join(" ", Enumerable.Range(0, 3).Where(i => (key & (1 << i)) != 0).Select(i => mults[i]));
                yield return new Line(band.PadRight(6) + (text == string.Empty ? "-" : text), text == string.Empty ? "Text" : "Multiplier");
            }
        }
    }
}
