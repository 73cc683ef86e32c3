/*
 * Drives a Yaesu transceiver with the same ';'-framed receive buffer and much of the same command
 * set as CAT_YAESU_FTDX101D, but sends no startup commands and has no auto-report handling. VFO B
 * is polled with FB and MD1 rather than OI. In diversity mode, VFO B is kept in step by calling
 * SetVFOBFrequency and SetVFOBMode from the VFO A setters, ClearRit and the IF reply handler.
 * Several setters send commands without updating local state, so VFO A and B modes, split and
 * diversity status change only through parsed replies. The file also declares two subclasses that
 * reuse other drivers under their own RadioID.
 */
using System;
using System.Linq;

namespace DralaZa.CATTRX
{
    public class CAT_YAESU_FTDX101D_OLD : CATCommon
    {
        // Do not remove. Attributes visible in tcp-based Omni-Rig alternative
        public static string RadioID = "Yaesu FTDX101D Old";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Same rules as the other FTDX101D class: a fixed capacity of 5000 chars, rxBufferOffset
        /// counts the valid chars, and any exception resets both.
        /// </summary>
        private char[] rxBuffer = new char[5000];
        private int rxBufferOffset;
        /// <summary>
        /// Mode saved by SetPhoneDataMode for restoring; string.Empty means there is nothing saved.
        /// </summary>
        private string previousMode = string.Empty;

        /// <summary>
        /// RIT state from the previous IF reply, used to detect RIT turning off or to zero while
        /// diversity is on.
        /// </summary>
        private bool lastRitStatus;
        private int lastRitOffset;

        public CAT_YAESU_FTDX101D_OLD(COMPort comPort)
        {
            IntermediateFrequency = 9005000;

            if (comPort != null) Initialization(comPort);
        }
        public CAT_YAESU_FTDX101D_OLD() { }

        /// <summary>
        /// Only subscribes to received data. No setup commands are sent, so diversity, split and
        /// RIT stay as the radio has them.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
        }

        public override bool HasIFOut()
        {
            return true;
        }

        /// <summary>
        /// Takes a frequency in kHz and is used only to compare two bands. Anything outside the
        /// listed ranges, including gaps between bands, falls through to "BS11;".
        /// </summary>
        private string BandChangeCommand(double _frequency)
        {
            if (_frequency < 1800) return "BS12;";                                                                  // LF
            else if (_frequency >= 1800 && _frequency <= 2000) return "BS00;";                                      // 160
            else if (_frequency >= 3500 && _frequency <= 4000) return "BS01;";                                      // 80
            else if (_frequency >= 5060 && _frequency <= 5450) return "BS02;";                                      // 60
            else if (_frequency >= 7000 && _frequency <= 7300) return "BS03;";                                      // 40
            else if (_frequency >= 10100 && _frequency <= 10150) return "BS04;";                                    // 30
            else if (_frequency >= 14000 && _frequency <= 14350) return "BS05;";                                    // 20
            else if (_frequency >= 18068 && _frequency <= 18168) return "BS06;";                                    // 17
            else if (_frequency >= 21000 && _frequency <= 21450) return "BS07;";                                    // 15
            else if (_frequency >= 24890 && _frequency <= 24990) return "BS08;";                                    // 12
            else if (_frequency >= 28000 && _frequency <= 29700) return "BS09;";                                    // 10
            else if (_frequency >= 50000 && _frequency <= 54000) return "BS10;";                                    // 6
            else if (_frequency >= 70000 && _frequency <= 72000) return "BS17;";                                    // 4
            else return "BS11;";                                                                                    // VHF
        }

        //
        // Periodical information is received from transceiver
        // 
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Each byte becomes one char. Data that would overflow the 5000-char array makes
                // Array.Copy throw, and the catch discards everything buffered.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);    // Attach new rx data to rxBuffer end
                rxBufferOffset += rxData.Length;

