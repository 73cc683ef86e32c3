// Stand-in for SDRSharp.SpyClient, the client library of a SpyServer SDR server, which no package
// registry serves. No SpyServer and no receiver exist here, so this stand-in plays both: its
// "receiver" hears one carrier at TestSignal_Hz over a little noise. While streaming it builds an
// IQ frame at the display bandwidth around DisplayCenterFrequency ten times a second, runs it
// through the spectrum pipeline (Hanning window, Utils.Transform FFT and dB, FFTOffsetDB added)
// and hands the slice the source asked for (FFT_data_start_indx, FFT_data_length) to the callback.
using System;
using System.Threading;
using DralaZa.SpectrumSource;
using Utils;

namespace SDRSharp
{
    public enum StreamingMode
    {
        STREAM_MODE_IQ_ONLY,
        STREAM_MODE_FFT_ONLY,
        STREAM_MODE_FFT_IQ
    }

    public unsafe class SpyClient : IDisposable
    {
        /// <summary>
        /// The frequency (Hz) of the one carrier the stand-in receiver hears.
        /// </summary>
        public static long TestSignal_Hz = 14025000;

        private readonly ISpectrumSource _source;
        private FFTByteSamplesAvailableDelegate _callback;
        private Thread _thread;
        private volatile bool _streaming;
        private readonly Random _noise = new Random(1);

        public SpyClient(ISpectrumSource source)
        {
            _source = source;
        }

        public bool IsConnected { get; private set; }
        public bool IsStarted => _streaming;
        public bool CanControl => IsConnected;
        public string DeviceName => "SpyServer stand-in";
        public uint DeviceSerial => 1;
        public int MaximumBandwidth => 2000000;
        public int DisplayPixels => 1024;
        public int DisplayDecimationStageCount { get; set; }
        public int DisplayBandwidth => MaximumBandwidth >> DisplayDecimationStageCount;
        public int DisplayCenterFrequency { get; set; }
        public int FFTOffsetDB { get; set; }
        public int FFTRangeDB { get; set; } = 127;
        public int Gain { get; set; }
        public bool OptimizePropertyChanges { get; set; }
        public StreamingMode StreamingModeProperty { get; set; }
        public int FFT_lowfreq_Hz { get; set; }
        public int FFT_highfreq_Hz { get; set; }
        public int FFT_data_start_indx { get; set; }
        public int FFT_data_length { get; set; }
        public bool FFT_reverse { get; set; }

        public void Connect(string host, int port)
        {
            if (string.IsNullOrEmpty(host) || port <= 0 || port > 65535)
                throw new ArgumentException("No SpyServer address " + host + ":" + port);
            IsConnected = true;
        }

        public void Disconnect()
        {
            StopStreaming();
            IsConnected = false;
        }

        public void SetFFTStreamCallback(FFTByteSamplesAvailableDelegate callback)
        {
            _callback = callback;
        }

        public void StartStreaming()
        {
            if (!IsConnected || _streaming)
                return;
            _streaming = true;
            _thread = new Thread(StreamLoop) { IsBackground = true, Name = "SpyClient stand-in" };
            _thread.Start();
        }

        public void StopStreaming()
        {
            _streaming = false;
            if (_thread != null && _thread != Thread.CurrentThread)
                _thread.Join();
            _thread = null;
        }

        public void Dispose()
        {
            Disconnect();
        }

        private void StreamLoop()
        {
            int n = DisplayPixels;
            using (UnsafeBuffer iq = UnsafeBuffer.Create(n, sizeof(Complex)))
            using (UnsafeBuffer bytes = UnsafeBuffer.Create(n, 1))
            using (Hanning window = new Hanning(n, true))
            {
                Complex* iqPtr = (Complex*)(void*)iq;
                byte* bytePtr = (byte*)(void*)bytes;
                while (_streaming)
                {
                    // the carrier as the receiver sees it, mixed down by the display centre
                    double step = 2 * Math.PI * (TestSignal_Hz - DisplayCenterFrequency) / DisplayBandwidth;
                    for (int i = 0; i < n; i++)
                    {
                        iqPtr[i].Real = 0.5 * Math.Cos(step * i) + 0.001 * (_noise.NextDouble() - 0.5);
                        iqPtr[i].Imag = 0.5 * Math.Sin(step * i) + 0.001 * (_noise.NextDouble() - 0.5);
                    }
                    window.Apply(iqPtr);
                    Transform.FFT(iqPtr, n);
                    double* db = (double*)iqPtr;
                    Transform.PowerDB(db, iqPtr, n);
                    for (int i = 0; i < n; i++)
                        db[i] += FFTOffsetDB;
                    Transform.PowerDBtoByteSpectrum(db, bytePtr, n, null);
                    int start = FFT_data_start_indx, length = FFT_data_length;
                    if (start >= 0 && length > 0 && start + length <= n)
                        _callback?.Invoke(_source, bytePtr, start, length, FFT_lowfreq_Hz, FFT_highfreq_Hz, FFT_reverse);
                    Thread.Sleep(100);
                }
            }
        }
    }
}
