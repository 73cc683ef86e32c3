using System;
using System.Collections;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DralaZa
{
    /// <summary>
    /// One configured port: a serial port, or a TCP connection when the port name is "TCP"
    /// (address and port in the settings' "IPAddr" and "Port"). The bytes it receives go to
    /// DataReceivedEvent. Serial settings: "BaudRate", "DataBits", "StopBits" (1, 1.5, 2),
    /// "Parity" (N, E, O); keying lines: "CW" and "PTT" (DTR or RTS; PTT also CAT).
    /// </summary>
    public class COMPort
    {
        public delegate void DataReceived(byte[] data);
        public event DataReceived DataReceivedEvent;

        public int ComPortID;
        public COMMain ComMain;
        public string PortName;
        public string _portDeviceName;
        public Hashtable _portInfo;
        /// <summary>
        /// The radio (1 or 2) this port belongs to, 0 for none.
        /// </summary>
        public int RadioNumber = 0;
        /// <summary>
        /// Whether this port's lines key CW and PTT of its radio.
        /// </summary>
        public bool KeyCW;
        public bool KeyPTT;

        public EZMaster _ezMaster = null;
        public microHAM _microham = null;
        public OTRSP _otrsp = null;

        private CommDeviceSerial _serial = null;
        private TcpClient _tcp = null;
        private NetworkStream _tcpStream = null;
        private Thread _tcpThread = null;
        private bool _justOpened = false;
        private readonly object _writeLock = new object();

        public COMPort(int id, COMMain main, string portName, string deviceName, Hashtable info, bool keyCW, bool keyPTT)
        {
            ComPortID = id;
            ComMain = main;
            PortName = portName;
            _portDeviceName = deviceName;
            _portInfo = info ?? new Hashtable();
            KeyCW = keyCW;
            KeyPTT = keyPTT;
            if (deviceName != null && deviceName.StartsWith("Radio") && int.TryParse(deviceName.Substring(5).Trim(), out int radio))
                RadioNumber = radio;
            OpenPort();
            switch (deviceName)
            {
                case "EZMaster":
                    _ezMaster = new EZMaster(this);
                    break;
                case "microHAM":
                    _microham = new microHAM(this);
                    break;
                case "OTRSP":
                    _otrsp = new OTRSP(this);
                    break;
            }
        }

        public string GetSetting(string key, string defaultValue)
        {
            return _portInfo.ContainsKey(key) && _portInfo[key] != null ? _portInfo[key].ToString() : defaultValue;
        }

        public bool IsOpen
        {
            get
            {
                if (PortName == "TCP")
                    return _tcp != null && _tcp.Connected;
                return _serial != null && _serial.Online;
            }
        }

        /// <summary>
        /// True once after each (re)opening of the port, so a driver can start its log-on.
        /// </summary>
        public bool Opened()
        {
            if (_justOpened && IsOpen)
            {
                _justOpened = false;
                return true;
            }
            return false;
        }

        public void OpenPort()
        {
            try
            {
                if (PortName == "TCP")
                {
                    _tcp = new TcpClient();
                    _tcp.NoDelay = true;
                    _tcp.Connect(GetSetting("IPAddr", "127.0.0.1"), int.Parse(GetSetting("Port", "0")));
                    _tcpStream = _tcp.GetStream();
                    _tcpThread = new Thread(TcpReceive) { IsBackground = true, Name = "COMPort TCP " + ComPortID };
                    _tcpThread.Start(_tcpStream);
                }
                else
                {
                    StopBits stopBits = GetSetting("StopBits", "1") == "2" ? StopBits.Two : GetSetting("StopBits", "1") == "1.5" ? StopBits.OnePointFive : StopBits.One;
                    string p = GetSetting("Parity", "N");
                    Parity parity = p.StartsWith("E") ? Parity.Even : p.StartsWith("O") ? Parity.Odd : Parity.None;
                    _serial = new CommDeviceSerial(PortName, int.Parse(GetSetting("BaudRate", "9600")), stopBits, parity, int.Parse(GetSetting("DataBits", "8")));
                    _serial.DataReceived += OnData;
                    if (!_serial.Open())
                    {
                        _serial.Close();
                        _serial = null;
                    }
                }
                _justOpened = IsOpen;
            }
            catch (Exception ex)
            {
                ErrorLogger.ErrorLog.Warn("COMPort " + PortName + ": " + ex.Message);
                ClosePort();
            }
        }

        public void ClosePort()
        {
            if (_serial != null)
            {
                _serial.Close();
                _serial = null;
            }
            if (_tcp != null)
            {
                try { _tcp.Close(); } catch (Exception) { }
                _tcp = null;
                _tcpStream = null;
                _tcpThread = null;
            }
        }

        public void ReinitializePort()
        {
            ClosePort();
            OpenPort();
        }

        public void Write(string data)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(data);
            Write(bytes, 0, bytes.Length);
        }

        public void Write(byte[] data, int offset, int count)
        {
            lock (_writeLock)
            {
                try
                {
                    if (_tcpStream != null)
                        _tcpStream.Write(data, offset, count);
                    else if (_serial != null)
                    {
                        byte[] part = new byte[count];
                        Array.Copy(data, offset, part, 0, count);
                        _serial.Write(part);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.ErrorLog.Warn("COMPort " + PortName + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The level last asked for on the RTS / DTR line.
        /// </summary>
        public bool RTS { get; private set; }
        public bool DTR { get; private set; }

        public void SetRTS(bool state)
        {
            RTS = state;
            if (_serial != null)
                _serial.SetRTSState(state);
        }

        public void SetDTR(bool state)
        {
            DTR = state;
            if (_serial != null)
                _serial.SetDTRState(state);
        }

        private void OnData(byte[] data)
        {
            DataReceivedEvent?.Invoke(data);
        }

        private void TcpReceive(object state)
        {
            NetworkStream stream = (NetworkStream)state;
            byte[] buf = new byte[8192];
            try
            {
                int n;
                while ((n = stream.Read(buf, 0, buf.Length)) > 0)
                {
                    byte[] data = new byte[n];
                    Array.Copy(buf, data, n);
                    OnData(data);
                }
            }
            catch (Exception) { }
        }
    }
}
