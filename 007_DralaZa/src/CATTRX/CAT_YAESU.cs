/*
 * Drives Yaesu transceivers over a serial port through four classes that share one pattern.
 * Initialization subscribes ReceiveData to the port's DataReceivedEvent, and incoming data is
 * buffered until a whole reply is present. Three classes treat a reply as text ending in ';'; the
 * FT100D class treats it as a fixed 16-byte frame. Each reply is raised raw through
 * RaiseCommandEvent and then decoded into state inherited from CATCommon, such as frequencies,
 * modes, active VFO, split, RIT and playback. Setter methods update that state before the radio
 * confirms it and write commands through a private Send, so a port must be attached before any
 * request or setter is called.
 */
using System;

// This module defines the classes of CAT commands that are available from radio transceiver control devices.

namespace DralaZa.CATTRX
{
    /// <summary>
    /// Reads VFO A frequency, mode and RIT from one IF reply and reads VFO B from FB and MD
    /// replies; mode commands address a VFO as MD0 or MD1 depending on which VFO is active.
    /// </summary>
    public class CAT_YAESU_FT710_OLD : CATCommon
    {
        public static String RadioID = "Yaesu FT-710 Old";
        public static Boolean IsRadioClass = true;

        /// <summary>
        /// Count of valid characters at the start of rxBuffer. Slots past it stay '\0' because the
        /// buffer is only ever replaced by a fresh array, which lets the whole array be searched
        /// for ';'.
        /// </summary>
        int rxBufferOffset = 0;
        char[] rxBuffer = new char[5000];          // Buffer of data received from the serial port

        /// <summary>
        /// Mode that SetPhoneDataMode switched away from; empty means there is nothing to restore.
        /// </summary>
        string previousMode = string.Empty;

        public CAT_YAESU_FT710_OLD(COMPort comPort)
        {
            // With a null port the object stays unattached, and Initialization must run before any
            // command, since Send reads _comPort.
            if (comPort != null) Initialization(comPort);
        }

        public CAT_YAESU_FT710_OLD()
        {
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Add the received bytes to what we have received so far
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;
                // Several replies can arrive in one read: each pass removes the first reply
                // through its ';' and searches again, so "VS0;ST1;" takes two passes and leaves an
                // empty buffer. A reply whose ';' has not arrived yet stays buffered for the next
                // read.
                int pos = Array.IndexOf(rxBuffer, ';');
                while (pos >= 0)
                {
                    Process_rx_buffer(0, pos);
                    pos = Array.IndexOf(rxBuffer, ';');
                }
            }
            catch
            {
                // Data that would run past the 5000 slots makes Array.Copy throw, and this reset
                // discards everything buffered, including partial replies.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Every caller passes cmdPos 0. Copies characters cmdPos through cmdEnd, moves the rest to
        /// the start of a fresh buffer, raises the raw reply, then decodes it by its two-letter
        /// prefix.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                // Copy to seperate buffer
                char[] rxBufferCopy = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, rxBufferCopy, 0, cmdEnd - cmdPos + 1);
                // Remove command from rx buffer
                char[] tmpBuf = new char[5000];
                Array.Copy(rxBuffer, cmdEnd + 1, tmpBuf, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                // With 16 characters "FB014074000;ST1;" and cmdEnd 11, four characters are kept
                // and the offset becomes 16 - 12 - 0 = 4.
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = tmpBuf;
                if (rxBufferOffset < 0) rxBufferOffset = 0;

                // Raise event to communicate to library users what we just received from DVK
                RaiseCommandEvent(new string(rxBufferCopy));

                // Process the received command
                string theString = new string(rxBufferCopy).Replace(";", "");
                // After ';' is removed, replies shorter than three characters, such as a bare
                // "ST", carry no value and are ignored.
                if (theString.Length < 3) { return; }
                switch (theString.Substring(0, 2))
                {
                    case "IF":
                        // IF positions read here: 5-13 frequency, 14-18 signed RIT offset, 19 RIT
                        // flag, 21 mode. Replies shorter than 27 characters are ignored.
                        if (theString.Length < 27) { return; }
                        // Nine digits divided by 1000: "014074000" gives 14074, the same scale the
                        // setters multiply back by 1000.
                        if (double.TryParse(theString.Substring(5, 9), out double temp)) VFOAFrequency = temp / 1000;

                        // This call reaches the local ModeString below, not the class method. An
                        // unknown character returns empty and leaves VFOAMode unchanged.
                        string VFOMode = ModeString(theString.Substring(21, 1));
                        if (VFOMode != string.Empty) VFOAMode = VFOMode;

                        // RIT counts as on only while VFO A is active. int.TryParse accepts the
                        // sign, so "+0120" gives 120; in every other case the offset is 0.
                        RitStatus = (theString.Substring(19, 1) != "0") && (ActiveVFO == "A");
                        if (RitStatus && int.TryParse(theString.Substring(14, 5), out int tempRITOffset))
                        {
                            RitOffSet = tempRITOffset;
                        }
                        else
                        {
                            RitOffSet = 0;
                        }
                        break;

                    case "FB":
                        if (double.TryParse(theString.Substring(2), out double tempB)) VFOBFrequency = tempB / 1000;
                        break;

                    case "ST":
                        // Any reply other than exactly "ST0", such as "ST1", means split.
                        IsSplitMode = theString != "ST0";
                        break;

                    case "VS":
                        // Any reply other than "VS0" selects B.
                        ActiveVFO = (theString == "VS0") ? "A" : "B";
                        break;

                    case "PB":
                        // Only "PB00" counts as idle.
                        MessageIsPlaying = theString != "PB00";
                        break;

                    case "MD":
                        bool VFOAactive = ActiveVFO == "A";
                        // Only a reply for the selector that RequestVFOBMode asks for updates
                        // VFOBMode. With A active, "MD12" sets VFOBMode to USB, while "MD02" is
                        // ignored because VFO A's mode comes from IF.
                        bool VFOA = theString.Substring(2, 1) == "0";
                        // Mode of the inactive VFO
                        if (theString.Length > 3 && VFOAactive != VFOA)
                        {
                            string mode = ModeString(theString.Substring(3, 1));

                            if (mode != string.Empty) VFOBMode = mode;
                        }
                        break;
                }
                // Two characters each map to FM and to AM; any other character gives empty.
                string ModeString(string yaesuMode)
                {
                    switch (yaesuMode)
                    {
                        case "1": return "LSB";
                        case "2": return "USB";
                        case "3": return "CW";
                        case "7": return "CWR";
                        case "4": case "B": return "FM";
                        case "5": case "D": return "AM";
                        default: return string.Empty;
                    }
                }
            }
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        public override void RequestVFOAFrequency()
        {
            // VFO A frequency, mode and RIT all come back in the IF reply.
            Send("IF;");
        }

