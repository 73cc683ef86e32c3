/*
 * Steps an integer gain_reduction setting according to the level of incoming samples. Each sample
 * updates a peak absolute value and a count of samples above AGC_DecreaseThreshold. Every
 * AGC_MinTime_ms samples the state is checked: gain_reduction rises by one when loud samples are
 * frequent and falls by one when the peak stays small. Whenever gain_needs_changing is set, a
 * check also queues AGC_gain_change on the default task scheduler.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DralaZa.SpectrumSource
{
    public unsafe class UtahAGC : AGC
    {
        private int gain_reduction = 30;
        private int agc_timer;
        private int agc_increase_timer;
        private int agc_decrease_timer;
        private int min_gain_reduction = 20;
        private int max_gain_reduction = 59;

        /// <summary>
        /// Example thresholds: a sample of magnitude 20000 exceeds 16384 and counts as loud, and a
        /// peak under 1024 counts as quiet.
        /// </summary>
        private int AGC_IncreaseThreshold = 1024;
        private int AGC_DecreaseThreshold = 32768 / 2;

        private int AGC_MinTime_ms = 500;
        private int AGC_IncreaseInterval_ms = 1000;
        private int AGC_DecreaseInterval_ms = 100;

        private double max_adc_abs = 0;
        int samples_count = 0;
        int adc_high_count = 0;
        int adc_high_count_threshold = 512;
        private bool gain_needs_changing;
        private int gainstep_inc = 1;
        private int gainstep_dec = 1;

        private void AGC_gain_change()
        {
        }



        public override void DoAGC(double* buf, int nsamples, int start = 0)
        {
            for (uint i = (uint)start; i < nsamples; i++)
            {
                samples_count++;

                // The three timers advance once per sample and are compared with the _ms settings
                // as sample counts.
                agc_timer++;                                // increment timer every sample
                agc_increase_timer++;                       // running all the time gain is too low
                agc_decrease_timer++;                       // running all the time gain is maxxed

                samples_count = 0;

                double val = buf[i];
                double abs_val = (val >= 0) ? val : -val;

                if (abs_val > max_adc_abs) max_adc_abs = abs_val;
                if (abs_val > AGC_DecreaseThreshold) adc_high_count++;

                if (agc_timer >= AGC_MinTime_ms)
                {
                    // Loud samples take priority. When more than 512 have been seen since the last
                    // rise and over 100 samples have passed since the last step, reduction rises,
                    // up to 59. If it is already at 59, the quieter branch is skipped as well.
                    if (agc_decrease_timer > AGC_DecreaseInterval_ms && adc_high_count > adc_high_count_threshold)
                    {
                        if (gain_reduction < max_gain_reduction)
                        {
                            gain_reduction += gainstep_inc;
                            gain_reduction = gain_reduction > max_gain_reduction ? max_gain_reduction : gain_reduction;
                            gain_needs_changing = true;
                            agc_increase_timer = 0;
                            agc_decrease_timer = 0;
                            adc_high_count = 0;
                            max_adc_abs = 0;
                        }
                    }
                    else if ((agc_increase_timer > AGC_IncreaseInterval_ms &&
                        max_adc_abs < AGC_IncreaseThreshold
                        && gain_reduction > min_gain_reduction)
                        )
                    {
                        // This is reached only after more than 1000 samples without a step and
                        // with the peak below 1024; reduction falls to no less than 20.
                        gain_reduction -= gainstep_dec;
                        gain_reduction = gain_reduction < min_gain_reduction ? min_gain_reduction : gain_reduction;
                        gain_needs_changing = true;
                        agc_increase_timer = 0;
                        agc_decrease_timer = 0;
                    }

                    agc_timer = 0;

                    if (gain_needs_changing)
                    {
                        System.Action actionH = new System.Action(AGC_gain_change);

                        Task.Factory.StartNew(
                            actionH,
                            CancellationToken.None,
                            TaskCreationOptions.PreferFairness,
                            TaskScheduler.Default);
                    }
                }
            }
        }
    }
}
