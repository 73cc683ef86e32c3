/*
 * Wraps an ExtIOClient that drives a receiver through an external DLL and feeds spectrum data to a
 * callback. Open reads the DLL name and the RF/IF choice from per-VFO config keys on its first
 * call, creates the client and opens it. Start tunes the device and installs the callback.
 * SpectrumRequest then maps each requested display range into the SpectrumSourceSettings object
 * the client was given at construction; that object is the shared state, written only under a
 * non-blocking Monitor lock and marked valid or invalid. Dispose tears everything down: hide the
 * GUI, stop, close, dispose.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace DralaZa.SpectrumSource
{
    public class SpectrumSourceExtIO : ISpectrumSource, IDisposable
    {
        public SpectrumSourceExtIO()
        {
        }
        #region Properties
        /// <summary>
        /// Appends the DLL file name and the device name only once a client exists, since
        /// DeviceName reads its parts from the client.
        /// </summary>
        public override string ToString()
        {
            string ret = SpectrumID;
            if (_client != null)
            {
                ret += string.Format(" {0}: {1}", Path.GetFileName(_dllFile), DeviceName);
            }
            return ret;
        }
        #endregion
        #region Public Methods
        public bool Open(Hashtable configInfo, CATCommon radio, int whichvfo)
        {
            // The client, DLL path and IF/RF choice are created only on the first call; later
            // calls reuse them and ignore new configInfo values.
            if (_client == null)
            {
                try
                {
                    _dllFile = GetValue(configInfo, whichvfo, "Spectrum_ExtIO_DLLFilename", "");
                    // The stored flag is the inverse of the ListenRF setting, so a missing key
                    // (default true) means listening on RF.
                    _listensIF = !GetValue(configInfo, whichvfo, "Spectrum_ExtIO_ListenRF", true);
                    _SSSettings = new SpectrumSourceSettings();
                    // The client gets the same settings object that SpectrumRequest later fills,
                    // so both sides see the same values.
                    _client = new ExtIOClient(this, _dllFile, _SSSettings);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error loading " + Environment.NewLine + _dllFile + Environment.NewLine + ex, "DLL load error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _client = null;
                    return false;
                }
            }
            if (_client == null) return false;

            // Re-open...
            if (IsOpened)
            {
                // An already opened client is closed first, so the open below always starts from a
                // closed device.
                Close();
            }
            // The IF and VFO frequencies are captured here from the radio; Start later chooses
            // between them.
            _radio = radio;
            _ifFreq_Hz = (int)radio.IntermediateFrequency;
            _vfo_Hz = (int)radio.VFOAFrequency;

            try
            {
                // Start DLL control
                return _client.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error connecting to ExtIO hardware:" + Environment.NewLine + ex, "DLL connection error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // On a connection failure the client is closed and dropped, so the next Open
                // reloads the DLL using configInfo.
                Close();
                _client = null;
                return false;
            }
        }
        public bool Start(FFTByteSamplesAvailableDelegate callback)
        {
            try
            {
                if (_client == null)
                {
                    return false;
                }
                if (!IsOpened)
                {
                    return false;
                }
                if (IsStarted)
                {
                    Stop();
                }
                // Tunes to the IF when listening on IF, otherwise to the VFO; a zero value falls
                // back to the fixed default below.
                int listenFreq = ListensIF ? IFfreq_Hz : (int)VFO_Hz;
                if (listenFreq == 0)
                {
                    listenFreq = 14100000;
                }
                _client.Start(listenFreq);
                // The consumer is attached only after the client has started; if Start throws, the
                // previous consumer stays in place.
                _client.SpectrumConsumer = callback;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error starting hardware:" + Environment.NewLine + ex, "DLL hardware start error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
        public void Stop()
        {
            _client?.Stop();
        }
        public void Close()
        {
            _client?.Close();
        }

        long _vfo_Hz;
        public long VFO_Hz
        {
            get
            {
                return _vfo_Hz;
            }
            set
            {
                _vfo_Hz = value;
            }
        }
        bool _listensIF;
        public bool ListensIF
        {
            get
            {
                return _listensIF;
            }
            set
            {
                _listensIF = value;
            }
        }
        int _ifFreq_Hz;
        public int IFfreq_Hz
        {
            get
            {
                return _ifFreq_Hz;
            }
            set
            {
                _ifFreq_Hz = value;
            }
        }
        public bool IsOpened
        {
            get { return _client.IsOpened; }
        }
        public bool IsStarted
        {
            get { return _client.IsStarted; }
        }
        private double _gainFactor = 1.0;
        public double GainFactor
        {
            get { return _gainFactor; }
            set { _gainFactor = value; }
        }
        private int _offsetDB = 120;
        public int OffsetDB
        {
            get { return _offsetDB; }
            set { _offsetDB = value; }
        }
        public bool SpectrumRequest(long lo_Hz, long hi_Hz, long vfo_Hz, int if_Hz, int bins)
        {

            // All checks run before the lock is taken, but a failure is acted on only inside the
            // lock so valid can be cleared. Invalid input means no started client, an empty or
            // inverted range, a VFO outside lo..hi, or IF mode with no IF.
            bool spec_ok = true;
            if (_client == null || !_client.IsStarted)
                spec_ok = false;
            if (hi_Hz <= lo_Hz || vfo_Hz < lo_Hz || vfo_Hz > hi_Hz)
                spec_ok = false;
            if (_listensIF && if_Hz == 0)
                spec_ok = false;

            DeviceLO deviceLO = DeviceLO.BELOWLOW;
            // TryEnter does not wait: if another thread holds the settings, the request returns
            // false and the settings, including valid, stay unchanged.
            if (Monitor.TryEnter(_SSSettings))
            {
                try
                {
                    if (!spec_ok)
                    {
                        _SSSettings.valid = false;
                        return false;
                    }
                    int listenCenter;
                    SpectrumSourceSettings s = _SSSettings;
                    if (s.agc == null)
                    {
                        // The AGC is created on the first successful request and then kept across
                        // later requests.
                        s.agc = new SpectrumSource.StdDevAGC(-40, 60);
                    }
                    _vfo_Hz = vfo_Hz;
                    if (_listensIF)
                    {
                        //This only works when lo and hi are symmetrical about if_Hz...

                        _SSSettings.offset_Hz = lo_Hz + hi_Hz - vfo_Hz - if_Hz;
                        // In IF mode the range is mirrored around the IF: the distance hi-vfo goes
                        // below it and vfo-lo above it. Example: lo 14,000,000, hi 14,100,000, vfo
                        // 14,050,000, IF 9,000,000 give lo 8,950,000, hi 9,050,000 and offset
                        // 5,050,000; reverse is set to true for this mode.
                        _SSSettings.lo_Hz = if_Hz - (hi_Hz - vfo_Hz);
                        _SSSettings.hi_Hz = if_Hz + (vfo_Hz - lo_Hz);
                        listenCenter = if_Hz;
                    }
                    else
                    {
                        // In RF mode the requested range is used unchanged, with no offset.
                        _SSSettings.offset_Hz = 0;
                        _SSSettings.lo_Hz = lo_Hz;
                        _SSSettings.hi_Hz = hi_Hz;
                        listenCenter = (int)vfo_Hz;
                    }

                    switch (deviceLO)
                    {
                        case DeviceLO.BELOWLOW:
                            // With deviceLO set to BELOWLOW above, the hardware LO is placed 10%
                            // of the span below lo_Hz and floored; in the IF example, 8,950,000 -
                            // 0.1 × 100,000 = 8,940,000.
                            _SSSettings.listen_Hz = (int)Math.Floor(_SSSettings.lo_Hz - (_SSSettings.hi_Hz - _SSSettings.lo_Hz) * 0.1);
                            break;
                        case DeviceLO.LOW:
                            _SSSettings.listen_Hz = _SSSettings.lo_Hz;
                            break;
                        case DeviceLO.CENTER:
                            _SSSettings.listen_Hz = (_SSSettings.lo_Hz + _SSSettings.hi_Hz) / 2;
                            break;
                        case DeviceLO.HIGH:
                            _SSSettings.listen_Hz = _SSSettings.hi_Hz;
                            break;
                        case DeviceLO.ABOVEHIGH:
                            _SSSettings.listen_Hz = (int)Math.Ceiling(_SSSettings.hi_Hz + (_SSSettings.hi_Hz - _SSSettings.lo_Hz) * 0.1);
                            break;
                        case DeviceLO.VFO:
                            _SSSettings.listen_Hz = listenCenter;
                            break;
                    }
                    _SSSettings.bins = bins;
                    _SSSettings.reverse = _listensIF;
                    // A non-zero result from SetHWLO counts as failure; valid is set true only
                    // after the LO has been accepted.
                    if (_client.SetHWLO((int)_SSSettings.listen_Hz) != 0)
                    {
                        _SSSettings.valid = false;
                        return false;
                    }
                    _SSSettings.valid = true;
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(null, "Error in SpectrumRequest:\n" + ex, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _SSSettings.valid = false;
                    return false;
                }
                finally
                {
                    // Releases the lock on every path out of the try, including the early returns.
                    Monitor.Exit(_SSSettings);
                }
            }
            // Reached only when the lock was busy.
            return false;
        }

        #endregion
        #region Public Properties
        public string DeviceName
        {
            get
            {
                return String.Format("{0} {1} {2}", _client.HWName, _client.HWModel, _client.HWType);
            }
        }
        #endregion
        #region ISpectrumSource

        public static string SpectrumID = "ExtIO DLL";
        public static bool IsSpectrumDevice = true;
        public static bool IsSpectrumRadio = false;
        public static bool HasSetup = true;
        string _dllFile;
        ExtIOClient _client;
        internal SpectrumSourceSettings _SSSettings;
        CATCommon _radio;
        #endregion

        public void Setup(Hashtable radioConfig, CATCommon radio, int vfo)
        {
            FrmSpectrumSourceExtIOConfig config = new FrmSpectrumSourceExtIOConfig(radioConfig, radio, vfo);
            config.ShowDialog();
        }

        public void ShowSettingGUI(IWin32Window parent)
        {
            _client?.ShowGUI();
        }

        public void HideSettingGUI()
        {
            _client?.HideGUI();
        }
        public void Dispose()
        {
            // Teardown order is hide the DLL's GUI, stop streaming, close the hardware, then
            // dispose; each step is skipped when no client exists.
            HideSettingGUI();
            Stop();
            Close();
            _client?.Dispose();
            _client = null;
        }

        #region Subroutines

        private bool GetValue(Hashtable configInfo, string key, bool defval)
        {
            if (configInfo.ContainsKey(key))
            {
                return (string)configInfo[key] == "true";
            }
            return defval;
        }

        /// <summary>
        /// Keys get the VFO number appended, e.g. Spectrum_ExtIO_ListenRF with VFO 1 reads
        /// Spectrum_ExtIO_ListenRF1; only the exact string "true" counts as true.
        /// </summary>
        private bool GetValue(Hashtable configInfo, int whichvfo, string key, bool defval)
        {
            string keyVFO = key + whichvfo.ToString();
            if (configInfo.ContainsKey(keyVFO))
            {
                return (string)configInfo[keyVFO] == "true";
            }
            return defval;
        }

        private int GetValue(Hashtable configInfo, int whichvfo, string key, int defval)
        {
            string keyVFO = key + whichvfo.ToString();
            if (configInfo.ContainsKey(keyVFO) && int.TryParse((string)configInfo[keyVFO], out int val))
            {
                return val;
            }
            return defval;
        }
        /// <summary>
        /// Returns the stored string unchanged, with no trimming or empty check; a missing key
        /// yields defval.
        /// </summary>
        private string GetValue(Hashtable configInfo, int whichvfo, string key, string defval)
        {
            string keyVFO = key + whichvfo.ToString();
            if (configInfo.ContainsKey(keyVFO))
            {
                return (string)configInfo[keyVFO];
            }
            return defval;
        }
        #endregion
    }
}
