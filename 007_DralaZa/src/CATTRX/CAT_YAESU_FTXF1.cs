using System;

namespace DralaZa.CATTRX
{
    /// <summary>
    /// Emulates the Yaesu FTX-1 protocol used by the Yaesu FTX-1F radio.
    /// </summary>
    public class CAT_YAESU_FTXF1 : CATCommon
    {
        #region Static Variables

        /// <summary>
        /// Identifier string for this radio class; the sibling classes each declare their own
        /// RadioID and IsRadioClass in the same way.
        /// </summary>
        public static string RadioID = "Yaesu FTX-1F";
        public static bool IsRadioClass = true;

        #endregion

        #region Private Variables

        /// <summary>
        /// Count of characters in rxBuffer still waiting for a terminating ';'. It goes back to 0
        /// whenever a copy or parse throws.
        /// </summary>
        private int rxBufferOffset = 0;
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// When true, the radio's FA and FB registers are mapped the other way round onto VFOA and
        /// VFOB. It is set only by SelectVFO and Initialization.
        /// </summary>
        private bool vfoIsSwapped = false;
        /// <summary>
        /// Holds the mode to restore when data mode is turned off. It is empty when nothing is
        /// pending.
        /// </summary>
        private string previousMode = string.Empty;

        #endregion

        ///<summary>
        /// The base class just needs access to the comm port
        ///</summary>
        public CAT_YAESU_FTXF1(COMPort comPort)
        {
            // With a null port nothing is subscribed, so Initialization must be called later
            // before any command is sent.
            if (comPort != null)
            {
                Initialization(comPort);
            }
        }

        public CAT_YAESU_FTXF1()
        {
        }

        ///<summary>
        /// Set up the comport event handler and do a initial one time query.
        ///</summary>
        public void Initialization(COMPort comPort)
        {
            // The port must be stored before subscribing and sending, because Send reads _comPort.
            _comPort = comPort;

            // Here is how we subscribe to the event...
            _comPort.DataReceivedEvent += ReceiveData;

            // Set the initial current VFO.
            ActiveVFO = "A";
            // The cached side is reset to A along with ActiveVFO, so that FA replies update VFOA
            // until SelectVFO changes it.
            vfoIsSwapped = false;

            // Send the initial one time set up command.
            Send("FT2;");
        }

        #region Rx Buffer Handling

        /// <summary>
        /// Appends the incoming bytes to the buffer and then handles every complete ';'-terminated
        /// reply. A trailing partial reply stays buffered until the next call completes it.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            // Array.Copy widens each byte to a char. If the 5000-char buffer would overflow, it
            // throws, and the catch discards everything buffered so far.
            try
            {
                // Process executed command after the command is validated.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset = rxBufferOffset + rxData.Length;

                // The search covers the whole array, but unused slots are '\0', so a match can
                // only come from received data.
                int cmdEnd = Array.IndexOf(rxBuffer, ';');

                // Every pass removes the reply up to and including the found ';', so the loop ends
                // once no terminator remains.
                while (cmdEnd >= 0)
                {
                    // Replies are always taken from the start of the buffer, so cmdPos is 0.
                    Process_rx_buffer(0, cmdEnd);

                    cmdEnd = Array.IndexOf(rxBuffer, ';');
                }
            }
            catch
            {
                // On any failure the partial data is dropped and parsing restarts at the next
                // reply.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Cuts the reply ending at cmdEnd off the front of the buffer, shifts the rest down and
        /// updates the cached state. Example: the buffer "FA014074000;FB" with offset 14 and cmdEnd
        /// 11 gives a 12-char reply, "FB" is left and the offset becomes 2.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                char[] newRxBuffer = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, newRxBuffer, 0, cmdEnd - cmdPos + 1);

                // now copy remaining characters in the buffer to a new array for processing
                char[] charsNotInCommand = new char[5000];
                // Copies the characters after the terminator into a fresh buffer. The length is
                // the old offset minus the reply length.
                Array.Copy(rxBuffer, cmdEnd + 1, charsNotInCommand, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));

                // now replace rxBuffer with the new found charsNotInCommand array
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = charsNotInCommand;
                // Clamped so that a miscounted offset cannot make the next Array.Copy start before
                // index 0.
                if (rxBufferOffset < 0)
                {
                    rxBufferOffset = 0;
                }

                // Raise an event with the new command data that has just been recieved.
                RaiseCommandEvent(new string(newRxBuffer));

