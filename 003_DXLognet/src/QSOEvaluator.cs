/*
 * Plain holder for a points total and a multiplier count, both starting at zero.
 */
namespace DXLog.net
{
    public class QSOEvaluator
    {
        public int   Points = 0;
        public int   Multipliers = 0;
    }
}
