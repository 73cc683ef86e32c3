using System;
using System.Collections;
using System.IO;
using System.Threading;
using DralaZa;
using DralaZa.CATTRX;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
                Assert.True(source.Open(config, new CAT_KENWOOD(null), 1));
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

        static bool Sent(FakeRadio radio, params byte[] bytes)
        {
            byte[] got = radio.Received;
            for (int i = 0; i + bytes.Length <= got.Length; i++)
                if (got.Skip(i).Take(bytes.Length).SequenceEqual(bytes))
                    return true;
            return false;
        }

        static byte[] Civ(params byte[] body) => new byte[] { 0xFE, 0xFE, 0xE0, 0x94, 0x27, 0x00, 0x00 }.Concat(body).Concat(new byte[] { 0xFD }).ToArray();

        [Fact]
        public void IcomScopeSweepBecomesTheShownSpectrum()
        {
            using (var radio = FakeRadio.Serial())
            {
                // the radio confirms each command (FB), which lets the driver send the next one
                radio.Reply = d => d.Where(b => b == 0xFD).SelectMany(b => new byte[] { 0xFE, 0xFE, 0xE0, 0x94, 0xFB, 0xFD }).ToArray();
                var main = new COMMain(radio.Config("ICOM IC-7300", new Hashtable
                {
                    { "SpectrumType", "ICOM IC-7300" },
                    { "Spectrum_ICOM_CenteredMode1", "true" },
                }));
                try
                {
                    ISpectrumSource spectrum = main._spectrum1Object;
                    Assert.IsType<SpectrumSourceIcomIC7300>(spectrum);
                    var capture = new Capture();
                    Assert.True(spectrum.Start(capture.OnSpectrum));
                    // centred scope, waveform output on
                    Assert.True(FakeRadio.WaitFor(() => Sent(radio, 0x27, 0x14, 0x00, 0x00, 0xFD) && Sent(radio, 0x27, 0x11, 0x01, 0xFD)));
                    Assert.True(spectrum.SpectrumRequest(14010000, 14040000, 14025000, 0, 512));
                    // 30 kHz shown: the radio's span becomes +-25 kHz
                    Assert.True(FakeRadio.WaitFor(() => Sent(radio, 0x27, 0x15, 0x00, 0x00, 0x50, 0x02, 0x00, 0x00, 0xFD)));

                    // one sweep of 475 points over 14.000-14.050 MHz, a carrier at 14.030 MHz
                    byte[] sweep = Enumerable.Repeat((byte)20, 475).ToArray();
                    sweep[285] = 160;
                    // segment 1: centre 14.025 MHz, half span 25 kHz (BCD, lowest byte first)
                    radio.Send(Civ(0x01, 0x11, 0x00, 0x00, 0x50, 0x02, 0x14, 0x00, 0x00, 0x50, 0x02, 0x00, 0x00, 0x00));
                    for (int seg = 2; seg <= 11; seg++)
                        radio.Send(Civ(new byte[] { (byte)(seg / 10 * 16 + seg % 10), 0x11 }.Concat(sweep.Skip((seg - 2) * 50).Take(50)).ToArray()));

                    Assert.True(capture.Got.Wait(3000));
                    Assert.Equal(14010000, capture.Low);
                    Assert.Equal(14040000, capture.High);
                    // 30 kHz of a 50 kHz sweep of 475 points
                    Assert.Equal(285, capture.Data.Length);
                    Assert.Equal(190, capture.Peak());
                    Assert.Equal(255, capture.Data[190]);
                    Assert.Equal((byte)(255.0 * 20 / 160 + 0.5), capture.Data[10]);
                }
                finally
                {
                    main.ClosePorts();
                }
            }
        }

        [Fact]
        public void K4ScopeFramesOverItsSecondPortBecomeTheShownSpectrum()
        {
            // the radio's CAT port, and its scope port one above
            FakeRadio radio = null;
            TcpListener scope = null;
            for (int i = 0; i < 20 && scope == null; i++)
            {
                radio = FakeRadio.Tcp();
                try
                {
                    scope = new TcpListener(IPAddress.Loopback, radio.TcpPort + 1);
                    scope.Start();
                }
                catch (SocketException)
                {
                    scope = null;
                    radio.Dispose();
                }
            }
            var main = new COMMain(radio.Config("Elecraft K4", new Hashtable { { "SpectrumType", "Elecraft K4" } }));
            try
            {
                var accept = scope.AcceptTcpClientAsync();
                Assert.True(accept.Wait(3000));
                NetworkStream scopeStream = accept.Result.GetStream();
                ISpectrumSource spectrum = main._spectrum1Object;
                Assert.IsType<SpectrumSourceK4>(spectrum);
                var capture = new Capture();
                spectrum.Start(capture.OnSpectrum);
                Assert.True(spectrum.SpectrumRequest(14010000, 14040000, 14025000, 0, 512));
                // 30 kHz around the VFO: the 40 kHz span
                Assert.True(FakeRadio.WaitFor(() => radio.ReceivedText.Contains("#SPN36;")));

                // a frame: 2048 bins over 50 kHz around 14.025 MHz, reference level 100, a
                // carrier at 14.030 MHz
                byte[] frame = new byte[4162];
                new byte[] { 0xFF, 0xFE, 0x01, 0x00, 0x02, 0x00, 0x41 }.CopyTo(frame, 0);
                System.Text.Encoding.ASCII.GetBytes("050000" + "00014025000" + "00100").CopyTo(frame, 7);
                for (int bin = 0; bin < 2048; bin++)
                {
                    int level = bin == 1229 ? 900 : 150;
                    frame[64 + 2 * bin] = (byte)(level >> 8);
                    frame[65 + 2 * bin] = (byte)level;
                }
                // in two pieces, as TCP may deliver it
                scopeStream.Write(frame, 0, 1000);
                scopeStream.Flush();
                Thread.Sleep(50);
                scopeStream.Write(frame, 1000, frame.Length - 1000);

                Assert.True(capture.Got.Wait(3000));
                Assert.Equal(14010000, capture.Low);
                Assert.Equal(14040000, capture.High);
                Assert.Equal(1228, capture.Data.Length);
                Assert.InRange(capture.Peak(), capture.BinOf(14030000) - 2, capture.BinOf(14030000) + 2);
                Assert.Equal(255, capture.Data[capture.Peak()]);
                Assert.Equal(50 * 255 / 800, capture.Data[10]);
            }
            finally
            {
                main.ClosePorts();
                scope.Stop();
                radio.Dispose();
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
            // the port's SpyServer set to listen to the IF does not move the ExtIO device off RF
            var config = new Hashtable { { "Spectrum_ExtIO_DLLFilename1", StubPath("extio_stub.so") }, { "Spectrum_SpyServer_ListenRF1", "false" } };
            using (var source = new SpectrumSourceExtIO())
            {
                AssertSignalPeak(source, config);
                // stopped and started again, as when the band map's spectrum is switched on again
                AssertSignalPeak(source, config);
            }
        }
    }
}
