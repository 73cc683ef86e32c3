/*
 * Serves as the network base that model classes extend by overriding DeviceName. As written, Open,
 * Start and SpectrumRequest return false, while Stop, Close, Setup, the GUI methods and Dispose do
 * nothing. Only GainFactor and OffsetDB keep set values, through backing fields.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Collections;

namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceIcomLAN : ISpectrumSource, IDisposable
    {
        private double _gainFactor = 0;
        private int _offsetDB = 0;

        public SpectrumSourceIcomLAN()
        {
        }

        public bool Open(Hashtable configInfo, CATCommon radio, int vfo)
        {
            return false;
        }

        public bool Start(FFTByteSamplesAvailableDelegate callback)
        {
            return false;
        }

        public void Stop()
        {
        }

        public void Close()
        {
        }

        public bool SpectrumRequest(long low_Hz, long hi_Hz, long vfo_Hz, int if_Hz, int bins)
        {
            return false;
        }

        /// <summary>
        /// These are get-only and never assigned in this class, so they read as false and zero.
        /// </summary>
        public bool IsOpened { get; }
        public bool IsStarted { get; }
        public double GainFactor { get => _gainFactor; set => _gainFactor = value; }
        public int OffsetDB { get => _offsetDB; set => _offsetDB = value; }
        public uint FFTBandwidth_Hz { get; }
        public uint FFTCenterFrequency_Hz { get; }
        public int FFTBufferLength { get; set; }
        public long VFO_Hz { get; set; }
        public bool ListensIF { get; set; }
        public int IFfreq_Hz { get; set; }
        public int IFoffset_Hz { get; set; }
        /// <summary>
        /// Virtual so each model subclass replaces this fallback name with its own SpectrumID.
        /// </summary>
        public virtual string DeviceName => "ICOM UDP";
        public void Setup(Hashtable radioConfig, CATCommon radio, int vfo)
        {
        }

        public void ShowSettingGUI(IWin32Window parent)
        {
        }

        public void HideSettingGUI()
        {
        }

        public void Dispose()
        {
        }
    }
}
