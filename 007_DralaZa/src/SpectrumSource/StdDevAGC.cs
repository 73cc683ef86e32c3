/*
 * Normalises a block of dB values toward a target mean and standard deviation, in place. Each call
 * measures the block's mean and spread and derives an offset and a gain. It then blends these with
 * the values from the previous call, so the correction changes gradually across calls until reset
 * restarts it.
 */
using System;

namespace DralaZa.SpectrumSource
{
    public unsafe class StdDevAGC : AGC
    {
        double _target_mean;
        double _target_sdev;

        /// <summary>
        /// A change that raises offset or gain moves 1/8 of the way per call; a change that lowers
        /// them moves half the way.
        /// </summary>
        double _decreaseRate = 0.125;
        double _increaseRate = 0.5;

        double _prev_offset;
        double _prev_gain;

        ulong _calls;

        public void reset()
        {
            _calls = 0;
        }

        public StdDevAGC(double targetMean, double targetSdev)
        {
            _target_mean = targetMean;
            _target_sdev = targetSdev;
        }

        public StdDevAGC() : this(0, 1) { }

        public double TargetMean { get => _target_mean; set => _target_mean = value; }
        public double TargetSdev { get => _target_sdev; set => _target_sdev = value; }

        public override void DoAGC(double* dbPtr, int len, int start = 0)
        {
            // signals are in dB
            double min = double.MaxValue;
            double max = double.MinValue;
            double mean = 0;
            double meansqr = 0;
            double sdev;

            double offset;
            double gain;
            int i;

            for (i = start; i < len; i++)
            {
                if (dbPtr[i] > max)
                    max = dbPtr[i];
                if (dbPtr[i] < min)
                    min = dbPtr[i];
                mean += dbPtr[i];
                meansqr += dbPtr[i] * dbPtr[i];
            }
            // Divides by the count of entries from start to len; an empty range gives NaN.
            mean /= (len - start);
            meansqr /= (len - start);
            // Rounding can push meansqr - mean*mean slightly below zero, so it is held at zero.
            sdev = Math.Sqrt(Math.Max(0, meansqr - mean * mean));

            offset = _target_mean - mean;
            gain = (sdev == 0) ? 1  : (_target_sdev / sdev);

            // Example: a previous gain of 1 and a new gain of 3 give 1 + 2 × 0.125 = 1.25; the
            // first call after reset uses the raw values.
            if (_calls > 0)
            {
                if (offset > _prev_offset)
                {
                    offset = _prev_offset + (offset - _prev_offset) * _decreaseRate;
                }
                else
                {
                    offset = _prev_offset + (offset - _prev_offset) * _increaseRate;
                }
                if (gain > _prev_gain)
                {
                    gain = _prev_gain + (gain - _prev_gain) * _decreaseRate;
                }
                else
                {
                    gain = _prev_gain + (gain - _prev_gain) * _increaseRate;
                }
            }
            // Scales the spread about the measured mean, then shifts it. With target mean 0 and
            // sdev 1, a block with mean -80 and sdev 10 gives offset 80 and gain 0.1, so -70
            // becomes 1 on a first call.
            for (i = 0; i < len; i++)
                dbPtr[i] = ((dbPtr[i] - mean) * gain) + mean + offset;

            _prev_offset = offset;
            _prev_gain = gain;
            _calls++;
        }
    }
}
