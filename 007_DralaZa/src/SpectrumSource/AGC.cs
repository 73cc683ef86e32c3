/*
 * Abstract base for in-place gain control over a buffer of doubles.
 */
namespace DralaZa.SpectrumSource
{
    public abstract unsafe class AGC
    {
        public abstract void DoAGC(double* dbPtr, int len, int start = 0);
    }
}
