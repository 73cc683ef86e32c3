using System;

namespace DralaZa.CATTRX
{
    /// <summary>
    /// Emulates the Yaesu FT-DX10 protocol used by the Yaesu FT-DX10 series radios.
    /// </summary>
    public class CAT_YAESU_FTDX10_OLD : CATCommon
    {
        // Kenwood TS-480 or Yaesu protocol original releases
        #region Public Variables

        public static string RadioID = "Yaesu FTDX10 Old";
        /// <summary>
        /// Unlike the FTX-1F class, this protocol sends no set-up command at connect. It only
        /// subscribes.
        /// </summary>
        public static bool IsRadioClass = true;

        #endregion

        #region Private Variables

        /// <summary>
        /// The same 5000-char reply buffer scheme as the other classes. It is reset to empty on any
        /// parse error.
        /// </summary>
        private int rxBufferOffset = 0;
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// The mode to restore after data mode. It is empty when nothing is pending.
        /// </summary>
        private string previousMode = string.Empty;

        #endregion

        ///<summary>
        /// The base class just needs access to the comm port
        ///</summary>
        public CAT_YAESU_FTDX10_OLD(COMPort comPort)
        {
            if (comPort != null)
            {
                Initialization(comPort);
            }
        }

        public CAT_YAESU_FTDX10_OLD()
        {
        }

        ///<summary>
        /// Set up the comport event handler.
        ///</summary>
        public void Initialization(COMPort comPort)
        {
            // The port must be stored before any Send call, because Send reads _comPort.
            _comPort = comPort;

            // Here is how we subscribe to the event...
            _comPort.DataReceivedEvent += ReceiveData;
        }

        #region Rx Buffer Handling

        /// <summary>
        /// Appends the bytes and parses each ';'-terminated reply from the front. Overflowing the
        /// 5000 chars throws, and the catch drops the buffer.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Process executed command after the command is validated.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset = rxBufferOffset + rxData.Length;

                // Unused slots are '\0', so only received data can match.
                int cmdEnd = Array.IndexOf(rxBuffer, ';');

                while (cmdEnd >= 0)
                {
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

        /// <summary>
        /// Removes the first reply from the buffer and updates the cache. cmdPos is always 0 here.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                char[] newRxBuffer = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, newRxBuffer, 0, cmdEnd - cmdPos + 1);

                // now copy remaining characters in the buffer to a new array for processing
                char[] charsNotInCommand = new char[5000];
                // Shifts the unparsed tail to the start of a fresh buffer. Its length is the old
                // offset minus the reply length.
                Array.Copy(rxBuffer, cmdEnd + 1, charsNotInCommand, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));

                // now replace rxBuffer with the new found charsNotInCommand array
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = charsNotInCommand;
                // Clamped so that the next append cannot start at a negative index.
                if (rxBufferOffset < 0)
                {
                    rxBufferOffset = 0;
                }

                // Raise an event with the new command data that has just been recieved.
                RaiseCommandEvent(new string(newRxBuffer));
                // The ';' is stripped so that the fixed field offsets below count from "IF".
                string s = new string(newRxBuffer).Replace(";", "");

