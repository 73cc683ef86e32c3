/*
 * Adapts an external receiver client to the spectrum-source interface. Open builds the shared
 * settings object and the client from per-VFO configuration, Start hands the display callback to
 * the client, and SpectrumRequest turns a display window into a frequency range, tuning point and
 * bandwidth stored in those settings. The settings object doubles as a lock, and SpectrumRequest
 * gives up at once when it is held. Failures in Open and Start show a message box and drop the
 * client, so Open must run again before Start can succeed.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

namespace DralaZa.SpectrumSource
{
	/// <summary>
	/// Summary description for SpectrumSourceSDRPlayService.
	/// </summary>
	public class SpectrumSourceSDRPlayService : ISpectrumSource, IDisposable
	{
		#region static members
		public static string SpectrumID = "SDRPlay Service";
		public static bool IsSpectrumDevice = true;
        public static bool IsSpectrumRadio = false;
        public static bool HasSetup = true;

        /// <summary>
        /// Read from configuration as an int; DEVICETYPE and SERIALNUMBER pass a configured string
        /// to the client as its selection, while FIRSTAVAILBLE passes null.
        /// </summary>
        public enum DeviceSelectionType
        {
            FIRSTAVAILBLE = 0,
            DEVICETYPE = 1,
            SERIALNUMBER = 2
        }
        #endregion

        #region private members
        private SDRPlayClient _client = null;

		// Accessed by the Client
		internal SpectrumSourceSettings _SSSettings = null;

		private bool _listensIF = false;
		private int _ifFreq_Hz = 0;
		private long _vfo_Hz = 0;
		private bool _enableFFTAGC = false;
		private int _fftAGCDynamicRange = 50;
		#endregion

		/// <summary>
		/// Adds the client's API version and device name only once a client exists.
		/// </summary>
		public override string ToString()
		{
			string result = SpectrumID;
			if(_client!=null)
			{
				result += string.Format(" v. {0}: {1}", _client.APIVersion, DeviceName);
			}
			return result;
		}

		#region constructors
		public SpectrumSourceSDRPlayService()
			: base()
		{}
						
		/// <summary>
		/// Settings and client are created only when no client exists; later calls reuse it,
		/// closing it first if it is open and then reopening it.
		/// </summary>
		public bool Open(Hashtable configInfo, CATCommon radio, int whichvfo)
		{
			try
			{
				if (_client == null)
				{
					string selectedSerial = null;

					_SSSettings = new SpectrumSourceSettings();

					// Set the desired API behavior
					DeviceSelectionType selectionType = (DeviceSelectionType)GetValue(configInfo, whichvfo, "Spectrum_SDRPlay_SelectionType", (int)DeviceSelectionType.FIRSTAVAILBLE);
					switch (selectionType)
					{
						case DeviceSelectionType.DEVICETYPE:
							selectedSerial = GetValue(configInfo, whichvfo, "Spectrum_SDRPlay_SelectedSDR", "");
							break;
						case DeviceSelectionType.SERIALNUMBER:
							selectedSerial = GetValue(configInfo, whichvfo, "Spectrum_SDRPlay_SerialNumber", "");
							break;
					}

					// Listen to RF or IF
					_listensIF = !GetValue(configInfo, whichvfo, "Spectrum_SDRPlay_ListenRF", true);

					// AGC on or off:
					_enableFFTAGC = GetValue(configInfo, whichvfo, "Spectrum_SDRPlay_FFTAGCEnable", true);
					_fftAGCDynamicRange = GetValue(configInfo, whichvfo, "Spectrum_SDRPlay_FFTAGCDynamicRange", 50);

					_client = new SDRPlayClient(this, _SSSettings, selectionType, selectedSerial);
				}

				if (_client == null)
				{
					return false;
				}

				if (IsOpened) Close();

				_client.Open();
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error Opening SDRPlay", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				_client = null;
				return false;
			}
		}
		#endregion

		#region actions
		public bool Start(FFTByteSamplesAvailableDelegate callback)
		{
			if (_client == null || !IsOpened) return false;
			if (IsStarted) Stop();

			// Attach the callback
			_client.SpectrumConsumer = callback;

			// Start the consumer
			try
			{
				_client.Start();
				return true;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Error Starting SDRPlay", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				// Dropping the client makes IsOpened false, so Start keeps returning false until
				// Open creates a new client.
				_client = null;
				return false;
			}

		}

		public void Stop()
		{
			if (_client != null) _client.Stop();
		}

		public void Close()
		{
            if (_client != null) _client.Close();
        }
		#endregion

		#region public members
		public bool IsOpened
		{
			get { return _client != null && _client.IsOpened; }
		}
		public bool IsStarted
		{
			get { return _client != null && _client.IsStarted; }
		}
		public string DeviceName
		{
			get
			{
				return _client.DeviceName;
			}
		}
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
		public  void Setup(Hashtable radioConfig, CATCommon radio, int vfo)
		{
			FrmSpectrumSourceSDRPlayServiceConfig frmConfig = new FrmSpectrumSourceSDRPlayServiceConfig(radioConfig, radio, vfo);
			frmConfig.ShowDialog();
		}

		public  void ShowSettingGUI(IWin32Window parent)
		{
        }
		public  void HideSettingGUI()
		{ }

		/// <summary>
		/// Each of Stop and Close does nothing when no client exists.
		/// </summary>
		public void Dispose()
		{
			this.Stop();
			this.Close();
			this._client = null;
		}
		#endregion

		#region private members
		private bool GetValue(Hashtable configInfo, int vfo, string key, bool defval)
		{
			string fullkey = key + vfo.ToString();
			if (configInfo.ContainsKey(fullkey))
				return (string)configInfo[fullkey] == "true";
			return defval;
		}
		private int GetValue(Hashtable configInfo, int vfo, string key, int defval)
		{
			string fullkey = key + vfo.ToString();
			int value;
			if (configInfo.ContainsKey(fullkey) && int.TryParse((string)configInfo[fullkey], out value))
				return value;
			return defval;
		}
        /// <summary>
        /// Returns the stored string as is; defval applies only when the key is absent.
        /// </summary>
        private string GetValue(Hashtable configInfo, int vfo, string key, string defval)
        {
            string fullkey = key + vfo.ToString();
            if (configInfo.ContainsKey(fullkey))
                return (string)configInfo[fullkey];
            return defval;
        }
        #endregion

        #region public members
        /// <summary>
        /// A request is invalid when the client is not started, the window is empty, the marker is
        /// outside it or not positive, or IF listening lacks if_Hz; an invalid request still marks
        /// the settings invalid when the lock is free.
        /// </summary>
        public bool SpectrumRequest(long lo_Hz, long hi_Hz, long vfo_Hz, int if_Hz, int bins)
		{
			// This method is passed state information about the desired spectrum,
			// creates the parameters needed by the device, and requests the device
			// to set them.
			// lo_Hz - lowest display frequency
			// hi_Hz - highest display frequency
			// vfo_Hz - location of marker
			// if_Hz - Passband center, if applicable

			bool valid = true;
			if (_client == null || !_client.IsStarted)
			{
				valid = false;
			}
			if (hi_Hz <= lo_Hz || vfo_Hz < lo_Hz || vfo_Hz > hi_Hz || vfo_Hz <= 0)
			{
				valid = false;
			}
			if (_listensIF && if_Hz == 0)
			{
				valid = false;
			}

			// Non-blocking: if another thread holds the settings the request returns false and
			// nothing is changed.
			if (Monitor.TryEnter(_SSSettings))
			{
				try
				{
					if (!valid)
					{
						_SSSettings.valid = false;
						return false;
					}

					if (_enableFFTAGC)
					{
						// Created once with a symmetric range, e.g. 50 gives -50 and 50, and kept
						// across requests while enabled.
						if (_SSSettings.agc == null)
						{
							_SSSettings.agc = new StdDevAGC(-_fftAGCDynamicRange,_fftAGCDynamicRange);
						}
					}
					else
					{
						_SSSettings.agc = null;
					}

					// Tell device to listen to band slightly below the specified range
					DeviceLO which_lo = DeviceLO.BELOWLOW;

					// Store the requested _vfo_Hz (to evaluate offsets)
					_vfo_Hz = vfo_Hz;

					// if bandwidth reversed due to conversions elsewhere:
					_SSSettings.reverse = _listensIF;

					int listen_Hz;

					// In IF mode the window is mirrored around if_Hz: lo 14,000,000, hi
					// 14,030,000, VFO 14,010,000 and if_Hz 455000 give 435000..465000 and offset
					// 13,565,000, with reverse set.
					if (_listensIF) // if IF
					{
						// track change to _vfo_Hz
						_SSSettings.offset_Hz = lo_Hz + hi_Hz - vfo_Hz - if_Hz;

						// calculate RF Frequencies
						_SSSettings.lo_Hz = if_Hz - (hi_Hz - vfo_Hz);
						_SSSettings.hi_Hz = if_Hz + (vfo_Hz - lo_Hz);
						listen_Hz = if_Hz;
					}
					else // if RF
					{
						// track change to _vfo_Hz
						_SSSettings.offset_Hz = 0;

						// store RF Frequencies
						_SSSettings.lo_Hz = lo_Hz;
						_SSSettings.hi_Hz = hi_Hz;
						listen_Hz = (int)vfo_Hz;
					}

					switch (which_lo)
					{
						case DeviceLO.BELOWLOW:
							// which_lo is BELOWLOW, so this case is taken: it tunes 10% of the
							// width below the low edge, e.g. 14,000,000..14,030,000 gives
							// 13,997,000.
							_SSSettings.listen_Hz = (int)Math.Floor(_SSSettings.lo_Hz - 0.1 * (_SSSettings.hi_Hz - _SSSettings.lo_Hz));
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
							_SSSettings.listen_Hz = (int)Math.Ceiling(_SSSettings.hi_Hz + 0.1 * (_SSSettings.hi_Hz - _SSSettings.lo_Hz));
							break;
						case DeviceLO.VFO:
							_SSSettings.listen_Hz = listen_Hz;
							break;
					}

					_SSSettings.bins = bins;

					// Requests three times the window width, e.g. 90000 for a 30 kHz window,
					// before tuning to listen_Hz.
					int bw = (int)(3 * (hi_Hz - lo_Hz));
					_client.SetBandwidthSamplerateDecimation(bw);
					_client.SetRFFreqHz((int)_SSSettings.listen_Hz);

					// Set only after both client calls return; an exception leaves it false.
					_SSSettings.valid = true;
					return (true);
				}
				catch (Exception e)
				{
					MessageBox.Show(null, "Error in SpectrumRequest:\n" + e.Message, "Spectrum Request Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					_SSSettings.valid = false;
					return false;
				}
				finally
				{
					// Runs on every path inside the try, including the early invalid return.
					Monitor.Exit(_SSSettings);
				}
			}
			return false;
		}
		#endregion
	}
}
