using System;
using System.Collections;
using System.IO;
using System.Threading;
using DralaZa;
using DralaZa.SpectrumSource;
using Microsoft.Win32;
using Xunit;

namespace Tests.DralaZa
{
    /// <summary>
    /// The band map's spectrum sources, each driven as the main program drives them: Open with the
    /// radio's settings, Start with a callback, SpectrumRequest with the shown range.
    /// </summary>
    public unsafe class SpectrumSourceTests
    {
        const long Low = 14000000, High = 14050000, Vfo = 14020000, Signal = 14025000;

        /// <summary>
        /// Keeps the first spectrum a source delivers.
        /// </summary>
        internal class Capture
        {
            public readonly ManualResetEventSlim Got = new ManualResetEventSlim();
            // the spectra to let pass first: a device may build one while a request is applied
            public int Skip;
            public byte[] Data;
            public long Low, High;
            public bool Reverse;

            public void OnSpectrum(ISpectrumSource source, byte* data, int start, int length, long low_Hz, long hi_Hz, bool reverse)
            {
                if (Got.IsSet || Skip-- > 0) return;
                Data = new byte[length];
                for (int i = 0; i < length; i++) Data[i] = data[start + i];
                Low = low_Hz; High = hi_Hz; Reverse = reverse;
                Got.Set();
            }

            /// <summary>
            /// The middle of the longest run of the highest value (a strong carrier can clip at
            /// 255 over several bins).
            /// </summary>
            public int Peak()
            {
                byte max = 0;
                foreach (byte b in Data) max = Math.Max(max, b);
                int best = 0, bestRun = 0;
                for (int i = 0; i < Data.Length; i++)
                {
                    int run = 0;
                    while (i + run < Data.Length && Data[i + run] == max) run++;
                    if (run > bestRun) { best = i + run / 2; bestRun = run; }
                    i += run;
                }
                return best;
            }

            /// <summary>
            /// The bin of a frequency in the delivered spectrum.
            /// </summary>
            public double BinOf(long hz) => (double)(hz - Low) * Data.Length / (High - Low);
        }

        static string StubPath(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

        void AssertSignalPeak(ISpectrumSource source, Hashtable config)
        {
            var capture = new Capture { Skip = 2 };
            try
            {
                Assert.True(source.Open(config, new CATCommon(), 1));
                Assert.True(source.Start(capture.OnSpectrum));
                // the first requests may come before the device runs, as from the band map
                for (int i = 0; i < 50 && !capture.Got.IsSet; i++)
                {
                    source.SpectrumRequest(Low, High, Vfo, 0, 512);
                    capture.Got.Wait(100);
                }
                Assert.True(capture.Got.IsSet, "no spectrum from " + source.DeviceName);
                Assert.Equal(Low, capture.Low);
                Assert.Equal(High, capture.High);
                Assert.False(capture.Reverse);
                Assert.InRange(capture.Data.Length, 400, 1100);
                Assert.InRange(capture.Peak(), capture.BinOf(Signal) - 2, capture.BinOf(Signal) + 2);
                // the carrier stands well above the noise
                Assert.True(capture.Data[capture.Peak()] > capture.Data[10] + 40);
            }
            finally
            {
                source.Stop();
                source.Close();
            }
        }

        [Fact]
        public void SpyServerSpectrumShowsTheCarrier()
        {
            var config = new Hashtable
            {
                { "Spectrum_SpyServer_StartSS1", "false" },
                { "Spectrum_SpyServer_IPaddr1", "127.0.0.1" },
                { "Spectrum_SpyServer_port1", "5555" },
            };
            using (var source = new SpectrumSourceSpyServer())
                AssertSignalPeak(source, config);
        }

        [Fact]
        public void SDRPlaySpectrumShowsTheCarrier()
        {
            // the SDRplay service's installation entry, pointing at the API stand-in
            const string key = @"SOFTWARE\WOW6432Node\SDRPlay\Service\API";
            using (var api = Registry.LocalMachine.CreateSubKey(key))
            {
                api.SetValue("Install_Dir", AppDomain.CurrentDomain.BaseDirectory);
                api.SetValue("Version", "3.15");
            }
            try
            {
                using (var source = new SpectrumSourceSDRPlayService())
                    AssertSignalPeak(source, new Hashtable());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\SDRPlay");
            }
        }

        [Fact]
        public void ExtIOSpectrumShowsTheCarrier()
        {
            var config = new Hashtable { { "Spectrum_ExtIO_DLLFilename1", StubPath("extio_stub.so") } };
            using (var source = new SpectrumSourceExtIO())
                AssertSignalPeak(source, config);
        }
    }
}
