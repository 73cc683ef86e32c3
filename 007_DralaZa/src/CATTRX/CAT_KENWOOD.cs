/*
 * Drives a transceiver over a serial port with semicolon-terminated text commands and keeps the
 * inherited CATCommon state (VFO frequencies, modes, split, RIT, TX, message playback) in step
 * with the replies. Initialization subscribes ReceiveData to the port; ReceiveData buffers
 * incoming data and hands each complete command to Process_rx_buffer for parsing. Set methods
 * update the cached state and write commands, while Request methods write queries whose answers
 * come back through the same receive path. Once one full IF reply has been parsed, several Request
 * methods stop sending separate queries because that reply already carries their values.
 */
using System;
using DralaZa;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD : CATCommon
    {
        #region TRX Identification
        public static string RadioID = "Kenwood";

        public static bool IsRadioClass = true;
        #endregion

        #region Variables

        /// <summary>
        /// Holds received characters until a ';' arrives; rxBufferOffset is both the count of valid
        /// characters at its start and the next write position.
        /// </summary>
        char[] rxBuffer = new char[5000];
        int rxBufferOffset = 0;

        /// <summary>
        /// Becomes true after the first IF reply of at least 37 characters and is never reset, so
        /// later polls rely on IF alone.
        /// </summary>
        bool IFcommandAvailable = false;

        #endregion

        #region Implementation
        /// <summary>
        /// Leaves the port unset; Initialization must be called before any method that writes.
        /// </summary>
        public CAT_KENWOOD()
        {
        }

        public CAT_KENWOOD(COMPort comPort)
        {
            if (comPort != null)
                Initialization(comPort);
        }

        /// <summary>
        /// Must run before the Request and Set methods, which all use _comPort.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
        }


        /// <summary>
        /// Appends the new data at rxBufferOffset, then repeatedly takes everything up to the first
        /// ';' as one command. A reply split over several reads is processed only once its
        /// terminator arrives, and several replies in one read are processed in order.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Data that would run past the 5000-character buffer makes the copy throw, and the
                // catch then discards everything buffered.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;

                // The search covers the whole array, but the part past rxBufferOffset is
                // zero-filled because each shift writes into a fresh array.
                int eoc = Array.IndexOf(rxBuffer, ';');
                while (eoc >= 0)
                {
                    Process_rx_buffer(0, eoc);
                    eoc = Array.IndexOf(rxBuffer, ';');
                }

            }
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Called with cmdPos 0, it cuts the command out, shifts the rest to the front and then
        /// decodes it. Example: buffer "FA00014074000;IF" with offset 16 gives the 14-character
        /// command, moves two characters to the front and sets the offset to 2.
        /// </summary>
        void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                // Extract instruction
                char[] instructionBuffer = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, instructionBuffer, 0, cmdEnd - cmdPos + 1);

                // Shift remaining characters to front
                char[] tempArray = new char[5000];
                Array.Copy(rxBuffer, cmdEnd + 1, tempArray, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = tempArray;
                if (rxBufferOffset < 0)
                    rxBufferOffset = 0;

                // Subscribers receive the raw command including its ';', before any parsing or
                // length check.
                RaiseCommandEvent(new string(instructionBuffer));

                double vfoFrequency;
                string mode;
                string instructions = new string(instructionBuffer).Replace(";", "");
                // Bare echoes and short replies such as "IF" are dropped here.
                if (instructions.Length <= 2)
                    return;

                switch (instructions.Substring(0, 2))
                {
                    // IF-message
                    case "IF":
                        // Shorter IF replies are ignored whole, so the fixed-position reads below
                        // cannot run off the end.
                        if (instructions.Length < 37)
                            return;

                        IFcommandAvailable = true;


                        string vfoSelected = instructions.Substring(30, 1);
                        ActiveVFO = vfoSelected == "0" ? "A" : "B";

                        // Characters 2 to 12 are the frequency, divided by 1000 into the unit the
                        // class stores. "00014074000" becomes 14074.0 and is written to whichever
                        // VFO the reply marks active.
                        if (double.TryParse(instructions.Substring(2, 11), out vfoFrequency))
                        {
                            if (ActiveVFO == "A")
                                VFOAFrequency = vfoFrequency / 1000.0;
                            else
                                VFOBFrequency = vfoFrequency / 1000.0;
                        }

                        // The mode code at index 29 maps the same way as the MD reply, with 3 and
                        // 7 both treated as CW; an unknown code leaves both cached modes
                        // unchanged.
                        string modeNo = instructions.Substring(29, 1);
                        switch (modeNo)
                        {
                            case "1": mode = "LSB"; break;
                            case "2": mode = "USB"; break;
                            case "3":
                            case "7":
                                mode = "CW"; break;
                            case "4": mode = "FM"; break;
                            case "5": mode = "AM"; break;
                            case "6": mode = "RTTY"; break;
                            // Others
                            default: mode = string.Empty; break;
                        }
                        if (mode != string.Empty)
                        {
                            VFOAMode = mode;
                            VFOBMode = mode;
                        }

                        IsSplitMode = instructions.Substring(32, 1) == "1";

                        // RIT counts as on only while VFO A is active.
                        RitStatus = (instructions.Substring(23, 1) == "1" && ActiveVFO == "A") ? true : false;

                        TXStatus = instructions.Substring(28, 1) == "1";
                        // A message started by PlayVoiceMessage is treated as finished as soon as
                        // the radio reports receive.
                        if (MessageIsPlaying == true && TXStatus == false)
                            MessageIsPlaying = false;
                        if (RitStatus == true)
                        {
                            int i;
                            // The offset is the five characters from index 18; a leading sign
                            // parses, and anything unparsable gives 0.
                            if (Int32.TryParse(instructions.Substring(18, 5), out i))
                                RitOffSet = i;
                            else
                                RitOffSet = 0;
                        }
                        else
                        {
                            RitOffSet = 0;
                        }
                        break;


                    // VFO A Frequency
                    case "FA":
                        if (double.TryParse(instructions.Substring(2), out vfoFrequency))
                        {
                            VFOAFrequency = vfoFrequency / 1000.0;
                        }
                        break;
                    // VFO B Frequency
                    case "FB":
                        if (double.TryParse(instructions.Substring(2), out vfoFrequency))
                        {
                            VFOBFrequency = vfoFrequency / 1000.0;
                        }
                        break;

                    // VFO No
                    case "FR":
                        // Any number other than 0 selects B.
                        if (Int32.TryParse(instructions.Substring(2), out int vfoNo))
                            ActiveVFO = vfoNo == 0 ? "A" : "B";
                        break;

                    // RIT Status
                    case "RT":
                        // Only the prefix "RT1" turns RIT on; "RT0" or any other digit turns it
                        // off.
                        RitStatus = instructions.Substring(0, 3) == "RT1";
                        break;

                    // Mode
                    case "MD":
                        // The mode code is everything after "MD", so "MD2" yields USB and a
                        // multi-digit code falls to the default.
                        switch (instructions.Substring(2))
                        {
                            // SUB Instruction 1 LSB
                            case "1": mode = "LSB"; break;
                            // USB
                            case "2": mode = "USB"; break;
                            // CW
                            case "3":
                            case "7":
                                mode = "CW"; break;
                            // FM
                            case "4": mode = "FM"; break;
                            // AM
                            case "5": mode = "AM"; break;
                            // RTTY
                            case "6": mode = "RTTY"; break;
                            // Others
                            default: mode = string.Empty; break;
                        }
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
                // A parse failure also throws away the remaining buffered data, not only the
                // failing command.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Always polls IF; FA is sent as well only until an IF reply has been seen.
        /// </summary>
        public override void RequestVFOAFrequency()
        {
            if (_comPort.IsOpen)
            {
                _comPort.Write("IF;");
                if(IFcommandAvailable == false)
                    _comPort.Write("FA;");
            }
        }

        public override void RequestVFOBFrequency()
        {
            if (_comPort.IsOpen)
            {
                _comPort.Write("FB;");
            }
        }

        public override void RequestVFOAMode()
        {
            if (_comPort.IsOpen && IFcommandAvailable == false)
                _comPort.Write("MD;");
        }

        public override void RequestRitStatus()
        {
            if (_comPort.IsOpen && IFcommandAvailable == false)
                _comPort.Write("RT;");
        }

        public override void SetVFOAFrequency(double freq)
        {
            VFOAFrequency = freq;
            // The frequency is multiplied by 1000 and padded to 11 digits, so 14074.0 becomes
            // "FA00014074000;". The cache is updated even when the port is closed.
            if (_comPort.IsOpen)
                _comPort.Write("FA" + (freq * 1000.0).ToString("00000000000") + ";");
        }

        public override void SetVFOBFrequency(double freq)
        {
            VFOBFrequency = freq;
            if (_comPort.IsOpen)
                _comPort.Write("FB" + (freq * 1000.0).ToString("00000000000") + ";");
        }

        /// <summary>
        /// Both VFOs share one cached mode. Unknown modes, CWR included, update the cache but send
        /// nothing.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            VFOBMode = mode;
            string command;
            switch (mode)
            {
                case "LSB": command = "MD1;"; break;
                case "USB": command = "MD2;"; break;
                case "CW": command = "MD3;"; break;
                case "FM": command = "MD4;"; break;
                case "AM": command = "MD5;"; break;
                case "RTTY": command = "MD6;"; break;
                default: command = string.Empty; break;
            }
            if (_comPort.IsOpen && command != string.Empty)
                _comPort.Write(command);
        }

        public override void SetVFOBMode(string mode)
        {
            SetVFOAMode(mode);
        }

        public override void SelectVFO(string vfo)
        {
            if (_comPort.IsOpen)
            {
                // Receive and transmit both move to the chosen VFO; any value other than "A"
                // selects B.
                if (vfo == "A")
                    _comPort.Write("FR0;FT0;");
                else
                    _comPort.Write("FR1;FT1;"); // Duel Watch needed for split mode
            }
        }

        public override void RequestVFOSelection()
        {
            if (_comPort.IsOpen && IFcommandAvailable == false)
                _comPort.Write("FR;");
        }

        public override void SetSplitMode(bool splitStatus)
        {
            // Receive stays on VFO A, and transmit goes to B when split is on and back to A when
            // it is off.
            if (_comPort.IsOpen)
            {
                // Duel watch needed for split mode
                _comPort.Write(splitStatus == true ? "FR0;FT1;" : "FR0;FT0;");
            }
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            if (_comPort.IsOpen)
                _comPort.Write("RC;");
        }

        public override void SetTXStatus(bool txStatus)
        {
            // Keying is sent only when the active VFO's cached mode is LSB, USB, AM, FM or CW;
            // RTTY or an unknown mode sends nothing.
            string ssbMode = ActiveVFO == "A" ? VFOAMode : VFOBMode;
            // Only in SSB or AM/FM modes
            if (ssbMode == "LSB" ||
                ssbMode == "USB" ||
                ssbMode == "AM" ||
                ssbMode == "FM" ||
                ssbMode == "CW")
            {
                if (_comPort.IsOpen)
                    _comPort.Write(txStatus == true ? "TX;" : "RX;");
            }
        }

        public override void SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            if (_comPort.IsOpen)
                _comPort.Write(ritStatus == true ? "RT1;" : "RT0;");
        }

        public override void SetRit(int offsetChange)
        {
            // The cached offset accumulates without a limit and is overwritten by the next IF
            // reply.
            RitOffSet = RitOffSet + offsetChange;

            // RIT is switched on first, so RT1 precedes the step command on the wire.
            if (RitStatus == false)
                SetRitStatus(true);

            string command;
            // The step is sent as a magnitude with a direction: -20 gives "RD00020;" and 150 gives
            // "RU00150;".
            if (offsetChange < 0)
                command = string.Format("RD{0};", (-offsetChange).ToString("00000"));
            else
                command = string.Format("RU{0};", (offsetChange).ToString("00000"));

            if (_comPort.IsOpen)
                _comPort.Write(command);
        }

        public override bool HasDVK()
        {
            return true;
        }

        public override void PlayVoiceMessage(int msgID)
        {
            // Only ids 1 to 4 are sent, but the playing flag is set for any id; the IF handler
            // clears it once TX reads off.
            if (msgID > 0 && msgID < 5)
            {
                if (_comPort.IsOpen)
                    _comPort.Write("PB" + msgID.ToString() + ";");
            }
            MessageIsPlaying = true;
        }

        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            // Playback is stopped and the radio is returned to receive in one write.
            if (_comPort.IsOpen)
                _comPort.Write("PB0;RX;");
        }

        /// <summary>
        /// Writes the text as given, so the caller supplies any ';' terminators.
        /// </summary>
        public override void SendCustomCommand(string chars)
        {
            if (_comPort.IsOpen)
                _comPort.Write(chars);
        }


        #endregion
    }
}
