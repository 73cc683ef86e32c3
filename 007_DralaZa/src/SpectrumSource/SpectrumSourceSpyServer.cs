/*
 * Presents a SpyServer connection as a spectrum source. Open reads per-VFO settings from a
 * hashtable, may launch the server executable, and then connects the client. Start streams FFT
 * data to a callback. SpectrumRequest maps a requested frequency window onto the client's display
 * decimation and FFT bin range. Stop, Close and Dispose undo these steps in reverse order. When
 * Open fails it sets _client to null, and after that Open, Start, Stop, Close and SpectrumRequest
 * all return at once.
 */
using SDRSharp;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceSpyServer : ISpectrumSource, IDisposable
    {
        // static fields
        public static string SpectrumID = "SpyServer";
        public static bool IsSpectrumDevice = true;
        public static bool IsSpectrumRadio = false;
        public static bool HasSetup = true;

        // instance fields
        private Process _server;
        private bool _startServer = false;
        private string _pathToServerEXE;
        private string _pathToServerConfig;
        private string _host = String.Empty;
        private int _port = -1;
        private SpyClient _client;
        private bool _listensIF = false;
        private int _ifFreq_Hz = 0;
        private long _vfo_Hz = 0;

        /// <summary>
        /// Builds the label from SpectrumID, adding the device name once a client exists, with the
        /// server process id in front when a server was launched, e.g. "SpyServer 1234: name".
        /// </summary>
        public override string ToString()
        {
            string info = SpectrumID;
            if (_client != null)
            {
                info += (_server == null)
                    ? String.Format(": {0}", DeviceName)
                    : String.Format(" {0}: {1}", _server.Id, DeviceName);
            }
            return info;
        }

        public SpectrumSourceSpyServer()
        {
            _client = new SpyClient(this);
        }

        public bool Open(System.Collections.Hashtable configInfo, CATCommon radio, int whichvfo)
        {
            if (_client == null) return false;
            // Reopening first closes the current connection and kills any server this instance
            // started.
            if (IsOpened) Close();

            // server config items
            _startServer = GetValue(configInfo, whichvfo, "Spectrum_SpyServer_StartSS", true);
            _pathToServerEXE = GetValue(configInfo, whichvfo, "Spectrum_SpyServer_ExeFilename", "");
            _pathToServerConfig = GetValue(configInfo, whichvfo, "Spectrum_SpyServer_ConfigFilename", "");
            // connection config items
            _host = GetValue(configInfo, whichvfo, "Spectrum_SpyServer_IPaddr", "127.0.0.1");
            _port = GetValue(configInfo, whichvfo, "Spectrum_SpyServer_port", 5555);
            // The setting is stored as "listen RF", so it is inverted to get IF mode.
            _listensIF = !GetValue(configInfo, whichvfo, "Spectrum_SpyServer_ListenRF", true);
            _ifFreq_Hz = (int)radio.IntermediateFrequency;

            if (_startServer)
            {
                try
                {
                    // if not already quoted, add '"'
                    if (_pathToServerConfig.Length > 0 && !_pathToServerConfig.Contains("\""))
                    {
                        _pathToServerConfig = String.Format("\"{0}\"", _pathToServerConfig);
                    }
                    ProcessStartInfo args = new ProcessStartInfo(_pathToServerEXE, _pathToServerConfig);
                    args.WindowStyle = ProcessWindowStyle.Minimized;
                    _server = Process.Start(args);
                }
                catch (Exception ex)
                {
                    string msg = "Error starting SpyServer" + Environment.NewLine +
                                 _pathToServerEXE + _pathToServerConfig + Environment.NewLine +
                                 ex?.ToString();
                    MessageBox.Show(msg, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // With _client null, this instance refuses every later Open or Start.
                    _client = null;
                    _server = null;
                    return false;
                }
            }

            try
            {
                _client.Connect(_host, _port);
                if (!_client.CanControl)
                    throw new Exception("Device " + DeviceName + " cannot be controlled.");
                _client.OptimizePropertyChanges = true;
                return true;  // success
            }
            catch (Exception ex)
            {
                string msg = "Error connecting to SpyServer at " +
                             _host + ":" + _port.ToString() + Environment.NewLine +
                             ex?.ToString();
                MessageBox.Show(msg, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _client.Dispose();
                // Kills the server launched above so it does not keep running after a failed
                // connection.
                if (_server != null && !_server.HasExited) _server.Kill();
                _server?.Dispose();
                _server = null;
                _client = null;
                return false;
            }
        }

        public bool Start(FFTByteSamplesAvailableDelegate callback)
        {
            if (_client == null || !IsOpened) return false;
            // Calling Start while streaming restarts the stream with the new callback.
            if (IsStarted) Stop();

            _client.StreamingModeProperty = StreamingMode.STREAM_MODE_FFT_IQ;
            // In IF mode the display is centred on the radio's intermediate frequency instead of
            // the tuned frequency.
            if (ListensIF)
            {
                _client.DisplayCenterFrequency = _ifFreq_Hz;
            }

            _client.SetFFTStreamCallback(callback);
            _client.StartStreaming();

            return true;
        }

        public void Stop()
        {
            if (_client == null) return;
            _client.StopStreaming();
        }

        public void Close()
        {
            if (_client == null) return;

            Stop();
            _client.Disconnect();
            // _client is kept, so the same instance can be opened again.
            _server?.Kill();
            _server?.Dispose();
            _server = null;
        }


        // current states
        public int FFTBandwidth_Hz => _client.DisplayBandwidth;
        public int FFTCenterFrequency_Hz => _client.DisplayCenterFrequency;
        public int FFTBufferLength => _client.DisplayPixels;
        public bool IsOpened => (_client != null && _client.IsConnected);
        public bool IsStarted => (_client != null && _client.IsStarted);

        // tune
        public bool SpectrumRequest(long lo_Hz, long hi_Hz, long vfo_Hz, int if_Hz, int bins)
        {
            if (_client == null) return false;
            // Rejects an empty or inverted window, and a VFO outside it.
            if (hi_Hz <= lo_Hz || vfo_Hz < lo_Hz || vfo_Hz > hi_Hz) return false;
            if (if_Hz > 0) IFfreq_Hz = if_Hz;

            // SpyServer minimum dipaly frequency bandwidth is MaximumBandwidth/2^decimationStageCount
            double bandwidth_Hz = hi_Hz - lo_Hz;
            // Picks one stage fewer than the largest that still fits the window, so the displayed
            // band covers the span with margin. For example, a 2,000,000 Hz maximum and a 200,000
            // Hz span give log2(10) ≈ 3.32, floored to 3 and then reduced to 2, which shows
            // 500,000 Hz. A ratio under 2 gives 0 stages.
            int decimStages = (int)Math.Floor(Math.Log((double)_client.MaximumBandwidth / bandwidth_Hz, 2.0));
            decimStages = decimStages <= 0 ? 0 : decimStages - 1;
            _client.DisplayDecimationStageCount = decimStages;
            int displayBW_Hz = _client.DisplayBandwidth;
            int displayPixels = _client.DisplayPixels;
            // Reads bandwidth and pixels back from the client after the decimation change, because
            // both depend on it.
            double Hz_per_bin = (double)displayBW_Hz / (double)displayPixels;
            double bins_per_Hz = 1 / Hz_per_bin;

            int dataLen_Hz;
            int warningShift_hz;
            // An IF spectrum is mirrored, so the bins are reversed, and the distance from the
            // centre to the window's first bin runs from the VFO up to hi. In RF mode it runs from
            // lo up to the VFO.
            if (_listensIF)
            {
                _client.FFT_reverse = true;
                warningShift_hz = IFfreq_Hz;
                _client.DisplayCenterFrequency = warningShift_hz;
                dataLen_Hz = (int)(hi_Hz - vfo_Hz);
            }
            else
            {
                _client.FFT_reverse = false;
                warningShift_hz = (int)vfo_Hz;
                _client.DisplayCenterFrequency = warningShift_hz;
                dataLen_Hz = (int)(warningShift_hz - lo_Hz);
            }
            // The start index is the centre pixel minus the bins between the VFO and the window
            // edge. With 1000 pixels over 500,000 Hz (0.002 bins/Hz) and a 50,000 Hz gap, that is
            // 500 - 100 = 400, and a 200,000 Hz span gives a length of 400 bins.
            _client.FFT_data_start_indx = (int)((_client.DisplayPixels / 2) - (dataLen_Hz * bins_per_Hz));
            _client.FFT_data_length = (int)(bandwidth_Hz * bins_per_Hz);
            _client.FFT_lowfreq_Hz = (int)lo_Hz;
            _client.FFT_highfreq_Hz = (int)hi_Hz;

            var SpyServerOffset = OffsetDB;
            var SpyServerRange = RangeDB;
            var SpyServerGain = GainFactor;
            
            return true;
        }

        // SpyServer compat
        public string DeviceName => _client.DeviceName + " "+ _client.DeviceSerial.ToString();
        public int OffsetDB { get { return _client.FFTOffsetDB; } set { _client.FFTOffsetDB = value; } }
        /// <summary>
        /// The setter truncates a fractional gain to an int.
        /// </summary>
        public double GainFactor { get { return _client.Gain; } set { _client.Gain = (int)value; } }
        public int RangeDB { get { return _client.FFTRangeDB; } set { _client.FFTRangeDB = value; } }
        public long VFO_Hz { get { return _vfo_Hz; } set { _vfo_Hz = value; } }
        public bool ListensIF { get { return _listensIF; } set { _listensIF = value; } }
        public int IFfreq_Hz { get { return _ifFreq_Hz; } set { _ifFreq_Hz = value; } }

        // GUI compat
        public void Setup(System.Collections.Hashtable radioConfig, CATCommon radio, int vfo)
        {
            // Shows the configuration dialog modally; settings it changes take effect only on the
            // next Open.
            FrmSpectrumSourceSpyServerConfig config
                    = new FrmSpectrumSourceSpyServerConfig(radioConfig, radio, vfo);
            config.ShowDialog();
        }
        public void ShowSettingGUI(IWin32Window parent) { }
        public void HideSettingGUI() { }
        /// <summary>
        /// Close also calls Stop, so streaming is stopped before disconnecting. Disposing the
        /// client last ensures the null checks in Stop and Close still pass.
        /// </summary>
        public void Dispose()
        {
            this.Stop();
            this.Close();
            _client?.Dispose();
            _client = null;
        }

        // assistant
        bool GetValue(System.Collections.Hashtable configInfo, int vfo, string key, bool defval)
        {
            // For example, key "Spectrum_SpyServer_port" with vfo 1 looks up
            // "Spectrum_SpyServer_port1".
            string vfokey = key + vfo.ToString();
            if (configInfo.ContainsKey(vfokey))
            {
                // Only the exact lowercase string "true" yields true; any other stored value,
                // including "True", yields false.
                return (((string)configInfo[vfokey]) == "true");
            }
            else
            {
                return defval;
            }
        }
        int GetValue(System.Collections.Hashtable configInfo, int vfo, string key, int defval)
        {
            string vfokey = key + vfo.ToString();
            if (configInfo.ContainsKey(vfokey))
            {
                int ret;
                // A value that is missing or does not parse as an int falls back to the default.
                if (Int32.TryParse((string)configInfo[vfokey], out ret))
                {
                    return ret;
                }
            }
            return defval;
        }
        string GetValue(System.Collections.Hashtable configInfo, int vfo, string key, string defval)
        {
            string vfokey = key + vfo.ToString();
            if (configInfo.ContainsKey(vfokey))
            {
                // The stored string is returned unchanged, so an empty string stays empty instead
                // of taking the default.
                return (string)configInfo[vfokey];
            }
            else
            {
                return defval;
            }
        }
    }
}
