/*
 * Per-band record of a frequency with QSO and multiplier counts.
 */
namespace DXLog.net
{
    class RateBandFreq
    {
        public string Band;
        public decimal Frequency;
        public int QSOCount = 0;
        public int MultQSO = 0;
    }
}