                // The terminator is stripped so that comparisons such as "FT0" and number parsing
                // see only the payload.
                string s = new String(newRxBuffer).Replace(";", "");

                // Split the string into specific sections and store in the relevant cache
                if (s.Length > 2)
                {
                    switch (s.Substring(0, 2))
                    {
                        // frequency
                        case "FA":
                            {
                                // The radio reports the frequency in Hz and the cache is in kHz.
                                // Example: FA014074000 gives 14074000 / 1000 = 14074.
                                if (double.TryParse(s.Substring(2), out double result))
                                {
                                    // While the VFOs are swapped, the radio's FA register belongs
                                    // to the application's VFO B.
                                    if (vfoIsSwapped)
                                    {
                                        VFOBFrequency = result / 1000;
                                    }
                                    else
                                    {
                                        VFOAFrequency = result / 1000;
                                    }
                                }
                            }
                            break;

                        case "FB":
                            {
                                // The mirror image of FA. FB feeds VFOA while swapped.
                                if (double.TryParse(s.Substring(2), out double result))
                                {
                                    if (vfoIsSwapped)
                                    {
                                        VFOAFrequency = result / 1000;
                                    }
                                    else
                                    {
                                        VFOBFrequency = result / 1000;
                                    }
                                }
                            }
                            break;

                        // Split status
                        case "FT":
                            // Any split value other than 0 counts as split.
                            IsSplitMode = s != "FT0";
                            break;

                        // rx clarifier
                        case "RT":
                            // RIT is reported on only while A is the active VFO. With B active it
                            // is always cached as off.
                            RitStatus = s != "RT0" && ActiveVFO == "A";
                            break;

                        // DVK status
                        case "PB":
                            // "PB00" means idle, and any other PB reply is treated as playing.
                            MessageIsPlaying = s != "PB00";
                            break;

                        // the mode
                        case "MD":
                            string mode;

                            // The mode code is everything after "MD" and the side digit. Example:
                            // "MD02" gives "2", which maps to USB.
                            switch (s.Substring(3))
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
                                // The extra codes B and E (and D for AM below) are folded into the
                                // base mode, so data and narrow variants show as FM or AM.
                                case "B":
                                case "E":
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

                            // Unknown codes leave both cached modes unchanged. A known code sets
                            // both VFOs to the same mode.
                            if (mode != string.Empty)
                            {
                                VFOAMode = mode;
                                VFOBMode = mode;
                            }
                            break;
                    }
                }
            }
            catch
            {
                // A malformed reply (for example a short MD) throws in Substring and clears the
                // whole buffer, including any replies not yet parsed.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        #endregion

        #region Query Commands

        /// <summary>
        /// Reads the current VFO A Frequency
        /// </summary>
        public override void RequestVFOAFrequency()
        {
            // FA; Return Command: FAIIIIIIIIIII;
            Send("FA;");
        }

        /// <summary>
        /// Reads the current VFO B Frequency
        /// </summary>
        public override void RequestVFOBFrequency()
        {
            // FB; Return Command: FBIIIIIIIIIII;
            Send("FB;");
        }

        /// <summary>
        /// Read the current VFO A Mode
        /// </summary>
        public override void RequestVFOAMode()
        {
            // Queries the side-0 mode. The reply is parsed by the "MD" case into both VFO modes.
            Send("MD0;");
        }

        /// <summary>
        /// Read the current Split Mode
        /// </summary>
        public override void RequestSplitStatus()
        {
            Send("FT;");
        }

        /// <summary>
        /// Read the current RIT status
        /// </summary>
        public override void RequestRitStatus()
        {
            Send("RT;");
        }

        #endregion

        #region Set Commands

        /// <summary>
        /// Changes the VFO A frequency to the new setting.
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            // Writes the cache and the register for the side that currently holds VFO A.
            // Frequencies here are in kHz.
            if (vfoIsSwapped)
            {
                VFOBFrequency = frequency;
            }
            else
            {
                VFOAFrequency = frequency;
            }

            // The frequency is sent in Hz as 9 digits. Example: 14074.0 kHz becomes
            // "FA014074000;".
            Send((vfoIsSwapped ? "FB" : "FA") + (frequency * 1000).ToString("000000000") + ";");
        }

