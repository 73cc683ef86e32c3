using System.Collections.Generic;
using System.Threading;

namespace DralaZa
{
    /// <summary>
    /// A device on a port: the received bytes are queued one by one (AddToQueue) and, when a
    /// receive burst ends (SignalQueue), a signal thread hands the whole burst to DataReceived.
    /// </summary>
    public abstract class CommDevice
    {
        public delegate void DataReceivedDelegate(byte[] data);
        public event DataReceivedDelegate DataReceived;
        public delegate void DSRChangeDelegate(bool dsrPinStatus);
        public event DSRChangeDelegate DSRChanged;

        public string PortName { get; private set; }

        private readonly Queue<byte> _rxQueue = new Queue<byte>();
        private readonly AutoResetEvent _signal = new AutoResetEvent(false);
        private Thread _signalThread = null;
        private volatile bool _running = false;

        public abstract bool HasModem { get; }
        public abstract bool Online { get; }
        public abstract bool Open();
        public abstract void Close();
        public abstract void SetDTRState(bool pinState);
        public abstract void SetRTSState(bool pinState);
        public abstract void Write(byte[] toSend);

        protected void Initialize(string portName)
        {
            PortName = portName;
            _running = true;
            _signalThread = new Thread(SignalThread) { IsBackground = true, Name = "CommDevice " + portName };
            _signalThread.Start();
        }

        protected void AddToQueue(byte ch)
        {
            lock (_rxQueue)
            {
                _rxQueue.Enqueue(ch);
            }
        }

        protected void SignalQueue()
        {
            _signal.Set();
        }

        protected void OnDSRChange(bool dsrPinStatus)
        {
            DSRChanged?.Invoke(dsrPinStatus);
        }

        protected void StopSignalThread()
        {
            _running = false;
            _signal.Set();
            if (_signalThread != null && _signalThread != Thread.CurrentThread)
                _signalThread.Join(1000);
            _signalThread = null;
        }

        private void SignalThread()
        {
            while (_running)
            {
                _signal.WaitOne();
                byte[] data;
                lock (_rxQueue)
                {
                    data = _rxQueue.ToArray();
                    _rxQueue.Clear();
                }
                if (_running && data.Length > 0)
                    DataReceived?.Invoke(data);
            }
        }
    }
}
