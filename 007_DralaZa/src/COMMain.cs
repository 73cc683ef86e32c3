using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using DralaZa.SpectrumSource;

namespace DralaZa
{
    /// <summary>
    /// The hub of the ports: it opens the ports of the PortConfiguration, creates each radio's
    /// driver from the RadioID stored in the port's "RadioType", and keys CW and PTT of the
    /// radios through the port lines, the radio's CAT or a WinKeyer.
    /// Port device names: "Radio 1" / "Radio 2" (the radio's port: CAT when a RadioType is set,
    /// and its CW/PTT lines), "WinKeyer", "EZMaster", "microHAM", "OTRSP", "-" (unused).
    /// </summary>
    public class COMMain
    {
        public enum ListenMode { Radio1, Radio2, Both, OnlyRadio1, OnlyRadio2, Stereo }

        public delegate void WKYEchoReceived(byte echo);
        /// <summary>
        /// A character the WinKeyer has sent (its echo).
        /// </summary>
        public event WKYEchoReceived WKYEchoReceivedEvent;

        public delegate void RadioTXStatusChange(int radioNumber, bool txStatus);
        /// <summary>
        /// The keyer raised or dropped a radio's PTT.
        /// </summary>
        public event RadioTXStatusChange RadioTXStatusChangeEvent;

        public delegate void TXRadioChange(int radioNumber);
        /// <summary>
        /// Another radio was selected to transmit.
        /// </summary>
        public event TXRadioChange TXRadioChangedEvent;

        public PortConfiguration _portConfig;
        public COMPort[] _com = new COMPort[8];
        public CATCommon _radio1Object = null;
        public CATCommon _radio2Object = null;
        /// <summary>
        /// The band map's spectrum source of each radio, the one whose SpectrumID the radio's port
        /// names as "SpectrumType"; opened with the port's settings (keys suffixed with the radio
        /// number).
        /// </summary>
        public ISpectrumSource _spectrum1Object = null;
        public ISpectrumSource _spectrum2Object = null;

        /// <summary>
        /// Logical radio (index 1, 2) to physical radio.
        /// </summary>
        public int[] RadioMap = new int[] { 0, 1, 2 };
        public int SelectedRadio = 1;
        /// <summary>
        /// True when a WinKeyer port is open: CW then goes out as text through it.
        /// </summary>
        public bool CWSmartActive = false;

        private COMPort _winKeyer = null;
        private readonly int[] _cwSmartBaseSpeed = new int[] { 32, 32 };

        public COMMain(PortConfiguration portConfig)
        {
            _portConfig = portConfig;
            OpenPorts();
        }

        /// <summary>
        /// Opens the enabled ports of the configuration with their devices, radios and spectrum
        /// sources; after ClosePorts it opens them again (Tools > Reset interfaces).
        /// </summary>
        public void OpenPorts()
        {
            _winKeyer = null;
            _radio1Object = _radio2Object = null;
            for (int i = 0; i < 8; i++)
            {
                string device = _portConfig.COMPortDevice[i];
                if (!_portConfig.COMPortEnable[i] || string.IsNullOrEmpty(device) || device == "-")
                    continue;
                Hashtable info = _portConfig.COMPortAdd[i] ?? new Hashtable();
                string cw = GetSetting(info, "CW", string.Empty);
                string ptt = GetSetting(info, "PTT", string.Empty);
                COMPort port = new COMPort(i + 1, this, _portConfig.COMPortName[i], device, info, cw == "DTR" || cw == "RTS", ptt != string.Empty);
                _com[i] = port;
                if (device == "WinKeyer")
                {
                    _winKeyer = port;
                    port.DataReceivedEvent += WinKeyerReceive;
                    // host open
                    port.Write(new byte[] { 0x00, 0x02 }, 0, 2);
                    CWSmartActive = port.IsOpen;
                }
                string radioType = GetSetting(info, "RadioType", string.Empty);
                if ((port.RadioNumber == 1 || port.RadioNumber == 2) && radioType != string.Empty)
                {
                    CATCommon radio = CreateRadio(radioType, port);
                    if (radio == null)
                    {
                        ErrorLogger.ErrorLog.Warn("No radio driver for RadioType " + radioType);
                        continue;
                    }
                    radio.PollPeriod = port.RadioNumber == 1 ? _portConfig.Radio1PollRate : _portConfig.Radio2PollRate;
                    radio.TXDontPoll = GetSetting(info, "TXDontPoll", "0") == "1";
                    radio.UseReverseCW = GetSetting(info, "UseReverseCW", "0") == "1";
                    radio.InternalDVK = GetSetting(info, "InternalDVK", "0") == "1";
                    if (port.RadioNumber == 1)
                        _radio1Object = radio;
                    else
                        _radio2Object = radio;
                    string spectrumType = GetSetting(info, "SpectrumType", string.Empty);
                    ISpectrumSource spectrum = spectrumType == string.Empty ? null : CreateSpectrum(spectrumType);
                    if (spectrum != null && !spectrum.Open(info, radio, port.RadioNumber))
                    {
                        ErrorLogger.ErrorLog.Warn("Spectrum source " + spectrumType + " does not open");
                        spectrum.Dispose();
                        spectrum = null;
                    }
                    if (port.RadioNumber == 1)
                        _spectrum1Object = spectrum;
                    else
                        _spectrum2Object = spectrum;
                }
            }
        }

