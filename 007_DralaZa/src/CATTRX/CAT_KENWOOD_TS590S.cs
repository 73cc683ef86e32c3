/*
 * Controls a transceiver through ASCII commands that end in ';' on a serial port and keeps
 * CATCommon state in step with its replies. ReceiveData buffers incoming bytes and passes each
 * complete command to Process_rx_buffer. That method raises the command and parses IF for split,
 * RIT and TX, FA/FB for frequencies, FR for the active VFO, PB for voice playback and MD for the
 * mode. ActiveVFO and the modes change only from parsed replies, so SelectVFO and SetVFOAMode show
 * up locally only after an FR or MD reply. Voice slots 1 to 4 are accepted.
 */
using System;
using System.Linq;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS590S : CATCommon
    {
        public CAT_KENWOOD_TS590S()
        {
        }

        /// <summary>
        /// With a null port nothing is wired; Initialization must run before any command is sent,
        /// because Send writes through the port it stores.
        /// </summary>
        public CAT_KENWOOD_TS590S(COMPort comPort)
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
        /// Received but unconsumed character count, and the index where the next chunk is appended.
        /// </summary>
        private int rxBufferOffset;             // Offset in the buffer
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// Appends the chunk, then handles each complete command from index 0 until no ';' remains;
        /// partial commands wait for more data. Overrunning the 5000-character buffer makes the
        /// catch drop all buffered text.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;

                // Slots at or past rxBufferOffset are always '\0' in a fresh buffer, so the search
                // cannot match stale data there.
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
        /// Takes rxBuffer[cmdPos..cmdEnd] and shifts the rest forward. The offset update simplifies
        /// to rxBufferOffset - cmdEnd - 1 whatever cmdPos is: offset 12 with "MD3;FB000..." gives
        /// cmdEnd 3, so "MD3;" is handled and the offset drops to 8.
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
                // Each command is raised before parsing, including ones the switch ignores.
                RaiseCommandEvent(new string(rxCommand));

                string currentCommand = new string(rxCommand).Replace(";", "");
                if (currentCommand.Length >= 3)
                {
                    switch (currentCommand.Substring(0, 2))
                    {
                        case "IF":
                            // Short IF replies are discarded after removal from the buffer.
                            // Indices count from the leading "IF", and mode is not read from IF
                            // here.
                            if (currentCommand.Length < 37) { return; }

                            IsSplitMode = currentCommand.Substring(32, 1) == "1";
                            RitStatus = currentCommand.Substring(23, 1) == "1";
                            TXStatus = currentCommand.Substring(28, 1) == "1";
                            // Five characters at 18-22 hold the offset, so "00150" gives 150. RIT
                            // off or unparsable text resets the offset to 0.
                            if (RitStatus && int.TryParse(currentCommand.Substring(18, 5), out int RITofs))
                            {
                                RitOffSet = RITofs;
                            }
                            else RitOffSet = 0;
                            break;
                        case "FA":
                            // The received number is divided by 1000, matching the × 1000 used by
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
                            // Only exactly "FR0" means A; "FR1" or any other FR payload means B.
                            ActiveVFO = currentCommand == "FR0" ? "A" : "B";
                            break;
                        case "PB":
                            // Any reply whose first three characters are not "PB0" marks a message
                            // as playing.
                            MessageIsPlaying = currentCommand.Substring(0, 3) != "PB0";
                            break;
                        case "MD":
                            string radioMode;
                            // Everything after "MD" must be exactly one known digit; anything
                            // else leaves the modes unchanged.
                            switch (currentCommand.Substring(2))
                            {
                                case "1":
                                    radioMode = "LSB";
                                    break;
                                case "2":
                                    radioMode = "USB";
                                    break;
                                case "3":
                                    radioMode = "CW";
                                    break;
                                case "4":
                                    radioMode = "FM";
                                    break;
                                case "5":
                                    radioMode = "AM";
                                    break;
                                case "6":
                                    radioMode = "RTTY";
                                    break;
                                case "7":
                                    radioMode = "CWR";
                                    break;
                                default:
                                    radioMode = string.Empty;
                                    break;
                            }
                            // Both VFO modes are set from the one MD reply; SetTXStatus reads
                            // them.
                            if (radioMode != string.Empty)
                            {
                                VFOAMode = radioMode;
                                VFOBMode = radioMode;
                            }
                            break;
                        default:
                            break;
                    }
                }

            }
            catch
            {
                // A failed parse discards every buffered character, not just this command.
                rxBuffer = new char[5000];     // new buffer
                rxBufferOffset = 0;
            }
        }


        /// <summary>
        /// Requests only send a query; state changes when the reply is parsed.
        /// </summary>
        public override void RequestVFOAFrequency()
        {
            Send("FA;");
        }

        public override void RequestVFOBFrequency()
        {
            Send("FB;");
        }

        /// <summary>
        /// The MD reply is the only place this class learns the mode.
        /// </summary>
        public override void RequestVFOAMode()
        {
            Send("MD;");
        }

        /// <summary>
        /// The IF reply carries split, RIT and TX state.
        /// </summary>
        public override void RequestSplitStatus()
        {
            Send("IF;");
        }

        public override void RequestDVKPlayerStatus()
        {
            Send("PB;");
        }


        /// <summary>
        /// Clears RIT first when A is active and an offset is set. It then stores the frequency and
        /// sends frequency × 1000 as 11 digits, so 14074.5 becomes "FA00014074500;".
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            if (RitOffSet != 0 && ActiveVFO == "A") ClearRit();
            VFOAFrequency = frequency;
            Send(string.Format("FA{0:00000000000};", frequency * 1000));
        }

        public override void SetVFOBFrequency(double frequency)
        {
            if (RitOffSet != 0 && ActiveVFO == "B") ClearRit();
            VFOBFrequency = frequency;
            Send(string.Format("FB{0:00000000000};", frequency * 1000));
        }

        public override bool HasReverseCW()
        {
            return true;
        }

        /// <summary>
        /// Sends MD only; stored modes wait for the MD reply. Unknown modes give an empty command
        /// that Send drops.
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
                case "FM":
                    command = "MD4;";
                    break;
                case "AM":
                    command = "MD5;";
                    break;
                case "RTTY":
                    command = "MD6;";
                    break;
                case "CWR":
                    command = "MD7;";
                    break;
                default:
                    command = string.Empty;
                    break;
            }

            Send(command);
        }

        public override void SetVFOBMode(string mode)
        {
            SetVFOAMode(mode);
        }

        /// <summary>
        /// Clears RIT before the switch when an offset is set and the VFO changes. ActiveVFO is
        /// left for the FR reply to update.
        /// </summary>
        public override void SelectVFO(string vfo)
        {
            if (RitOffSet != 0 && (vfo != ActiveVFO)) ClearRit();
            Send(vfo == "A" ? "FR0;" : "FR1;");
        }

        public override void RequestVFOSelection()
        {
            Send("FR;");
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
        /// CW or CWR on the active VFO sends a bare "TX;" and other modes send "TX1;"; off always
        /// sends "RX;".
        /// </summary>
        public override void SetTXStatus(bool txStatus)
        {
            string mode = ActiveVFO == "A" ? VFOAMode : VFOBMode;
            string txCMD = (mode == "CW" || mode == "CWR") ? "TX;" : "TX1;";

            Send(txStatus ? txCMD : "RX;");
        }

        public override void SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        /// <summary>
        /// When RIT is off, it is enabled and cleared first, so the offset starts at zero. The
        /// change is then added and sent as five digits, e.g. 150 gives "RU00150;" and -20 gives
        /// "RD00020;".
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            if (!RitStatus)
            {
                SetRitStatus(true);
                ClearRit();
            }
            RitOffSet += offsetChange;
            Send(offsetChange < 0 ? string.Format("RD{0:00000};", -offsetChange) : string.Format("RU{0:00000};", offsetChange));
        }

        public override bool HasDVK()
        {
            return true;
        }

        /// <summary>
        /// Accepts slots 1 to 4 for playback; other IDs send nothing.
        /// </summary>
        public override void PlayVoiceMessage(int msgID)
        {
            if (msgID > 0 && msgID < 5) Send($"PB{msgID};");
            MessageIsPlaying = true;
        }

        /// <summary>
        /// Stopping also appends "RX;" in the same write.
        /// </summary>
        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            Send("PB0;RX;");
        }

        public override bool HasDVKrecording(int msgID)
        {
            return (msgID > 0 && msgID < 5);
        }

        /// <summary>
        /// Sends the slot digit followed by 2, so slot 4 sends "LM42;"; IDs outside 1-4 are
        /// ignored.
        /// </summary>
        public override void RecordVoiceMessage(int msgID)
        {
            if (msgID > 0 && msgID < 5)
            {
                recordingMsgID = msgID;
                Send($"LM{msgID}2;"); // start recording
            }
        }

        /// <summary>
        /// The remembered slot is sent before it is cleared, so slot 3 stops with "LM30;".
        /// </summary>
        public override void StopRecordingMessage()
        {
            Send($"LM{recordingMsgID}0;"); // stop recording
            recordingMsgID = 0;
        }

        public override void SendCustomCommand(string chars)
        {
            Send(chars);
        }

        #region Send
        /// <summary>
        /// Nothing is written while the port is closed, and empty commands are dropped.
        /// </summary>
        private void Send(string command)
        {
            if (_comPort.IsOpen && command != string.Empty)
            {

                _comPort.Write(command);
            }
        }
        #endregion

        public static string RadioID = "Kenwood TS-590S";
        public static bool IsRadioClass = true;
    }
}
