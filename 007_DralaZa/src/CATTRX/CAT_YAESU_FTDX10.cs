using System;

namespace DralaZa.CATTRX
{
    /// <summary>
    /// Emulates the Yaesu FT-DX10 protocol used by the Yaesu FT-DX10 series radios.
    /// </summary>
    public class CAT_YAESU_FTDX10 : CATCommon
    {
        // Kenwood TS-480 or Yaesu protocol original releases
        #region Public Variables

        public static string RadioID = "Yaesu FTDX10";
        public static bool IsRadioClass = true;

        #endregion

        #region Private Variables

        /// <summary>
        /// The reply buffer, 5000 chars. It is emptied on any parse error.
        /// </summary>
        private int rxBufferOffset = 0;
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// The mode to restore after data mode. "" means nothing is pending.
        /// </summary>
        private string previousMode = "";

        #endregion

        ///<summary>
        /// The base class just needs access to the comm port
        ///</summary>
        public CAT_YAESU_FTDX10(COMPort comPort)
        {
            // With a null port, Initialization must be called before any command is sent.
            if (comPort != null)
            {
                Initialization(comPort);
            }
        }

        public CAT_YAESU_FTDX10()
        {
        }

        ///<summary>
        /// Set up the comport event handler.
        ///</summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;

            // Here is how we subscribe to the event...
            _comPort.DataReceivedEvent += ReceiveData;
        }

        /// <summary>
        /// Maps a frequency in kHz to a band-select command. Values below 1800 give BS12, and any
        /// value outside the listed ranges gives BS11. Example: 14074 gives "BS05;".
        /// </summary>
        private string BandChangeCommand(double _frequency)
        {
            if (_frequency < 1800)
            {
                return "BS12;";
            }
            if ((_frequency >= 1800) && (_frequency <= 2000))
            {
                return "BS00;";
            }
            if ((_frequency >= 3500) && (_frequency <= 4000))
            {
                return "BS01;";
            }
            if ((_frequency >= 5060) && (_frequency <= 5450))
            {
                return "BS02;";
            }
            if ((_frequency >= 7000) && (_frequency <= 7300))
            {
                return "BS03;";
            }
            if ((_frequency >= 10100) && (_frequency <= 10150))
            {
                return "BS04;";
            }
            if ((_frequency >= 14000) && (_frequency <= 14350))
            {
                return "BS05;";
            }
            if ((_frequency >= 18068) && (_frequency <= 18168))
            {
                return "BS06;";
            }
            if ((_frequency >= 21000) && (_frequency <= 21450))
            {
                return "BS07;";
            }
            if ((_frequency >= 24890) && (_frequency <= 24990))
            {
                return "BS08;";
            }
            if ((_frequency >= 28000) && (_frequency <= 29700))
            {
                return "BS09;";
            }
            if ((_frequency >= 50000) && (_frequency <= 54000))
            {
                return "BS10;";
            }
            return "BS11;";
        }

        #region Rx Buffer Handling

        /// <summary>
        /// Appends the bytes and parses each complete ';'-terminated reply. Overflow past 5000
        /// chars throws and the buffer is discarded.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Process executed command after the command is validated.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset = rxBufferOffset + rxData.Length;

                // Unused slots are '\0', so only received characters can match ';'.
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
        /// Removes the first reply from the buffer (cmdPos is always 0) and updates the cache from
        /// it.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                char[] newRxBuffer = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, newRxBuffer, 0, cmdEnd - cmdPos + 1);

                // now copy remaining characters in the buffer to a new array for processing
                char[] charsNotInCommand = new char[5000];
                // The unparsed tail is moved to the start of a fresh buffer.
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
                // The terminator is stripped so that the fixed IF and OI offsets count from the
                // command letters.
                string s = new string(newRxBuffer).Replace(";", "");

