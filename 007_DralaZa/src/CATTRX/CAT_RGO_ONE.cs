/*
 * Controls a transceiver over a serial port with commands that end in ';'. It supports only LSB,
 * USB, CW and CWR modes and uses 8-digit frequency and 4-digit RIT fields. ReceiveData buffers
 * incoming bytes, and Process_rx_buffer parses IF, FA, FB, FR and MD replies into CATCommon state.
 * ActiveVFO is set both by SelectVFO and by FR replies, and the IF parser uses it to decide
 * whether RIT counts as on. SetRitStatus sends only when the requested state differs from the
 * stored one, which SetRit relies on.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_RGO_ONE : CATCommon
    {
        public CAT_RGO_ONE()
        {
        }

        /// <summary>
        /// With a null port nothing is wired; Initialization must run before any command is sent,
        /// because Send writes through the port it stores.
        /// </summary>
        public CAT_RGO_ONE(COMPort comPort)
        {
            if (comPort != null) Initialization(comPort);
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            #region Setup event handler for received DataReceived
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);
            #endregion
        }

        /// <summary>
        /// Unconsumed character count in rxBuffer, and the index where the next chunk is appended.
        /// </summary>
        private int rxBufferOffset;             // Offset in the buffer
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// Appends the chunk and handles each complete command from index 0; text without ';' waits
        /// for more data. Overrunning the 5000-character buffer makes the catch discard everything
        /// buffered.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;

                // Slots at or past rxBufferOffset are always '\0' in a fresh buffer, so only
                // received text can match.
                int cmdEnd = Array.IndexOf(rxBuffer, ';');
                while (cmdEnd >= 0)
                {
                    Process_rx_buffer(0, cmdEnd);
                    cmdEnd = Array.IndexOf(rxBuffer, ';');
                }
            }
            catch
            {
                rxBuffer = new char[5000];     // new buffer
                rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Takes rxBuffer[0..cmdEnd], shifts the remainder forward and reduces the offset by cmdEnd
        /// + 1. For example, "FR1;FA1" with offset 7 leaves "FA1" at offset 3.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                // Copy out the current command
                char[] rxCommand = new char[cmdEnd - (cmdPos) + 1];
                Array.Copy(rxBuffer, cmdPos, rxCommand, 0, cmdEnd - cmdPos + 1);
                // Remove the command from the buffer
                char[] tmpBuffer = new char[5000];
                Array.Copy(rxBuffer, cmdEnd + 1, tmpBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                rxBufferOffset = rxBufferOffset-(cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = tmpBuffer;
                if (rxBufferOffset < 0)
                {
                    rxBufferOffset = 0;
                }
                // Raised before parsing, so unhandled and short commands still reach subscribers.
                RaiseCommandEvent(new string(rxCommand));

                string currentCommand = new string(rxCommand).Replace(";", "");
                if (currentCommand.Length >= 3)
                {
                    switch (currentCommand.Substring(0, 2))
                    {
                        case "IF":
                            // Short IF replies are discarded; indices below count from the leading
                            // "IF".
                            if (currentCommand.Length < 37) { return; }

                            IsSplitMode = currentCommand.Substring(32, 1) == "1";
                            // RIT is reported on only while VFO A is active, so this depends on
                            // ActiveVFO from an earlier FR reply or SelectVFO.
                            RitStatus = (currentCommand.Substring(23, 1) == "1" && ActiveVFO == "A");
                            TXStatus = currentCommand.Substring(28, 1) == "1";
                            // Five characters at 18-22 are the offset. RIT off or unparsable text
                            // resets it to 0.
                            if (RitStatus && int.TryParse(currentCommand.Substring(18, 5), out int RITofs))
                            {
                                RitOffSet = RITofs;
                            }
                            else RitOffSet = 0;                         
                            break;
                        case "FA":
                            // The received number is divided by 1000, the inverse of the × 1000 in
                            // SetVFOAFrequency.
                            if (double.TryParse(currentCommand.Substring(2), out double vfoAFrequency))
                            {
                                VFOAFrequency = vfoAFrequency / 1000;
                            }
                            break;
                        case "FB":
                            if (double.TryParse(currentCommand.Substring(2), out double vfoBFrequency))
                            {
                                VFOBFrequency = vfoBFrequency / 1000;
                            }
                            break;
                        case "FR":
                            // Only exactly "FR0" means A; any other FR payload means B.
                            ActiveVFO = currentCommand == "FR0" ? "A" : "B";
                            break;
                        case "MD":
                            string radioMode;
                            // The whole command is matched, so only MD1, MD2, MD3 and MD7 are
                            // recognised; anything else leaves the modes unchanged.
                            switch (currentCommand)
                            {
                                case "MD1":
                                    radioMode = "LSB";
                                    break;
                                case "MD2":
                                    radioMode = "USB";
                                    break;
                                case "MD3":
                                    radioMode = "CW";
                                    break;
                                case "MD7":
                                    radioMode = "CWR";
                                    break;
                                default:
                                    radioMode = string.Empty;
                                    break;
                            }
                            if (radioMode != string.Empty)
                            {
                                VFOAMode = radioMode;
                                VFOBMode = VFOAMode;
                            }
                            break;
                        default:
                            break;
                    }
                }

            }

            catch
            {
                // A failed parse drops all buffered text along with this command.
                rxBuffer = new char[5000];     // new buffer
                rxBufferOffset = 0;
            }
        }


        /// <summary>
        /// Requests only send a query; state updates when the reply is parsed.
        /// </summary>
        public override void RequestVFOAFrequency()
        {
            Send("FA;");
        }

        public override void RequestVFOBFrequency()
        {
            Send("FB;");
        }

        public override void RequestVFOAMode()
        {
            Send("MD;");
        }

        public override void RequestSplitStatus()
        {
            Send("IF;");
        }

        public override void RequestVFOSelection()
        {
            Send("FR;");
        }

        /// <summary>
        /// Clears RIT first when A is active and an offset is set. The value is frequency × 1000 in
        /// an 8-digit field, so 14074.5 sends "FA14074500;".
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            if (RitOffSet != 0 && ActiveVFO == "A") ClearRit();
            VFOAFrequency = frequency;
            Send(string.Format("FA{0:00000000};", frequency * 1000));
        }

        public override void SetVFOBFrequency(double frequency)
        {
            if (RitOffSet != 0 && ActiveVFO == "B") ClearRit();
            VFOBFrequency = frequency;
            Send(string.Format("FB{0:00000000};", frequency * 1000));
        }

        public override bool HasReverseCW()
        {
            return true;
        }

        /// <summary>
        /// Only the four supported modes send MD and update both stored modes; any other mode
        /// changes nothing.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            string command;
            switch (mode)
            {
                case "LSB":
                    command = "MD1;";
                    break;
                case "USB":
                    command = "MD2;";
                    break;
                case "CW":
                    command = "MD3;";
                    break;
                case "CWR":
                    command = "MD7;";
                    break;
                default:
                    command = string.Empty;
                    break;
            }
            if (command!=string.Empty)
            {
                VFOBMode = mode;
                VFOAMode = mode;
            }
            
            Send(command);
        }

        public override void SetVFOBMode(string mode)
        {
            SetVFOAMode(mode);
        }

        /// <summary>
        /// Sends FR, then clears RIT if an offset is set and the VFO changes, comparing before
        /// ActiveVFO is overwritten.
        /// </summary>
        public override void SelectVFO(string newVFO)
        {
            Send(newVFO == "A" ? "FR0;" : "FR1;");
            if (RitOffSet != 0 && newVFO!=ActiveVFO) ClearRit();
            ActiveVFO = newVFO;
        }

        /// <summary>
        /// With A active, split on sends FT1 and off sends FT0. With B active, split on sends FT0
        /// and off sends FT1.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus == (ActiveVFO == "A") ? "FT1;" : "FT0;");
        }
     
        public override void ClearRit()
        {
            RitOffSet = 0; 
            Send("RC;");
        }

        /// <summary>
        /// Transmit uses a bare "TX;" in every mode.
        /// </summary>
        public override void SetTXStatus(bool txStatus)
        {
            Send(txStatus ? "TX;" : "RX;");
        }

        /// <summary>
        /// Enabling sends "RC;" and then "RT1;" before RitStatus is stored. Disabling sends "RT0;"
        /// and leaves RitOffSet as it was.
        /// </summary>
        public override void SetRitStatus(bool ritStatus)
        {
            if (ritStatus != RitStatus) // change only if different value, avoid a lot of RT1 commands
            {
                if (ritStatus && !RitStatus) ClearRit();    // clear rit before enabling, avoid unwanted movement
                Send(ritStatus ? "RT1;" : "RT0;");
                RitStatus = ritStatus;
            }
        }

        /// <summary>
        /// SetRitStatus(true) only acts on the first step, clearing the offset. The change is then
        /// added and sent as four digits, e.g. -30 gives "RD0030;".
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            SetRitStatus(true);
            RitOffSet += offsetChange;
            Send(offsetChange < 0 ? string.Format("RD{0:0000};", -offsetChange) : string.Format("RU{0:0000};", offsetChange));
        }


        public override void SendCustomCommand(string chars)
        {
            Send(chars);
        }

        #region Send
        /// <summary>
        /// Drops writes while the port is closed and ignores empty commands from unsupported modes.
        /// </summary>
        private void Send(string command)
        {
            if (_comPort.IsOpen && command != string.Empty)
            {

                _comPort.Write(command);
            }
        }
        #endregion

        public static string RadioID = "Mission RGO ONE";
        public static bool IsRadioClass = true;
    }
}
