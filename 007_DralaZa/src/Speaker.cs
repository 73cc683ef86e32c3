/*
 * Keeps an output device running from construction, playing SineWaveProvider32 set to 44100 Hz
 * mono. Sound is switched on or off only through the SampleChannel volume, so keying never
 * restarts the device. Every failure is swallowed, so after a failed setup each method quietly
 * does nothing.
 */
using NAudio.Wave;

namespace DralaZa
{
    public class Speaker
    {
        private WaveOut waveOut;
        // Sine wave parameters
        private SineWaveProvider32 sineWaveProvider;
        private NAudio.Wave.SampleProviders.SampleChannel sc;

        public Speaker()
        {
            try
            {
                sineWaveProvider = new SineWaveProvider32();

                sineWaveProvider.SetWaveFormat(44100, 1);
                sineWaveProvider.AudioON();

                sc = new NAudio.Wave.SampleProviders.SampleChannel(sineWaveProvider);

                // Starts silent. SpeakerOn raises the volume to full.
                sc.Volume = 0;
                waveOut = new WaveOut();
                waveOut.NumberOfBuffers = 4;
                // A few small buffers keep total latency low, so the tone follows keying closely.
                waveOut.DesiredLatency = 20;
                waveOut.Init(new NAudio.Wave.SampleProviders.SampleToWaveProvider(sc));
                waveOut.Play();
            }
            catch { }
        }

        public void SpeakerOn()
        {
            try
            {
                if (waveOut != null)
                    sc.Volume = 1.0f;
            }
            catch { }
        }

        public void SpeakerOff()
        {
            try
            {
                // If setup failed, sc is null here and the resulting exception is swallowed.
                sc.Volume = 0f;
            }
            catch { }
        }

        public void Close()
        {
            try
            {
                if (waveOut != null)
                    waveOut.Stop();
            }
            catch { }
        }
    }
}
