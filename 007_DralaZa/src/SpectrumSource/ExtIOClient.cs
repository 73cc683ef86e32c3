using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading.Tasks;
using Utils;


namespace DralaZa.SpectrumSource
{
    /// <summary>
    /// .NET interface to ExtIO DLLs for SDR
    /// </summary>
    public class ExtIOClient
    {
        #region ExtIO Delegate definitions

        /// <summary>
        /// Dll callback delegate for setting SDR hardware frequency and also the event handler for the dlls event handler register
        /// </summary>
        /// <param name="freq">new sample rate in Hz. Cast to int if necessary.</param>
        /// <returns>actual setting, -1 if an error occurred</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int SetHWLODelegate(int freq);
        SetHWLODelegate _setHWLO;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool InitHWDelegate(StringBuilder name, StringBuilder model, out int type);
        static InitHWDelegate _initHW;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool OpenHWDelegate();
        OpenHWDelegate _openHW;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int StartHWDelegate(int freq);
        StartHWDelegate _startHW;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate void StopHWDelegate();
        StopHWDelegate _stopHW;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate void CloseHWDelegate();
        CloseHWDelegate _closeHW;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int GetHWLODelegate();
        GetHWLODelegate _getHWLO;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int GetHWSRDelegate();
        GetHWSRDelegate _getHWSR;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int GetStatusDelegate();
        GetStatusDelegate _getStatus;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate void ShowGUIDelegate();
        ShowGUIDelegate _showGUI;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate void HideGUIDelegate();
        HideGUIDelegate _hideGUI;

        /// <summary>
        /// The sample callback is Cdecl while every DLL entry point is StdCall. The convention must
        /// match how the DLL invokes the pointer, or the stack is left unbalanced after each call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe delegate void ExtIOManagedCallbackDelegate(int a, int b, float c, void* data);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate void SetCallbackDelegate(ExtIOManagedCallbackDelegate callbackAddr);
        private SetCallbackDelegate _setCallback;

        private FFTByteSamplesAvailableDelegate _spectrumConsumer;

        #endregion

        #region DLL Loaders

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// GetProcAddress takes ANSI export names only, so it is bound with Ansi and ExactSpelling
        /// rather than Auto.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
        static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static extern bool FreeLibrary(IntPtr hModule);

