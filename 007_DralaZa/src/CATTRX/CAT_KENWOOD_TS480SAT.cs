/*
 * Controls a transceiver over a serial port with ASCII commands that end in ';', mapping replies
 * into CATCommon state. ReceiveData collects bytes in rxBuffer and passes each complete command to
 * Process_rx_buffer, which raises it and parses IF, FA, FB, FR and PB replies. ActiveVFO comes
 * from FR replies or from SelectVFO, not from IF. Setters send through Send. Frequency and RIT
 * setters update local state at once, while modes are learned only from later IF replies.
 */
using System;
using System.Linq;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS480SAT : CATCommon
    {
        public CAT_KENWOOD_TS480SAT()
        {
        }

        /// <summary>
        /// With a null port nothing is wired; Initialization must run before any command is sent,
        /// because Send writes through the port it stores.
        /// </summary>
        public CAT_KENWOOD_TS480SAT(COMPort comPort)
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
        /// Number of received but unconsumed characters in rxBuffer, and the index where the next
        /// chunk is appended.
        /// </summary>
        private int rxBufferOffset;             // Offset in the buffer
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// Appends each chunk and handles every complete command from index 0, since
        /// Process_rx_buffer shifts leftovers to the front. Text without a ';' waits for more data.
        /// A chunk that would overrun the 5000-character buffer makes the catch discard everything
        /// buffered.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;

                // Scanning all slots works because every slot at or past rxBufferOffset is '\0' in
                // a freshly allocated buffer.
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
        /// Copies out rxBuffer[0..cmdEnd], shifts the rest into a new buffer, then parses. For
        /// example, offset 8 with "FR1;PB0;" gives cmdEnd 3: "FR1;" is handled, "PB0;" remains with
        /// offset 4, and the caller's loop takes it next.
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
                rxBufferOffset -= (cmdEnd + 1);
                rxBuffer = tmpBuffer;
                if (rxBufferOffset < 0)
                {
                    rxBufferOffset = 0;
                }
                // Raised before parsing, so subscribers also receive short or unhandled commands.
                RaiseCommandEvent(new string(rxCommand));

                string currentCommand = new string(rxCommand).Replace(";", "");
                if (currentCommand.Length >= 3)
                {
                    switch (currentCommand.Substring(0, 2))
                    {
                        case "IF":
                            // Short IF replies are discarded. Index positions below count from the
                            // leading "IF", and this IF handling never touches ActiveVFO.
                            if (currentCommand.Length < 37) { return; }

                            IsSplitMode = currentCommand.Substring(32, 1) == "1";
                            // The RIT flag is taken from index 23 whichever VFO is active.
                            RitStatus = currentCommand.Substring(23, 1) == "1";
                            TXStatus = currentCommand.Substring(28, 1) == "1";
                            string radioMode;
                            // Digits 1 to 7 match SetVFOAMode's MD codes. Both VFO modes get the
                            // result, and SetTXStatus later relies on these stored modes.
                            switch (currentCommand.Substring(29, 1))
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
                            if (radioMode != string.Empty)
                            {
                                VFOAMode = radioMode;
                                VFOBMode = radioMode;
                            }
                            // Five characters at 18-22 hold the offset, so "00150" gives 150. When
                            // RIT is off or the text does not parse, the offset becomes 0.
                            if (RitStatus && int.TryParse(currentCommand.Substring(18, 5), out int RITofs))
                            {
                                RitOffSet = RITofs;
                            }
                            else
                            {
                                RitOffSet = 0;
                            }
                            break;
                        case "FA":
                            // Stored as the received number divided by 1000, the inverse of
                            // SetVFOAFrequency's × 1000.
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
                            // Only exactly "FR1" selects B; "FR0" or any other FR payload of three
                            // or more characters means A.
                            ActiveVFO = currentCommand == "FR1" ? "B" : "A";
                            break;
                        case "PB":
                            // Only the first three characters are compared, so any reply beginning
                            // "PB0" clears the flag and every other PB reply sets it.
                            if (currentCommand.Substring(0, 3) != "PB0")
                                MessageIsPlaying = true;
                            else
                                MessageIsPlaying = false;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
                // On any parse failure, buffered data after this command is lost too.
                rxBuffer = new char[5000];     // new buffer
                rxBufferOffset = 0;
            }
        }


        /// <summary>
        /// Requests only send a query; the reply updates state through ReceiveData.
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
        /// Split state arrives in the IF reply, which also refreshes RIT, TX and mode.
        /// </summary>
        public override void RequestSplitStatus()
        {
            Send("IF;");
        }

        /// <summary>
        /// Clears RIT first when A is active and an offset is set, so "RC;" precedes the frequency.
        /// The value is frequency × 1000, padded to 11 digits.
        /// </summary>
        public override void SetVFOAFrequency(double _frequency)
        {
            if (RitOffSet != 0 && ActiveVFO == "A") ClearRit();
            VFOAFrequency = _frequency;
            Send(string.Format("FA{0:00000000000};", _frequency * 1000));
        }

        public override void SetVFOBFrequency(double _frequency)
        {
            if (RitOffSet != 0 && ActiveVFO == "B") ClearRit();
            VFOBFrequency = _frequency;
            Send(string.Format("FB{0:00000000000};", _frequency * 1000));
        }

        public override bool HasReverseCW()
        {
            return true;
        }

        /// <summary>
        /// Sends MD only; VFOAMode and VFOBMode stay unchanged until an IF reply reports the mode.
        /// Unknown modes map to an empty command that Send drops.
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
        /// Sends FR only. RIT is cleared when an offset is set and the VFO changes, checked before
        /// ActiveVFO is updated.
        /// </summary>
        public override void SelectVFO(string vfo)
        {
            Send(vfo == "A" ? "FR0;" : "FR1;");
            if (RitOffSet != 0 && (vfo != ActiveVFO)) ClearRit();
            ActiveVFO = vfo;
        }

        /// <summary>
        /// The FR reply sets ActiveVFO through Process_rx_buffer.
        /// </summary>
        public override void RequestVFOSelection()
        {
            Send("FR;");
        }

        public override void RequestDVKPlayerStatus()
        {
            Send("PB;");
        }

        /// <summary>
        /// Always sends FR0 before FT, so split on gives "FR0;FT1;" and off gives "FR0;FT0;".
        /// ActiveVFO is not changed here.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus ? "FR0;FT1;" : "FR0;FT0;");
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;");
        }

        /// <summary>
        /// The TX digit follows the stored mode of the active VFO: CW or CWR sends TX0, any other
        /// mode sends TX1, and off always sends RX. The mode is only as current as the last IF
        /// reply.
        /// </summary>
        public override void SetTXStatus(bool txStatus)
        {
            string mode = ActiveVFO == "A" ? VFOAMode : VFOBMode;
            string txCMD = (mode == "CW" || mode == "CWR") ? "TX0;" : "TX1;";

            Send(txStatus ? txCMD : "RX;");
        }

        public override void SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        /// <summary>
        /// When RIT is off, it is enabled and cleared before the change is added, so the first step
        /// starts from zero. For example, RIT off and change -30 sends "RT1;", "RC;", then
        /// "RD00030;", leaving RitOffSet at -30.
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
        /// Only IDs 1 to 3 send a PB command.
        /// </summary>
        public override void PlayVoiceMessage(int msgID)
        {
            if (msgID > 0 && msgID < 4) Send($"PB{msgID};");
            MessageIsPlaying = true;
        }

        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            Send("PB0;");
        }

        public override bool HasDVKrecording(int msgID)
        {
            return (msgID > 0 && msgID < 4);
        }

        /// <summary>
        /// Sends the slot digit followed by 2, so slot 2 sends "LM22;"; other IDs are ignored.
        /// </summary>
        public override void RecordVoiceMessage(int msgID)
        {
            if (msgID > 0 && msgID < 4)
            {
                recordingMsgID = msgID;
                Send($"LM{msgID}2;"); // start recording
            }
        }

        /// <summary>
        /// Uses the remembered slot before clearing it, so slot 2 stops with "LM20;". With no slot
        /// remembered it sends "LM00;".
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
        /// Drops writes while the port is closed and ignores empty commands.
        /// </summary>
        private void Send(string command)
        {
            if (_comPort.IsOpen && command != string.Empty)
            {

                _comPort.Write(command);
            }
        }
        #endregion

        public static string RadioID = "Kenwood TS-480SAT";
        public static bool IsRadioClass = true;
    }
}
