/*
 * Streams spectrum frames from an Elecraft K4 over a second TCP connection on the radio's
 * configured port plus one, while scope commands go through the radio's existing CAT link. Open
 * builds that connection and subscribes ReceiveData; Start installs the callback and sets running;
 * SpectrumRequest records the display range and chooses span commands. Incoming bytes are
 * assembled into fixed 4162-byte frames, and ProcessBuffer parses each frame header, cuts out the
 * bins that cover the last requested range and scales them to bytes for the callback. The range
 * fields and the last frame's center and sample rate are shared between these paths.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DralaZa.CATTRX;

namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceK4 : ISpectrumSource, IDisposable
    {
        CAT_ELECRAFT _radio;
        private string _ipAddr;
        private int _port;
        private COMPort _comPort;

        /// <summary>
        /// Frame rate sent to the radio in Open, replaced there by the per-VFO Spectrum_K4_FPS
        /// setting when present.
        /// </summary>
        int _framesPerSecond = 15;

        /// <summary>
        /// Holds one partial frame; Open sizes it to 4162 bytes, which covers the 64 header bytes
        /// plus 2048 two-byte samples that ProcessBuffer reads.
        /// </summary>
        byte[] _rxBuffer;
        int _rxBufferUsed;

        public SpectrumSourceK4()
        {
        }

        public bool Open(Hashtable configInfo, CATCommon radio, int vfo)
        {
            _changeBandwidth = GetValue(configInfo, vfo, "Spectrum_K4_ChangeBandwidth", true);
            _changeFrequency = GetValue(configInfo, vfo, "Spectrum_K4_ChangeFrequency", false);
            _framesPerSecond = GetValue(configInfo, vfo, "Spectrum_K4_FPS", 15);

            _ipAddr = GetRadioValue(configInfo, "IPAddr", "");
            _port = GetRadioValue(configInfo, "Port", 0);
            // Both an address and a non-zero port are required; without them Open fails before the
            // radio is stored or anything is sent.
            if (_ipAddr == string.Empty || _port == 0)
            {
                return false;
            }
            _radio = (CAT_ELECRAFT)radio;
            // The spectrum stream uses the port after the configured one, e.g. 9200 becomes 9201.
            _port += 1; // Use this port + 1

            running = false;
            // Create a separate TCP connection for XFR
            Hashtable tcpRadioInfo = new Hashtable { { "DevType", "Radio" }, { "IPAddr", _ipAddr }, { "Port", _port.ToString() } };
            // The new COMPort reuses the radio port's ID, main object and device name, but
            // connects over TCP to the address and port above.
            COMPort otherWay = radio._comPort;
            _comPort = new COMPort(otherWay.ComPortID, otherWay.ComMain, "TCP", otherWay._portDeviceName, tcpRadioInfo, false, false);
            if (_comPort == null)
            {
                return false;
            }
            _comPort.DataReceivedEvent += ReceiveData;
            // running was cleared above, so this status write sends A0 rather than A1 until Start
            // runs.
            SendStatus();
            _radio.SendSpectrumCommand("#FPS" + _framesPerSecond.ToString() + ";");
            _rxBuffer = new byte[4162];
            return true;
        }
        public bool Start(FFTByteSamplesAvailableDelegate callback)
        {
            if (_comPort == null)
            {
                return false;
            }

            // Reset
            if (running)
            {
                Stop();
            }
            FFTAvailable = callback;
            // Restarting clears any partial frame so leftover bytes are not joined to the next
            // frame.
            _rxBufferUsed = 0;
            running = true;
            // Sends A1 now that running is set.
            SendStatus();
            return true;
        }

        public void Stop()
        {
            running = false;
            SendStatus();
        }

        /// <summary>
        /// Closing unsubscribes ReceiveData and nulls the port, which makes IsOpened false and
        /// Start fail until Open runs again.
        /// </summary>
        public void Close()
        {
            if (_comPort != null)
            {
                _comPort.ClosePort();
                _comPort.DataReceivedEvent -= ReceiveData;
                _comPort = null;
            }
        }

        int _low_Hz;
        int _hi_Hz;
        int _vfo_Hz;
        int _sampleRate;
        int _centerFreq;
        bool _changeBandwidth;
        bool _changeFrequency;

        public bool SpectrumRequest(long low_Hz, long hi_Hz, long vfo_Hz, int if_Hz, int bins)
        {
            if (running == false)
            {
                return false;
            }

            _low_Hz = (int)low_Hz;
            _hi_Hz = (int)hi_Hz;
            _vfo_Hz = (int)vfo_Hz;

            // If the center may move, the span only has to cover hi-lo; otherwise it stays centred
            // on the VFO and must reach the farther edge, so it is twice that distance. Example:
            // lo 14,000,000, hi 14,060,000, vfo 14,010,000 give max(10,000, 50,000) × 2 = 100,000,
            // which selects #SPN171;.
            int bandwidth;
            if (_changeFrequency)
            {
                bandwidth = (int)((hi_Hz - low_Hz));
            }
            else
            {
                bandwidth = (int)((Math.Max(vfo_Hz - low_Hz, hi_Hz - vfo_Hz)) * 2);
            }
            string cmd = string.Empty;
            if (_changeBandwidth)
            {
                // Picks the first step whose threshold exceeds the needed bandwidth; anything at
                // or above the last threshold gets the final command.
                if (bandwidth < 24000)
                {
                    cmd = "#SPN19;";  // 20k
                }
                else if (bandwidth < 48000)
                {
                    cmd = "#SPN36;";  // 40k
                }
                else if (bandwidth < 96000)
                {
                    cmd = "#SPN81;";  // 80kK
                }
                else if (bandwidth < 192000)
                {
                    cmd = "#SPN171;"; // 200k
                }
                else
                {
                    cmd = "#SPN173;";
                }
            }

            //drop in lo-hi again:
            if (_changeFrequency && _centerFreq != 0 && _sampleRate != 0)
            {
                // FC is appended only once a frame has reported a center and sample rate and the
                // requested range spills past that frame's edges, center ± sampleRate/2.
                if (_hi_Hz > (_centerFreq + _sampleRate / 2) || _low_Hz < (_centerFreq - _sampleRate / 2))
                {
                    cmd += "FC;";
                }
            }
            // cmd is empty when bandwidth changes are off and no FC is needed; it is sent anyway.
            _radio.SendSpectrumCommand(cmd);
            return true;
        }
        #region Download

        private void ReceiveData(byte[] rxData)
        {
            // A chunk that starts with the frame marker while a frame is half filled discards the
            // partial data, so the new frame starts at offset 0.
            if (_rxBufferUsed != 0)
            {
                if (rxData.Length >= 4 && rxData[0] == 0xff && rxData[1] == 0xfe && rxData[2] == 0x01 && rxData[3] == 0x00)
                {
                    _rxBufferUsed = 0;
                }
            }
            int posInData = 0;
            while (posInData < rxData.Length)
            {
                // A chunk can finish one frame and begin the next. Example: with 4000 bytes
                // buffered and a 300-byte chunk, 162 bytes complete the frame, it is processed,
                // and the remaining 138 start a new one.
                int copyLen = Math.Min(_rxBuffer.Length - _rxBufferUsed, rxData.Length - posInData);
                Array.Copy(rxData, posInData, _rxBuffer, _rxBufferUsed, copyLen);
                posInData += copyLen;
                _rxBufferUsed += copyLen;

                if (_rxBufferUsed == 4162)
                {
                    ProcessBuffer(_rxBuffer);
                    _rxBufferUsed = 0;
                }
            }
        }

        unsafe private void ProcessBuffer(byte[] buffer)
        {
            // Frames are dropped until SpectrumRequest has supplied a range.
            if (_low_Hz == 0 || _hi_Hz == 0)
            {
                return;
            }
            if (buffer[0] != 0xff || buffer[1] != 0xfe || buffer[2] != 0x01 || buffer[3] != 0x00 || buffer[4] != 0x02 || buffer[6] != 0x41)
            {
                return;
            }

            // TryParse writes straight into the field, so a failed parse sets _centerFreq or
            // _sampleRate to 0, and a zero value also turns off the FC check in SpectrumRequest.
            if (!int.TryParse(Encoding.ASCII.GetString(buffer.Skip(13).Take(11).ToArray()), out _centerFreq))
            {
                return;
            }

            // The sample rate must be positive because it is the divisor below.
            if (!int.TryParse(Encoding.ASCII.GetString(buffer.Skip(7).Take(6).ToArray()), out _sampleRate) || _sampleRate <= 0)
            {
                return;
            }

            if (!int.TryParse(Encoding.ASCII.GetString(buffer.Skip(24).Take(5).ToArray()), out int vrefLevel))
            {
                return;
            }

            // The frame covers center ± sampleRate/2 across 2048 bins.
            int leftFreq = (int)(_centerFreq - _sampleRate / 2);
            int rightFreq = (int)(_centerFreq + _sampleRate / 2);

            // Number of bins in the requested range, then the bin where it starts. Example:
            // sampleRate 100,000 and center 14,050,000 (left edge 14,000,000) with lo 14,020,000
            // and hi 14,060,000 give fft_count 40,000 × 2048 / 100,000 = 819 and start bin 409.
            int fft_count = (int)(((_hi_Hz - _low_Hz) * 2048L) / _sampleRate);
            if (fft_count < 0)
            {
                return;
            }
            byte[] aOutput = new byte[fft_count];
            int fd_count_begin = (int)(((_low_Hz - leftFreq) * 2048L) / _sampleRate);

            var j = 0;
            int begin;
            // If the range starts left of the frame, the first output slots stay zero and copying
            // starts at bin 0; the loop also stops after bin 2047, leaving any slots past the
            // right edge at zero.
            if (fd_count_begin < 0)
            {
                j = -fd_count_begin;
                begin = 0;
            }
            else
            {
                begin = fd_count_begin;
            }
            for (int i = begin; i < 2048 && j < fft_count; i++, j++)
            {
                // Each sample is a big-endian 16-bit value at byte 64 + 2i; the part above the
                // reference level is clamped to 800 and scaled to 0..255, e.g. 500 with reference
                // 100 gives 400 × 255 / 800 = 127.
                var cVal = (short)((buffer[(i * 2) + 64] << 8) + buffer[(i * 2) + 65]);
                cVal = (short)((cVal > vrefLevel) ? cVal - vrefLevel : 0);
                cVal = (short)Math.Min(cVal, (short)800);
                aOutput[j] = (byte)((cVal) * 255 / 800);
            }
            if (aOutput.Length > 0)
            {
                // The array is pinned so the pointer stays valid for the whole callback.
                fixed (byte* ptr = aOutput)
                {
                    FFTAvailable(this, ptr, 0, fft_count, _low_Hz, _hi_Hz, false);
                }
            }
        }

        #endregion

        #region Properties
        public bool IsOpened
        {
            get { return _comPort != null; }
        }
        public bool IsStarted
        {
            get { return running; }
        }
        private void SendStatus()
        {
            // general scope status
            if (running)
            {
                // Only the first command depends on running; the other three are written the same
                // on every call.
                _comPort.Write("A1");
            }
            else
            {
                _comPort.Write("A0");
            }
            _comPort.Write("B0");
            _comPort.Write("Y0");
            _comPort.Write("Z0");
        }
        private event FFTByteSamplesAvailableDelegate FFTAvailable;
        private bool running;
        private double _gainFactor;
        public double GainFactor
        {
            get
            {
                return _gainFactor;
            }
            set
            {
                _gainFactor = value;
            }
        }
        private int _offsetDB;
        public int OffsetDB
        {
            get
            {
                return _offsetDB;
            }
            set
            {
                _offsetDB = value;
            }
        }

        /// <summary>
        /// Frequency span of spectrum
        /// </summary>
        public int FFTBandwidth_Hz
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Frequency center in spectrum
        /// </summary>
        public int FFTCenterFrequency_Hz
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Samples available on every FFT call
        /// </summary>
        public int FFTBufferLength
        {
            get;
            set;
        }

        public long VFO_Hz
        {
            get
            {
                return _vfo_Hz;
            }
            set
            {
                // Stored truncated to int, like the range fields.
                _vfo_Hz = (int)value;
            }
        }

        public bool ListensIF
        {
            get;
            set;
        }

        public int IFfreq_Hz
        {
            get;
            set;
        }

        public int IFoffset_Hz
        {
            get;
            set;
        }

        public string DeviceName
        {
            get
            {
                return "Elecraft K4";
            }
        }

        public static string SpectrumID = "Elecraft K4";
        public static bool IsSpectrumDevice = true;
        public static bool IsSpectrumRadio = true;
        public static bool HasSetup = true;

        #endregion

        public void Setup(Hashtable radioConfig, CATCommon radio, int vfo)
        {
            FrmSpectrumSourceK4Config config = new FrmSpectrumSourceK4Config(radioConfig, radio, vfo);
            config.ShowDialog();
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

        public override string ToString()
        {
            return DeviceName;
        }

        #region Subroutines

        private int GetRadioValue(Hashtable configInfo, string key, int defval)
        {
            // Radio-level keys are read without a VFO suffix, unlike GetValue; a missing or
            // non-numeric value yields defval.
            if (configInfo.ContainsKey(key) && int.TryParse((string)configInfo[key], out int val))
            {
                return val;
            }
            return defval;
        }

        private string GetRadioValue(Hashtable configInfo, string key, string defval)
        {
            if (configInfo.ContainsKey(key))
            {
                return (string)configInfo[key];
            }
            return defval;
        }

        private bool GetValue(Hashtable configInfo, int vfo, string key, bool defval)
        {
            // Per-VFO key, e.g. Spectrum_K4_ChangeFrequency with VFO 2 reads
            // Spectrum_K4_ChangeFrequency2; only the exact string "true" counts as true.
            string keyVFO = key + vfo.ToString();
            if (configInfo.ContainsKey(keyVFO))
            {
                return (string)configInfo[keyVFO] == "true";
            }
            return defval;
        }

        private int GetValue(Hashtable configInfo, int vfo, string key, int defval)
        {
            string keyVFO = key + vfo.ToString();
            if (configInfo.ContainsKey(keyVFO) && int.TryParse((string)configInfo[keyVFO], out int val))
            {
                return val;
            }
            return defval;
        }

        #endregion
    }
}