        public override void RequestVFOBFrequency()
        {
            Send("FB;");
        }

        public override void RequestVFOBMode()
        {
            // Asks for the mode of the selector that is not active, matching the MD decoding
            // above.
            Send(ActiveVFO == "A" ? "MD1;" : "MD0;");
        }

        public override void RequestVFOSelection()
        {
            Send("VS;");
        }

        public override void RequestSplitStatus()
        {
            Send("ST;");
        }

        public override void SetVFOAFrequency(double newFreq)
        {
            VFOAFrequency = newFreq;
            // For example, 14074.5 gives "FA014074500;". VFOAFrequency is updated before the radio
            // confirms the change.
            Send("FA" + (newFreq * 1000).ToString("000000000") + ";");
        }

        public override void SetVFOBFrequency(double newFreq)
        {
            VFOBFrequency = newFreq;
            Send("FB" + (newFreq * 1000).ToString("000000000") + ";");
        }

        public override bool HasReverseCW() { return true; }

        /// <summary>
        /// Reverse of the receive mapping, with the trailing ';' included. Unknown modes give
        /// empty, so the setters send nothing.
        /// </summary>
        private string ModeString(string mode)
        {
            switch (mode)
            {
                case "LSB": return "1;";
                case "USB": return "2;";
                case "CW": return "3;";
                case "CWR": return "7;";
                case "FM": return "4;";
                case "AM": return "5;";
            }
            return string.Empty;
        }

        public override void SetVFOAMode(string newMode)
        {
            // The mode is stored even when it is not in the table and no command goes out.
            VFOAMode = newMode;
            string mode = ModeString(newMode);
            // MD0 is used when the target VFO is the active one. With B active, "USB" sends
            // "MD12;".
            if (mode != string.Empty) Send((ActiveVFO == "A" ? "MD0" : "MD1") + mode);
        }

        public override void SetVFOBMode(string newMode)
        {
            VFOBMode = newMode;
            string mode = ModeString(newMode);
            if (mode != string.Empty) Send((ActiveVFO == "A" ? "MD1" : "MD0") + mode);
        }

