namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceSettings
    {
        /// <summary>
        /// Band limits and tuning values, all in Hz.
        /// </summary>
        public long 
            lo_Hz,          //defines display band limits
            hi_Hz,
            listen_Hz,
            offset_Hz;

        public int bins;    //defines size of fft being done to get spectrum data

        public bool reverse;

        public AGC agc = null;

        public bool valid;
    }
}
