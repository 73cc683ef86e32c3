using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace DralaZa
{
    /// <summary>
    /// Base of every radio driver (CATTRX.CAT_*). It holds the radio state the drivers fill from
    /// the radio's replies and the main program reads, and declares the commands a driver
    /// overrides; a command a driver does not override does nothing, and a capability it does
    /// not override is reported as absent. Frequencies are in kHz, modes are "LSB", "USB", "CW",
    /// "CWR", "FM", "AM", "RTTY" or empty.
    /// </summary>
    public class CATCommon
    {
        public delegate void CommandReceived(CATCommon radio, byte[] command);
        /// <summary>
        /// Every complete reply the radio sends, for forwarding CAT to external programs.
        /// </summary>
        public event CommandReceived CommandReceivedEvent;

        public delegate void AutoReport(CATCommon radio);
        /// <summary>
        /// The radio reported a change on its own (transceive / CI-V broadcast).
        /// </summary>
        public event AutoReport AutoReportEvent;

        public delegate void SpectrumByteFrameRec(int radioNumber, byte[] frame);
        /// <summary>
        /// Spectrum (scope) frames the radio streams over its CAT port.
        /// </summary>
        public event SpectrumByteFrameRec SpectrumByteFrameReceived;

        public COMPort _comPort;
        public bool IsDummyPort = false;

        private double _vfoAFrequency = 0;
        private double _vfoBFrequency = 0;
        public DateTime VFOAFrequencyTime = DateTime.MinValue;
        public DateTime VFOBFrequencyTime = DateTime.MinValue;
        public string VFOAMode = string.Empty;
        public string VFOBMode = string.Empty;
        public string ActiveVFO = "A";
        public bool IsSplitMode = false;
        public bool RitStatus = false;
        public int RitOffSet = 0;
        public bool TXStatus = false;
        public bool MessageIsPlaying = false;
        public int recordingMsgID = 0;
        public bool SubRxStatus = false;
        public bool DiversityStatus = false;
        public bool MainVFOFocused = true;
        /// <summary>
        /// The radio's IF in Hz, for a spectrum source listening on the IF output.
        /// </summary>
        public double IntermediateFrequency = 0;

        // settings of the port the radio is on, set by COMMain
        public double TransverterOffset = 0;
        public bool TXDontPoll = false;
        public int PollPeriod = 300;
        public bool UseReverseCW = false;
        public bool InternalDVK = false;

        /// <summary>
        /// Last frequency of VFO A in kHz; each assignment stamps VFOAFrequencyTime.
        /// </summary>
        public double VFOAFrequency
        {
            get { return _vfoAFrequency; }
            set { _vfoAFrequency = value; VFOAFrequencyTime = DateTime.UtcNow; }
        }

        public double VFOBFrequency
        {
            get { return _vfoBFrequency; }
            set { _vfoBFrequency = value; VFOBFrequencyTime = DateTime.UtcNow; }
        }

        #region Dispatchers used by the main program

        /// <summary>
        /// Takes the transverter offset of the band from the port's settings ("Transverter" +
        /// band, in kHz; 0 when not set).
        /// </summary>
        public void SetBand(string band)
        {
            double offset;
            TransverterOffset = double.TryParse(getConfigValue("Transverter" + band, "0"), NumberStyles.Float, CultureInfo.InvariantCulture, out offset) ? offset : 0;
        }

        public void SetVFOFrequency(string vfo, double frequency)
        {
            if (vfo == "B")
                SetVFOBFrequency(frequency);
            else
                SetVFOAFrequency(frequency);
        }

        public void SetVFOMode(string vfo, string mode)
        {
            if (vfo == "B")
                SetVFOBMode(mode);
            else
                SetVFOAMode(mode);
        }

        #endregion

        #region Helpers for the drivers

        protected void RaiseCommandEvent(string command)
        {
            RaiseCommandEvent(Encoding.ASCII.GetBytes(command));
        }

        protected void RaiseCommandEvent(byte[] command)
        {
            CommandReceivedEvent?.Invoke(this, command);
        }

        protected void RaiseAutoReportEvent()
        {
            AutoReportEvent?.Invoke(this);
        }

        protected void RaiseSpectrumByteEvent(byte[] frame)
        {
            SpectrumByteFrameReceived?.Invoke(_comPort == null ? 0 : _comPort.RadioNumber, frame);
        }

        /// <summary>
        /// A value of the port's settings, or defaultValue when the port or the key is missing.
        /// </summary>
        protected string getConfigValue(string key, string defaultValue)
        {
            if (_comPort == null || _comPort._portInfo == null || !_comPort._portInfo.ContainsKey(key) || _comPort._portInfo[key] == null)
                return defaultValue;
            return _comPort._portInfo[key].ToString();
        }

        #endregion

        #region Commands overridden by the drivers

        public virtual void ReceiveData(byte[] rxData) { }

        public virtual void SetVFOAFrequency(double frequency) { VFOAFrequency = frequency; }
        public virtual void SetVFOBFrequency(double frequency) { VFOBFrequency = frequency; }
        public virtual void SetVFOAMode(string mode) { VFOAMode = mode; }
        public virtual void SetVFOBMode(string mode) { VFOBMode = mode; }
        public virtual void SelectVFO(string vfo) { }
        public virtual void SetSplitMode(bool splitStatus) { }
        public virtual void SetTXStatus(bool txStatus) { }

        public virtual void RequestVFOAFrequency() { }
        public virtual void RequestVFOBFrequency() { }
        public virtual void RequestVFOAMode() { }
        public virtual void RequestVFOBMode() { }
        public virtual void RequestVFOSelection() { }
        public virtual void RequestSplitStatus() { }
        public virtual void RequestRitStatus() { }
        public virtual void RequestDVKPlayerStatus() { }

        public virtual void ClearRit() { }
        public virtual void SetRit(int offsetChange) { }
        public virtual void SetRitStatus(bool ritStatus) { }
        public virtual bool hasRitAbsolute() { return false; }
        public virtual void SetRitAbsolute(int offset) { }

        public virtual void SendCustomCommand(string chars)
        {
            if (_comPort != null && _comPort.IsOpen)
                _comPort.Write(chars);
        }

        public virtual void SendCustomCommand(byte[] bytes)
        {
            if (_comPort != null && _comPort.IsOpen)
                _comPort.Write(bytes, 0, bytes.Length);
        }

        public virtual void SendSpectrumCommand(string command) { }

        /// <summary>
        /// A scope command goes out framed like any custom command of the radio.
        /// </summary>
        public virtual void SendSpectrumCommand(byte[] command)
        {
            SendCustomCommand(command);
        }

        public virtual bool HasDVK() { return false; }
        public virtual void PlayVoiceMessage(int msgID) { }
        public virtual void StopPlayingMessage() { }
        public virtual void RecordVoiceMessage(int msgID) { }
        public virtual void StopRecordingMessage() { }
        public virtual bool HasDVKrecording(int msgID) { return false; }

        public virtual bool HasReverseCW() { return false; }
        public virtual bool hasUserName() { return false; }
        public virtual bool hasPassword() { return false; }
        public virtual bool IsSlowSwitcher() { return false; }
        public virtual bool IsVFOBSupported() { return true; }
        public virtual bool HasIFOut() { return false; }
        public virtual bool HasDiversity() { return false; }
        public virtual bool IsFlexRadio() { return false; }
        public virtual bool IsICOM() { return false; }

        public virtual void SetPhoneDataMode(bool isOn) { }
        public virtual void SetSubRxStatus(bool subRxStatus) { }
        public virtual void SetDiversityStatus(bool diversityStatus) { }
        public virtual void SetSubVfoFocus(bool focusSubVFO) { }
        public virtual void SetFlexDAX(bool daxOn) { }

        public virtual void SetCustomCIVAddress(byte address) { }
        public virtual byte GetCIVAddress() { return 0; }
        public virtual void SetCIVMode(bool civOn) { }

        public virtual void CloseComObjects() { }

        #endregion
    }

    namespace CATTRX
    {
        public static class CATDefinitions
        {
            public static class CATMode
            {
                public const string LSB = "LSB";
                public const string USB = "USB";
                public const string CW = "CW";
                public const string CWR = "CWR";
                public const string FM = "FM";
                public const string AM = "AM";
                public const string RTTY = "RTTY";
            }
        }
    }
}