        void LoadDLL(string fileName)
        {
            _dllHandle = LoadLibrary(fileName);
            if (_dllHandle == IntPtr.Zero)
            {
                throw new System.Exception("Unable to load ExtIO DLL " + fileName);
            }

            // All delegates are cleared first so that the required-entry check below sees only the
            // entry points found in this DLL.
            _initHW = null;
            _openHW = null;
            _startHW = null;
            _stopHW = null;
            _closeHW = null;
            _setHWLO = null;
            _getHWLO = null;
            _getHWSR = null;
            _getStatus = null;
            _showGUI = null;
            _hideGUI = null;
            _setCallback = null;
            

            IntPtr proc = GetProcAddress(_dllHandle, "InitHW");
            if (proc != IntPtr.Zero)
            {
                _initHW = (InitHWDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(InitHWDelegate));
            }
            proc = GetProcAddress(_dllHandle, "OpenHW");
            if (proc != IntPtr.Zero)
            {
                _openHW = (OpenHWDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(OpenHWDelegate));
            }
            proc = GetProcAddress(_dllHandle, "StartHW");
            if (proc != IntPtr.Zero)
            {
                _startHW = (StartHWDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(StartHWDelegate));
            }
            proc = GetProcAddress(_dllHandle, "StopHW");
            if (proc != IntPtr.Zero)
            {
                _stopHW = (StopHWDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(StopHWDelegate));
            }
            proc = GetProcAddress(_dllHandle, "CloseHW");
            if (proc != IntPtr.Zero)
            {
                _closeHW = (CloseHWDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(CloseHWDelegate));
            }
            proc = GetProcAddress(_dllHandle, "SetCallback");
            if (proc != IntPtr.Zero)
            {
                _setCallback = (SetCallbackDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(SetCallbackDelegate));
            }
            proc = GetProcAddress(_dllHandle, "SetHWLO");
            if (proc != IntPtr.Zero)
            {
                _setHWLO = (SetHWLODelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(SetHWLODelegate));
            }
            proc = GetProcAddress(_dllHandle, "GetHWLO");
            if (proc != IntPtr.Zero)
            {
                _getHWLO = (GetHWLODelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(GetHWLODelegate));
            }
            proc = GetProcAddress(_dllHandle, "GetHWSR");
            if (proc != IntPtr.Zero)
            {
                _getHWSR = (GetHWSRDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(GetHWSRDelegate));
            }
            proc = GetProcAddress(_dllHandle, "GetStatus");
            if (proc != IntPtr.Zero)
            {
                _getStatus = (GetStatusDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(GetStatusDelegate));
            }
            proc = GetProcAddress(_dllHandle, "ShowGUI");
            if (proc != IntPtr.Zero)
            {
                _showGUI = (ShowGUIDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(ShowGUIDelegate));
            }
            proc = GetProcAddress(_dllHandle, "HideGUI");
            if (proc != IntPtr.Zero)
            {
                _hideGUI = (HideGUIDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(HideGUIDelegate));
            }
            // These entry points are required. GetHWLO, GetHWSR, ShowGUI and HideGUI are optional
            // and may stay null, and every caller checks them for null before use.
            if (   _initHW == null || _openHW == null || _startHW == null || _setHWLO == null || _getStatus == null
                || _setCallback == null || _stopHW == null || _closeHW == null)
            {
                // The library is freed before throwing so that a DLL which fails to link does not
                // stay loaded.
                UnloadDLL();
                throw new System.ApplicationException("Fail to link to required entry points in DLL " + fileName);
            }
        }

        private void UnloadDLL()
        {
            ExtIOClient.FreeLibrary(_dllHandle);
            _dllHandle = IntPtr.Zero;
        }

        #endregion

        #region Events and delegates

        /// <summary>
        /// A delegate to process the arriving spectrum data and pass it to the spectrum source consumer
        /// </summary>
        public FFTByteSamplesAvailableDelegate SpectrumConsumer
        {
            set
            {
                _spectrumConsumer = value;
            }
        }

        /// <summary>
        /// A delegate to handle a sample rate change.
        /// This could be the HW having a sample rate different from what we requested, or
        /// an external event that changed the rate
        /// </summary>
        public event SampleRateChangedDelegate SampleRateChanged;

        /// <summary>
        /// A delegate to handle a LO frequency change.
        /// </summary>
        public static event LOFrequencyChangedDelegate LOFreqChanged;

        /// <summary>
        /// A delegate to handle acceptance of a requested LO frequency change.
        /// </summary>
        public static event LOFrequencyChangeAcceptedDelegate LOFreqChangedAccepted;

        /// <summary>
        /// A delegate to handle prohibition of a requested LO frequency change.
        /// </summary>
        public static event ProhibitLOChangesDelegate ProhibitLOChanged;

        #endregion

        #region Variables

        SpectrumSourceExtIO _source;
        IntPtr _dllHandle;
        HWTypes _hwType;
        string _name, _model;

        #region Buffers and pointers

        Utils.UnsafeBuffer _iqBuffer;                // memory buffer the client uses for the IQ signals
        unsafe Complex* _iqPtr;                         // pointer to the complex input samples array (I and Q)
        Utils.UnsafeBuffer _spectrumBuffer;          // memory buffer the client uses for the spectrum generated from IQ
        unsafe byte* _spectrumPtr;                      // pointer to the managed buffer
        internal object _bufferLock;        // access control to the arrays

        int _sampleRate_Hz;

        #endregion

        #region Status

