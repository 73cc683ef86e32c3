using System;
using System.Collections;
using System.Windows.Forms;

namespace DralaZa.SpectrumSource
{
    /// <summary>
    /// Delivers one byte spectrum: data[start] up to data[start + length - 1] cover low_Hz to
    /// hi_Hz, one byte per bin, 0 the weakest and 255 the strongest. With reverse set the bins run
    /// from hi_Hz down to low_Hz. The buffer is valid only during the call.
    /// </summary>
    public unsafe delegate void FFTByteSamplesAvailableDelegate(ISpectrumSource source, byte* data, int start, int length, long low_Hz, long hi_Hz, bool reverse);

    /// <summary>
    /// The device runs at another sample rate (Hz) than the one asked for.
    /// </summary>
    public delegate void SampleRateChangedDelegate(int rate_Hz);

    /// <summary>
    /// The device's local oscillator moved to this frequency (Hz).
    /// </summary>
    public delegate void LOFrequencyChangedDelegate(int lo_Hz);

    public delegate void LOFrequencyChangeAcceptedDelegate();

    public delegate void ProhibitLOChangesDelegate();

    /// <summary>
    /// Where a receiver puts its local oscillator relative to the displayed range.
    /// </summary>
    public enum DeviceLO
    {
        BELOWLOW,
        LOW,
        CENTER,
        HIGH,
        ABOVEHIGH,
        VFO
    }

    /// <summary>
    /// One IQ sample, or one FFT bin.
    /// </summary>
    public struct Complex
    {
        public double Real;
        public double Imag;
    }

    /// <summary>
    /// A device that feeds the band map with spectra. Open binds it to the radio and its settings
    /// (the keys carry the VFO number as suffix), Start hands over the callback, and each
    /// SpectrumRequest tells it which range the band map shows.
    /// </summary>
    public interface ISpectrumSource : IDisposable
    {
        bool Open(Hashtable configInfo, CATCommon radio, int vfo);
        bool Start(FFTByteSamplesAvailableDelegate callback);
        void Stop();
        void Close();
        bool SpectrumRequest(long low_Hz, long hi_Hz, long vfo_Hz, int if_Hz, int bins);

        bool IsOpened { get; }
        bool IsStarted { get; }
        string DeviceName { get; }
        long VFO_Hz { get; set; }
        bool ListensIF { get; set; }
        int IFfreq_Hz { get; set; }

        void Setup(Hashtable radioConfig, CATCommon radio, int vfo);
        void ShowSettingGUI(IWin32Window parent);
        void HideSettingGUI();
    }
}