                // Seek commands by ";" characters by buffer, process immediately
                int cmdEnd = Array.IndexOf(rxBuffer, ';');
                while (cmdEnd >= 0)
                {
                    // Index 0 is always correct because each processed command is removed and the
                    // remainder shifted to the front.
                    Process_rx_buffer(0, cmdEnd);
                    cmdEnd = Array.IndexOf(rxBuffer, ';');
                }
            }
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            //
            // Process one command chunk from buffer start (command end character ';' pos is given as a parameter)
            // 
            try
            {
                // Separate command chunk
                char[] command = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, command, 0, cmdEnd - cmdPos + 1);

                // Rearrange remaining buffer
                char[] newBuffer = new char[5000];
                // The chars after ';' move to the front of a new array, and the offset drops by
                // the command's length.
                Array.Copy(rxBuffer, cmdEnd + 1, newBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));

                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = newBuffer;
                if (rxBufferOffset < 0) rxBufferOffset = 0;

                RaiseCommandEvent(new string(command));

                string comstring = new string(command).Replace(";", "");

                // Chunks of two chars or fewer carry no value and are skipped after the command
                // event has been raised.
                if (comstring.Length <= 2) return;

                switch (comstring.Substring(0, 2))
                {
                    case "FB":  // VFO B frequency at band 2
                        double frequency;
                        // Everything after the two letters is read as Hz, so "FB014074000" sets
                        // VFO B to 14074 kHz. An unparsable value leaves it unchanged.
                        if (double.TryParse(comstring.Substring(2), out frequency)) VFOBFrequency = (frequency / 1000);
                        break;

                    case "IF":
                        // Replies shorter than 27 chars are dropped, while longer ones are still
                        // read at the fixed positions: chars 5-13 hold the frequency, 14-18 the
                        // RIT offset, 19 the RIT flag and 21 the mode. A parsed zero frequency is
                        // stored as well.
                        if (comstring.Length < 27) return;

                        // Frequency A
                        double frequencyA;
                        if (double.TryParse(comstring.Substring(5, 9), out frequencyA)) VFOAFrequency = (frequencyA / 1000);

                        // Mode A
                        string modeA = ModeString(comstring.Substring(21, 1));
                        if (modeA != string.Empty) VFOAMode = modeA;

                        // RIT status A
                        RitStatus = (comstring.Substring(19, 1) == "1");
                        int ritOffset;
                        if (RitStatus && int.TryParse(comstring.Substring(14, 5), out ritOffset)) RitOffSet = ritOffset;
                        else RitOffSet = 0;

                        // Synchronize VFO frequencies if diversity is ON
                        if (DiversityStatus)
                        {
                            // Resyncing goes through SetVFOBFrequency, so a BS command (when the
                            // band differs) and an FB command are sent from inside the receive
                            // path.
                            if ((!RitStatus && lastRitStatus) || (lastRitOffset != 0 && RitOffSet == 0)) SetVFOBFrequency(VFOAFrequency);
                            if (RitStatus && RitOffSet != 0)
                            {
                                // Example: 14074 kHz with RIT +100 Hz gives 14074.1 kHz. The
                                // comparison avoids resending an unchanged value.
                                double newVFOBFreq = VFOAFrequency + RitOffSet / 1000d;
                                if (newVFOBFreq != VFOBFrequency) SetVFOBFrequency(newVFOBFreq);
                            }
                        }
                        lastRitStatus = RitStatus;
                        lastRitOffset = RitOffSet;

                        break;

                    case "ST":
                        // Any reply other than "ST0" counts as split.
                        IsSplitMode = (comstring != "ST0");
                        break;

                    case "SY":
                        DiversityStatus = (comstring != "SY0");
                        break;

                    case "MD":
                        // Only sub-VFO mode replies are used. The char after "MD1" is decoded, so
                        // "MD12" gives USB, while codes ModeString does not know, such as "MD1C",
                        // leave VFOBMode unchanged. VFO A's mode comes from IF instead.
                        if (comstring.StartsWith("MD1"))
                        {
                            string modeB = ModeString(comstring.Substring(3));
                            if (modeB != string.Empty) VFOBMode = modeB;
                        }
                        break;

                    case "PB":
                        // "PB00" is idle; anything else means a message is playing.
                        MessageIsPlaying = (comstring != "PB00");
                        break;
                }

            }
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        private string ModeString(string character)
        {
            switch (character)
            {
                case "1": return "LSB";
                case "2": return "USB";
                case "3": return "CW";
                case "7": return "CWR";
                case "4":
                case "B": return "FM";
                case "5":
                case "D": return "AM";
                default: return string.Empty;
            }
        }

        public override void RequestVFOAFrequency()
        {
            Send("IF;");
        }

        public override void RequestVFOBFrequency()
        {
            // Answered by the FB case in Process_rx_buffer.
            Send("FB;");
        }

        public override void RequestVFOBMode()
        {
            // Answered by the MD case; only VFO B's mode is polled this way.
            Send("MD1;");
        }

        public override void RequestSplitStatus()
        {
            // Both statuses are asked for in one write and answered by the ST and SY cases.
            Send("ST;SY;");
        }

        /// <summary>
        /// The band command goes to whichever receiver has focus; there is no VS switching here. In
        /// diversity mode, SetVFOBFrequency repeats the band check against VFO B's cached frequency
        /// and then sends FB.
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            // Set proper digital filter when frequency changes band
            if (BandChangeCommand(VFOAFrequency) != BandChangeCommand(frequency)) Send(BandChangeCommand(frequency));

            VFOAFrequency = frequency;
            // Rounded to whole Hz, so 7074 kHz becomes "FA007074000;".
            Send("FA" + ((frequency * 1000d).ToString("000000000")) + ";");

            if (DiversityStatus) // If diversity mode, VFOB is updated as well
                SetVFOBFrequency(frequency);
        }

        public override void SetVFOBFrequency(double frequency)
        {
            // Set proper digital filter when frequency changes band
            if (BandChangeCommand(VFOBFrequency) != BandChangeCommand(frequency)) Send(BandChangeCommand(frequency));

            VFOBFrequency = frequency;
            Send("FB" + (frequency * 1000d).ToString("000000000") + ";");
        }

        public override bool HasReverseCW()
		{
			return true;
        }

        /// <summary>
        /// Sends MD0x only; VFOAMode is updated by the next IF reply. Unknown modes give "", which
        /// Send drops, but the diversity mirror still runs.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            string CATstring;

            switch (mode)
            {
                case "LSB":
                    CATstring = "MD01;";
                    break;
                case "USB":
                    CATstring = "MD02;";
                    break;
                case "CW":
                    CATstring = "MD03;";
                    break;
                case "CWR":
                    CATstring = "MD07;";
                    break;
                case "FM":
                    CATstring = "MD04;";
                    break;
                case "AM":
                    CATstring = "MD05;";
                    break;
                case "RTTY":
                    CATstring = "MD06;";
                    break;
                default:
                    CATstring = "";
                    break;
            }
            Send(CATstring);

            if (DiversityStatus) SetVFOBMode(mode);
        }

        /// <summary>
        /// Same table with MD1x. VFOBMode is updated only by a later MD1 reply.
        /// </summary>
        public override void SetVFOBMode(string mode)
        {
            string CATstring;

            switch (mode)
            {
                case "LSB":
                    CATstring = "MD11;";
                    break;
                case "USB":
                    CATstring = "MD12;";
                    break;
                case "CW":
                    CATstring = "MD13;";
                    break;
                case "CWR":
                    CATstring = "MD17;";
                    break;
                case "FM":
                    CATstring = "MD14;";
                    break;
                case "AM":
                    CATstring = "MD15;";
                    break;
                case "RTTY":
                    CATstring = "MD16;";
                    break;
                default:
                    CATstring = "";
                    break;
            }

            Send(CATstring);
        }

        public override void SelectVFO(string vfo)
        {
            ActiveVFO = vfo;

            if (vfo == "A")
                Send("VS0;FR01;FT2;");
            else
                Send("VS1;FR10;FT3;");

            // RIT is cleared after the VFO switch and only when the local offset is nonzero. With
            // diversity on, ClearRit also resyncs VFO B.
            if (RitOffSet != 0) ClearRit();
        }

        public override void SetSplitMode(bool splitStatus)
        {
            // Only ST is sent; IsSplitMode follows the next parsed ST reply.
            Send(splitStatus ? "ST1;" : "ST0;");
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;");

            // Goes through SetVFOBFrequency, which also sends a band command if VFO B's cached
            // band differs.
            if (DiversityStatus) // If diversity mode, VFOB frequency is updated as well
                SetVFOBFrequency(VFOAFrequency);
        }

        public override void SetRitStatus(bool ritStatus)
        {
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        /// <summary>
        /// Adds to the local offset and sends a relative step, so -50 gives "RD0050;" and +20 gives
        /// "RU0020;". RIT is switched on first when the last IF reply showed it off.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            RitOffSet += offsetChange;
            if (!RitStatus) SetRitStatus(true);

            if (offsetChange < 0) Send("RD" + (-offsetChange).ToString("0000") + ";");
            else Send("RU" + offsetChange.ToString("0000") + ";");
        }

        public override void SetTXStatus(bool txStatus)
        {
            Send(txStatus ? "MX1;" : "MX0;");
        }

        public override void SetDiversityStatus(bool diversityStatus)
        {
            // Sends "SY2;" to turn diversity on and copies no VFO settings. DiversityStatus
            // changes only when an SY reply is parsed.
            Send(diversityStatus ? "SY2;" : "SY0;");
        }

        public override void SetSubRxStatus(bool subRxStatus)
        {
            // There is no diversity check here, unlike in the other FTDX101D class.
            SubRxStatus = subRxStatus;
            Send(subRxStatus ? "FR00;" : "FR01;");
        }

        /// <summary>
        /// Uses the same USB, LSB and FM data mapping as the other class. Restoring goes through
        /// SetVFOAMode or SetVFOBMode, so restoring VFO A while diversity is on also sets VFO B.
        /// </summary>
        public override void SetPhoneDataMode(bool activate)
        {
            string activeVFO = IsSplitMode ? "B" : "A";
            string currentMode = activeVFO == "A" ? VFOAMode : VFOBMode;

            if (activate)
            {
                previousMode = string.Empty;
                string newMode = string.Empty;
                if (activeVFO + currentMode == "AUSB") newMode = "MD0C";
                else if (activeVFO + currentMode == "BUSB") newMode = "MD1C";
                else if (activeVFO + currentMode == "ALSB") newMode = "MD08";
                else if (activeVFO + currentMode == "BLSB") newMode = "MD18";
                else if (activeVFO + currentMode == "AFM") newMode = "MD0A";
                else if (activeVFO + currentMode == "BFM") newMode = "MD1A";

                if (newMode != string.Empty)
                {
                    previousMode = currentMode;
                    Send(newMode + ";");
                }
            }
            else
            {
                if (previousMode != string.Empty)
                {
                    if (activeVFO == "A") SetVFOAMode(previousMode);
                    else SetVFOBMode(previousMode);
                    previousMode = string.Empty;
                }
            }
        }

        public override bool HasDVK()
        {
            return true;
        }

        public override void PlayVoiceMessage(int msgID)
        {
            // Only slots 1 to 5 send PB0n, but MessageIsPlaying becomes true for any msgID until a
            // PB reply is parsed.
            if (msgID > 0 && msgID < 6)
                Send("PB0" + msgID.ToString() + ";");

            MessageIsPlaying = true;
        }

        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            Send("PB00;");
        }

        public override void RequestDVKPlayerStatus()
        {
            Send("PB0;");
        }

        public override bool HasDVKrecording(int msgID)
        {
            return (msgID > 0 && msgID < 6);
        }

        public override void RecordVoiceMessage(int msgID)
        {
            if (msgID > 0 && msgID < 6)
            {
                // StopRecordingMessage resets this to 0.
                recordingMsgID = msgID;

                // Record command
                Send("LM0" + msgID.ToString() + ";");
            }
        }

        public override void StopRecordingMessage()
        {
            recordingMsgID = 0;
            Send("LM00;");
        }

        public override void SendCustomCommand(string chars)
        {
            Send(chars);
        }

        private void Send(string command)
        {
            // Empty commands, such as those from unknown modes, are dropped, and nothing is
            // written while the port is closed.
            if (_comPort.IsOpen && command != string.Empty) _comPort.Write(command);
        }
    }

    /// <summary>
    /// Reuses the FTDX101D driver unchanged; the new statics hide the base ones, so this type
    /// exposes its own RadioID.
    /// </summary>
    public class CAT_YAESU_FTDX101MP : CAT_YAESU_FTDX101D
    {
        // Do not remove. Attributes visible in tcp-based Omni-Rig alternative
        public static new string RadioID = "Yaesu FTDX101MP";
        public static new bool IsRadioClass = true;

        /// <summary>
        /// Implicitly chains to the parameterless FTDX101D constructor, so the
        /// IntermediateFrequency assignment in the port-taking base constructor does not run on
        /// this path.
        /// </summary>
        public CAT_YAESU_FTDX101MP(COMPort comPort)
        {
            if (comPort != null) Initialization(comPort);
        }
    }

    /// <summary>
    /// Reuses CAT_YAESU_v8 under its own RadioID, with new statics hiding the base ones.
    /// </summary>
    public class CAT_YAESU_FT1200 : CAT_YAESU_v8
    {
        // Do not remove. Attributes visible in tcp-based Omni-Rig alternative
        public static new string RadioID = "Yaesu FTDX1200";
        public static new bool IsRadioClass = true;

        public CAT_YAESU_FT1200(COMPort comPort)
        {
            if (comPort != null) Initialization(comPort);
        }
    }
    
}
