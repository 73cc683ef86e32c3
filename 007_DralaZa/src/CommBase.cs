using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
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
                    if (Unix)
                        _fd = UnixOpen(s);
                    else
                    {
                        _port = new SerialPort(s.port.TrimEnd(':'), s.baudRate, (System.IO.Ports.Parity)(int)s.parity, s.dataBits,
                            s.stopBits == StopBits.two ? System.IO.Ports.StopBits.Two : s.stopBits == StopBits.onePointFive ? System.IO.Ports.StopBits.OnePointFive : System.IO.Ports.StopBits.One);
                        _port.Handshake = Handshake.None;
                        _port.ReadTimeout = s.rxPollMs;
                        _port.Open();
                    }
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
                try
                {
                    if (Unix)
                        close(_fd);
                    else
                        _port.Close();
                }
                catch (Exception) { }
                _port = null;
                _fd = -1;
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
                if (Unix)
                {
                    if (write(_fd, toSend, (IntPtr)toSend.Length).ToInt64() != toSend.Length)
                        throw new CommPortException("Write failed");
                }
                else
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
                    SetSignal(TIOCM_RTS, value);
            }
        }

        public bool DTR
        {
            get { return _dtr; }
            set
            {
                _dtr = value;
                if (_online)
                    SetSignal(TIOCM_DTR, value);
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
                if (Unix)
                {
                    int lines = 0;
                    if (ioctl(_fd, TIOCMGET, ref lines) == 0)
                    {
                        s.cts = (lines & 0x020) != 0;
                        s.rlsd = (lines & 0x040) != 0;
                        s.ring = (lines & 0x080) != 0;
                        s.dsr = (lines & 0x100) != 0;
                    }
                }
                else
                {
                    s.cts = _port.CtsHolding;
                    s.dsr = _port.DsrHolding;
                    s.rlsd = _port.CDHolding;
                }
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
                    if (Unix)
                    {
                        // returns 0 after the read timeout set in UnixOpen
                        n = (int)read(_fd, buf, (IntPtr)buf.Length).ToInt64();
                        if (n < 0)
                            throw new CommPortException("Read failed");
                    }
                    else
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
            try { SetSignal(TIOCM_RTS, _rts); } catch (Exception) { }
            try { SetSignal(TIOCM_DTR, _dtr); } catch (Exception) { }
        }

        private void SetSignal(int line, bool state)
        {
            if (!Unix)
            {
                if (line == TIOCM_RTS)
                    _port.RtsEnable = state;
                else
                    _port.DtrEnable = state;
            }
            else if (ioctl(_fd, state ? TIOCMBIS : TIOCMBIC, ref line) != 0)
                throw new CommPortException("The device has no modem lines");
        }

        #region The port on Unix
        // Mono's SerialPort sets the DTR line while it opens a port, which a device without modem
        // lines (a pseudo-terminal) refuses; on Unix the port is therefore opened through the C
        // library: raw mode, the settings' speed and framing, reads that return after 0.1 s.

        private static readonly bool Unix = Environment.OSVersion.Platform == PlatformID.Unix;
        private int _fd = -1;
        private const int TIOCMGET = 0x5415, TIOCMBIS = 0x5416, TIOCMBIC = 0x5417;
        private const int TIOCM_DTR = 0x002, TIOCM_RTS = 0x004;

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);
        [DllImport("libc")]
        private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")]
        private static extern int ioctl(int fd, int request, ref int arg);
        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")]
        private static extern int cfsetspeed(byte[] termios, uint speed);

        private static int UnixOpen(CommBaseSettings s)
        {
            int fd = open(s.port.TrimEnd(':'), 2 | 0x100); // O_RDWR | O_NOCTTY
            if (fd < 0)
                throw new CommPortException("Cannot open " + s.port);
            // struct termios of Linux: c_iflag, c_oflag, c_cflag, c_lflag, c_line, c_cc[32], speeds
            byte[] t = new byte[64];
            if (tcgetattr(fd, t) != 0)
            {
                close(fd);
                throw new CommPortException("Not a serial device: " + s.port);
            }
            cfmakeraw(t);
            uint cflag = BitConverter.ToUInt32(t, 8) & ~(0x30u | 0x40u | 0x100u | 0x200u | 0x80000000u);
            cflag |= 0x800 | 0x80; // CLOCAL | CREAD
            cflag |= s.dataBits == 5 ? 0x00u : s.dataBits == 6 ? 0x10u : s.dataBits == 7 ? 0x20u : 0x30u;
            if (s.stopBits != StopBits.one)
                cflag |= 0x40; // CSTOPB
            if (s.parity == Parity.even || s.parity == Parity.odd)
                cflag |= 0x100 | (s.parity == Parity.odd ? 0x200u : 0u); // PARENB, PARODD
            BitConverter.GetBytes(cflag).CopyTo(t, 8);
            t[17 + 5] = 1; // VTIME: 0.1 s
            t[17 + 6] = 0; // VMIN
            cfsetspeed(t, BaudCode(s.baudRate));
            tcsetattr(fd, 0, t); // TCSANOW
            return fd;
        }

        private static uint BaudCode(int baudRate)
        {
            switch (baudRate)
            {
                case 1200: return 9;
                case 2400: return 11;
                case 4800: return 12;
                case 19200: return 14;
                case 38400: return 15;
                case 57600: return 0x1001;
                case 115200: return 0x1002;
                default: return 13; // 9600
            }
        }

        #endregion

        protected virtual void BeforeClose(bool error) { }

        protected virtual void OnRxChar(byte ch) { }

        protected virtual void OnRxEnd() { }

        protected virtual void OnStatusChange(ModemStatus mask, ModemStatus state) { }
    }
}