        bool isInitialized = false;
        bool _isOpened = false;
        bool _isStarted = false;

        #endregion

        #region Blocking and callback

        readonly ExtIOManagedCallbackDelegate _callbackInst;
        GCHandle _callbackHandle;
        GCHandle _sampleRateChangedHandle;

        /// <summary>
        /// 6.0 frames per second means at least about 167 ms between processed buffers.
        /// </summary>
        double _frameRate = 6.0;        // max rate at which to process spectra
        internal SpectrumSourceSettings _SSSettings;   // the form passes the settings to the SDR via SendNewSettings()
        ulong _prevTick;                // tick count used to bound the FFT update rate
        DataWindow _datawindow;         // data windowing (Hanning)

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern ulong GetTickCount64();

        #endregion

        #region Threads

        System.Threading.AutoResetEvent _receiveDataEvent;
        Task _dataProcTask;
        System.Threading.CancellationTokenSource _receiveDataCancellationSource;
        System.Threading.CancellationToken _receiveDataCancellationToken;

        #endregion

        #endregion

        #region Constructors


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="s"></param>
        /// <param name="pathToExtIODLL"></param>
        public unsafe ExtIOClient(SpectrumSourceExtIO s, string pathToExtIODLL, SpectrumSourceSettings SSSettings)
        {
            LoadDLL(pathToExtIODLL);
            _source            = s;
            _SSSettings      = SSSettings;
            // The delegate instance is kept in a readonly field and pinned by a GCHandle because
            // native code holds only a raw function pointer to it. If the delegate were collected
            // while the DLL can still call back, the call would land in freed memory. The handle
            // is released only in Dispose.
            _callbackInst    = new ExtIOManagedCallbackDelegate(ExtIOCallback);
            _callbackHandle  = GCHandle.Alloc(_callbackInst);
            SampleRateChanged += SampleRateChangedHandler;
            _sampleRateChangedHandle  = GCHandle.Alloc(SampleRateChanged);
        }

        /// <summary>
        /// The ExtIO client will ask the radio for a sample rate change of its own volition,
        /// but the ExtIO dll might insist on a different rate. So we need to update
        /// our understanding of the sample rate in case it differs.
        /// </summary>
        /// <param name="rate"></param>
        private void SampleRateChangedHandler(int rate)
        {
            _sampleRate_Hz = rate;
        }

        #endregion

        #region Auto Properties

        /// <summary>
        /// HW initialized
        /// </summary>
        public bool IsHardwareInitialized
        {
            get { return isInitialized; }
        }

        /// <summary>
        /// HW opened
        /// </summary>
        public bool IsOpened
        {
            get { return _isOpened; }
        }

        /// <summary>
        /// HW started
        /// </summary>
        public bool IsStarted
        {
            get { return _isStarted; }
        }

        /// <summary>
        /// type of HW
        /// </summary>
        public HWTypes HWType
        {
            get { return _hwType; }
        }

        /// <summary>
        /// HW name
        /// </summary>
        public string HWName
        {
            get 
            {
                // Name and model stay empty until InitHW has succeeded.
                if (!IsHardwareInitialized)
                {
                    return string.Empty;
                }
                else
                {
                    return _name;
                }
            }
        }

        /// <summary>
        /// HW "model number"
        /// </summary>
        public string HWModel
        {
            get 
            {
                if (!IsHardwareInitialized)
                {
                    return string.Empty;
                }
                else
                {
                    return _model;
                }
            }
        }

        #endregion

        #region HW access methods

        /// <summary>
        /// Attempts to determine sample rate automatically.
        /// </summary>
        /// <returns>The sample rate</returns>
        public int GetHWSR()
        {
            if (_dllHandle != IntPtr.Zero && _getHWSR != null)
            {
                return _getHWSR();
            }

            return 0;
        }