        private static string GetSetting(Hashtable info, string key, string defaultValue)
        {
            return info.ContainsKey(key) && info[key] != null ? info[key].ToString() : defaultValue;
        }

        /// <summary>
        /// The driver class whose static RadioID is radioType (and IsRadioClass true), created on
        /// the port; null for an unknown RadioID. A class without a constructor taking the port
        /// is created empty and then initialized on the port.
        /// </summary>
        public static CATCommon CreateRadio(string radioType, COMPort port)
        {
            Type type = FindRadioClass(radioType);
            if (type == null)
                return null;
            if (type.GetConstructor(new Type[] { typeof(COMPort) }) != null)
                return (CATCommon)Activator.CreateInstance(type, new object[] { port });
            CATCommon radio = (CATCommon)Activator.CreateInstance(type);
            type.GetMethod("Initialization", new Type[] { typeof(COMPort) }).Invoke(radio, new object[] { port });
            return radio;
        }

        public static Type FindRadioClass(string radioType)
        {
            foreach (Type t in typeof(CATCommon).Assembly.GetTypes())
            {
                if (!t.IsSubclassOf(typeof(CATCommon)) || t.IsAbstract)
                    continue;
                FieldInfo isRadio = t.GetField("IsRadioClass", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                FieldInfo id = t.GetField("RadioID", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (isRadio != null && id != null && (bool)isRadio.GetValue(null) && (string)id.GetValue(null) == radioType)
                    return t;
            }
            return null;
        }

        /// <summary>
        /// A new spectrum source of the class whose static SpectrumID is spectrumType (and
        /// IsSpectrumDevice true); null for an unknown one.
        /// </summary>
        public static ISpectrumSource CreateSpectrum(string spectrumType)
        {
            foreach (Type t in typeof(ISpectrumSource).Assembly.GetTypes())
            {
                if (!typeof(ISpectrumSource).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface)
                    continue;
                FieldInfo isDevice = t.GetField("IsSpectrumDevice", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                FieldInfo id = t.GetField("SpectrumID", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (isDevice != null && id != null && (bool)isDevice.GetValue(null) && (string)id.GetValue(null) == spectrumType)
                    return (ISpectrumSource)Activator.CreateInstance(t);
            }
            return null;
        }

        public CATCommon RadioObject(int radioNumber)
        {
            return radioNumber == 1 ? _radio1Object : radioNumber == 2 ? _radio2Object : null;
        }

        public void ClosePorts()
        {
            foreach (ISpectrumSource spectrum in new[] { _spectrum1Object, _spectrum2Object })
            {
                if (spectrum == null)
                    continue;
                spectrum.Stop();
                spectrum.Close();
                spectrum.Dispose();
            }
            _spectrum1Object = _spectrum2Object = null;
            for (int i = 0; i < _com.Length; i++)
            {
                if (_com[i] != null)
                    _com[i].ClosePort();
                _com[i] = null;
            }
            CWSmartActive = false;
        }

        #region Radio selection and TX status

        /// <summary>
        /// Selects the radio that transmits, on the SO2R boxes.
        /// </summary>
        public void SetActiveRadio(int radioNumber)
        {
            bool changed = SelectedRadio != radioNumber;
            SelectedRadio = radioNumber;
            foreach (COMPort port in _com)
            {
                if (port != null && port._otrsp != null)
                    port._otrsp.SetTXRadio(RadioMap[radioNumber]);
            }
            if (changed)
                TXRadioChangedEvent?.Invoke(radioNumber);
        }

        /// <summary>
        /// What the operator hears (Operating ▸ listen), on the SO2R boxes: OTRSP "RX1", "RX2",
        /// "RX1S" (stereo: radio 1 left, radio 2 right).
        /// </summary>
        public ListenMode Listen = ListenMode.Radio1;

        public void SetListenMode(ListenMode listenMode)
        {
            Listen = listenMode;
            string rx = listenMode == ListenMode.Radio2 || listenMode == ListenMode.OnlyRadio2 ? "RX2" : listenMode == ListenMode.Both || listenMode == ListenMode.Stereo ? "RX1S" : "RX1";
            foreach (COMPort port in _com)
            {
                if (port != null && port._otrsp != null)
                    port._otrsp.SetRX(rx);
            }
        }

        public void SignalRadioTXStatusChange(int radioNumber, bool txStatus)
        {
            RadioTXStatusChangeEvent?.Invoke(radioNumber, txStatus);
        }

        #endregion

        #region CW and PTT keying

        private static void SetLine(COMPort port, string line, bool state)
        {
            if (line == "RTS")
                port.SetRTS(state);
            else if (line == "DTR")
                port.SetDTR(state);
        }

        /// <summary>
        /// Key down / up on the CW line of the radio's ports.
        /// </summary>
        public void NM_SetCWStatus(int radioNumber, bool keyDown)
        {
            foreach (COMPort port in _com)
            {
                if (port != null && port.KeyCW && port.RadioNumber == radioNumber)
                    SetLine(port, port.GetSetting("CW", string.Empty), keyDown);
            }
        }

        /// <summary>
        /// PTT on: the PTT line of the radio's ports, or the radio's CAT transmit command.
        /// </summary>
        public void NM_SetCWPTTOn(int radioNumber)
        {
            SetPTT(radioNumber, true);
        }

        public void SetPTTOff(int radioNumber)
        {
            SetPTT(radioNumber, false);
        }

        private void SetPTT(int radioNumber, bool on)
        {
            foreach (COMPort port in _com)
            {
                if (port == null || !port.KeyPTT || port.RadioNumber != radioNumber)
                    continue;
                string line = port.GetSetting("PTT", string.Empty);
                if (line == "CAT")
                {
                    CATCommon radio = RadioObject(radioNumber);
                    if (radio != null)
                        radio.SetTXStatus(on);
                }
                else
                    SetLine(port, line, on);
            }
        }

        /// <summary>
        /// Key up and PTT off, after the PTT tail delay.
        /// </summary>
        public void NM_SetCWStatusTotalOff(int radioNumber, bool restoreListenMode)
        {
            NM_SetCWStatus(radioNumber, false);
            if (_portConfig.PTTTailDelay > 0)
                Thread.Sleep(_portConfig.PTTTailDelay);
            SetPTTOff(radioNumber);
        }

        #endregion

        #region WinKeyer

        private void WinKeyerReceive(byte[] data)
        {
            foreach (byte b in data)
            {
                // 11xxxxxx status, 10xxxxxx speed pot; everything else echoes a sent character
                if ((b & 0xC0) != 0xC0 && (b & 0xC0) != 0x80)
                    WKYEchoReceivedEvent?.Invoke(b);
            }
        }

        private void WinKeyerWrite(params byte[] bytes)
        {
            if (_winKeyer != null)
                _winKeyer.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// One character to the WinKeyer's buffer.
        /// </summary>
        public void NM_SendCWSmart(int radioNumber, byte cwChar)
        {
            WinKeyerWrite(cwChar);
        }

        /// <summary>
        /// Key down until NM_CWStop.
        /// </summary>
        public void NM_CWTune(int radioNumber)
        {
            WinKeyerWrite(0x0B, 0x01);
        }

        /// <summary>
        /// Key up and the WinKeyer's buffer cleared.
        /// </summary>
        public void NM_CWStop(int radioNumber)
        {
            WinKeyerWrite(0x0B, 0x00);
            WinKeyerWrite(0x0A);
        }

        public void SetBaseSpeed(int radioNumber, int speed)
        {
            _cwSmartBaseSpeed[radioNumber - 1] = speed;
            if (radioNumber == SelectedRadio)
                WinKeyerWrite(0x02, (byte)speed);
        }

        /// <summary>
        /// The speed for the characters that follow; latched (sent to the WinKeyer) only while a
        /// message is being sent.
        /// </summary>
        public void SetCWSmartSpeed(int speed, bool latch)
        {
            if (latch)
                WinKeyerWrite(0x1C, (byte)speed);
        }

        #endregion
    }
}
