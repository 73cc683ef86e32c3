using System;
using System.Collections.Generic;

namespace DXLog.net
{
    /// <summary>
    /// The UTC time, each second.
    /// </summary>
    public class FrmClock : KLinesForm
    {
        public FrmClock(ContestData cdata) : base(cdata, "Clock", 1)
        {
            SizeToLines = true;
        }

        protected override IEnumerable<Line> Lines()
        {
            yield return new Line(DateTime.UtcNow.ToString("HH:mm:ss") + " UTC");
        }
    }
}
