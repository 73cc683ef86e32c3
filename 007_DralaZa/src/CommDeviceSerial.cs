/*
 * Adapts a serial port to the CommDevice base class. The constructor hooks CommSerial's DSR,
 * received-byte and receive-signal events to OnDSRChange, AddToQueue and SignalQueue. The open,
 * close, pin and write members pass straight through to the CommSerial instance.
 */
using System.IO.Ports;

namespace DralaZa
{
    public class CommDeviceSerial : CommDevice
    {
        /// <summary>
        /// Starts null, but the constructor always assigns it, so the other members assume it is
        /// set.
        /// </summary>
        private CommSerial _commSerial = null;

        public CommDeviceSerial(string portName, int baudRate, StopBits stopBits, Parity parity, int dataBits)
        {
            Initialize(portName);

            _commSerial = new CommSerial(portName, baudRate, stopBits, parity, dataBits);
            // These handlers are added once per instance and are not removed in this class.
            _commSerial.DSRPinStateChanged += new CommSerial.DSRPinChangeDelegate(OnDSRChange);
            _commSerial.ReceiveByte += new CommSerial.ReceiveByteDelegate(AddToQueue);
            _commSerial.SignalReceive += new CommSerial.SignalReceiveDelegate(SignalQueue);            
        }

        public override bool HasModem
        {
            get 
            {
                return true;
            }
        }

        public override bool Online
        {
            get 
            {
                return _commSerial.Online;
            }
        }

        public override bool Open()
        {
            return _commSerial.Open();
        }

        public override void Close()
        {
            _commSerial.Close();
            StopSignalThread(); 
        }

        public override void SetDTRState(bool pinState)
        {
            _commSerial.SetDTRState(pinState);
        }

        public override void SetRTSState(bool pinstate)
        {
            _commSerial.SetRTSState(pinstate);
        }

        public override void Write(byte[] toSend)
        {
            _commSerial.Write(toSend);
        }
    }
}
