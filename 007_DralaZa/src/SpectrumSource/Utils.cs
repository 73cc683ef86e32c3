using System;
using System.Runtime.InteropServices;
using DralaZa.SpectrumSource;

namespace Utils
{
    /// <summary>
    /// A block of unmanaged memory for the sample and spectrum buffers, so that the native
    /// callbacks and the FFT can work on it through pointers. Length counts elements, not bytes.
    /// </summary>
    public unsafe sealed class UnsafeBuffer : IDisposable
    {
        private IntPtr _memory;
        private void* _ptr;
        private readonly int _length;

        private UnsafeBuffer(int length, int elementSize, bool aligned)
        {
            // An aligned buffer starts on a 16 byte boundary, so the block is 15 bytes longer.
            int bytes = length * elementSize;
            _memory = Marshal.AllocHGlobal(bytes + (aligned ? 15 : 0));
            long start = (long)_memory;
            if (aligned)
                start = (start + 15) & ~15L;
            _ptr = (void*)start;
            _length = length;
            // Buffers start out zeroed.
            byte* p = (byte*)_ptr;
            for (int i = 0; i < bytes; i++)
                p[i] = 0;
        }

        public static UnsafeBuffer Create(int length, int elementSize, bool aligned = false)
        {
            return new UnsafeBuffer(length, elementSize, aligned);
        }

        public int Length => _length;

        public static implicit operator void*(UnsafeBuffer buffer)
        {
            return buffer._ptr;
        }

        public void Dispose()
        {
            if (_memory != IntPtr.Zero)
                Marshal.FreeHGlobal(_memory);
            _memory = IntPtr.Zero;
            _ptr = null;
            GC.SuppressFinalize(this);
        }

        ~UnsafeBuffer()
        {
            Dispose();
        }
    }

    public static class Trig
    {
        public static double Cos(double angle)
        {
            return Math.Cos(angle);
        }
    }

    /// <summary>
    /// The spectrum pipeline: FFT of a windowed IQ frame, power in dB, and dB to display bytes.
    /// </summary>
    public static unsafe class Transform
    {
        public static bool IsPowerOfTwo(int x)
        {
            return x > 0 && (x & (x - 1)) == 0;
        }

        /// <summary>
        /// Forward FFT in place (radix 2, length a power of two). Bin k holds frequency k/length of
        /// the sample rate; bins above length/2 are the negative frequencies.
        /// </summary>
        public static void FFT(Complex* buffer, int length)
        {
            if (length < 2)
                return;
            // bit reversed order
            for (int i = 1, j = 0; i < length; i++)
            {
                int bit = length >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                    j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    Complex t = buffer[i];
                    buffer[i] = buffer[j];
                    buffer[j] = t;
                }
            }
            // butterflies
            for (int size = 2; size <= length; size <<= 1)
            {
                double angle = -2 * Math.PI / size;
                double wr = Math.Cos(angle), wi = Math.Sin(angle);
                int half = size >> 1;
                for (int start = 0; start < length; start += size)
                {
                    double cr = 1, ci = 0;
                    for (int k = 0; k < half; k++)
                    {
                        Complex* a = buffer + start + k;
                        Complex* b = a + half;
                        double tr = b->Real * cr - b->Imag * ci;
                        double ti = b->Real * ci + b->Imag * cr;
                        b->Real = a->Real - tr;
                        b->Imag = a->Imag - ti;
                        a->Real += tr;
                        a->Imag += ti;
                        double nr = cr * wr - ci * wi;
                        ci = cr * wi + ci * wr;
                        cr = nr;
                    }
                }
            }
        }

        /// <summary>
        /// Power of each bin in dB, 10*log10(re^2 + im^2), ordered from the lowest frequency up:
        /// the negative frequencies first, so DC lands at length/2. dest may be the same memory as
        /// src (the callers reuse the complex buffer as double*). Empty bins give -200 dB.
        /// </summary>
        public static void PowerDB(double* dest, Complex* src, int length)
        {
            // dest[i] overlaps src[i/2] at most, which has been read already.
            for (int i = 0; i < length; i++)
            {
                double p = src[i].Real * src[i].Real + src[i].Imag * src[i].Imag;
                dest[i] = p > 1e-20 ? 10.0 * Math.Log10(p) : -200.0;
            }
            int half = length / 2;
            for (int i = 0; i < half; i++)
            {
                double t = dest[i];
                dest[i] = dest[i + half];
                dest[i + half] = t;
            }
        }

        /// <summary>
        /// Turns dB values into display bytes: the AGC (if any) rescales them in place first, then
        /// 0 dB becomes 128, one step per dB, clipped to 0..255. With reverse the bytes come out in
        /// the opposite order.
        /// </summary>
        public static void PowerDBtoByteSpectrum(double* db, byte* dest, int length, AGC agc, bool reverse = false)
        {
            agc?.DoAGC(db, length);
            for (int i = 0; i < length; i++)
            {
                double v = db[i] + 128.0;
                byte b = v <= 0 ? (byte)0 : v >= 255 ? (byte)255 : (byte)v;
                dest[reverse ? length - 1 - i : i] = b;
            }
        }
    }
}
