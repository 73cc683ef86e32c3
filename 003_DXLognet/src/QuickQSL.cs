namespace DXLog.net
{
    /// <summary>
    /// Settings of the intelligent quick QSL (FrmQuickQSL): adaptive by rate and time, or fixed
    /// every NumFixed QSOs, and the short and long TU messages per mode.
    /// </summary>
    public class QuickQSL
    {
        public bool EnableAdaptive = false;
        public bool EnableFixed = false;
        public int NumFixed = 5;
        public int QSONum = 5;
        public int[] QQSL_Rates = new int[] { 10, 60, 100, 150, 200, 250 };
        public int[] QQSL_Times = new int[] { 30, 60, 60, 90, 90, 120 };
        public int[] QQSL_QSOS = new int[] { 1, 3, 5, 7, 9, 11 };
        public string CWShortMsg = "TU";
        public string CWLongMsg = "TU $MYCALL";
        public string SSBShortMsg = string.Empty;
        public string SSBLongMsg = string.Empty;
        public string DigitalShortMsg = "TU";
        public string DigitalLongMsg = "TU $MYCALL";
    }
}
