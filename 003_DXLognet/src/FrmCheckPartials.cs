using System;
using System.Collections.Generic;
using System.Drawing;

namespace DXLog.net
{
    /// <summary>
    /// Check partials of a radio: the calls of the check-partial list and of the log that contain
    /// the part typed on the radio's entry line, coloured as in the N+1 window (dupe on the line's
    /// band and mode, worked on another band or mode, not worked). A click puts the call on the
    /// entry line.
    /// </summary>
    public class FrmCheckPartials : KLinesForm
    {
        public event Action<string> CallsignClicked;

        public FrmCheckPartials(ContestData cdata, int radioNumber) : base(cdata, "Check partials " + radioNumber)
        {
            RadioNumber = radioNumber;
            FollowsEntryLine = true;
            ColorSetTypes = new string[] { "Background", "Not worked", "Dupe", "Not worked on band/mode" };
            DefaultColors = new Color[] { Color.SteelBlue, Color.White, Color.DarkRed, Color.Lime };
            lbLines.MultiColumn = true;
            ClientSize = new Size(440, 150);
        }

        protected override IEnumerable<Line> Lines()
        {
            DXQSO q = EntryQSO;
            if (q == null)
                yield break;
            HashSet<string> worked = _cdata.GetWorkedCallsKeys();
            foreach (string call in _cdata.activeContest.SearchSCPForPartial(q.Callsign))
                yield return new Line(call, !worked.Contains(call) ? "Not worked" :
                    _cdata.CheckCallWorked(call, q.Period, q.Band, q.Mode, q.QSOTime, q.Rcvd4, q.RecInfo) ? "Dupe" : "Not worked on band/mode", call);
        }

        protected override void LineClicked(object tag) => CallsignClicked?.Invoke((string)tag);
    }
}
