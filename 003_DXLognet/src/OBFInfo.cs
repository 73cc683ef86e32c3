/*
 * Plain container of public count and average fields, each starting at zero with TITLE empty;
 * nothing here computes them.
 */
namespace DXLog.net
{
    public class OBFInfo
    {
        public string TITLE = string.Empty;
        public int HOUR = 0;
        public int QSO = 0;
        public int QSONODUPES = 0;
        public int DUPES = 0;
        public int MULT = 0;
        public int QSOPOINTS = 0;
        public int POINTS = 0;
        public double AVGPTS = 0;
        public int KILOMETERS = 0;
        public double AVGKM = 0;
    }
}
