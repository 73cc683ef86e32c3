/*
 * Drives a Yaesu transceiver over a text CAT protocol in which every command and reply ends with
 * ';'. Outgoing commands go through Send, which writes only while the port is open. Replies arrive
 * in ReceiveData, which buffers the bytes, cuts them at each ';' and passes each chunk to
 * Process_rx_buffer. Process_rx_buffer updates the VFO, mode, split, diversity, RIT and playback
 * state held in CATCommon. Frequencies are kept in kHz and sent as nine-digit Hz values. When
 * diversity is on, the VFO A setters, ClearRit and the IF reply handler keep VFO B on VFO A's
 * frequency plus the RIT offset.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_YAESU_FTDX101D : CATCommon
    {
        // Do not remove. Attributes visible in tcp-based Omni-Rig alternative
        public static string RadioID = "Yaesu FTDX101D";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Holds received characters not yet cut into commands; rxBufferOffset counts how many
        /// leading chars are valid. The capacity is fixed at 5000, and both catch handlers replace
        /// the array with a new empty one on any exception.
        /// </summary>
        private char[] rxBuffer = new char[5000];
        private int rxBufferOffset;
        /// <summary>
        /// Mode that SetPhoneDataMode switched away from, so turning data mode off can restore it;
        /// an empty string means there is nothing to restore.
        /// </summary>
        private string previousMode = "";

        /// <summary>
        /// RIT state from the previous IF reply, compared with the new one to detect RIT being
        /// switched off or set to zero while diversity is on.
        /// </summary>
        private bool lastRitStatus;
        private int lastRitOffset;

        /// <summary>
        /// Each flag is set when its reply is parsed. While UseAutoReports is on, the matching
        /// Request method stops polling once its flag is set, so later changes are seen only if the
        /// radio reports them unprompted. Only InitializeRadioSettings clears the flags.
        /// </summary>
        private bool receivedVFOA, receivedVFOB, receivedVFOselection, receivedSplit, receivedSync;

        /// <summary>
        /// InitializeRadioSettings reads this field. The port-taking constructor can run that
        /// method before an object initializer sets this field, and then "AI1;" is not sent. To
        /// enable it, use the parameterless constructor, set the field, and then call
        /// Initialization.
        /// </summary>
        public bool UseAutoReports = false;
        
        /// <summary>
        /// False until InitializeRadioSettings completes; RequestVFOAFrequency checks it to run the
        /// setup later for a port that was not open at construction.
        /// </summary>
        private bool radioisinitialized;

        public CAT_YAESU_FTDX101D(COMPort comPort)
        {
            IntermediateFrequency = 9005000;

            if (comPort != null) Initialization(comPort);
        }
        public CAT_YAESU_FTDX101D() { }

        /// <summary>
        /// Subscribes before any command is sent, so the replies to the setup commands are parsed.
        /// With a closed port the setup is deferred, and only RequestVFOAFrequency retries it, and
        /// only when PortName is "TCP".
        /// </summary>
        public void Initialization(COMPort comPort)
        { 
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;

            radioisinitialized = false;
            if (_comPort.IsOpen)
                InitializeRadioSettings();
        }

        /// <summary>
        /// The order matters. Diversity is switched off first so the two ClearRit calls do not copy
        /// VFO A onto VFO B. RIT is then cleared on the sub receiver and on the main one, leaving
        /// the main VFO focused. The received flags are cleared afterwards, so every Request method
        /// polls at least once more even with auto reports on.
        /// </summary>
        private void InitializeRadioSettings()
        {
            if (UseAutoReports) Send("AI1;");
            
            // Needs to activate this, if Diversity is OFFand only one VFO is used
            SetDiversityStatus(false);
            SetSubVfoFocus(true);
            ClearRit();
            SetSubVfoFocus(false);
            ClearRit();

            // Split mode needs to be disabled, since in split mode receiving is disabled, but the status mode is not
            SetSplitMode(false);

            // Reset received flags
            receivedVFOA = false;
            receivedVFOB = false;
            receivedVFOselection = false;
            receivedSplit = false;
            receivedSync = false;

            radioisinitialized = true;
        }
        public override bool HasIFOut()
        {
            return true;
        }

        /// <summary>
        /// Maps a frequency in kHz to a band-select command. Callers only compare two results to
        /// decide whether a band command must precede a frequency write. Anything below 1800 gives
        /// "BS12;". Any value outside the listed ranges, including gaps such as 2500 or 4500 kHz,
        /// falls through to "BS11;". Example: 14074 gives "BS05;" and 7074 gives "BS03;".
        /// </summary>
        private string BandChangeCommand(double frequency)
        {
            if (frequency < 1800) return "BS12;";
            if (frequency >= 1800 && frequency <= 2000) return "BS00;";
            if (frequency >= 3500 && frequency <= 4000) return "BS01;";
            if (frequency >= 5060 && frequency <= 5450) return "BS02;";
            if (frequency >= 7000 && frequency <= 7300) return "BS03;";
            if (frequency >= 10100 && frequency <= 10150) return "BS04;";
            if (frequency >= 14000 && frequency <= 14350) return "BS05;";
            if (frequency >= 18068 && frequency <= 18168) return "BS06;";
            if (frequency >= 21000 && frequency <= 21450) return "BS07;";
            if (frequency >= 24890 && frequency <= 24990) return "BS08;";
            if (frequency >= 28000 && frequency <= 29700) return "BS09;";
            if (frequency >= 50000 && frequency <= 54000) return "BS10;";
            if (frequency >= 70000 && frequency <= 72000) return "BS17;";

            return "BS11;"; // VHF
        }

        // Periodical information is received from transceiver
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Each received byte becomes one char. If the new data would run past the
                // 5000-char capacity, Array.Copy throws and the catch below drops everything
                // buffered, including the new data.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);    // Attach new rx data to rxBuffer end
                rxBufferOffset += rxData.Length;

                // Seek commands by ";" characters by buffer, process immediately
                int cmdEnd = Array.IndexOf(rxBuffer, ';');
                // The search covers the whole array, but unused slots hold '\0' and never match. A
                // trailing partial command therefore stays buffered until a later call completes
                // it.
                while (cmdEnd >= 0)
                {
                    // Always starts at index 0 because Process_rx_buffer removes the processed
                    // command and shifts the remainder to the front, so the next search finds the
                    // next ';'.
                    Process_rx_buffer(0, cmdEnd);
                    cmdEnd = Array.IndexOf(rxBuffer, ';');
                }
            }
            catch
            {
                // Any exception discards all pending input and restarts from an empty buffer.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        // Process one command chunk from buffer start (command end character ';' pos is given as a parameter)
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                // Separate command chunk
                char[] command = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, command, 0, cmdEnd - cmdPos + 1);

                // Rearrange remaining buffer
                char[] newBuffer = new char[5000];
                // Example: buffer "ST1;VS0" with offset 7 and cmdEnd 3 gives command "ST1;". The 3
                // chars "VS0" are copied to the front of a new array and the offset becomes 3. The
                // only caller passes cmdPos 0, so subtracting it has no effect.
                Array.Copy(rxBuffer, cmdEnd + 1, newBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));

                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = newBuffer;
                if (rxBufferOffset < 0) rxBufferOffset = 0;

                // Listeners receive the raw chunk, ';' included, before any parsing, so they also
                // see unrecognised or too-short replies.
                RaiseCommandEvent(new string(command));

                string comstring = new string(command).Replace(";", "");

                // Shorter chunks cannot hold a two-letter command plus a value, so they are
                // ignored after the event has been raised.
                if (comstring.Length < 3) return;

                string cmd = comstring.Substring(0, 2);

                switch (cmd)
                {
                    case "IF":                      // VFO A
                        // Only a reply of exactly 27 chars, after ';' is removed, is parsed.
                        // Fields are read by fixed position: chars 5-13 hold the frequency in Hz,
                        // 14-18 the signed RIT offset, 19 the RIT flag and 21 the mode code.
                        if (comstring.Length != 27) break;

                        double frequencyA;
                        if (!double.TryParse(comstring.Substring(5, 9), out frequencyA)) break;
                        if (frequencyA <= 0) break;
                        // Stored in kHz, so "014074000" gives 14074. Zero or unparsable values
                        // leave the previous frequency unchanged.
                        VFOAFrequency = frequencyA / 1000;

                        string modeA = ModeString(comstring.Substring(21, 1));
                        // Codes that ModeString does not know leave VFOAMode unchanged.
                        if (modeA != "") VFOAMode = modeA;

                        // RIT status A
                        RitStatus = (comstring.Substring(19, 1) == "1");
                        int ritOffset;
                        // int.TryParse accepts a leading sign, so "+0100" gives 100 and "-0050"
                        // gives -50. The offset is in Hz, as the /1000d below turns it into kHz.
                        // The offset is forced to 0 whenever the RIT flag is off.
                        if (RitStatus && int.TryParse(comstring.Substring(14, 5), out ritOffset)) RitOffSet = ritOffset;
                        else RitOffSet = 0;

                        if (DiversityStatus) // If diversity mode, VFOB frequency is updated as well
                        {
                            // Check if RIT has been turned off
                            if ((!RitStatus && lastRitStatus) || (lastRitOffset != 0 && RitOffSet == 0))
                            {
                                // RIT has just gone off or to zero, so VFO B is put back on VFO A
                                // both locally and on the radio.
                                VFOBFrequency = VFOAFrequency;
                                Send($"FB{(VFOAFrequency * 1000):000000000};");
                            }

                            if (RitStatus && RitOffSet != 0)
                            {
                                // Example: VFO A at 14074 kHz with RIT +100 Hz gives 14074.1 kHz,
                                // sent as "FB014074100;". The comparison avoids resending when VFO
                                // B already matches.
                                double newFreq = VFOAFrequency + RitOffSet / 1000d;
                                if (newFreq != VFOBFrequency)
                                {
                                    VFOBFrequency = newFreq;
                                    Send($"FB{(newFreq * 1000):000000000};");
                                }
                            }
                        }
                        // Stored after the diversity checks so the next IF reply can detect a
                        // change against this one.
                        lastRitStatus = RitStatus;
                        lastRitOffset = RitOffSet;

                        // With auto reports, every parsed status reply except PB notifies
                        // listeners.
                        if (UseAutoReports) RaiseAutoReportEvent();
                        receivedVFOA = true;
                        break;

                    case "OI":                      // VFO B
                        // Uses the same 27-char fixed layout as IF but updates VFO B; the RIT
                        // fields are not read.
                        if (comstring.Length != 27) break;

                        double frequencyB;
                        if (!double.TryParse(comstring.Substring(5, 9), out frequencyB)) break;
                        if (frequencyB <= 0) break;
                        VFOBFrequency = frequencyB / 1000;

                        string modeB = ModeString(comstring.Substring(21, 1));
                        if (modeB != "") VFOBMode = modeB;

                        if (UseAutoReports) RaiseAutoReportEvent();
                        receivedVFOB = true;
                        break;
                    
                    case "ST":                      // Split status
                        // Only the exact reply "ST1" counts as split; any other value clears it.
                        IsSplitMode = (comstring == "ST1");
                        receivedSplit = true;
                        if (UseAutoReports) RaiseAutoReportEvent();
                        break;

                    case "SY":                      // Diversity status
                        // Any SY value other than "SY0" counts as diversity on.
                        DiversityStatus = (comstring != "SY0");
                        receivedSync = true;
                        if (UseAutoReports) RaiseAutoReportEvent();
                        break;

                    case "VS":                      // Selected VFO
                        // Only "VS1" means the sub VFO has focus; any other value marks the main
                        // VFO as focused.
                        MainVFOFocused = (comstring != "VS1");
                        receivedVFOselection = true;
                        if (UseAutoReports) RaiseAutoReportEvent();
                        break;

                    case "PB":                      // Playback
                        // "PB00" is treated as idle and anything else as playing. This case does
                        // not raise the auto-report event.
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

        /// <summary>
        /// Decodes the single mode character from IF and OI replies. Two codes map to FM and two to
        /// AM. Unknown codes return "", so callers keep the old mode.
        /// </summary>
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
                default: return "";
            }
        }

        /// <summary>
        /// Also serves as the deferred setup hook: on a port named "TCP" that opened after
        /// construction, the first poll runs InitializeRadioSettings before asking for IF.
        /// </summary>
        public override void RequestVFOAFrequency()
        {
            // Initialize if radio not yet activated
            if (!radioisinitialized && _comPort.IsOpen && _comPort.PortName == "TCP")
                InitializeRadioSettings();

            // Send command only if radio is not responding to auto commands or reqest has not yet received response from radio
            if (!UseAutoReports || !receivedVFOA) Send("IF;");
        }

        public override void RequestVFOBFrequency()
        {
            // Send command only if radio is not responding to auto commands or reqest has not yet received response from radio
            if (!UseAutoReports || !receivedVFOB) Send("OI;");
        }

        public override void RequestVFOSelection()
        {
            // Send command only if radio is not responding to auto commands or reqest has not yet received response from radio
            if (!UseAutoReports || !receivedVFOselection) Send("VS;");
        }

        /// <summary>
        /// ST and SY are requested in one write, and both are resent until each has a reply.
        /// </summary>
        public override void RequestSplitStatus()
        {
            //Send only if radio is not responding to auto commands and reqest has not yet received response from radio
            if (!UseAutoReports || !receivedSplit || !receivedSync) Send("ST;SY;");           
        }

        /// <summary>
        /// The band check uses the cached VFOAFrequency, so BS is sent only when the band really
        /// changes. BS must reach the main receiver, so with the sub VFO focused it is wrapped in
        /// VS0 and VS1, which restores the focus.
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            // Set proper digital filter when frequency changes band
            if (BandChangeCommand(VFOAFrequency) != BandChangeCommand(frequency))
            {
                if (MainVFOFocused) Send(BandChangeCommand(frequency));
                else
                {
                    Send("VS0;");
                    Send(BandChangeCommand(frequency));
                    Send("VS1;");
                }
            }

            VFOAFrequency = frequency;
            // The custom format rounds to whole Hz, so 14074.1 kHz becomes "FA014074100;".
            Send($"FA{(frequency * 1000):000000000};");

            if (UseAutoReports)
                if (MainVFOFocused) RitOffSet = 0; // FTDX101D has no command to clear VFO A RIT. When diversity is ON, VFO A is used to clear VFO B RIT as well

            // In diversity mode VFO B follows exactly, and its band command is routed to the sub
            // receiver the same way. Nothing is sent when VFO B already holds the new frequency.
            if (DiversityStatus && VFOBFrequency != frequency) // Diversity mode, VFOB is updated as well
            {
                // Optimize frequency update command
                if (BandChangeCommand(VFOBFrequency) != BandChangeCommand(frequency))
                {
                    if (MainVFOFocused)
                    {
                        Send("VS1;");
                        Send(BandChangeCommand(frequency));
                        Send("VS0;");
                    }
                    else Send(BandChangeCommand(frequency));
                }

                VFOBFrequency = frequency;
                Send($"FB{(frequency * 1000):000000000};");
            }
        }

        public override void SetVFOBFrequency(double frequency)
        {
            // Setting VFO B on its own would break the A/B pairing, so diversity is turned off
            // (SY0) first.
            if (DiversityStatus) SetDiversityStatus(false);

            // Optimize frequency update command
            if (BandChangeCommand(VFOBFrequency) != BandChangeCommand(frequency))
            {
                if (MainVFOFocused)
                {
                    Send("VS1;");
                    Send(BandChangeCommand(frequency));
                    Send("VS0;");
                }
                else Send(BandChangeCommand(frequency));
            }

            VFOBFrequency = frequency;
            Send($"FB{(frequency * 1000):000000000};");

            if (UseAutoReports)
                if (!MainVFOFocused) RitOffSet = 0; // FTDX101D's RC command is not supported in B band
        }

        public override bool HasReverseCW()
		{
			return true;
        }

        /// <summary>
        /// Builds the MD command for one VFO by putting 0 in place of '#' for "A" and 1 for any
        /// other value, so ("USB","B") gives "MD12;". Unknown modes give "", which Send drops.
        /// </summary>
        private string ModeCommand(string mode, string vfo)
        {
            string modestring;
            switch (mode)
            {
                case "LSB":
                    modestring = "MD#1;";
                    break;
                case "USB":
                    modestring = "MD#2;";
                    break;
                case "CW":
                    modestring = "MD#3;";
                    break;
                case "FM":
                    modestring = "MD#4;";
                    break;
                case "AM":
                    modestring = "MD#5;";
                    break;
                case "RTTY":
                    modestring = "MD#6;";
                    break;
                case "CWR":
                    modestring = "MD#7;";
                    break;
                default:
                    modestring = "";
                    break;
            }
            return modestring.Replace("#", vfo == "A" ? "0" : "1");
        }

        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            Send(ModeCommand(mode, "A"));

            // In diversity mode the same mode is also written to VFO B.
            if (DiversityStatus)
            {
                VFOBMode = mode;
                Send(ModeCommand(mode, "B"));
            }
        }

        public override void SetVFOBMode(string mode)
        {
            // Diversity is switched off first, so VFO B's mode can differ from VFO A's.
            if (DiversityStatus) SetDiversityStatus(false);
            VFOBMode = mode;
            Send(ModeCommand(mode, "B"));
        }

        public override void SelectVFO(string vfo)
        {
            // The RIT clear is sent before the VFO switch command.
            if (RitOffSet != 0 || UseAutoReports) ClearRit();
            ActiveVFO = vfo;

            // The FT parts match what SetSplitMode sends (FT2 with ST0, FT3 with ST1). Only
            // ActiveVFO changes locally; MainVFOFocused is left to the next VS reply.
            Send(vfo == "A" ? "VS0;FT2;FR01;" : "VS1;FT3;FR10;");
        }

        public override void SetSplitMode(bool splitStatus)
        {
            // Each state sends its FT command ahead of its ST command in one write. IsSplitMode
            // changes only when the next ST reply is parsed.
            Send(splitStatus ? "FT3;ST1;" : "FT2;ST0;");
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            // RitStatus is not touched here; it keeps the value from the last IF reply.
            Send("RC;");

            if (DiversityStatus) // If diversity mode, VFOB frequency is updated as well
            {
                VFOBFrequency = VFOAFrequency;
                Send($"FB{(VFOAFrequency * 1000):000000000};");
            }
        }

        public override void SetRitStatus(bool ritStatus)
        {
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        /// <summary>
        /// The change is applied to the local offset at once and sent as a relative step: -50 gives
        /// "RD0050;", +20 gives "RU0020;" and 0 gives "RU0000;". RIT is switched on first only if
        /// the last IF reply showed it off.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            RitOffSet += offsetChange;
            if (!RitStatus) SetRitStatus(true);

            if (offsetChange < 0) Send($"RD{-offsetChange:0000};");
            else Send($"RU{offsetChange:0000};");
        }

        public override void SetTXStatus(bool txStatus)
        {
            Send(txStatus ? "MX1;" : "MX0;");
        }

        public override bool HasDiversity()
        {
            return true;
        }

        /// <summary>
        /// DiversityStatus is set before anything is sent, so other methods already see the new
        /// state. Turning on copies from the focused VFO to the other one. With main focus, VFO B
        /// takes VFO A's mode and VFO A's frequency plus the RIT offset. With sub focus, VFO A
        /// takes VFO B's mode and frequency after RC. SY1 is sent last; turning off only sends SY0.
        /// </summary>
        public override void SetDiversityStatus(bool diversityStatus)
        {
            DiversityStatus = diversityStatus;

            if (diversityStatus)
            {
                if (MainVFOFocused)
                {
                    // Optimize frequency command
                    if (BandChangeCommand(VFOAFrequency) != BandChangeCommand(VFOBFrequency))
                    {
                        Send("VS1;");
                        Send(BandChangeCommand(VFOAFrequency));
                        Send("VS0;");
                    }

                    VFOBMode = VFOAMode;
                    Send(ModeCommand(VFOAMode, "B"));
                    // Example: 7074 kHz with RIT -50 Hz gives 7073.95 kHz, sent as "FB007073950;".
                    double newFreq = VFOAFrequency + RitOffSet / 1000d;
                    VFOBFrequency = newFreq;
                    Send($"FB{(newFreq * 1000):000000000};");
                }
                else
                {
                    // Optimize frequency command
                    if (BandChangeCommand(VFOBFrequency) != BandChangeCommand(VFOAFrequency))
                    {
                        Send("VS0;"); // Need to activate VFOA and clear RIT to allow using VFOA to clear VFOB rit
                        Send(BandChangeCommand(VFOBFrequency));
                        Send("VS1;");
                    }
                    Send("RC;");

                    VFOAMode = VFOBMode;
                    Send(ModeCommand(VFOBMode, "A"));
                    VFOAFrequency = VFOBFrequency;
                    Send($"FA{(VFOBFrequency * 1000):000000000};");
                }
                Send("SY1;");
            }
            else Send("SY0;");
        }

        public override void SetSubRxStatus(bool subRxStatus)
        {
            // While diversity is on, no FR command is sent and SubRxStatus keeps its value.
            if (!DiversityStatus)
            {
                SubRxStatus = subRxStatus;
                Send(subRxStatus ? "FR00;" : "FR01;");
            }
        }

        public override void SetSubVfoFocus(bool focusSubVFO)
        {
            // The local flag is set before the VS command; the frequency setters and
            // SetDiversityStatus read it to route band commands.
            MainVFOFocused = !focusSubVFO;
            Send(focusSubVFO ? "VS1;" : "VS0;");
        }

        public override bool HasDVK()
        {
            return true;
        }

        public override void PlayVoiceMessage(int msgID)
        {
            // Only slots 1 to 5 send PB0n. MessageIsPlaying is set to true for any msgID, and the
            // next parsed PB reply overwrites it.
            if (msgID > 0 && msgID < 6)
                Send($"PB0{msgID};");

            MessageIsPlaying = true;
        }

        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            Send("PB00;");
        }

        public override void RequestDVKPlayerStatus()
        {
            // The reply is handled by the PB case in Process_rx_buffer.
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
                Send($"LM0{msgID};");
            }
        }

        public override void StopRecordingMessage()
        {
            recordingMsgID = 0;
            Send("LM00;");
        }

        /// <summary>
        /// The target VFO is B in split mode and A otherwise. Only USB, LSB and FM have data
        /// variants here; for example, VFO A in USB sends "MD0C;" and saves "USB". Any other mode
        /// clears previousMode and sends nothing, so a later deactivate does nothing. Deactivate
        /// restores on the VFO chosen at that moment. Neither VFOAMode nor VFOBMode is changed
        /// locally.
        /// </summary>
        public override void SetPhoneDataMode(bool activate)
        {
            string activeVFO = IsSplitMode ? "B" : "A";
            string currentMode = activeVFO == "A" ? VFOAMode : VFOBMode;

            if (activate)
            {
                previousMode = "";
                string newMode = "";
                if (activeVFO + currentMode == "AUSB") newMode = "MD0C";
                else if (activeVFO + currentMode == "BUSB") newMode = "MD1C";
                else if (activeVFO + currentMode == "ALSB") newMode = "MD08";
                else if (activeVFO + currentMode == "BLSB") newMode = "MD18";
                else if (activeVFO + currentMode == "AFM") newMode = "MD0A";
                else if (activeVFO + currentMode == "BFM") newMode = "MD1A";

                if (newMode != "")
                {
                    previousMode = currentMode;
                    Send(newMode + ";");
                }
            }
            else
            {
                if (previousMode != "")
                {
                    Send(ModeCommand(previousMode, activeVFO));
                    previousMode = "";
                }
            }
        }

        public override void SendCustomCommand(string chars)
        {
            Send(chars);
        }

        private void Send(string command)
        {
            // Every outgoing command passes through here. Empty strings are dropped, and nothing
            // is written or kept while the port is closed.
            if (_comPort.IsOpen && command != "") _comPort.Write(command);
        }
    }
}