                // Split the string into specific sections and store in the relevant cache
                if (s.Length >= 3)
                {
                    switch (s.Substring(0, 2))
                    {
                        // IF describes the main side: frequency at 5..13, RIT offset at 14..18,
                        // RIT flag at 19, mode at 21. Only exactly 27 chars is accepted.
                        case "IF":
                            // IF; received
                            // Test the data is valid, saw some instances where the value was not 27 chars
                            // throws off the frequency data and crashes code
                            if (s.Length != 27)
                            {
                                return;
                            }

                            // the frequency
                            if (!double.TryParse(s.Substring(5, 9), out double frequency))
                            {
                                return;
                            }
                            // Converts Hz to kHz. Example: 014074000 gives 14074.
                            VFOAFrequency = frequency / 1000;

                            // the mode
                            string mode = ModeString(s.Substring(21, 1));
                            if (mode != "")
                            {
                                VFOAMode = mode;
                            }
                            // RIT counts as on only when the flag is '1' and A is active.
                            // Otherwise the offset is zeroed.
                            RitStatus = (s.Substring(19, 1) == "1") && (ActiveVFO == "A");
                            if (RitStatus && int.TryParse(s.Substring(14, 5), out int ritOffset))
                            {
                                RitOffSet = ritOffset;
                            }
                            else
                            {
                                RitOffSet = 0;
                            }
                            break;

                        // OI has the same layout as IF but describes the other side, so it feeds
                        // the VFO B cache and carries no RIT.
                        case "OI":
                            // Test the data is valid, saw some instances where the value was not 27 chars
                            // throws off the frequency data and crashes code
                            if (s.Length != 27)
                            {
                                return;
                            }
                            // the frequency
                            if (!double.TryParse(s.Substring(5, 9), out double otherFrequency))
                            {
                                return;
                            }
                            VFOBFrequency = otherFrequency / 1000;

                            // the mode
                            string otherMode = ModeString(s.Substring(21, 1));
                            if (otherMode != "")
                            {
                                VFOBMode = otherMode;
                            }
                            break;
                        // Split status
                        case "ST":
                            // Any value other than 0 counts as split.
                            IsSplitMode = (s != "ST0");
                            break;

                        // DVK status
                        case "PB":
                            MessageIsPlaying = (s != "PB00");
                            break;
                        // Selected VFO
                        case "VS":
                            // Any VS value other than 0 selects B.
                            ActiveVFO = (s == "VS0") ? "A" : "B";
                            break;

                    }
                }
            }
            catch
            {
                // Any exception clears the buffer along with any replies not yet parsed.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Maps a one-character mode code to a mode name. Codes B and D fold into FM and AM, and
        /// unknown codes give "".
        /// </summary>
        private string ModeString(string character)
        {
            return character switch
            {
                "1" => "LSB",
                "2" => "USB",
                "3" => "CW",
                "7" => "CWR",
                "4" or "B" => "FM",
                "5" or "D" => "AM",
                _ => ""
            };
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
            Send("IF;");
        }

        /// <summary>
        /// Reads the current VFO B Frequency
        /// 
        /// Command: OI;
        /// Command: OI###########;
        /// </summary>
        public override void RequestVFOBFrequency()
        {
            // VFO B is read with OI, the other-side counterpart of IF.
            Send("OI;");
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
        /// Changes the VFO A frequency to the new setting. Band data is also sent as in the OEM data
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            // The cached frequency is compared before it is overwritten, so a band command goes
            // out only when the band actually changes.
            if (BandChangeCommand(VFOAFrequency) != BandChangeCommand(frequency))
            {
                if (ActiveVFO == "A")
                {
                    Send(BandChangeCommand(frequency));
                }
                else
                {
                    // BS applies to the selected VFO. A is selected briefly, given the band and
                    // then B is reselected, and this order must be kept.
                    Send("VS0;");
                    Send(BandChangeCommand(frequency));
                    Send("VS1;");
                }
            }
            VFOAFrequency = frequency;

            // Sent in Hz as 9 digits. Example: 7074.0 kHz becomes "FA007074000;".
            Send(string.Format("FA{0:000000000};", frequency * 1000));
        }

        /// <summary>
        /// Changes the VFO B frequency to the new setting. Band data is also sent as in the OEM data
        /// </summary>
        public override void SetVFOBFrequency(double frequency)
        {
            if (BandChangeCommand(VFOBFrequency) != BandChangeCommand(frequency))
            {
                if (ActiveVFO == "A")
                {
                    // Mirror of SetVFOAFrequency: B is selected briefly for the band change and
                    // then A is restored.
                    Send("VS1;");
                    Send(BandChangeCommand(frequency));
                    Send("VS0;");
                }
                else
                {
                    Send(BandChangeCommand(frequency));
                }
            }

            VFOBFrequency = frequency;

            Send(string.Format("FB{0:000000000};", frequency * 1000));
        }

        /// <summary>
        /// Indicates if hardware CW reverse is supported.
        /// </summary>
        public override bool HasReverseCW()
        {
            return true;
        }

        /// <summary>
        /// Builds the MD command. '#' becomes 0 when the target VFO is active and 1 otherwise.
        /// Unknown modes give "", which Send skips.
        /// </summary>
        private string ModeCommand(string mode, string vfo)
        {
            string result = mode switch
            {
                "LSB" => "MD#1;",
                "USB" => "MD#2;",
                "CW" => "MD#3;",
                "FM" => "MD#4;",
                "AM" => "MD#5;",
                "RTTY" => "MD#6;",
                "CWR" => "MD#7;",
                _ => "",
            };
            return result.Replace("#", ActiveVFO == vfo ? "0" : "1");
        }

        /// <summary>
        /// Changes the VFO A operating mode.
        /// </summary>
        public override void SetVFOAMode(string newMode)
        {
            // The cache changes even for unknown modes, which send nothing.
            VFOAMode = newMode;
            Send(ModeCommand(newMode, "A"));
        }

        /// <summary>
        /// Changes the VFO B operating mode.
        /// </summary>
        public override void SetVFOBMode(string newMode)
        {
            VFOBMode = newMode;
            Send(ModeCommand(newMode, "B"));
        }

        /// <summary>
        /// Changes the receiving VFO.
        /// </summary>
        public override void SelectVFO(string newVFO)
        {
            ActiveVFO = newVFO;

            // Unlike CAT_YAESU_FTDX10_OLD, selecting a VFO leaves split unchanged. It still clears
            // RIT.
            Send(newVFO == "A" ? "VS0;" : "VS1;");
            ClearRit();
        }

        /// <summary>
        /// Changes the Rx and Tx together.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            // FT and ST are sent together so that both settings match the requested split state.
            Send(splitStatus ? "FT3;ST1;" : "FT2;ST0;");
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
            // The cache is set immediately, without waiting for a reply from the radio.
            RitStatus = ritStatus;
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        /// <summary>
        /// Change the receive frequency by the offset specified.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            // The cached offset accumulates without a limit. Only the step is sent.
            RitOffSet = RitOffSet + offsetChange;

            // turn RIT on if it isn't already
            if (!RitStatus)
            {
                SetRitStatus(true);
            }

            // Example: -10 sends "RD0010;". The magnitude is padded to 4 digits.
            if (offsetChange < 0)
            {
                Send(string.Format("RD{0:0000};", -offsetChange));
            }
            else
            {
                Send(string.Format("RU{0:0000};", offsetChange));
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
            // The target is the transmitting VFO: the active VFO without split, the other VFO with
            // split.
            bool useVFOA = (ActiveVFO == "A") ^ IsSplitMode;
            string VFOmode = useVFOA ? VFOAMode : VFOBMode;
            string splitStatus = IsSplitMode ? "U" : "S";

            if (activate)
            {
                previousMode = "";

                // Only USB, LSB and FM have data variants. U chooses the side-1 command and S the
                // side-0 command.
                string setCommand = (splitStatus + VFOmode) switch
                {
                    "SUSB" => "MD0C;",
                    "UUSB" => "MD1C;",
                    "SLSB" => "MD08;",
                    "ULSB" => "MD18;",
                    "SFM" => "MD0A;",
                    "UFM" => "MD1A;",
                    _ => "",
                };

                if (setCommand != "")
                {
                    previousMode = VFOmode;
                    Send(setCommand);
                }
            }
            else if (previousMode != "")
            {
                // Restores through ModeCommand, which picks the side from the current ActiveVFO.
                // The VFO mode cache is left unchanged.
                Send(ModeCommand(previousMode, useVFOA ? "A" : "B"));
                previousMode = "";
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
                Send(string.Format("PB0{0};", msgID));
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
                Send(string.Format("LM0{0};", msgID));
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
            // Passed through as given, so the caller supplies the terminators.
            Send(chars);
        }
        #endregion

        #region Good to know commands

        /// <summary>
        /// Tests if the port is open and the command is not empty before sending.
        /// </summary>
        private void Send(string command)
        {
            // Empty commands from unmapped modes and writes to a closed port are dropped silently.
            if (_comPort.IsOpen && command != "")
            {
                _comPort.Write(command);
            }
        }

        #endregion
    }
}
