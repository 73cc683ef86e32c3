using System;
using NAudio.Wave;

namespace DralaZa
{
    /// <summary>
    /// The sidetone source: a continuous sine wave in 32-bit float samples. It gives silence until
    /// AudioON is called; Speaker then switches the tone by the volume of the channel it feeds.
    /// </summary>
    public class SineWaveProvider32 : WaveProvider32
    {
        public float Frequency = 600;
        public float Amplitude = 0.25f;

        private bool _audioOn;
        private long _sample;

        public void AudioON()
        {
            _audioOn = true;
        }

        public override int Read(float[] buffer, int offset, int sampleCount)
        {
            int sampleRate = WaveFormat.SampleRate;
            int channels = WaveFormat.Channels;

            // The phase runs on across calls, so consecutive buffers join without a click.
            for (int n = 0; n < sampleCount; n += channels)
            {
                float value = _audioOn ? (float)(Amplitude * Math.Sin(2 * Math.PI * Frequency * _sample / sampleRate)) : 0f;
                for (int c = 0; c < channels && n + c < sampleCount; c++)
                    buffer[offset + n + c] = value;
                _sample = (_sample + 1) % sampleRate;
            }

            return sampleCount;
        }
    }
}
