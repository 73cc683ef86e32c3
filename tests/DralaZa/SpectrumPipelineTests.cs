using System;
using DralaZa.SpectrumSource;
using Utils;
using Xunit;

namespace Tests.DralaZa
{
    /// <summary>
    /// The rules the SDR sources' spectrum rests on: FFT and dB order, window shapes, the AGC and
    /// the dB to byte scale.
    /// </summary>
    public unsafe class SpectrumPipelineTests
    {
        [Theory]
        [InlineData(64, 5)]
        [InlineData(64, -7)]
        [InlineData(1024, 300)]
        public void ToneLandsInItsBinWithDCInTheMiddle(int n, int k)
        {
            using (UnsafeBuffer buf = UnsafeBuffer.Create(n, sizeof(Complex)))
            {
                Complex* c = (Complex*)(void*)buf;
                for (int i = 0; i < n; i++)
                {
                    c[i].Real = Math.Cos(2 * Math.PI * k * i / n);
                    c[i].Imag = Math.Sin(2 * Math.PI * k * i / n);
                }
                Transform.FFT(c, n);
                Assert.Equal(n, c[(k + n) % n].Real, 6);
                Assert.Equal(0, c[(k + n + 1) % n].Real, 6);

                double* db = (double*)c;
                Transform.PowerDB(db, c, n);
                int peak = 0;
                for (int i = 1; i < n; i++)
                    if (db[i] > db[peak]) peak = i;
                Assert.Equal(n / 2 + k, peak);
                Assert.Equal(20 * Math.Log10(n), db[peak], 6);
                Assert.Equal(-200, db[(peak + 1) % n]);
            }
        }

        [Fact]
        public void WindowShapes()
        {
            double* x = stackalloc double[100];
            using (var hanning = new Hanning(9))
            {
                Fill(x, 9, 1);
                hanning.Apply(x);
                Assert.Equal(0, x[0], 9);
                Assert.Equal(0.5, x[2], 9);
                Assert.Equal(1, x[4], 9);
                Assert.Equal(0, x[8], 9);
            }
            using (var welch = new Welch(5, true))
            {
                Fill(x, 5, 1);
                welch.Apply(x);
                Assert.Equal(new[] { 0, 0.3, 0.4, 0.3, 0 }, new[] { x[0], x[1], x[2], x[3], x[4] }, new Near());
                Assert.True(welch.IsNormalized);
            }
            using (var tukey = new Tukey(100, 0.5))
            {
                Fill(x, 100, 1);
                tukey.Apply(x);
                Assert.Equal(0, x[0], 9);
                Assert.True(x[25] < 1);
                Assert.Equal(1, x[26], 9);
                Assert.Equal(1, x[73], 9);
                Assert.True(x[74] < 1);
            }
        }

        [Fact]
        public void StdDevAGCTakesTargetThenFollowsLevelSlowlyUpAndHalfWayDown()
        {
            var agc = new StdDevAGC(0, 2);
            double* x = stackalloc double[4];
            // level -10, spread 1: the first call lands on the target mean 0 and spread 2
            Set(x, -10);
            agc.DoAGC(x, 4);
            Assert.Equal(new[] { -2.0, 2, -2, 2 }, new[] { x[0], x[1], x[2], x[3] }, new Near());
            // the level falls to -18: the offset wants 18 but moves 1/8 of the way from 10, to 11
            Set(x, -18);
            agc.DoAGC(x, 4);
            Assert.Equal(-18 + 11, (x[0] + x[1]) / 2, 9);
            Assert.Equal(4, x[1] - x[0], 9);
            // the level rises to -3: the offset wants 3 and moves half way from 11, to 7
            Set(x, -3);
            agc.DoAGC(x, 4);
            Assert.Equal(-3 + 7, (x[0] + x[1]) / 2, 9);
        }

        [Theory]
        [InlineData(-300, 0)]
        [InlineData(-128, 0)]
        [InlineData(0, 128)]
        [InlineData(50.6, 178)]
        [InlineData(127, 255)]
        [InlineData(400, 255)]
        public void DBBecomeBytesAround128(double db, int expected)
        {
            double* d = stackalloc double[2];
            byte* b = stackalloc byte[2];
            d[0] = db;
            d[1] = -300;
            Transform.PowerDBtoByteSpectrum(d, b, 2, null);
            Assert.Equal(expected, b[0]);
            d[0] = db;
            Transform.PowerDBtoByteSpectrum(d, b, 2, null, true);
            Assert.Equal(expected, b[1]);
        }

        [Fact]
        public void ByteSpectrumGoesThroughTheAGC()
        {
            double* d = stackalloc double[4];
            byte* b = stackalloc byte[4];
            Set(d, -100);
            Transform.PowerDBtoByteSpectrum(d, b, 4, new StdDevAGC(-40, 10));
            // spread 10 around the target mean -40, then 128 added
            Assert.Equal(new byte[] { 78, 98, 78, 98 }, new[] { b[0], b[1], b[2], b[3] });
        }

        static void Fill(double* x, int n, double v)
        {
            for (int i = 0; i < n; i++) x[i] = v;
        }

        // mean m, standard deviation 1
        static void Set(double* x, double m)
        {
            x[0] = m - 1; x[1] = m + 1; x[2] = m - 1; x[3] = m + 1;
        }

        class Near : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-9;
            public int GetHashCode(double a) => 0;
        }
    }
}
