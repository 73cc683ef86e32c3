using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DXLog.net
{
    /// <summary>
    /// The countries worked (QSODXCC of the log's valid QSOs): main prefix and name of each, with
    /// an X under each band of the contest it was worked on.
    /// </summary>
    public class FrmWkdDXCC : KLinesForm
    {
        public FrmWkdDXCC(ContestData cdata) : base(cdata, "Wkd DXCC")
        {
            ClientSize = new Size(460, 300);
        }

        protected override IEnumerable<Line> Lines()
        {
            string[] bands = _cdata.activeContest.cdata.Bands;
            var countries = _cdata.QSOList.Where(q => !q.XQSO && !q.InvalidQSO && q.QSODXCC != null && q.QSODXCC.MainPrefix != string.Empty)
                .GroupBy(q => q.QSODXCC.MainPrefix).OrderBy(g => g.Key).ToList();
            yield return new Line(string.Format("{0,-26}", countries.Count + " countries") + string.Concat(bands.Select(b => b.PadLeft(5))));
            foreach (var g in countries)
                yield return new Line(string.Format("{0,-6}{1,-20}", g.Key, g.First().QSODXCC.CountryName) + string.Concat(bands.Select(b => (g.Any(q => q.Band == b) ? "X" : "-").PadLeft(5))));
        }
    }
}
