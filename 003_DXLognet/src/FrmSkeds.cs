using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DXLogDAL;

namespace DXLog.net
{
    /// <summary>
    /// The log's skeds (DALSQLMain.ReadAllSkeds) in time order: time, frequency, mode, call and
    /// comments. A click on one takes it (SkedSelected), as Commands ▸ Take a sked takes the
    /// nearest.
    /// </summary>
    public class FrmSkeds : KLinesForm
    {
        public event Action<DXSked> SkedSelected;

        public FrmSkeds(ContestData cdata) : base(cdata, "Skeds")
        {
            ClientSize = new Size(420, 160);
        }

        protected override IEnumerable<Line> Lines()
        {
            return (_cdata.LogFile?.ReadAllSkeds() ?? new List<DALSQLSKED>()).Select(s => new DXSked(s)).OrderBy(s => s.SkedTime)
                .Select(s => new Line(string.Format("{0} {1,9} {2,-4} {3,-12} {4}", s.SkedTimeString, s.FrequencyString, s.Mode, s.Callsign, s.Comments), "Text", s));
        }

        protected override void LineClicked(object tag) => SkedSelected?.Invoke((DXSked)tag);
    }
}