        /// <summary>
        /// Returns the HW RF center frequency (LO)
        /// </summary>
        /// <returns>hmm, #'s are int's it seems, stay with that</returns>
        public int GetHWLO()
        {
            int rtn = 0;

            // The LO is read only while the device is started, and a negative return is clamped to
            // 0.
            if (_dllHandle != IntPtr.Zero && _getHWLO != null && _isStarted)
            {
                rtn = _getHWLO();
            }

            if (rtn < 0)
            {
                rtn = 0;
            }

            return rtn;
        }

        /// <summary>
        /// Set the hardware LO (RF center frequency) to this value. Returns the actual value which the HW is set at or -1 for error
        /// </summary>
        /// <param name="freq">#'s are ints, this should be ok?</param>
        /// <returns>-1 for error, else the value the HW sets its LO to (in Hz)</returns>
        public int SetHWLO(int freq)
        {
            int rtn = 0;

            // The method returns -1 when the DLL is not started, the entry is missing, freq is
            // zero or less, or the call throws. Otherwise it returns whatever the DLL reports.
            if (_dllHandle != IntPtr.Zero & _setHWLO != null && _isStarted && freq > 0)
            {
                try
                {
                    rtn = _setHWLO(freq);
                }
                catch
                {
                    rtn = -1;
                }
            }
            else
            {
                return -1;
            }

            return rtn;
        }

        /// <summary>
        /// Show the GUI for the device: not currently useful
        /// </summary>
        public void ShowGUI()
        {
            if (_dllHandle != IntPtr.Zero && _showGUI != null && _isStarted == true)
            {
                _showGUI();
            }
        }

        /// <summary>
        /// Hide the GUI for the device: not currently useful
        /// </summary>
        public void HideGUI()
        {
            if (_dllHandle != IntPtr.Zero && _hideGUI != null && _isStarted == true)
            {
                _hideGUI();
            }
        }

        #endregion

        #region State change operations

        /// <summary>
        /// Initializes the device
        /// </summary>
        public void InitHW()
        {
            StringBuilder name = new StringBuilder(256), model = new StringBuilder(256);
            int type;

            // Both buffers hold up to 256 characters for the name and model the DLL writes. A
            // false result leaves the client uninitialized and throws.
            bool initHWResult = _initHW(name, model, out type);
            if (initHWResult == false)
            {
                isInitialized = false;
                throw new System.ApplicationException("InitHW() returned " + initHWResult.ToString());
            }

            this._name       = name.ToString();
            this._model      = model.ToString();
            this._hwType     = (HWTypes)type;

            // prepare the callback from the device
            _setCallback(_callbackInst);

            isInitialized = true;
        }

        /// <summary>
        /// Opens the device
        /// </summary>
        /// <returns>callback succeeded</returns>
        public bool Open()
        {
            if (_dllHandle == IntPtr.Zero)
            {
                return false;
            }

            // init
            InitHW();
            if (isInitialized == false)
            {
                return false;
            }

            // Open the hardware/software
            bool openHWResult = _openHW();
            if (openHWResult == false)
            {
                _isOpened = false;
                {
                    throw new System.ApplicationException("OpenHW() returned " + openHWResult.ToString());
                }
            }

            _isOpened = true;
            System.Diagnostics.Debug.WriteLine("Opened");
            return true;
        }

