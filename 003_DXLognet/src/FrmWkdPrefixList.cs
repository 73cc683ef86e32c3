using System.Collections.Generic;
using System.Linq;
using DXLogCalculators;

namespace DXLog.net
{
    /// <summary>
    /// The prefixes worked: the WPX prefix of the call of each valid QSO of the log, in order.
    /// </summary>
    public class FrmWkdPrefixList : KLinesForm
    {
        public FrmWkdPrefixList(ContestData cdata) : base(cdata, "Wkd prefix list")
        {
            lbLines.MultiColumn = true;
        }

        protected override IEnumerable<Line> Lines()
        {
            WPX wpx = new WPX();
            return _cdata.QSOList.Where(q => !q.XQSO && !q.InvalidQSO).Select(q => wpx.GetWPXPrefix(q.Callsign)).Distinct().OrderBy(p => p).Select(p => new Line(p));
        }
    }
}
