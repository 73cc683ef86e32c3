using System.Collections.Generic;
using System.Linq;

namespace DXLog.net
{
    /// <summary>
    /// The score summary (ContestData.SummaryTableData): QSOs, points, multipliers and average
    /// points of each band, mode and score group, the total and the score, as File ▸ Export
    /// summary writes them.
    /// </summary>
    public class FrmSummary : KLinesForm
    {
        public FrmSummary(ContestData cdata) : base(cdata, "Summary")
        {
            SizeToLines = true;
        }

        protected override IEnumerable<Line> Lines() => SummaryLines(_cdata).Select(l => new Line(l));

        /// <summary>
        /// The column header, a line per band, mode and group of the log, TOTAL, and the score.
        /// </summary>
        internal static IEnumerable<string> SummaryLines(ContestData cdata)
        {
            yield return string.Format("{0,-10}{1,8}{2,10}{3,8}{4,10}", "", "QSOs", "Points", "Mult", "Avg");
            foreach (string key in cdata.activeContest.cdata.Bands.Concat(cdata.activeContest.cdata.Modes).Concat(cdata.SummaryTableData.Keys).Distinct()
                .Where(k => k != "TOTAL" && cdata.SummaryTableData.ContainsKey(k)).Concat(new[] { "TOTAL" }))
            {
                SummaryData d = cdata.SummaryTableData.ContainsKey(key) ? cdata.SummaryTableData[key] : new SummaryData();
                yield return string.Format("{0,-10}{1,8}{2,10}{3,8}{4,10:0.00}", key, d.ValidQSO, d.Points, d.Mult, d.AVGR);
            }
            yield return "Score: " + cdata.Score;
        }
    }
}
