/*
 * Wraps the CommBase serial port: the constructor converts System.IO.Ports stop-bit and parity
 * values into one CommBaseSettings object, which CommSettings hands to the base unchanged. The
 * base's receive and modem-status callbacks are relayed as public events: each byte through
 * ReceiveByte, end of receive through SignalReceive, and DSR level changes through
 * DSRPinStateChanged. Write, SetRTSState and SetDTRState go to the base's Send, RTS and DTR
 * members and discard any exception.
 */
using System;

namespace DralaZa
{
    public class CommSerial : CommBase
    {
        public event ReceiveByteDelegate ReceiveByte;
        public delegate void ReceiveByteDelegate(byte ch);
        public event SignalReceiveDelegate SignalReceive;
        public delegate void SignalReceiveDelegate();
        public event DSRPinChangeDelegate DSRPinStateChanged;
        public delegate void DSRPinChangeDelegate(bool dsrPinStatus);

        private CommBaseSettings _settings;

        /// <summary>
        /// Automatic reopen is always enabled, whatever the caller passes.
        /// </summary>
        public CommSerial(string portName, int baudRate, System.IO.Ports.StopBits stopBits, System.IO.Ports.Parity parity, int dataBits)
        {
            _settings = new CommBaseSettings();
            _settings.port = portName;
            _settings.baudRate = baudRate;
            _settings.autoReopen = true;
            // Values with no case here, such as StopBits.None, leave stopBits as the new
            // CommBaseSettings object set it.
            switch (stopBits)
            {
                case System.IO.Ports.StopBits.One:
                    _settings.stopBits = CommBase.StopBits.one;
                    break;
                case System.IO.Ports.StopBits.OnePointFive:
                    _settings.stopBits = CommBase.StopBits.onePointFive;
                    break;
                case System.IO.Ports.StopBits.Two:
                    _settings.stopBits = CommBase.StopBits.two;
                    break;
            }
            switch (parity)
            {
                case System.IO.Ports.Parity.None:
                    _settings.parity = CommBase.Parity.none;
                    break;
                case System.IO.Ports.Parity.Even:
                    _settings.parity = CommBase.Parity.even;
                    break;
                case System.IO.Ports.Parity.Odd:
                    _settings.parity = CommBase.Parity.odd;
                    break;
                case System.IO.Ports.Parity.Mark:
                    _settings.parity = CommBase.Parity.mark;
                    break;
                case System.IO.Ports.Parity.Space:
                    _settings.parity = CommBase.Parity.space;
                    break;
            }
            // Data bits are stored without a range check.
            _settings.dataBits = dataBits;
        }
        /// <summary>
        /// Returns the same instance built in the constructor on every call.
        /// </summary>
        protected override CommBaseSettings CommSettings()
        {
            return _settings;
        }

        public void SetRTSState(bool pinState)
        {
            try
            {
                // The current pin state is read first, so the pin is only assigned when the
                // requested level differs.
                if (RTS != pinState)
                {
                    RTS = pinState;
                }
            }
            catch (Exception ex)
            {
                // The message is kept in a local that is never used, so the caller gets no sign of
                // failure.
                string s = ex.Message;
            }
        }

        public void SetDTRState(bool pinState)
        {
            try
            {
                if (DTR != pinState)
                {
                    DTR = pinState;
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        public void Write(byte[] toSend)
        {
            try
            {
                // A failed send is swallowed the same way, so Write gives no result or error.
                Send(toSend);
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        protected override void OnRxChar(byte ch)
        {
            // The event is null when nothing has subscribed, so it is checked before the call.
            if (ReceiveByte != null)
            {
                ReceiveByte(ch);
            }
        }

        protected override void OnRxEnd()
        {
            if (SignalReceive != null)
            {
                SignalReceive();
            }
        }

        protected override void OnStatusChange(ModemStatus mask, ModemStatus state)
        {
            // mask marks which modem lines changed; only a DSR change is reported, with its new
            // level taken from state.
            if (mask.dsr == true)
            {
                if (DSRPinStateChanged != null)
                {
                    DSRPinStateChanged(state.dsr);
                }
            }
        }
    }
}
