/*
 * Drives a transceiver with semicolon-terminated text commands, routing every write through Send,
 * which drops empty commands and writes only while the port is open. Selecting VFO B swaps the
 * radio's VFOs with SV, and vfoIsSwapped then makes FA and FB replies and frequency commands map
 * to the opposite cached VFO. ReceiveData buffers incoming data and passes each ';'-terminated
 * reply to Process_rx_buffer, which updates frequencies, split, RIT, playback and mode.
 * SetPhoneDataMode switches voice modes to data modes and remembers the voice mode so it can be
 * restored.
 */
using System;
using DralaZa;

namespace DralaZa.CATTRX
{
    public class CAT_YAESU_FT991 : CATCommon
    {
        #region TRX Identification
        public static string RadioID = "Yaesu FT-991/A";

        public static bool IsRadioClass = true;
        #endregion

        #region Variables

        char[] rxBuffer = new char[5000];
        int rxBufferOffset = 0;

        /// <summary>
        /// True while VFO B is selected: the radio's VFOs have been swapped, so its A side holds
        /// the frequency cached as B.
        /// </summary>
        bool vfoIsSwapped = false;
        /// <summary>
        /// Voice mode to restore when data mode ends; empty when there is nothing to restore.
        /// </summary>
        string previousMode = string.Empty;

        #endregion

        #region Implementation

        public CAT_YAESU_FT991(COMPort comPort)
        {
            if (comPort != null)
                Initialization(comPort);
        }

        /// <summary>
        /// Leaves the port unset; Initialization must be called before Send is used.
        /// </summary>
        public CAT_YAESU_FT991()
        {

        }

        /// <summary>
        /// Resets the selection to A without sending a swap, so the radio is taken to be unswapped;
        /// then sends FT2 as the first command.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;

            ActiveVFO = "A";
            vfoIsSwapped = false;

            Send("FT2;");
        }

        /// <summary>
        /// Appends the data and processes every complete ';'-terminated reply in arrival order;
        /// data that overflows the 5000 characters makes the copy throw and clears the buffer.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;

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
        /// Cuts the command from index 0 to cmdEnd out of the buffer, shifts the remainder to the
        /// front of a fresh array, raises the raw command event and then decodes the reply by its
        /// two-letter prefix.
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

                RaiseCommandEvent(new string(instructionBuffer));

                double vfoFrequency;
                string mode;
                string instructions = new string(instructionBuffer).Replace(";", "");
                if (instructions.Length <= 2)
                    return;

