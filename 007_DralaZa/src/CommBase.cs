using System;
using System.IO.Ports;
using System.Threading;

namespace DralaZa
{
    /// <summary>
    /// Settings of one serial port, as CommBase opens it.
    /// </summary>
    public class CommBaseSettings
    {
        public string port = "COM1:";
        public int baudRate = 2400;
        public CommBase.Parity parity = CommBase.Parity.none;
        public int dataBits = 8;
        public CommBase.StopBits stopBits = CommBase.StopBits.one;
        /// <summary>
        /// Reopen the port on the next Send after it was lost.
        /// </summary>
        public bool autoReopen = false;
        public int rxPollMs = 20;
    }

    /// <summary>
    /// Levels of the modem input lines; as a change mask, true marks a line that changed.
    /// </summary>
    public struct ModemStatus
    {
        public bool cts;
        public bool dsr;
        public bool rlsd;
        public bool ring;
    }

    /// <summary>
    /// A serial port with a receive thread: each received byte goes to OnRxChar, the end of each
    /// burst to OnRxEnd, and changes of the CTS/DSR/CD/RI lines to OnStatusChange. Subclasses
    /// give the settings through CommSettings.
    /// </summary>
    public abstract class CommBase : IDisposable
    {
        public enum Parity { none = 0, odd = 1, even = 2, mark = 3, space = 4 }
        public enum StopBits { one = 0, onePointFive = 1, two = 2 }

        private SerialPort _port = null;
        private Thread _rxThread = null;
        private volatile bool _online = false;
        private bool _rts = false;
        private bool _dtr = false;
        private ModemStatus _status;
        private readonly object _lock = new object();

        protected abstract CommBaseSettings CommSettings();

        public bool Online
        {
            get { return _online; }
        }

        public bool Open()
        {
            lock (_lock)
            {
                if (_online)
                    return true;
                CommBaseSettings s = CommSettings();
                try
                {
                    _port = new SerialPort(s.port.TrimEnd(':'), s.baudRate, (System.IO.Ports.Parity)(int)s.parity, s.dataBits,
                        s.stopBits == StopBits.two ? System.IO.Ports.StopBits.Two : s.stopBits == StopBits.onePointFive ? System.IO.Ports.StopBits.OnePointFive : System.IO.Ports.StopBits.One);
                    _port.Handshake = Handshake.None;
                    _port.ReadTimeout = s.rxPollMs;
                    _port.Open();
                }
                catch (Exception)
                {
                    _port = null;
                    return false;
                }
                _online = true;
                _status = ReadStatus();
                _rxThread = new Thread(ReceiveThread) { IsBackground = true, Name = "CommBase " + s.port };
                _rxThread.Start();
                AfterOpen();
                return true;
            }
        }

        public void Close()
        {
            Thread rx;
            lock (_lock)
            {
                if (!_online)
                    return;
                BeforeClose(false);
                _online = false;
                rx = _rxThread;
                _rxThread = null;
            }
            if (rx != null && rx != Thread.CurrentThread)
                rx.Join(1000);
            lock (_lock)
            {
                try { _port.Close(); } catch (Exception) { }
                _port = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Writes the bytes; a lost port is reopened first when the settings ask for it.
        /// </summary>
        protected void Send(byte[] toSend)
        {
            if (!_online && CommSettings().autoReopen)
                Open();
            if (!_online)
                throw new CommPortException("Port not open");
            try
            {
                _port.Write(toSend, 0, toSend.Length);
            }
            catch (Exception e)
            {
                ThrowException(e);
            }
        }

        /// <summary>
        /// The RTS output line; the level asked for is kept even where the device has no modem
        /// lines (a pseudo-terminal), and set again when the port opens.
        /// </summary>
        public bool RTS
        {
            get { return _rts; }
            set
            {
                _rts = value;
                if (_online)
                    _port.RtsEnable = value;
            }
        }

        public bool DTR
        {
            get { return _dtr; }
            set
            {
                _dtr = value;
                if (_online)
                    _port.DtrEnable = value;
            }
        }

        private void ThrowException(Exception e)
        {
            Close();
            throw new CommPortException(e);
        }

        private ModemStatus ReadStatus()
        {
            ModemStatus s = new ModemStatus();
            try
            {
                s.cts = _port.CtsHolding;
                s.dsr = _port.DsrHolding;
                s.rlsd = _port.CDHolding;
            }
            catch (Exception) { }
            return s;
        }

        private void ReceiveThread()
        {
            byte[] buf = new byte[1024];
            SerialPort port = _port;
            while (_online)
            {
                int n = 0;
                try
                {
                    n = port.Read(buf, 0, buf.Length);
                }
                catch (TimeoutException) { }
                catch (Exception)
                {
                    if (!_online)
                        break;
                    // The device went away: the port is closed, and a Send reopens it when
                    // autoReopen is set.
                    ThreadPool.QueueUserWorkItem(o => Close());
                    break;
                }
                if (n > 0)
                {
                    for (int i = 0; i < n; i++)
                        OnRxChar(buf[i]);
                    OnRxEnd();
                }
                ModemStatus now = ReadStatus();
                ModemStatus mask = new ModemStatus
                {
                    cts = now.cts != _status.cts,
                    dsr = now.dsr != _status.dsr,
                    rlsd = now.rlsd != _status.rlsd,
                    ring = now.ring != _status.ring
                };
                if (mask.cts || mask.dsr || mask.rlsd || mask.ring)
                {
                    _status = now;
                    OnStatusChange(mask, now);
                }
            }
        }

        /// <summary>
        /// Sets the output lines to the levels asked for before the port opened.
        /// </summary>
        protected virtual void AfterOpen()
        {
            try { _port.RtsEnable = _rts; } catch (Exception) { }
            try { _port.DtrEnable = _dtr; } catch (Exception) { }
        }

        protected virtual void BeforeClose(bool error) { }

        protected virtual void OnRxChar(byte ch) { }

        protected virtual void OnRxEnd() { }

        protected virtual void OnStatusChange(ModemStatus mask, ModemStatus state) { }
    }
}