        /// <summary>
        /// Changes the VFO B frequency to the new setting.
        /// </summary>
        public override void SetVFOBFrequency(double frequency)
        {
            if (vfoIsSwapped)
            {
                VFOAFrequency = frequency;
            }
            else
            {
                VFOBFrequency = frequency;
            }

            // The register choice is the opposite of SetVFOAFrequency, so swapped mode targets FA.
            Send((vfoIsSwapped ? "FA" : "FB") + (frequency * 1000).ToString("000000000") + ";");
        }

        /// <summary>
        /// Indicates if hardware CW reverse is supported.
        /// </summary>
        public override bool HasReverseCW()
        {
            return true;
        }

        /// <summary>
        /// Changes the VFO A operating mode.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            // Any unlisted mode maps to an empty string, which Send skips, so the call does
            // nothing.
            string cmd = mode switch
            {
                "LSB" => "MD01;",
                "USB" => "MD02;",
                "CW" => "MD03;",
                "CWR" => "MD07;",
                "FM" => "MD04;",
                "AM" => "MD05;",
                _ => string.Empty
            };

            Send(cmd);
        }

        /// <summary>
        /// Changes the VFO B operating mode.
        /// </summary>
        public override void SetVFOBMode(string mode)
        {
            // This radio gets one mode command for both VFOs, so B shares A's command.
            SetVFOAMode(mode);
        }

        /// <summary>
        /// Changes the receiving VFO.
        /// </summary>
        public override void SelectVFO(string vfo)
        {
            // "SV" toggles the VFOs, so it is sent only on a real change. Sending it twice for the
            // same selection would swap back.
            if(vfo != ActiveVFO)
            {
                Send("SV;");
            }

            ActiveVFO = vfo;

            // The swap flag must track ActiveVFO so that FA and FB replies land in the right
            // cache.
            vfoIsSwapped = (vfo == "B");

            // Any receive offset is cleared whenever the VFO is selected, even when the selection
            // did not change.
            ClearRit();
        }

        /// <summary>
        /// Changes the Rx and Tx together.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus ? "FT1;" : "FT0;");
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
            // The cached offset accumulates in Hz and is held within ±9999. The radio is sent only
            // the step itself.
            RitOffSet = RitOffSet + offsetChange;

            // Max offset is 9.999KHz
            if (RitOffSet > 9999)
            {
                RitOffSet = 9999;
            }
            if (RitOffSet < -9999)
            {
                RitOffSet = -9999;
            }

            // turn RIT on if it isn't already
            if (!RitStatus)
            {
                SetRitStatus(true);
            }

            // The sign chooses RD or RU, and the magnitude is sent as 4 digits. Example: -50 sends
            // "RD0050;".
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
        /// Change the current receive mode to Phone/Data based on the VFO A mode.
        /// </summary>
        public override void SetPhoneDataMode(bool activate)
        {
            // Data mode exists only for USB, LSB and FM. For any other mode nothing is sent and
            // nothing is remembered for restore.
            if (activate)
            {
                previousMode = string.Empty;

                string setCommand = VFOAMode switch
                {
                    "USB" => "MD0C;",
                    "LSB" => "MD08;",
                    "FM" => "MD0A;",
                    _ => string.Empty
                };

                if (setCommand != string.Empty)
                {
                    // The phone mode is remembered so that deactivating restores it through
                    // SetVFOAMode.
                    previousMode = VFOAMode;
                    Send(setCommand);
                }
            }
            else if (previousMode != string.Empty)
            {
                SetVFOAMode(previousMode);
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
            // "PB00" stops playback, which matches the idle value parsed in the PB case.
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
            // Recording uses the same 1 to 5 slot range as playback.
            return (msgID > 0) && (msgID < 6);
        }

        /// <summary>
        /// Start recording a voice message with the selected ID.
        /// </summary>
        public override void RecordVoiceMessage(int msgID)
        {
            if ((msgID > 0) && (msgID < 6))
            {
                recordingMsgID = msgID;
                // The slot is stored before the record command is sent. It stays 0 when msgID is
                // out of range.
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
            // The text is passed through as given, so the caller supplies the ';' terminators.
            // Empty text is not sent.
            Send(chars);
        }

        #endregion

        #region Good To Know Commands

        /// <summary>
        /// Tests if the port is open and the command is not empty before sending.
        /// </summary>
        private void Send(string command)
        {
            // Every command goes through this check, so an empty command from an unknown mode, or
            // a closed port, is silently dropped.
            if (_comPort.IsOpen && command != string.Empty)
            {
                _comPort.Write(command);
            }
        }

        #endregion
    }
}