                switch (instructions.Substring(0, 2))
                {
                    // VFO A Frequency
                    case "FA":
                        // With the VFOs swapped, the radio's A frequency belongs to cached VFO B,
                        // so "FA014074000" stores 14074.0 in VFOBFrequency.
                        if (double.TryParse(instructions.Substring(2), out vfoFrequency))
                            if (vfoIsSwapped == true)
                                VFOBFrequency = vfoFrequency / 1000.0;
                            else
                                VFOAFrequency = vfoFrequency / 1000.0;
                        break;
                    // VFO B Frequency
                    case "FB":
                        if (double.TryParse(instructions.Substring(2), out vfoFrequency))
                            if (vfoIsSwapped == true)
                                VFOAFrequency = vfoFrequency / 1000.0;
                            else
                                VFOBFrequency = vfoFrequency / 1000.0;
                        break;
                    // Split Mode
                    case "FT":
                        // Any split reply other than "FT0" counts as split on.
                        IsSplitMode = instructions != "FT0";
                        break;
                    // RIT Status
                    case "RT":
                        // RIT is reported on only while VFO A is active.
                        RitStatus = instructions != "RT0" && ActiveVFO == "A";
                        break;
                    // Message Player Status
                    case "PB":
                        // Only "PB00" means no message is playing.
                        MessageIsPlaying = instructions != "PB00";
                        break;
                    // Mode
                    case "MD":
                        // The code starts one character after "MD", so "MD02" yields USB. Data
                        // codes such as 8, A and C are not listed, so VFOAMode keeps the voice
                        // mode while a data mode is active.
                        switch (instructions.Substring(3))
                        {
                            // SUB Instruction 1 LSB
                            case "1": mode = "LSB"; break;
                            // USB
                            case "2": mode = "USB"; break;
                            // CW
                            case "3": mode = "CW"; break;
                            // CW-REVERSE
                            case "7": mode = "CWR"; break;
                            // FM
                            case "4":
                            case "B": // FM-NARROW
                            case "E": // Digital_FM
                                mode = "FM"; break;
                            // AM
                            case "5":
                            case "D": // AM-NARROW
                                mode = "AM"; break;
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
                // A parse failure discards the rest of the buffer as well.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        public override void RequestVFOAFrequency()
        {
            // The reply arrives through ReceiveData; nothing is returned here.
            Send("FA;");
        }

        public override void RequestVFOBFrequency()
        {
            Send("FB;");
        }

        public override void RequestVFOAMode()
        {
            // The reply is decoded by the MD case of Process_rx_buffer.
            Send("MD0;");
        }

        public override void RequestSplitStatus()
        {
            Send("FT;");
        }

        public override void RequestRitStatus()
        {
            Send("RT;");
        }

        public override void SetVFOAFrequency(double frequency)
        {
            if (vfoIsSwapped == true)
                VFOBFrequency = frequency;
            else
                VFOAFrequency = frequency;
            // When swapped, the command goes to the radio's opposite VFO, with the frequency times
            // 1000 padded to 9 digits: 14074.0 gives "FA014074000;" unswapped or "FB014074000;"
            // swapped.
            Send((vfoIsSwapped == true ? "FB" : "FA") + (frequency * 1000.0).ToString("000000000") + ";");
        }

        public override void SetVFOBFrequency(double frequency)
        {
            if (vfoIsSwapped == true)
                VFOAFrequency = frequency;
            else
                VFOBFrequency = frequency;
            // Mirror of SetVFOAFrequency with A and B exchanged.
            Send((vfoIsSwapped == true ? "FA" : "FB") + (frequency * 1000.0).ToString("000000000") + ";");
        }

        public override bool HasReverseCW()
        {
            return true;
        }

        /// <summary>
        /// The cached modes are not set here; they follow the radio's MD reply. An unknown mode
        /// gives an empty command, which Send drops.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            string command;
            switch(mode)
            {
                case "LSB": command = "MD01;"; break;
                case "USB": command = "MD02;"; break;
                case "CW": command = "MD03;"; break;
                case "CWR": command = "MD07;"; break;
                case "FM": command = "MD04;"; break;
                case "AM": command = "MD05;"; break;
                default: command = string.Empty; break;
            }
            Send(command);
        }

        public override void SetVFOBMode(string mode)
        {
            SetVFOAMode(mode);
        }


        public override void SelectVFO(string vfo)
        {
            // SV is sent only on a change, so repeated calls do not swap back; any value other
            // than "B" clears the swap flag.
            if (vfo != ActiveVFO)
                Send("SV;");
            ActiveVFO = vfo;
            vfoIsSwapped = vfo == "B" ? true : false; ;
            // Every call also zeroes the RIT offset and sends RC.
            ClearRit();
        }

        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus == true ? "FT1;" : "FT0;");
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;");
        }

        public override void SetRitStatus(bool ritStatus)
        {
            Send(ritStatus == true ? "RT1;" : "RT0;");
        }

        public override void SetRit(int offsetChange)
        {
            RitOffSet += offsetChange;
            // Only the cached offset is clamped to ±9999, not the step sent. The step goes out as
            // four digits with a direction: -20 gives "RD0020;".
            if (RitOffSet > 9999)
                RitOffSet = 9999;
            if (RitOffSet < -9999)
                RitOffSet = -9999;
            // RitStatus changes only on an RT reply, so RT1 is sent before each step until that
            // reply arrives.
            if (RitStatus == false)
                SetRitStatus(true);

            if (offsetChange < 0)
                Send("RD" + (-offsetChange).ToString("0000") + ";");
            else
                Send("RU" + offsetChange.ToString("0000") + ";");
        }


        public override void SetTXStatus(bool txStatus)
        {
            // Keying uses MX in any mode, with no mode check.
            Send(txStatus == true ? "MX1;" : "MX0;");
        }

        public override void SetPhoneDataMode(bool activate)
        {
            // Each activation clears previousMode first, so activating from a mode with no data
            // counterpart leaves nothing to restore.
            if (activate == true)
            {
                previousMode = string.Empty;
                string command;
                switch (VFOAMode)
                {
                    // Check if mode needs to change
                    case "USB":
                        command = "MD0C;";
                        break;
                    case "LSB":
                        command = "MD08;";
                        break;
                    case "FM":
                        command = "MD0A;";
                        break;
                    default:
                        command = string.Empty;
                        break;
                }
                if (command != string.Empty)
                {
                    previousMode = VFOAMode;
                    Send(command);
                }
            }
            else
            {
                // Restoring goes through SetVFOAMode, which accepts the stored value because only
                // USB, LSB or FM is ever stored.
                if (previousMode != string.Empty)
                {
                    SetVFOAMode(previousMode);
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
            // Ids 1 to 5 are sent as two digits, for example "PB03;"; the playing flag is set for
            // any id, and a PB reply corrects it.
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

        /// <summary>
        /// Reports recording as possible for the same ids 1 to 5 that playback accepts.
        /// </summary>
        public override bool HasDVKrecording(int msgID)
        {
            return msgID > 0 && msgID < 6;
        }

        public override void RecordVoiceMessage(int msgID)
        {
            if(msgID > 0 && msgID < 6)
            {
                // Only an in-range id is stored and sent; otherwise recordingMsgID keeps its
                // previous value.
                recordingMsgID = msgID;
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

        /// <summary>
        /// Every write passes through here; an empty command or a closed port writes nothing.
        /// </summary>
        void Send(string command)
        {
            if (_comPort.IsOpen && command != string.Empty)
                _comPort.Write(command);
        }

        #endregion
    }
}