        public override void SelectVFO(string newVFO)
        {
            // ActiveVFO is assigned before the switch, so an unrecognised value is stored even
            // though nothing is sent and RIT is not cleared.
            ActiveVFO = newVFO;

            switch (newVFO)
            {
                case "A":
                    // Selecting a VFO also turns split off in the same write.
                    Send("VS0;ST0;");
                    break;

                case "B":
                    Send("VS1;ST0;");
                    break;

                default:
                    return;
            }

            ClearRit();
        }

        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus ? "ST1;" : "ST0;");
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;");
        }

        public override void SetRitStatus(bool ritStatus)
        {
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        public override void SetRit(int offsetChange)
        {
            // The running offset is kept here; the radio receives only the step. A step of -25
            // sends "RD0025;".
            RitOffSet += offsetChange;
            // SetRitStatus in this class does not change RitStatus, so RT1 is sent again on each
            // step until an IF reply reports RIT on.
            if (!RitStatus) { SetRitStatus(true); }
            if (offsetChange < 0) { Send("RD" + (-offsetChange).ToString("0000") + ";"); }
            else { Send("RU" + offsetChange.ToString("0000") + ";"); }
        }

        public override void SetTXStatus(bool txStatus)
        {
            Send(txStatus ? "TX1;" : "TX0;");
        }

        public override void SetPhoneDataMode(bool activate)
        {
            // Chooses the VFO whose mode is in use: A when A is active without split, or when B is
            // active with split; the other two cases choose B.
            bool activeModeA = (ActiveVFO == "A") != IsSplitMode;
            string operatingMode = activeModeA ? VFOAMode : VFOBMode;
            string splitModePrefix = IsSplitMode ? "U" : "S";

            if (activate)
            {
                previousMode = string.Empty;

                // The key is S or U followed by the mode: no split with USB gives "SUSB" and
                // "MD0C;"; split with LSB gives "MD18;". Other modes produce no command and leave
                // previousMode empty.
                string mode = (splitModePrefix + operatingMode) switch
                {
                    "SUSB" => "MD0C;",
                    "UUSB" => "MD1C;",
                    "SLSB" => "MD08;",
                    "ULSB" => "MD18;",
                    "SFM" => "MD0A;",
                    "UFM" => "MD1A;",
                    _ => string.Empty
                };

                if (mode != string.Empty)
                {
                    // The data command does not change VFOAMode or VFOBMode, so the stored mode is
                    // still the plain mode to restore later.
                    previousMode = operatingMode;
                    Send(mode);
                }
            }
            else if (previousMode != string.Empty)
            {
                // Restores through the normal mode setter for the VFO chosen above; this targets
                // the same VFO only if ActiveVFO and split have not changed since activation.
                if (activeModeA) SetVFOAMode(previousMode);
                else SetVFOBMode(previousMode);

                previousMode = string.Empty;
            }
        }

        public override bool HasDVK() { return true; }

        public override void PlayVoiceMessage(int msgID)
        {
            // Only IDs 1 to 5 are sent, but MessageIsPlaying is set true for any ID until a PB
            // reply says otherwise.
            if ((msgID > 0) && (msgID < 6)) Send("PB0" + msgID.ToString() + ";");
            MessageIsPlaying = true;
        }

        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;

            Send("PB00;");
        }

        /// <summary>
        /// The reply is decoded by the "PB" case in Process_rx_buffer.
        /// </summary>
        public override void RequestDVKPlayerStatus() { Send("PB0;"); }

        public override bool HasDVKrecording(int msgID) { return (msgID > 0) && (msgID < 6); }

        public override void RecordVoiceMessage(int msgID)
        {
            if ((msgID > 0) && (msgID < 6))
            {
                recordingMsgID = msgID;
                // IDs outside 1 to 5 send nothing and leave recordingMsgID unchanged.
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

        private void Send(string message)
        {
            // Output is dropped when the port is closed, and empty strings are filtered here,
            // which is how unmapped modes end up sending nothing.
            if (_comPort.IsOpen)
            {
                if (message != string.Empty)
                {
                    _comPort.Write(message);
                }
            }
        }
    }

    /// <summary>
    /// Reads frequencies from FA and FB replies and treats one mode as shared by both VFOs.
    /// Switches VFO with the toggle command SV, which carries no argument.
    /// </summary>
    public class CAT_YAESU_FT891 : CATCommon
    {
        public static String RadioID = "Yaesu FT-891";
        public static bool IsRadioClass = true;

        int rxBufferOffset = 0;
        char[] rxBuffer = new char[5000];          // Buffer of data received from the serial port

        string previousMode = string.Empty;

        public CAT_YAESU_FT891(COMPort comPort)
        {
            if (comPort != null) Initialization(comPort);
        }

        public CAT_YAESU_FT891()
        {
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Add the received bytes to what we have received so far
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;
                int pos = Array.IndexOf(rxBuffer, ';');
                while (pos >= 0)
                {
                    Process_rx_buffer(0, pos);
                    pos = Array.IndexOf(rxBuffer, ';');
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
            try
            {
                // Copy to seperate buffer
                char[] rxBufferCopy = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, rxBufferCopy, 0, cmdEnd - cmdPos + 1);
                // Remove command from rx buffer
                char[] tmpBuf = new char[5000];
                Array.Copy(rxBuffer, cmdEnd + 1, tmpBuf, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                // Since cmdPos is always 0, this gives the same offset as the other classes, for
                // example 16 - 12 = 4.
                rxBufferOffset -= cmdEnd + 1;
                rxBuffer = tmpBuf;
                if (rxBufferOffset < 0) rxBufferOffset = 0;

                // Raise event to communicate to library users what we just received from DVK
                RaiseCommandEvent(new string(rxBufferCopy));

                // Process the received command
                string theString = new string(rxBufferCopy).Replace(";", "");
                if (theString.Length < 3) { return; }
                switch (theString.Substring(0, 2))
                {
                    case "FA":
                        if (double.TryParse(theString.Substring(2), out double tempA)) VFOAFrequency = tempA / 1000;
                        break;

                    case "FB":
                        if (double.TryParse(theString.Substring(2), out double tempB)) VFOBFrequency = tempB / 1000;
                        break;

                    case "PB":
                        MessageIsPlaying = theString != "PB00";
                        break;

                    case "MD":
                        // FT891 sets the opeatin mode to both VFOs, so ignore the VFO selection character
                        string mode = theString.Substring(3) switch
                        {
                            "1" => "LSB",
                            "2" => "USB",
                            "3" => "CW",
                            "7" => "CWR",
                            "4" => "FM",
                            "5" => "AM",
                            _ => string.Empty
                        };
                        if (mode != string.Empty)
                        {
                            VFOAMode = mode;
                            VFOBMode = mode;
                        }
                        break;
                }
            }
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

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
            // The reply is decoded by the MD case, which updates both stored modes.
            Send("MD0;");
        }

        public override void SetVFOAFrequency(double frequency)
        {
            VFOAFrequency = frequency;
            // For example, 7074 gives "FA007074000;".
            Send(string.Format("FA{0:000000000};", (1000 * frequency)));
        }

        public override void SetVFOBFrequency(double frequency)
        {
            VFOBFrequency = frequency;
            Send(string.Format("FB{0:000000000};", (1000 * frequency)));
        }

        public override bool HasReverseCW() { return true; }

        public override void SetVFOAMode(string mode)
        {
            // Unlike the other classes, an unknown mode sends nothing and leaves both stored modes
            // unchanged. A known mode is stored for both VFOs.
            string command = mode switch
            {
                "LSB" => "MD01;",
                "USB" => "MD02;",
                "CW" => "MD03;",
                "CWR" => "MD07;",
                "FM" => "MD04;",
                "AM" => "MD05;",
                "RTTY" => "MD06;",
                _ => string.Empty
            };
            if (command != string.Empty)
            {
                Send(command);
                VFOAMode = mode;
                VFOBMode = mode;
            }
        }

        public override void SetVFOBMode(string mode)
        {
            // Both VFOs share a mode, so B's setter issues the same command as A's.
            SetVFOAMode(mode);
        }

        public override void SelectVFO(string vfo)
        {
            // SV swaps rather than selects, so it is sent only when the requested VFO differs from
            // ActiveVFO. The result is right only while ActiveVFO matches the radio.
            if (vfo != ActiveVFO)
            {
                Send("SV;");
                ClearRit();
                ActiveVFO = vfo;
            }
        }

        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus ? "ST1;" : "ST0;");
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;");
        }

        public override void SetRit(int offsetChange)
        {
            // The stored offset is clamped to ±9999, so 9990 + 20 gives 9999, while the full step
            // is still sent. RIT is not switched on here.
            RitOffSet = Math.Max(Math.Min(RitOffSet + offsetChange, 9999), -9999);
            Send(offsetChange < 0 ? string.Format("RD{0:0000};", -offsetChange) : string.Format("RU{0:0000};", offsetChange));
        }

        public override void SetTXStatus(bool txStatus)
        {
            Send(txStatus ? "MX1;" : "MX0;");
        }

        public override void SetPhoneDataMode(bool isOn)
        {
            if (isOn)
            {
                // Only VFOAMode is consulted and split is ignored. Only USB and LSB have data
                // variants here; other modes clear previousMode.
                switch (VFOAMode)
                {
                    case "USB":
                        Send("MD0C;");
                        previousMode = VFOAMode;
                        break;

                    case "LSB":
                        Send("MD08;");
                        previousMode = VFOAMode;
                        break;

                    default:
                        previousMode = string.Empty;
                        break;
                }
            }
            else if (previousMode != string.Empty)
            {
                // SetVFOAMode also resets VFOBMode, as it does for any mode change in this class.
                SetVFOAMode(previousMode);
                previousMode = string.Empty;
            }
        }

        public override bool HasDVK() { return true; }

        public override void PlayVoiceMessage(int msgID)
        {
            // As in the other classes, the playing flag is set even when the ID is out of range.
            if ((msgID > 0) && (msgID < 6)) Send(string.Format("PB0{0};", msgID));
            MessageIsPlaying = true;
        }

        public override void RequestDVKPlayerStatus() { Send("PB0;"); }

        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            Send("PB00;");
        }

        public override void SendCustomCommand(string chars)
        {
            Send(chars);
        }

        private void Send(string command)
        {
            if (_comPort.IsOpen)
            {
                if (command != string.Empty)
                {
                    _comPort.Write(command);
                }
            }
        }
    }

    /// <summary>
    /// Reads VFO B through an OI reply laid out like IF. The frequency setters send a band command
    /// before the frequency whenever the band changes.
    /// </summary>
    public class CAT_YAESU_FT710 : CATCommon
    {
        public static String RadioID = "Yaesu FT-710";
        public static Boolean IsRadioClass = true;

        private int rxBufferOffset = 0;
        private char[] rxBuffer = new char[5000];          // Buffer of data received from the serial port

        private string previousMode = "";

        public CAT_YAESU_FT710(COMPort comPort)
        {
            if (comPort != null) Initialization(comPort);
        }

        public CAT_YAESU_FT710()
        {
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);
        }

        /// <summary>
        /// Maps a frequency on the same scale as VFOAFrequency to a band code by checking ranges in
        /// order. Anything at or below 2000 gives BS00; anything in a gap between ranges or above
        /// 54000 falls through to BS11. For example, 7074 gives BS03 and 3000 gives BS11.
        /// </summary>
        private string BandChangeCommand(double _frequency)
        {
            if (_frequency <= 2000) return ("BS00;");
            if (_frequency >= 3500 && _frequency <= 4000) return ("BS01;");
            if (_frequency >= 5060 && _frequency <= 5450) return ("BS02;");
            if (_frequency >= 7000 && _frequency <= 7300) return ("BS03;");
            if (_frequency >= 10100 && _frequency <= 10150) return ("BS04;");
            if (_frequency >= 14000 && _frequency <= 14350) return ("BS05;");
            if (_frequency >= 18068 && _frequency <= 18168) return ("BS06;");
            if (_frequency >= 21000 && _frequency <= 21450) return ("BS07;");
            if (_frequency >= 24890 && _frequency <= 24990) return ("BS08;");
            if (_frequency >= 28000 && _frequency <= 29700) return ("BS09;");
            if (_frequency >= 50000 && _frequency <= 54000) return ("BS10;");
            return ("BS11;");
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Add the received bytes to what we have received so far
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;
                int pos = Array.IndexOf(rxBuffer, ';');
                while (pos >= 0)
                {
                    Process_rx_buffer(0, pos);
                    pos = Array.IndexOf(rxBuffer, ';');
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
            try
            {
                // Copy to seperate buffer
                char[] rxBufferCopy = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, rxBufferCopy, 0, cmdEnd - cmdPos + 1);
                // Remove command from rx buffer
                char[] tmpBuf = new char[5000];
                Array.Copy(rxBuffer, cmdEnd + 1, tmpBuf, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = tmpBuf;
                if (rxBufferOffset < 0) rxBufferOffset = 0;

                // Raise event to communicate to library users what we just received from DVK
                RaiseCommandEvent(new string(rxBufferCopy));

                // Process the received command
                string theString = new string(rxBufferCopy).Replace(";", "");
                if (theString.Length < 3) { return; }
                switch (theString.Substring(0, 2))
                {
                    case "IF":
                        // An IF reply is accepted only when it is exactly 27 characters, and RIT
                        // counts as on only when the flag is exactly "1".
                        if ((theString.Length == 27) && double.TryParse(theString.Substring(5, 9), out double temp))
                        {
                            VFOAFrequency = temp / 1000;

                            string mode = ModeString(theString.Substring(21, 1));
                            if (mode != "") VFOAMode = mode;

                            RitStatus = ((theString.Substring(19, 1) == "1") && (ActiveVFO == "A"));
                            if (RitStatus && int.TryParse(theString.Substring(14, 5), out int tempRITOffset))
                            {
                                RitOffSet = tempRITOffset;
                            }
                            else
                            {
                                RitOffSet = 0;
                            }
                        }
                        break;

                    case "OI":
                        // OI is read at the same positions as IF but supplies only VFO B's
                        // frequency and mode.
                        if ((theString.Length == 27) && double.TryParse(theString.Substring(5, 9), out double tempB))
                        {
                            VFOBFrequency = tempB / 1000;

                            string modeB = ModeString(theString.Substring(21, 1));
                            if (modeB != "") VFOBMode = modeB;
                        }
                        break;

                    case "ST":
                        IsSplitMode = theString != "ST0";
                        break;

                    case "PB":
                        MessageIsPlaying = theString != "PB00";
                        break;

                    case "VS":
                        ActiveVFO = (theString == "VS0") ? "A" : "B";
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
        /// Two characters each map to FM and to AM; an unknown character returns "" so the stored
        /// mode is kept.
        /// </summary>
        private string ModeString(string character)
        {
            switch (character)
            {
                case "1": return ("LSB");
                case "2": return ("USB");
                case "3": return ("CW");
                case "7": return ("CWR");
                case "4": case "B": return ("FM");
                case "5": case "D": return ("AM");
            }
            return ("");
        }

        public override void RequestVFOAFrequency()
        {
            Send("IF;");
        }

        public override void RequestVFOBFrequency()
        {
            Send("OI;");
        }

        public override void RequestVFOSelection()
        {
            Send("VS;");
        }

        public override void RequestSplitStatus()
        {
            Send("ST;");
        }

        public override void SetVFOAFrequency(double frequency)
        {
            // Compares the band of the stored old frequency with the new one, so this must run
            // before VFOAFrequency is overwritten. Going from 7074 to 7080 sends no band command;
            // going from 7074 to 14074 sends BS05 first.
            if (BandChangeCommand(VFOAFrequency) != BandChangeCommand(frequency))
            {
                if (ActiveVFO == "A")
                {
                    Send(BandChangeCommand(frequency));
                }
                else
                {
                    // With B active, A is selected, the band command is sent, and B is reselected,
                    // so the band command goes out while VFO A is selected. These are three writes
                    // in that order.
                    Send("VS0;");
                    Send(BandChangeCommand(frequency));
                    Send("VS1;");
                }
            }
            VFOAFrequency = frequency;
            Send(string.Format("FA{0:000000000};", (frequency * 1000)));
        }

        public override void SetVFOBFrequency(double frequency)
        {
            if (BandChangeCommand(VFOBFrequency) != BandChangeCommand(frequency))
            {
                if (ActiveVFO == "A")
                {
                    // The mirror case: B is selected briefly for its band command, then A is
                    // reselected.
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
            Send(string.Format("FB{0:000000000};", (frequency * 1000)));
        }

        public override bool HasReverseCW() { return true; }

        private string ModeCommand(string mode, string vfo)
        {
            string command = "";
            switch (mode)
            {
                case "LSB": command = "MD#1;"; break;
                case "USB": command = "MD#2;"; break;
                case "CW": command = "MD#3;"; break;
                case "FM": command = "MD#4;"; break;
                case "AM": command = "MD#5;"; break;
                case "RTTY": command = "MD#6;"; break;
                case "CWR": command = "MD#7;"; break;
            }
            // '#' becomes 0 when the target VFO is active and 1 otherwise. With ActiveVFO "B",
            // ModeCommand("LSB", "A") gives "MD11;". Unknown modes give "", which Send drops.
            return command.Replace("#", (ActiveVFO == vfo) ? "0" : "1");
        }

        public override void SetVFOAMode(string newMode)
        {
            // The mode is stored even when it is unknown and nothing is sent.
            VFOAMode = newMode;
            Send(ModeCommand(newMode, "A"));
        }

        public override void SetVFOBMode(string newMode)
        {
            VFOBMode = newMode;
            Send(ModeCommand(newMode, "B"));
        }

        public override void SelectVFO(string newVFO)
        {
            ActiveVFO = newVFO;
            // Any value other than "A" selects VFO B, and RIT is cleared after every selection.
            Send((newVFO == "A") ? "VS0;" : "VS1;");
            ClearRit();
        }

        public override void SetSplitMode(bool splitStatus)
        {
            // Both the FT and ST commands go out in one write, so split on and split off each send
            // a pair.
            Send(splitStatus ? "FT3;ST1;" : "FT2;ST0;");
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;");
        }

        public override void SetRitStatus(bool ritStatus)
        {
            // This class records RitStatus itself, so SetRit sends RT1 only on the first step.
            RitStatus = ritStatus;
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        public override void SetRit(int offsetChange)
        {
            RitOffSet += offsetChange;
            if (!RitStatus) { SetRitStatus(true); }
            if (offsetChange < 0) { Send(string.Format("RD{0:0000};", -offsetChange)); }
            else { Send(string.Format("RU{0:0000};", offsetChange)); }
        }

        public override void SetTXStatus(bool txStatus)
        {
            Send(txStatus ? "MX1;" : "MX0;");
        }

        public override void SetPhoneDataMode(bool activate)
        {
            // XOR gives the same rule as the older class: A when A is active without split, or B
            // active with split.
            bool modeA = ((ActiveVFO == "A") ^ IsSplitMode);
            string opMode = (modeA ? VFOAMode : VFOBMode);
            string sPref = IsSplitMode ? "U" : "S";

            if (activate)
            {
                previousMode = "";
                string mode = (sPref + opMode) switch
                {
                    "SUSB" => "MD0C;",
                    "UUSB" => "MD1C;",
                    "SLSB" => "MD08;",
                    "ULSB" => "MD18;",
                    "SFM" => "MD0A;",
                    "UFM" => "MD1A;",
                    _ => ""
                };
                if (mode != "")
                {
                    previousMode = opMode;
                    Send(mode);
                }
            }
            else if (previousMode != "")
            {
                // Restores by sending the MD command directly; the stored mode needs no update
                // because activation never changed it.
                Send(ModeCommand(previousMode, modeA ? "A" : "B"));
                previousMode = "";
            }
        }

        public override bool HasDVK() { return true; }

        public override void PlayVoiceMessage(int msgID)
        {
            if ((msgID > 0) && (msgID < 6)) Send(string.Format("PB0{0};", msgID));
            MessageIsPlaying = true;
        }

        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;

            Send("PB00;");
        }

        public override void RequestDVKPlayerStatus() { Send("PB0;"); }

        public override bool HasDVKrecording(int msgID) { return (msgID > 0) && (msgID < 6); }

        public override void RecordVoiceMessage(int msgID)
        {
            if ((msgID > 0) && (msgID < 6))
            {
                recordingMsgID = msgID;
                Send(string.Format("LM0{0};", msgID));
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
            if (_comPort.IsOpen)
            {
                if (command != "")
                {
                    _comPort.Write(command);
                }
            }
        }
    }

    /// <summary>
    /// Uses binary five-byte commands with the opcode in the last byte and fixed 16-byte status
    /// replies. Only VFO A is tracked.
    /// </summary>
    public class CAT_YAESU_FT100D : CATCommon
    {
        public static String RadioID = "Yaesu FT-100D";
        public static Boolean IsRadioClass = true;

        /// <summary>
        /// Number of valid bytes at the start of RxBuffer, which holds at most 500.
        /// </summary>
        private int RxBufferOffset = 0;
        private byte[] RxBuffer = new byte[500];          // Buffer of data received from the serial port

        /// <summary>
        /// Sent by RequestVFOAFrequency; each 16-byte reply is decoded by Process_rx_buffer.
        /// </summary>
        readonly byte[] StatusRequest = { 0x00, 0x00, 0x00, 0x00, 0x10 };

        public CAT_YAESU_FT100D(COMPort comPort)
        {
            if (comPort != null) Initialization(comPort);
        }

        public CAT_YAESU_FT100D()
        {
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Add the received bytes to what we have received so far
                Array.Copy(rxData, 0, RxBuffer, RxBufferOffset, rxData.GetLength(0));
                RxBufferOffset += rxData.GetLength(0);
                // Whole 16-byte replies are processed while available, and any remainder waits.
                // For example, 40 buffered bytes give two replies and keep 8.
                while (RxBufferOffset >= 16)
                {
                    Process_rx_buffer();
                }
            }
            catch
            {
                // Reached when data would overflow the 500 bytes, or when extraction in
                // Process_rx_buffer throws, since that part has no try of its own; the whole
                // buffer is discarded.
                RxBuffer = new byte[500];
                RxBufferOffset = 0;
            }
        }

        private void Process_rx_buffer()
        {
            // Extract the first status reply from the received data
            byte[] cmd = new byte[16];
            Array.Copy(RxBuffer, 0, cmd, 0, 16);

            // Raise event to communicate to library users what we just received from DVK
            RaiseCommandEvent(cmd);

            // Move all data in the rx buffer down by 16 bytes
            byte[] tmpBuf = new byte[500];
            Array.Copy(RxBuffer, 16, tmpBuf, 0, RxBufferOffset - 16);
            RxBufferOffset -= 16;
            RxBuffer = tmpBuf;

            // Process the received status
            try
            {
                string freqHex = "";
                // Bytes 1 to 4 are joined as two hex digits each, most significant first, then
                // parsed as one hexadecimal number.
                for (int i = 1; i < 5; i++) freqHex += cmd[i].ToString("X2");
                if (int.TryParse(freqHex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out int iFreq))
                    VFOAFrequency = (iFreq * 1.25d) / 1000;

                // Only the low four bits of byte 5 are used; 0x05 and values above 0x07 give null,
                // which leaves VFOAMode unchanged.
                string mode = (cmd[5] & 0x0F) switch
                {
                    0x00 => "LSB",
                    0x01 => "USB",
                    0x02 => "CW",
                    0x03 => "CWR",
                    0x04 => "AM",
                    0x06 or 0x07 => "FM",
                    _ => null
                };
                if (mode != null) VFOAMode = mode;
            }
            catch
            {
            }
        }

        public override bool IsVFOBSupported() { return false; }

        public override void RequestVFOAFrequency()
        {
            Send(StatusRequest);
        }

        public override void SetVFOAFrequency(double frequency)
        {
            VFOAFrequency = frequency;
            // The frequency times 100 is padded to eight digits, so 14074.5 gives "01407450".
            string strVal = Math.Round(frequency * 100, 2).ToString("00000000");
            byte[] command = { 0x00, 0x00, 0x00, 0x00, 0x0a };
            // Each pair of decimal digits is parsed as hex, forming one packed BCD byte with the
            // least significant pair first. "01407450" gives 0x50, 0x74, 0x40, 0x01, followed by
            // opcode 0x0a.
            for (int i = 0; i < 4; i++)
                command[i] = byte.Parse(strVal.Substring(6 - (2 * i), 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            Send(command);
        }

        public override bool HasReverseCW() { return true; }

        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            // 0xFF marks an unknown mode so no command is sent, but VFOAMode has already been
            // stored.
            byte command = mode switch
            {
                "LSB" => 0x00,
                "USB" => 0x01,
                "CW" => 0x02,
                "CWR" => 0x03,
                "AM" => 0x04,
                "FM" => 0x06,
                _ => 0xFF,
            };
            if (command != 0xFF)
            {
                Send(new byte[] { 0x00, 0x00, 0x00, command, 0x0c });
            }
        }

        public override void SetSplitMode(bool splitStatus)
        {
            // The on/off value goes in byte 3 and the opcode in the last byte, the same layout
            // SetTXStatus uses.
            Send(new byte[] { 0x00, 0x00, 0x00, (byte)(splitStatus ? 1 : 0), 0x01 });
        }

        public override void SetTXStatus(bool txStatus)
        {
            Send(new byte[] { 0x00, 0x00, 0x00, (byte)(txStatus ? 1 : 0), 0x0f });
        }

        private void Send(byte[] cmd)
        {
            // Unlike the text classes there is no empty check; every byte of cmd is written when
            // the port is open.
            if (_comPort.IsOpen)
            {
                _comPort.Write(cmd, 0, cmd.Length);
            }
        }
    }
}
