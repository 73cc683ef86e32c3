using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DXLog.net
{
    /// <summary>
    /// The contest's custom multiplier list (ContestDefinition.CustomMultList) for multiplier 1, 2
    /// or 3: key, name and group of each entry, coloured when a valid QSO of the log has it as that
    /// multiplier, with an X under each band it was worked on where the multiplier counts per band
    /// (MULTn_COUNT), else one X.
    /// </summary>
    public class FrmCustomMultList : KLinesForm
    {
        private readonly int _multNumber;

        public FrmCustomMultList(ContestData cdata, int multNumber) : base(cdata, "Custom mult list " + multNumber)
        {
            _multNumber = multNumber;
            SizeToLines = true;
            ColorSetTypes = new string[] { "Background", "Text", "Worked" };
            DefaultColors = new Color[] { Color.White, Color.Black, Color.Blue };
        }

        protected override IEnumerable<Line> Lines()
        {
            ContestConfigData c = _cdata.activeContest.cdata;
            bool perBand = (_multNumber == 1 ? c.mult1_count : _multNumber == 2 ? c.mult2_count : c.mult3_count).Contains("BAND");
            string[] bands = perBand ? c.Bands : new string[] { string.Empty };
            // A QSO's value may hold several multipliers joined by "/".
            HashSet<string> worked = new HashSet<string>(_cdata.QSOList.Where(q => !q.XQSO && !q.DoubleQSO && !q.InvalidQSO)
                .SelectMany(q => (_multNumber == 1 ? q.Mult1 : _multNumber == 2 ? q.Mult2 : q.Mult3).Split('/').Select(m => m + "|" + (perBand ? q.Band : string.Empty))));
            List<CustomMult> list = _cdata.activeContest.CustomMultList.Values.ToList();
            int width = list.Select(m => m.MultKey.Length + 1 + (m.MultName == m.MultKey ? 0 : m.MultName.Length + 1) + m.MultGroup.Length).DefaultIfEmpty(0).Max() + 1;
            if (perBand)
                yield return new Line(string.Empty.PadRight(width) + string.Concat(bands.Select(b => b.PadLeft(5))));
            foreach (CustomMult m in list)
            {
                string name = string.Join(" ", new[] { m.MultKey, m.MultName == m.MultKey ? string.Empty : m.MultName, m.MultGroup }.Where(s => s != string.Empty));
                string[] marks = bands.Select(b => worked.Contains(m.MultKey + "|" + b) ? "X" : "-").ToArray();
                yield return new Line(name.PadRight(width) + string.Concat(marks.Select(x => x.PadLeft(5))), marks.Contains("X") ? "Worked" : "Text");
            }
        }
    }
}