                // Split the string into specific sections and store in the relevant cache
                if (s.Length >= 3)
                {
                    switch (s.Substring(0, 2))
                    {
                        // IF is a fixed-position status reply: frequency at 5..13, RIT offset at
                        // 14..18, RIT flag at 19 and mode code at 21.
                        case "IF":
                            // IF; received
                            if (s.Length < 27)
                            {
                                // String length was not as expected so just abandon processing
                                // There is some sort of timining issue with the rigs. It does get
                                // periodic data - probably on an interrupt basis or simply when data
                                // has changed. There are comm messages starved of enough bytes to be processed.
                                return;
                            }

                            // the frequency
                            if (double.TryParse(s.Substring(5, 9), out double frequency))
                            {
                                // The reply is in Hz and the cache is in kHz. Example: 014074000
                                // gives 14074.
                                VFOAFrequency = frequency / 1000;
                            }

                            // the mode
                            string mode;
                            // A single-character mode code. Codes B and D fold into FM and AM.
                            var hex = s.Substring(21, 1);
                            switch (hex)
                            {
                                case "1":
                                    mode = "LSB";
                                    break;
                                case "2":
                                    mode = "USB";
                                    break;
                                case "3":
                                    mode = "CW";
                                    break;
                                case "7":
                                    mode = "CWR";
                                    break;
                                case "4":
                                case "B":
                                    mode = "FM";
                                    break;
                                case "5":
                                case "D":
                                    mode = "AM";
                                    break;
                                default:
                                    mode = string.Empty;
                                    break;
                            }
                            // Unknown codes leave the cached VFO A mode unchanged.
                            if (mode != string.Empty)
                            {
                                VFOAMode = mode;
                            }

                            // RIT counts as on only when the flag is '1' and A is active.
                            // Otherwise the offset is zeroed.
                            RitStatus = (s.Substring(19, 1) == "1") && (ActiveVFO == "A");
                            // The offset field is 5 chars and may include a sign. It is taken only
                            // while RIT is on.
                            if (RitStatus && int.TryParse(s.Substring(14, 5), out int ritOffSet))
                            {
                                RitOffSet = ritOffSet;
                            }
                            else
                            {
                                RitOffSet = 0;
                            }
                            break;

                        // The FB payload is in Hz. Example: FB007074000 gives 7074 kHz.
                        case "FB":
                            if (double.TryParse(s.Substring(2), out double result))
                            {
                                VFOBFrequency = result / 1000;
                            }
                            break;

                        // Split status
                        case "ST":
                            // Any value other than 0 counts as split.
                            IsSplitMode = s != "ST0";
                            break;

                        // DVK status
                        case "PB":
                            MessageIsPlaying = s != "PB00";
                            break;

                        // Selected VFO
                        case "VS":
                            // Any VS value other than 0 selects B.
                            ActiveVFO = (s == "VS0") ? "A" : "B";
                            break;

                        // the mode
                        case "MD":
                            // Only the mode of the non-active side is taken from MD. MD0 is the
                            // side in use when A is active, so an MD1 reply (or MD0 when B is
                            // active) updates VFO B.
                            bool myVFO = ActiveVFO == "A";
                            bool inUse = s.Substring(2, 1) == "0";
                            // The length check ensures that a mode digit exists before
                            // Substring(3, 1).
                            if (s.Length > 3 && myVFO != inUse)
                            {
                                string otherMode;
                                switch (s.Substring(3, 1))
                                {
                                    case "1":
                                        otherMode = "LSB";
                                        break;
                                    case "2":
                                        otherMode = "USB";
                                        break;
                                    case "3":
                                        otherMode = "CW";
                                        break;
                                    case "7":
                                        otherMode = "CWR";
                                        break;
                                    case "4":
                                    case "B":
                                        otherMode = "FM";
                                        break;
                                    case "5":
                                    case "D":
                                        otherMode = "AM";
                                        break;
                                    default:
                                        otherMode = string.Empty;
                                        break;
                                }
                                if (otherMode != string.Empty)
                                {
                                    VFOBMode = otherMode;
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {
                // A malformed reply throws in Substring and clears the buffer along with any
                // replies still queued.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }
        #endregion

        #region CAT Command set

        /// <summary>
        /// Reads the current VFO A Frequency
        ///
        /// Command: IF;
        /// Command: IF###########………………………*;
        /// </summary>
        public override void RequestVFOAFrequency()
        {
            // VFO A frequency, mode and RIT all come from this one IF reply.
            Send("IF;");
        }

        /// <summary>
        /// Reads the current VFO B Frequency
        /// 
        /// Command: FB;
        /// Command: FB###########;
        /// </summary>
        public override void RequestVFOBFrequency()
        {
            Send("FB;");
        }

        /// <summary>
        /// Read the current VFO B Mode
        /// </summary>
        public override void RequestVFOBMode()
        {
            // read the side of the targeted VFO
            Send(ActiveVFO == "A" ? "MD1;" : "MD0;");
        }

        public override void RequestVFOSelection()
        {
            Send("VS;");
        }

        /// <summary>
        /// Read the current Split Mode
        /// </summary>
        public override void RequestSplitStatus()
        {
            Send("ST;");
        }

        /// <summary>
        /// Changes the VFO A frequency to the new setting.
        /// </summary>
        public override void SetVFOAFrequency(double newFreq)
        {
            // Frequencies are in kHz. Sent in Hz as 9 digits, 14074.0 becomes "FA014074000;".
            VFOAFrequency = newFreq;

            Send("FA" + (newFreq * 1000).ToString("000000000") + ";");
        }

        /// <summary>
        /// Changes the VFO B frequency to the new setting.
        /// </summary>
        public override void SetVFOBFrequency(double newFreq)
        {
            VFOBFrequency = newFreq;

            Send("FB" + (newFreq * 1000).ToString("000000000") + ";");
        }

        /// <summary>
        /// Indicates if hardware CW reverse is supported.
        /// </summary>
        public override bool HasReverseCW()
        {
            return true;
        }

        /// <summary>
        /// Gives the mode digit plus the terminator. Unknown modes give an empty string, so no
        /// command is sent.
        /// </summary>
        private string ModeString(string mode)
        {
            return mode switch
            {
                "LSB" => "1;",
                "USB" => "2;",
                "CW" => "3;",
                "CWR" => "7;",
                "FM" => "4;",
                "AM" => "5;",
                _ => string.Empty
            };
        }

        /// <summary>
        /// Changes the VFO A operating mode.
        /// </summary>
        public override void SetVFOAMode(string newMode)
        {
            // The cache is updated even for unknown modes, while the radio is left untouched in
            // that case.
            VFOAMode = newMode;

            string mode = ModeString(newMode);
            if (mode != string.Empty)
            {
                // The side digit follows the active VFO: A on side 0 when A is active, otherwise
                // on side 1.
                Send((ActiveVFO == "A" ? "MD0" : "MD1") + mode);
            }
        }

        /// <summary>
        /// Changes the VFO B operating mode.
        /// </summary>
        public override void SetVFOBMode(string newMode)
        {
            VFOBMode = newMode;

            string mode = ModeString(newMode);
            if (mode != string.Empty)
            {
                // VFO B uses the opposite side to VFO A.
                Send((ActiveVFO == "A" ? "MD1" : "MD0") + mode);
            }
        }

        /// <summary>
        /// Changes the receiving VFO.
        /// </summary>
        public override void SelectVFO(string newVFO)
        {
            // Selecting a VFO also forces split off and clears RIT, in that order.
            ActiveVFO = newVFO;

            // Also takes off SPLIT
            Send(newVFO == "A" ? "VS0;ST0;" : "VS1;ST0;");
            ClearRit();
        }

        /// <summary>
        /// Changes the Rx and Tx together.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus ? "ST1;" : "ST0;");
        }

        /// <summary>
        /// Reset the receive frequency to the OEM reported frequencies.
        /// </summary>
        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;");
        }

        /// <summary>
        /// Enable or disable the RX offset.
        /// </summary>
        public override void SetRitStatus(bool ritStatus)
        {
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        /// <summary>
        /// Change the receive frequency by the offset specified.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            // The cached offset accumulates without a limit. The radio is sent only the step.
            RitOffSet = RitOffSet + offsetChange;

            // turn RIT on if it isn't already
            if (!RitStatus)
            {
                SetRitStatus(true);
            }

            // Example: +20 sends "RU0020;" and -20 sends "RD0020;". The magnitude is padded to 4
            // digits.
            if (offsetChange < 0)
            {
                Send("RD" + (-offsetChange).ToString("0000") + ";");
            }
            else
            {
                Send("RU" + (offsetChange).ToString("0000") + ";");
            }
        }

        /// <summary>
        /// Enable or disable the TX.
        /// </summary>
        public override void SetTXStatus(bool txStatus)
        {
            Send(txStatus ? "MX1;" : "MX0;");
        }

        /// <summary>
        /// Change the current receive mode to Phone/Data with dependency on the targeted VFO.
        /// </summary>
        public override void SetPhoneDataMode(bool activate)
        {
            // The target is the VFO that transmits: the active VFO without split, the other VFO
            // with split.
            bool useVFOA = ((ActiveVFO == "A") != IsSplitMode);
            string VFOmode = useVFOA ? VFOAMode : VFOBMode;
            // Split chooses the side-1 command ("U"); without split the side-0 command ("S") is
            // used.
            string splitStatus = IsSplitMode ? "U" : "S";

            if (activate)
            {
                previousMode = string.Empty;

                // Only USB, LSB and FM have a data variant. Other modes send nothing and store
                // nothing.
                string setCommand = (splitStatus + VFOmode) switch
                {
                    "SUSB" => "MD0C;",
                    "UUSB" => "MD1C;",
                    "SLSB" => "MD08;",
                    "ULSB" => "MD18;",
                    "SFM" => "MD0A;",
                    "UFM" => "MD1A;",
                    _ => string.Empty
                };

                if (setCommand != string.Empty)
                {
                    previousMode = VFOmode;
                    Send(setCommand);
                }
            }
            else if (previousMode != string.Empty)
            {
                // Restores through the VFO setter that matches the target chosen on entry. This
                // assumes split and the active VFO have not changed since activation.
                if (useVFOA)
                {
                    SetVFOAMode(previousMode);
                }
                else
                {
                    SetVFOBMode(previousMode);
                }

                previousMode = string.Empty;
            }
        }

        #endregion

        #region DVK

        /// <summary>
        /// Indicates if the radio has digital voice keyer.
        /// </summary>
        public override bool HasDVK()
        {
            return true;
        }

        /// <summary>
        /// Play one of the available five messages.
        /// </summary>
        public override void PlayVoiceMessage(int msgID)
        {
            // Can play one of 5 messages only
            if ((msgID > 0) && (msgID < 6))
            {
                Send("PB0" + msgID.ToString() + ";");
            }
            MessageIsPlaying = true;
        }

        /// <summary>
        /// Stop the currently playing message.
        /// </summary>
        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            Send("PB00;");
        }

        /// <summary>
        /// Read the digital voice keyer player status.
        /// </summary>
        public override void RequestDVKPlayerStatus()
        {
            Send("PB0;");
        }

        /// <summary>
        /// Indicates if the message ID can be recorded on the digital voice keyer.
        /// </summary>
        public override bool HasDVKrecording(int msgID)
        {
            return (msgID > 0) && (msgID < 6);
        }

        /// <summary>
        /// Start recording a voice message with the selected ID.
        /// </summary>
        public override void RecordVoiceMessage(int msgID)
        {
            // The slot is stored only for valid IDs, and 0 means not recording.
            if ((msgID > 0) && (msgID < 6))
            {
                recordingMsgID = msgID;
                Send("LM0" + msgID.ToString() + ";");
            }
        }

        /// <summary>
        /// Stop recording a message.
        /// </summary>
        public override void StopRecordingMessage()
        {
            recordingMsgID = 0;
            Send("LM00;");
        }

        #endregion

        #region CAT Commands

        /// <summary>
        /// User defined command, should not be needed now we have DXV :-)
        /// </summary>
        public override void SendCustomCommand(string chars)
        {
            // Sent as given, so the caller must include the ';' terminators.
            Send(chars);
        }

        #endregion

        #region Good To Know Commands

        /// <summary>
        /// Tests if the port is open and the command is not empty before sending.
        /// </summary>
        private void Send(string command)
        {
            // Empty commands from unmapped modes and writes to a closed port are skipped.
            if (_comPort.IsOpen && command != string.Empty)
            {
                _comPort.Write(command);
            }
        }

        #endregion
    }
}
