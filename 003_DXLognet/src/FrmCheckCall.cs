using System.Collections.Generic;
using System.Linq;

namespace DXLog.net
{
    /// <summary>
    /// Worked before: for the call on the focused entry line, a line per mode of the contest with
    /// an X under each band where the log has it (CheckCallWorked, the check of the N+1 window; the
    /// contest's dupe rule says what counts as the same band and mode).
    /// </summary>
    public class FrmCheckCall : KLinesForm
    {
        public FrmCheckCall(ContestData cdata) : base(cdata, "Check call")
        {
            FollowsEntryLine = true;
            SizeToLines = true;
        }

        protected override IEnumerable<Line> Lines()
        {
            DXQSO q = EntryQSO;
            string[] bands = _cdata.activeContest.cdata.Bands;
            yield return new Line((q?.Callsign ?? string.Empty).PadRight(10) + string.Concat(bands.Select(b => b.PadLeft(5))));
            if (q == null || q.Callsign == string.Empty)
                yield break;
            foreach (string mode in _cdata.activeContest.cdata.Modes)
                yield return new Line(mode.PadRight(10) + string.Concat(bands.Select(b =>
                    (_cdata.CheckCallWorked(q.Callsign, q.Period, b, mode, q.QSOTime, q.Rcvd4, q.RecInfo) ? "X" : "-").PadLeft(5))));
        }
    }
}
