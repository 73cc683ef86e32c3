/*
 * Implements the CATCommon radio interface for a text command set in which queries start with '?',
 * settings with '*', replies with '@', and every line ends with a carriage return. ReceiveData
 * widens each incoming byte into a char buffer, and Process_rx_buffer splits off each complete
 * line. Each line is passed to RaiseCommandEvent before it is parsed into the inherited frequency,
 * mode and split properties. Initialization must have stored the port before any of the send
 * methods run.
 */
using DralaZa;
using System;

namespace DralaZa.CATTRX
{
    public class CAT_TT_ARGONAUT_VI : CATCommon
    {
        public static string RadioID = "Ten-Tec Argonaut VI";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Counts the valid chars at the start of rxBuffer, which holds at most 5000 chars; an
        /// overflowing chunk throws inside ReceiveData and resets the buffer.
        /// </summary>
        private int rxBufferOffset =0;
        private char[] rxBuffer = new char[5000];

        public CAT_TT_ARGONAUT_VI(){ }

        public CAT_TT_ARGONAUT_VI(COMPort comPort)
        {
            if(comPort != null) { Initialization(comPort); }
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
                // Array.Copy widens each byte to the char with the same code, so the text protocol
                // can be searched as characters.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;
                int iPos = Array.IndexOf(rxBuffer, '\r');
                while (iPos >= 0)
                {
                    // Every carriage return completes a line, so each found position is processed
                    // and the search restarts from index 0 on the shifted buffer.
                    Process_rx_buffer(0, iPos);
                    iPos = Array.IndexOf(rxBuffer, '\r');
                }
            }
            catch
            {
                rxBuffer = new char[5000]; rxBufferOffset = 0;
            }
        }

        private void Process_rx_buffer(int _cmdPos, int _cmdEnd)
        {
            try
            {
                char[] _cmd = new char[_cmdEnd - _cmdPos + 1];
                Array.Copy(rxBuffer, _cmdPos, _cmd, 0, _cmdEnd - _cmdPos + 1);
                char[] newrxBuffer = new char[5000];
                // Shifts the unparsed remainder to the front of a new buffer; _cmdPos is always 0,
                // so the offset shrinks by exactly the line length.
                Array.Copy(rxBuffer, _cmdEnd + 1, newrxBuffer, 0, (rxBufferOffset - (_cmdEnd - _cmdPos + 1)));
                rxBufferOffset = rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
                rxBuffer = newrxBuffer;
                if (rxBufferOffset < 0) { rxBufferOffset = 0; }

                string str = new string(_cmd);

                // Every complete line, including its carriage return and lines too short to parse,
                // is reported before any filtering.
                RaiseCommandEvent(str);

                string chars = str.Replace("\r", "");
                // The shortest reply parsed below, such as "@RMM0", has five characters.
                if (chars.Length < 5) { return; }

                switch (chars.Substring(0, 3))
                {
                    case "@KV":
                        // Only the exact reply "@KVAAB" counts as split; any other "@KV" reply
                        // clears it.
                        IsSplitMode = chars == "@KVAAB";
                        break;
                    case "@AF":
                        double vfoAComd;
                        // The digits after the three-character prefix are divided by 1000; for
                        // example, "@AF07040000" sets 7040.0. Text that does not parse leaves the
                        // value unchanged.
                        if (double.TryParse(chars.Substring(3), out vfoAComd)) { VFOAFrequency = vfoAComd / 1000; }
                        break;
                    case "@BF":
                        double vfoBComd;
                        if (double.TryParse(chars.Substring(3), out vfoBComd)) { VFOBFrequency = vfoBComd / 1000; }
                        break;
                    case "@RM":
                        string modeA;
                        switch (chars)
                        {
                            case "@RMM0": modeA = "USB"; break;
                            case "@RMM1": modeA = "LSB"; break;
                            case "@RMM3": modeA = "CW"; break;
                            case "@RMM4": modeA = "AM"; break;
                            default: modeA = string.Empty; break;
                        }

                        // The mode reply carries a single mode, so both VFO modes are set to it.
                        if (modeA != string.Empty) { VFOAMode = modeA; VFOBMode = modeA; }
                        break;
                }
            }
            catch
            {
                rxBuffer = new char[5000]; rxBufferOffset = 0;
            }
        }
        #endregion

        #region Send handling
        public override void RequestVFOAFrequency()
        {
            Send("?AF\r");
        }

        public override void RequestVFOBFrequency()
        {
            Send("?BF\r");
        }

        public override void RequestVFOAMode()
        {
            Send("?RMM\r");
        }

        public override void RequestSplitStatus()
        {
            Send("?KV\r");
        }

        public override void SetVFOAFrequency(double freq)
        {
            VFOAFrequency = freq;
            // The frequency is scaled back by 1000 and zero-padded to eight digits; 7040.0 is sent
            // as "*AF07040000". The local value is set before sending and is not checked against a
            // reply.
            Send(string.Format("*AF{0:00000000}\r", freq * 1000));
        }
        
        public override void SetVFOBFrequency(double freq)
        {
            VFOBFrequency = freq;
            Send(string.Format("*BF{0:00000000}\r", freq * 1000));
        }

        public override void SetVFOAMode(string mode)
        {
            string cmd;

            switch (mode) 
            {
                case "USB": cmd = "*RMM0\r"; break;
                case "LSB": cmd = "*RMM1\r"; break;
                case "CW":  cmd = "*RMM3\r"; break;
                case "AM":  cmd = "*RMM4\r"; break;
                // An unknown mode produces an empty command, which Send skips.
                default: cmd = string.Empty; break;
            }

            Send(cmd);
        }

        public override void SetVFOBMode(string mode)
        {
            // The radio's mode command has no VFO selector, so VFO B gets the same command as VFO
            // A.
            SetVFOAMode(mode);
        }

        public override void SetSplitMode(bool splitStatus)
        {
            // "AAB" turns split on and "AAA" turns it off, matching the "@KVAAB" check on receive.
            Send(splitStatus ? "*KVAAB\r" : "*KVAAA\r");
        }

        public override void SetTXStatus(bool txStatus)
        {
            Send(txStatus ? "*TK\r" : "*TU\r");
        }

        /// <summary>
        /// The text is written exactly as given, so the caller must supply the carriage return.
        /// </summary>
        public override void SendCustomCommand(string chars)
        {
            Send(chars);
        }

        private void Send(string msg)
        {
            if (_comPort.IsOpen && msg != string.Empty) { _comPort.Write(msg); }
        }

        #endregion
    }
}
