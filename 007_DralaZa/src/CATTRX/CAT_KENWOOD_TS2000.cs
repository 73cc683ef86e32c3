/*
 * Drives a transceiver over a serial port by sending ASCII commands that end in ';' and turning
 * the radio's replies into the shared CATCommon state. Initialization subscribes ReceiveData to
 * the port. ReceiveData appends incoming bytes to rxBuffer and passes each complete command, up to
 * its ';', to Process_rx_buffer. That method removes the command from the buffer, raises it as an
 * event, and updates VFO, mode, split, TX, RIT and voice-player fields from IF, FA, FB and PB
 * replies. Request and Set methods write through Send, and most setters also update local state
 * before any reply arrives.
 */
using System;
using System.Linq;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS2000 : CATCommon
    {
        public CAT_KENWOOD_TS2000()
        {
        }

        /// <summary>
        /// With a null port nothing is wired. Initialization must then run before any command is
        /// sent, because Send writes through the port it stores.
        /// </summary>
        public CAT_KENWOOD_TS2000(COMPort comPort)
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
        /// Counts the characters in rxBuffer that have arrived but are not yet consumed; new data
        /// is appended at this index.
        /// </summary>
        private int rxBufferOffset;             // Offset in the buffer
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// Appends each received chunk after the unconsumed text, then handles every complete
        /// command, always looking for the first ';' from index 0 because Process_rx_buffer shifts
        /// the remainder to the front. A partial command stays buffered until a later chunk brings
        /// its ';'. If a chunk would run past the 5000-character buffer, the catch drops all
        /// buffered data and restarts at offset 0.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;

                // Searching the whole array is fine because every slot at or beyond rxBufferOffset
                // is still '\0' in a freshly allocated buffer.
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
        /// Takes the command in rxBuffer[cmdPos..cmdEnd], where cmdPos is always 0 here, and moves
        /// the rest to the start of a new buffer before parsing. Example: offset 20 and
        /// "FA00014074000;IF0000" give cmdEnd 13, so the 14-character "FA00014074000;" is taken and
        /// "IF0000" becomes the new buffer with offset 20 - 14 = 6.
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
                // Every extracted command, ';' included, is raised before parsing, so subscribers
                // also see commands that are ignored below.
                RaiseCommandEvent(new string(rxCommand));

                // Once the ';' is stripped, a bare two-letter reply such as "FA" is shorter than 3
                // characters and is only raised, not parsed.
                string currentCommand = new string(rxCommand).Replace(";", "");
                if (currentCommand.Length >= 3)
                {
                    switch (currentCommand.Substring(0, 2))
                    {
                        case "IF":
                            // IF replies under 37 characters are ignored; the command has already
                            // left the buffer, so this return discards it. The offsets below count
                            // from the leading "IF".
                            if (currentCommand.Length < 37) { return; }

                            // ActiveVFO is set first because the RIT flag two lines down only
                            // counts while VFO A is active; any character other than '0' at index
                            // 30 means B.
                            ActiveVFO = currentCommand.Substring(30, 1) == "0" ? "A" : "B";
                            IsSplitMode = currentCommand.Substring(32, 1) == "1";
                            RitStatus = currentCommand.Substring(23, 1) == "1" && ActiveVFO == "A";
                            TXStatus = currentCommand.Substring(28, 1) == "1";
                            string radioMode;
                            // Digits 1 to 7 at index 29 map to the same names SetVFOAMode sends,
                            // and both VFO modes receive the same value.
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
                                    // Any other mode digit leaves the stored modes unchanged.
                                    radioMode = string.Empty;
                                    break;
                            }
                            if (radioMode != string.Empty)
                            {
                                VFOAMode = radioMode;
                                VFOBMode = radioMode;
                            }
                            // The six characters at 17-22 are parsed as a signed integer, so
                            // "+00150" gives 150. When RIT is off or the text is not a number, the
                            // offset is reset to 0.
                            if (RitStatus && int.TryParse(currentCommand.Substring(17, 6), out int RITofs))
                            {
                                RitOffSet = RITofs;
                            }
                            else
                            {
                                RitOffSet = 0 ;
                            }
                            break;
                        case "FA":
                            // The digits are divided by 1000 before storing, so "FA00014074000"
                            // stores 14074; SetVFOAFrequency multiplies by the same factor.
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
                        case "PB":
                            // Only the exact reply "PB0" clears the playing flag; any other PB
                            // payload, such as "PB1", sets it.
                            if (currentCommand != "PB0")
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
                // A parse failure drops the whole buffer, including any complete commands still
                // queued behind this one.
                rxBuffer = new char[5000];     // new buffer
                rxBufferOffset = 0;
            }
        }


        /// <summary>
        /// Request methods only send a query; stored values change when ReceiveData later parses
        /// the reply.
        /// </summary>
        public override void RequestVFOAFrequency()
        {
            Send("FA;");
        }

        public override void RequestVFOBFrequency()
        {
            Send("FB;");
        }

        public override void RequestRitStatus()
        {
            // The IF reply also refreshes VFO selection, split, TX, mode and RIT offset.
            Send("IF;");
        }

        public override void RequestDVKPlayerStatus()
        {
            Send("PB;");
        }

        /// <summary>
        /// Stores the frequency and sends "RC;" first if an offset is set while A is active. The
        /// value sent is frequency × 1000, zero-padded to 11 digits, so 14074.5 goes out as
        /// "FA00014074500;".
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            VFOAFrequency = frequency;
            if (RitOffSet != 0 && ActiveVFO == "A") ClearRit();
            Send(string.Format("FA{0:00000000000};", frequency * 1000));
        }

        /// <summary>
        /// Same steps for B; RIT is cleared only when B is the active VFO.
        /// </summary>
        public override void SetVFOBFrequency(double frequency)
        {
            VFOBFrequency = frequency;
            if (RitOffSet != 0 && ActiveVFO=="B") ClearRit();
            Send(string.Format("FB{0:00000000000};", frequency * 1000));
        }

        public override bool HasReverseCW()
        {
            return true;
        }

        /// <summary>
        /// Sets both VFO modes, as the IF parser does. A mode not in the list still changes the
        /// stored modes, but its empty command is dropped by Send.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            VFOBMode = mode;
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
        /// Sends FR and FT with the same digit; any value other than "A" selects 1. RIT is cleared
        /// whenever the VFO changes, compared against ActiveVFO before it is overwritten.
        /// </summary>
        public override void SelectVFO(string vfo)
        {
            Send(vfo == "A" ? "FR0;FT0;" : "FR1;FT1;");
            if (ActiveVFO != vfo) ClearRit();
            ActiveVFO = vfo;
        }

        /// <summary>
        /// With split on, A active sends FT1 and B active sends FT0. With split off, the digit
        /// matches the active VFO: A sends FT0 and B sends FT1.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            if (splitStatus != (ActiveVFO == "A"))
                Send("FT0;");
            else
                Send("FT1;");
        }
        /// <summary>
        /// With A active, split off sends TX0 and split on sends TX1; with B active the two swap.
        /// Turning TX off always sends RX.
        /// </summary>
        public override void SetTXStatus(bool txStatus)
        {
            string txCMD = (IsSplitMode != (ActiveVFO == "A")) ? "TX0;" : "TX1;";

            Send(txStatus ? txCMD : "RX;");
        }

        /// <summary>
        /// Zeroing the local offset here means setters that check RitOffSet see nothing left to
        /// clear.
        /// </summary>
        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;");
        }

        public override void SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        /// <summary>
        /// Adds the change to the local offset, turns RIT on if it is off, then sends the magnitude
        /// as five digits, with the direction in the code. For example, -20 sends "RD00020;", 150
        /// sends "RU00150;" and 0 sends "RU00000;".
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            RitOffSet += offsetChange;
            if (!RitStatus) SetRitStatus(true);
            Send(offsetChange < 0 ? string.Format("RD{0:00000};", -offsetChange) : string.Format("RU{0:00000};", offsetChange));
        }

        public override bool HasDVK()
        {
            return true;  
        }

        /// <summary>
        /// Only IDs 1 to 3 produce a PB command, the same range HasDVKrecording accepts.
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
        /// IDs outside 1-3 are ignored, and recordingMsgID keeps its previous value.
        /// </summary>
        public override void RecordVoiceMessage(int msgID)
        {
            if (msgID > 0 && msgID < 4)
            {
                recordingMsgID = msgID;
                Send($"LM{msgID};"); // start recording
            }
        }

        /// <summary>
        /// Sends LM0 whichever slot was recording and resets the remembered slot.
        /// </summary>
        public override void StopRecordingMessage()
        {
            recordingMsgID = 0;
            Send("LM0;"); // stop recording
        }

        public override void SendCustomCommand(string chars)
        {
            Send(chars);
        }

        #region Send
        /// <summary>
        /// All outgoing commands pass through here. Nothing is written while the port is closed,
        /// and empty commands from unknown modes are dropped.
        /// </summary>
        private void Send(string command)
        {
            if (_comPort.IsOpen && command != string.Empty)
            {

                _comPort.Write(command);
            }
        }
        #endregion

        public static string RadioID = "Kenwood TS-2000";
        public static bool IsRadioClass = true;
    }
}