        /// <summary>
        /// Starts the device
        /// </summary>
        /// <param name="freq_Hz">Uses negotiated sample rate, not this anymore</param>
        public void Start(int freq_Hz)
        {
            // Start does nothing unless the device is open.
            if (_dllHandle == IntPtr.Zero || _isOpened == false)
            {
                return;
            }

            // StartHW returns the number of samples per callback buffer; zero or a negative value
            // means failure. That number sizes the IQ and spectrum buffers and must be a power of
            // two for the FFT.
            int numSamples = _startHW(freq_Hz);
            if (numSamples <= 0)
            {
                throw new System.ApplicationException("ExtIO StartHW() failed with code " + numSamples.ToString());
            }

            AllocateIQSpectrumBuffers(numSamples);
            // The rate is read from the hardware after start, because the DLL may run at a rate
            // other than the one requested.
            _sampleRate_Hz = GetHWSR();

            _isStarted = true;
            System.Diagnostics.Debug.WriteLine("Started");

            // start extio data processing task
            _bufferLock = new Object();
            _receiveDataCancellationSource  = new System.Threading.CancellationTokenSource();
            _receiveDataCancellationToken   = _receiveDataCancellationSource.Token;
            _receiveDataEvent = new System.Threading.AutoResetEvent(false);
            _dataProcTask = Task.Factory.StartNew(() => { ExtIODataProc(); }, _receiveDataCancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Stops the device
        /// </summary>
        public void Stop()
        {
            if (_dllHandle == IntPtr.Zero || _isStarted == false)
            {
                return;
            }

            // The hardware is stopped first, then the worker is cancelled and awaited. Only after
            // that are the buffers freed, so the worker never runs on disposed memory.
            _stopHW();

            // stop data acquisition
            _receiveDataCancellationSource.Cancel();
            if (_dataProcTask != null && !_dataProcTask.IsCompleted)
            {
                // Wait for the worker to leave its loop before the event is closed and the buffers
                // it locks and reads are disposed.
                _dataProcTask.Wait();
                _dataProcTask = null;
                _receiveDataEvent.Close();
                _receiveDataCancellationSource.Dispose();
            }

            DisposeIQSpectrumBuffers();

            _isStarted = false;
        }

        /// <summary>
        /// Closes the device
        /// </summary>
        public void Close()
        {
            if (_dllHandle == IntPtr.Zero || _isOpened == false)
            {
                return;
            }

            // stop if not already stopped
            if (_isStarted)
            {
                Stop();
            }

            _closeHW();

            _isOpened = false;
            System.Diagnostics.Debug.WriteLine("Closed");
        }

        /// <summary>
        /// Disposal
        /// </summary>
        public void Dispose()
        {
            // The handles must be freed exactly once. A second Dispose would throw from
            // GCHandle.Free.
            UnloadDLL();
            _callbackHandle.Free();
            _sampleRateChangedHandle.Free();
        }

        #endregion

        #region Private methods

        // _iqBuffer is managed buffer
        unsafe private bool AllocateIQSpectrumBuffers(int count)
        {
            // The FFT works only on power-of-two lengths, so other sizes are rejected here rather
            // than failing inside the transform.
            if (!Transform.IsPowerOfTwo(count))
            {
                throw new System.ApplicationException(string.Format("Buffer length {0} not a power of 2", count));
            }
            // Buffers are reallocated only when the length changes. The spectrum buffer holds one
            // byte per bin, the same count as the IQ buffer.
            if (_iqBuffer != null && _iqBuffer.Length != count)
            {
                _iqBuffer.Dispose();
                _iqBuffer = null;
                _iqPtr = null;
            }
            if (_spectrumBuffer != null && _spectrumBuffer.Length != count)
            {
                _spectrumBuffer.Dispose();
                _spectrumBuffer = null;
                _spectrumPtr = null;
            }
            if (_iqBuffer == null)
            {
                _iqBuffer = Utils.UnsafeBuffer.Create(count, sizeof(Complex));
                _iqPtr = (Complex*)(void*)_iqBuffer;
            }
            if (_spectrumPtr == null)
            {
                _spectrumBuffer = Utils.UnsafeBuffer.Create(count, 1);
                _spectrumPtr = (byte*)(void*)_spectrumBuffer;
            }
            return true;
        }

        unsafe private void DisposeIQSpectrumBuffers()
        {
            _iqBuffer?.Dispose();
            _spectrumBuffer?.Dispose();
            _iqBuffer = null;
            _spectrumBuffer = null;
            _iqPtr = null;
            _spectrumPtr = null;
        }

        /// <summary>
        /// This is the callback from the ExtIO device
        /// </summary>
        /// <param name="count">interpret count: number of samples, or an ExtIO event lookup</param>
        /// <param name="status">0 = samples; >0 an event to process</param>
        /// <param name="iqOffs">just get data, do nothing with this. IQ compensation offset. Formerly requested fixed value, now the dll gives offset. The samples might already be compensated for this.</param>
        /// <param name="dataPtr">load data; a pointer to samples, the I and Q needs to be in the native type given by hardware type (for example, Aud16BInt, Aud24BInt, Aud32BInt, Aud32BFloat)</param>
        unsafe private void ExtIOCallback(int count, int status, float iqOffs, void* dataPtr)
        {
            // Until the device is started, the worker exists and the settings are valid, both
            // samples and status events are dropped.
            if (!_isStarted || _dataProcTask == null || !_SSSettings.valid)
            {
                return;
            }
            if (count > 0)
            {
                // check the need to process based on update rate and frame rate
                ulong tick = GetTickCount64();
                // Throttle on wall-clock time so that at most about _frameRate buffers per second
                // reach the worker. With _frameRate 6, delta_t 100 ms gives 10/s and the buffer is
                // dropped, while 200 ms gives 5/s and it is kept; the cut-off is about 167 ms. A
                // delta_t of 0 gives +Infinity in double and is dropped. _prevTick moves only when
                // a buffer is accepted.
                ulong delta_t = tick - _prevTick;
                double frameRate = 1000.0 / delta_t;
                if (frameRate > _frameRate)
                {
                    return;
                }
                _prevTick = tick;

                // The copy is done under _bufferLock so the worker never windows or transforms a
                // half-written or reallocated buffer. A change in count reallocates both buffers
                // to the new size here.
                lock (_bufferLock)
                {
                    if (_iqBuffer == null || _spectrumPtr == null || count != _iqBuffer.Length)
                    {
                        AllocateIQSpectrumBuffers(count);
                    }
                    GetIQData(_iqPtr, dataPtr, count);
                }

                // signal the processing thread
                _receiveDataEvent.Set();
                return;
            }

            // Figure out which ext io interface event
            StatusEvent status_event = (StatusEvent)status;
            switch (status_event)
            {
                case StatusEvent.LOChange:
                    LOFreqChanged?.Invoke(GetHWLO());
                    break;
                case StatusEvent.LOChangeOk:
                    LOFreqChangedAccepted?.Invoke();
                    break;
                case StatusEvent.SrChange:
                    // SampleRateChanged always contains SampleRateChangedHandler, so
                    // _sampleRate_Hz follows the DLL's rate before any other subscriber runs.
                    SampleRateChanged?.Invoke(GetHWSR());
                    break;
                case StatusEvent.ProhibLO:
                    ProhibitLOChanged?.Invoke();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Window the raw extio data, calculate FFT, convert to a byte spectrum, and communicate it to the spectrum source
        /// </summary>
        unsafe private void ExtIODataProc()
        {
            int timeout_ms = 250;

            AGC agc = null;


            while (!_receiveDataCancellationToken.IsCancellationRequested)
            {
                // Read next sample buffer
                if (!_receiveDataEvent.WaitOne(timeout_ms))
                {
                    continue;
                }

                // copy sampler settings injected by the form
                int lo_Hz, hi_Hz, offset_Hz, listen_Hz, bins;
                bool reverse;

                // Settings are copied under their own lock so that one frame is built from a
                // single consistent set. The continue inside the lock releases it before the next
                // wait.
                lock (_SSSettings)
                {
                    if (!_SSSettings.valid)
                    {
                        continue;
                    }
                    hi_Hz = (int)_SSSettings.hi_Hz;
                    lo_Hz = (int)_SSSettings.lo_Hz;
                    offset_Hz = (int)_SSSettings.offset_Hz;
                    listen_Hz = (int)_SSSettings.listen_Hz;
                    bins = (int)_SSSettings.bins;
                    reverse = _SSSettings.reverse;
                    agc = _SSSettings.agc;
                }

                // note: doing nothing about changing sample rates here, so avoid doing this test during dwell settings
                // A DLL without GetHWSR leaves the rate at 0; bins cannot be placed without it.
                if (_sampleRate_Hz > 0 && Math.Abs(GetHWLO() - listen_Hz) <= 5)
                {
                    int count;
                    lock (_bufferLock)
                    {
                        count = _iqBuffer.Length;

                        // if buffer size changed, recalculate the data windowing
                        if (_datawindow == null || _datawindow.Length != count)
                        {
                            _datawindow?.Dispose();
                            _datawindow = new Hanning(count, true);
                        }

                        // Windowing must come before the FFT, since it shapes the time samples.
                        _datawindow.Apply(_iqPtr);
                        Transform.FFT(_iqPtr, count);

                        // Power to spectrum conversions
                        // this takes the complex input values (I and Q) from FFT result,
                        // converts it into { a } power value, expresses it as log10 ( a^2 ) so dB,
                        // and then scales that for 8-bit unsigned bins.
                        double* dPtr = (double*)_iqPtr;
                        Transform.PowerDB(dPtr, _iqPtr, count);
                        Transform.PowerDBtoByteSpectrum(dPtr, _spectrumPtr, count, agc, false);

                        // scale to the output spectrum size
                        double binsPerHz = (double)count / (double)_sampleRate_Hz;
                        int bin_center = (int)((count / 2) - (listen_Hz - lo_Hz) * binsPerHz);
                        int bin_bw = (int)((hi_Hz - lo_Hz) * binsPerHz);
                        // The band edges passed on are shifted by offset_Hz, while the bin
                        // positions are computed from the unshifted lo_Hz.
                        _spectrumConsumer?.Invoke(_source, _spectrumPtr, bin_center, bin_bw, lo_Hz + offset_Hz, hi_Hz + offset_Hz, reverse);
                    }
                }
            }
        }

        /// <summary>
        /// Get the IQ ptr
        /// </summary>
        /// <param name="iqbuffer"></param>
        /// <param name="inPtr"></param>
        /// <param name="count"></param>
        /// <param name="reverse"></param>
        /// <param name="oversample">oversample rate of the SDR: intermediate frequency #'s are offered at a higher rate for some reason</param>
        unsafe private void GetIQData(Complex* iqbuffer, void* inPtr, int count, bool reverse = false, int oversample = 1)
        {
            // this skip count actually tells the code that bins still have useable data. The extio API spec is unclear here.
            // going to fix real bins and crush any imaginary signal bins
            int skip = oversample - 1;  // how many missing values there will be for each valid value
            int count_internal = count * oversample;

            switch (_hwType)
            {
                case HWTypes.Aud16BInt:
                case HWTypes.Sdr14:
                    {
                        short* pIn = (short*)inPtr;
                        for (int i = 0; i < count_internal; i++)
                        {
                            // Dividing by 32767 maps a full-scale 16-bit sample to ±1.0; -32768
                            // comes out just below -1.0.
                            double div = 1 / 32767.0;

                            if (reverse)
                            {
                                _iqPtr[i].Imag = (*pIn++) * div;
                                _iqPtr[i].Real = (*pIn++) * div;
                            }
                            else
                            {
                                _iqPtr[i].Real = (*pIn++) * div;
                                _iqPtr[i].Imag = (*pIn++) * div;
                            }

                            for (int j = 0; j < skip; j++)
                            {
                                i++;
                                _iqPtr[i].Real = 0;
                                _iqPtr[i].Imag = 0;
                            }
                        }
                    }
                    break;
                case HWTypes.Aud24BInt:
                    {
                        // Int24 can have alignment issues? So a special version of it not relying on 32 bit alignment
                        Int24* pIn = (Int24*)inPtr;
                        for (int i = 0; i < count_internal; i++)
                        {
                            // 8388607 is the largest 24-bit signed value, so full scale maps to
                            // ±1.0.
                            double div = 1 / 8388607.0;

                            // Note: "Real" is I, below

                            if (reverse)
                            {
                                _iqPtr[i].Imag = ((float)(*pIn++)) * div;
                                _iqPtr[i].Real = ((float)(*pIn++)) * div;
                            }
                            else
                            {
                                _iqPtr[i].Real = ((float)(*pIn++)) * div;
                                _iqPtr[i].Imag = ((float)(*pIn++)) * div;
                            }

                            for (int j = 0; j < skip; j++)
                            {
                                i++;
                                _iqPtr[i].Real = 0;
                                _iqPtr[i].Imag = 0;
                            }
                        }
                    }
                    break;
                case HWTypes.Aud32BInt:
                    {
                        int* pIn = (int*)inPtr;
                        for (int i = 0; i < count_internal; i++)
                        {
                            // 2147483647 is int.MaxValue, so full scale maps to ±1.0.
                            double div = 1 / 2147483647.0;

                            if (reverse)
                            {
                                _iqPtr[i].Imag = (*pIn++) * div;
                                _iqPtr[i].Real = (*pIn++) * div;
                            }
                            else
                            {
                                _iqPtr[i].Real = (*pIn++) * div;
                                _iqPtr[i].Imag = (*pIn++) * div;
                            }

                            for (int j = 0; j < skip; j++)
                            {
                                i++;
                                _iqPtr[i].Real = 0;
                                _iqPtr[i].Imag = 0;
                            }
                        }
                    }
                    break;
                case HWTypes.Aud32BFloat:
                    {
                        // Float samples are copied as they are, with no scaling.
                        float* pIn = (float*)inPtr;
                        for (int i = 0; i < count_internal; i++)
                        {
                            // these float values are pre-scaled to double format, [ -1, +1].
                            // typically *(1/INT16_MAX) is used as width conversion constant

                            if (reverse)
                            {
                                _iqPtr[i].Imag = (*pIn++);
                                _iqPtr[i].Real = (*pIn++);
                            }
                            else
                            {
                                _iqPtr[i].Real = (*pIn++);
                                _iqPtr[i].Imag = (*pIn++);
                            }

                            for (int j = 0; j < skip; j++)
                            {
                                i++;
                                _iqPtr[i].Real = 0;
                                _iqPtr[i].Imag = 0;
                            }
                        }
                    }
                    break;
                // For Soundcard and unknown types the IQ buffer is left unchanged.
                case HWTypes.Soundcard:
                default:
                    break;
            }
        }

        #endregion

        #region Extra structs

        /// <summary>
        /// Three byte fields in default sequential layout give a 3-byte struct, so an Int24* steps
        /// through packed 24-bit samples with no 4-byte padding. C is the low byte, B the middle
        /// byte and A the signed high byte.
        /// </summary>
        public struct Int24
        {
            public byte C;
            public byte B;
            public sbyte A;

            public static implicit operator float(Int24 i)
            {
                // C# is sign extended on shift
                return ((i.C << 8) | (i.B << 16) | (i.A << 24)) >> 8;
            }
        }

        #endregion

        #region Enums
        /// <summary>
        /// Status events
        /// </summary>
        public enum StatusEvent : int
        {
            SrChange = 100,
            LOChange = 101,
            ProhibLO = 102,
            LOChangeOk = 103,
            TuneChange = 105,
            DemodChange = 106,
            RsqStart = 107,
            RsqStop = 108,
            FiltChange = 109
        };

        /// <summary>
        /// Type of HW
        /// </summary>
        public enum HWTypes : int
        {
            Sdr14       = 1,
            Aud16BInt   = 3,
            Soundcard   = 4,
            Aud24BInt   = 5,
            Aud32BInt   = 6,
            Aud32BFloat = 7
        }

        #endregion
    }
}
