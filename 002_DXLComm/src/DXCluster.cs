using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace DXLComm
{
    /// <summary>
    /// A telnet connection to one DX cluster. The constructor connects in the background and logs
    /// in with the user (the callsign) when the cluster asks for it. Received text is appended to
    /// RecBuffer, every line ending in a single '\r', and NewDataReceivedEvent is raised on the
    /// receive thread; the handler takes the complete lines out of RecBuffer.
    /// </summary>
    public class DXCluster
    {
        public delegate void ConnectedDelegate(DXCluster dxc);
        public delegate void DisconnectedDelegate(DXCluster dxc, bool isReconnecting);
        public delegate void NewDataReceivedDelegate(DXCluster dxc);
        public delegate void SignalMessageDelegate(DXCluster dxc, string message);

        public event ConnectedDelegate ConnectedEvent;
        public event DisconnectedDelegate DisconnectedEvent;
        public event NewDataReceivedDelegate NewDataReceivedEvent;
        public event SignalMessageDelegate SignalMessageEvent;

        public string DXCName;
        public string RecBuffer = string.Empty;

        /// <summary>
        /// Prompts come without a line end, so they are looked for in the text after the last one.
        /// </summary>
        private static readonly Regex LoginPrompt = new Regex(@"(login|call|callsign)\s*[:>]\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex PasswordPrompt = new Regex(@"password\s*:\s*$", RegexOptions.IgnoreCase);
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private const int ReconnectDelay = 10000;

        private readonly string _address;
        private readonly int _port;
        private readonly string _user;
        private readonly string _password;
        private readonly bool _reconnect;
        private readonly object _sync = new object();
        private TelnetClientComm _telnet;
        private string _lineTail = string.Empty;
        private bool _lastWasCR = false;
        private bool _userSent = false;
        private bool _passwordSent = false;
        private volatile bool _disconnected = false;

        /// <summary>
        /// password null: none is sent. reconnect: after a lost connection, DisconnectedEvent
        /// tells isReconnecting = true and the connection is made again.
        /// </summary>
        public DXCluster(string name, string address, int port, string user, string password, bool reconnect)
        {
            DXCName = name;
            _address = address;
            _port = port;
            _user = user;
            _password = password;
            _reconnect = reconnect;
            Thread connectThread = new Thread(Connect) { IsBackground = true, Name = "DX cluster " + name };
            connectThread.Start();
        }

        private void Connect()
        {
            // The callers attach their handlers after the constructor returns.
            Thread.Sleep(200);
            try
            {
                _telnet = new TelnetClientComm(_address, _port);
            }
            catch (Exception ex)
            {
                // A Disconnect during the pause has already told the callers.
                if (_disconnected)
                    return;
                _disconnected = true;
                SignalMessageEvent?.Invoke(this, "Connection to " + DXCName + " failed: " + ex.Message);
                DisconnectedEvent?.Invoke(this, false);
                return;
            }
            if (_disconnected)
            {
                _telnet.Disconnect();
                return;
            }
            _telnet.DataReceived += Telnet_DataReceived;
            _telnet.ConnectionLost += Telnet_ConnectionLost;
            ConnectedEvent?.Invoke(this);
            // Takes what arrived before the handler was attached (the login prompt, say).
            Telnet_DataReceived();
        }

        private void Telnet_DataReceived()
        {
            lock (_sync)
            {
                byte[] data;
                lock (_telnet.RecBuffer)
                {
                    data = new byte[_telnet.RecBufOffSet];
                    Array.Copy(_telnet.RecBuffer, data, data.Length);
                    _telnet.RecBufOffSet = 0;
                }
                if (data.Length == 0)
                    return;

                string text = Latin1.GetString(data);
                // "\r\n" split between two reads would give an empty line.
                if (_lastWasCR && text.StartsWith("\n"))
                    text = text.Substring(1);
                _lastWasCR = data[data.Length - 1] == '\r';
                text = text.Replace("\r\n", "\r").Replace("\n", "\r");
                lock (RecBuffer)
                {
                    RecBuffer += text;
                }

                int lineEnd = text.LastIndexOf('\r');
                _lineTail = lineEnd >= 0 ? text.Substring(lineEnd + 1) : _lineTail + text;
                if (!_userSent && LoginPrompt.IsMatch(_lineTail))
                {
                    _userSent = true;
                    SendToCluster(_user);
                }
                else if (_password != null && !_passwordSent && PasswordPrompt.IsMatch(_lineTail))
                {
                    _passwordSent = true;
                    SendToCluster(_password);
                }

                NewDataReceivedEvent?.Invoke(this);
            }
        }

        private void Telnet_ConnectionLost()
        {
            if (_disconnected)
                return;
            SignalMessageEvent?.Invoke(this, "Connection to " + DXCName + " lost");
            if (!_reconnect)
            {
                _disconnected = true;
                DisconnectedEvent?.Invoke(this, false);
                return;
            }
            DisconnectedEvent?.Invoke(this, true);
            _userSent = false;
            _passwordSent = false;
            Thread.Sleep(ReconnectDelay);
            if (!_disconnected)
                Connect();
        }

        /// <summary>
        /// Sends one line (CR LF added). Without a connection nothing is sent.
        /// </summary>
        public void SendToCluster(string text)
        {
            TelnetClientComm telnet = _telnet;
            if (telnet == null || _disconnected)
                return;
            try
            {
                telnet.SendData(Latin1.GetBytes(text + "\r\n"));
            }
            catch (Exception ex)
            {
                SignalMessageEvent?.Invoke(this, "Sending to " + DXCName + " failed: " + ex.Message);
            }
        }

        public void Disconnect(bool isReconnecting)
        {
            _disconnected = true;
            _telnet?.Disconnect();
            DisconnectedEvent?.Invoke(this, isReconnecting);
        }
    }
}
