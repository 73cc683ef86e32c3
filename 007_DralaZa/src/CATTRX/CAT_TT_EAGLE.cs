/*
 * Implements the CATCommon radio interface for a text command set in which queries start with '?',
 * settings with '*', replies with '@', and every line ends with a carriage return. Received bytes
 * are widened into a char buffer, and each carriage-return-terminated line is split off, passed to
 * RaiseCommandEvent, and parsed into the inherited frequency, mode and split properties. The split
 * and mode replies are checked for exact length and content before they change any state. Each
 * send method checks the port itself, and Initialization must have set the port first.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_TT_EAGLE : CATCommon
    {
        public static string RadioID = "Ten-Tec Eagle";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Counts the valid chars at the start of _rxBuffer; a chunk that would pass its 5000-char
        /// capacity throws and resets it.
        /// </summary>
        private int _rxBufferOffset =0;
        private char[] _rxBuffer = new char[5000];
        private readonly char _endSign = '\r';

        public CAT_TT_EAGLE() { }
        public CAT_TT_EAGLE(COMPort comPort)
        {
            if (comPort != null) { Initialization(comPort); }
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
        }

        #region Receive data

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.Length);
                _rxBufferOffset += rxData.Length;

                // The search always starts at 0, so lines are parsed in arrival order until no
                // terminator remains.
                int iPos = Array.IndexOf(_rxBuffer, _endSign);
                while (iPos >= 0)
                {
                    process_rx_buffer(0, iPos);
                    iPos = Array.IndexOf(_rxBuffer, _endSign);
                }
            }
            catch
            {
                _rxBuffer = new char[5000]; _rxBufferOffset = 0;
            }
        }


        private void process_rx_buffer(int _cmdPos, int _cmdEnd)
        {
            try
            {
                char[] _cmd = new char[_cmdEnd - _cmdPos + 1];
                Array.Copy(_rxBuffer, _cmdPos, _cmd, 0, _cmdEnd - _cmdPos + 1);
                char[] newrxBuffer = new char[5000];
                Array.Copy(_rxBuffer, _cmdEnd + 1, newrxBuffer, 0, (_rxBufferOffset - (_cmdEnd - _cmdPos + 1)));
                // _cmdPos is always 0, so the offset drops by exactly the length of the removed
                // line, including its carriage return.
                _rxBufferOffset = _rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
                _rxBuffer = newrxBuffer;
                if (_rxBufferOffset < 0) { _rxBufferOffset = 0; }

                string str = new string(_cmd);

                // The raw line, carriage return included, is reported even when it is too short or
                // unknown to be parsed.
                RaiseCommandEvent(str);

                string chars = str.Replace("\r", "");
                if (chars.Length < 5) { return; }

                switch (chars.Substring(0, 3))
                {
                    case "@KV":
                        // Accepts only six-character replies of the form "@KVAA" plus one letter.
                        // For example, "@KVAAB" sets split and "@KVAAA" clears it.
                        if (chars.Substring(3, 2) != "AA" || chars.Length != 6) { return; }
                        IsSplitMode = chars.Substring(5, 1) == "B";
                        break;
                    case "@AF":
                        double vfoAComd;
                        // For example, "@AF07040000" gives 7040000, which is stored as 7040.0.
                        // Text that does not parse leaves the value unchanged.
                        if (double.TryParse(chars.Substring(3), out vfoAComd)) { VFOAFrequency = vfoAComd / 1000; }
                        break;
                    case "@BF":
                        double vfoBComd;
                        if (double.TryParse(chars.Substring(3), out vfoBComd)) { VFOBFrequency = vfoBComd / 1000; }
                        break;
                    case "@RM":
                        // Only five-character replies of the form "@RMM" plus one digit are
                        // decoded.
                        if (chars.Substring(3, 1) != "M" || chars.Length != 5) { return; }

                        string modeA = string.Empty;
                        switch (chars.Substring(4))
                        {
                            case "0": modeA = "USB"; break;
                            case "1": modeA = "LSB"; break;
                            case "3": modeA = "CW"; break;
                            case "4": modeA = "AM"; break;
                            case "5": modeA = "FM"; break;
                        }

                        // One mode code applies to both VFOs; codes 2 and any other unlisted digit
                        // leave both unchanged.
                        if (modeA != string.Empty) { VFOAMode = modeA; VFOBMode = modeA; }
                        break;
                }
            }
            catch
            {
                _rxBuffer = new char[5000];
                _rxBufferOffset = 0;
            }
        }
        #endregion

        #region Send handling
        public override void RequestVFOAFrequency()
        {
            if (_comPort.IsOpen)
            {
                _comPort.Write("?AF\r");
            }
        }

        public override void RequestVFOBFrequency()
        {
            if (_comPort.IsOpen)
            {
                _comPort.Write("?BF\r");
            }
        }

        public override void RequestVFOAMode()
        {
            if (_comPort.IsOpen)
            {
                _comPort.Write("?RMM\r");
            }
        }


        public override void RequestSplitStatus()
        {
            if (_comPort.IsOpen)
            {
                _comPort.Write("?KV\r");
            }
        }
        public override void SetVFOAFrequency(double freq)
        {
            // The local value is updated before the write and even when the port is closed.
            VFOAFrequency = freq;

            // Scaled by 1000 and zero-padded to eight digits; 7040.0 becomes "07040000".
            string fr = (freq * 1000).ToString("00000000");
            if (_comPort.IsOpen)
            {
                _comPort.Write("*AF" + fr + "\r");
            }
        }

        public override void SetVFOBFrequency(double freq)
        {
            VFOBFrequency = freq;

            string fr = (freq * 1000).ToString("00000000000");
            if (_comPort.IsOpen)
            {
                _comPort.Write("*BF" + fr + "\r");
            }
        }

        public override void SetVFOAMode(string mode)
        {
            int modeIndex;
            switch (mode)
            {
                case "USB": modeIndex = 0; break;
                case "LSB": modeIndex = 1; break;
                case "CW": modeIndex = 3; break;
                case "AM": modeIndex = 4; break;
                case "FM": modeIndex = 5; break;
                // An unknown mode returns without writing anything.
                default: return;
            }


            if (_comPort.IsOpen)
            {
                _comPort.Write("*RMM" + modeIndex.ToString() + "\r");
            }
        }

        public override void SetVFOBMode(string mode)
        {
            // The mode command has no VFO selector, so VFO B shares VFO A's command.
            SetVFOAMode(mode);
        }

        public override void SetSplitMode(bool splitStatus)
        {
            if (_comPort.IsOpen)
            {
                // "AAB" turns split on and "AAA" turns it off, the same forms that the receive
                // side checks.
                _comPort.Write(splitStatus ? "*KVAAB\r" : "*KVAAA\r");
            }
        }

        public override void SendCustomCommand(string chars)
        {
            if (_comPort.IsOpen)
            {
                // The text goes out exactly as given, with no terminator added.
                _comPort.Write(chars);
            }
        }

        #endregion
    }
}
