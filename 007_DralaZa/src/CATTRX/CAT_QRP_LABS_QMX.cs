/*
 * Controls the radio over a serial port with semicolon-terminated, Kenwood-style text commands.
 * Send writes queries and settings. Replies arrive through the port's DataReceivedEvent, are
 * buffered in ReceiveData and are parsed one command at a time by Process_rx_buffer into the
 * shared CATCommon state. Requests only send a query, so state changes once the reply is parsed.
 * Besides frequency, split, VFO, RIT and TX data, an MD reply sets the mode for both VFOs. RIT is
 * kept locally in RitOffSet and sent as absolute offsets clamped to ±999.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_QRP_LABS_QMX : CATCommon
    {
        public static string RadioID = "QRP Labs QMX";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Number of unparsed characters, held from the start of rxBuffer.
        /// </summary>
        private int rxBufferOffset = 0;
        private char[] rxBuffer = new char[5000];

        public CAT_QRP_LABS_QMX()
        {

        }

        public CAT_QRP_LABS_QMX(COMPort comPort)
        {
            if (comPort != null)
                Initialization(comPort);
        }

        /// <summary>
        /// The DataReceivedEvent subscription is the only path by which replies reach ReceiveData.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
        }

        /// <summary>
        /// Appends incoming bytes and strips complete commands off the front one at a time; e.g.
        /// 'MD3;FA0' handles 'MD3;' and keeps 'FA0' at offset 3 until its ';' arrives. Overrunning
        /// the 5000-character buffer, or any other exception, discards everything buffered.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;

                int endOfMessageIndex = Array.IndexOf(rxBuffer, ';');

                while (endOfMessageIndex >= 0)
                {
                    Process_rx_buffer(0, endOfMessageIndex);
                    endOfMessageIndex = Array.IndexOf(rxBuffer, ';');
                }
            }
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }
        /// <summary>
        /// cmdPos is always 0 here, so the command length is cmdEnd + 1 and the rest is moved into
        /// a fresh buffer.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                //Copy one complete command over to the parse buffer
                char[] parseBuffer = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, parseBuffer, 0, (cmdEnd - cmdPos) + 1);

                //Move the rest of the queued commands to the buffer beginning
                char[] tempBuffer = new char[5000];
                Array.Copy(rxBuffer, cmdEnd + 1, tempBuffer, 0, rxBufferOffset - ((cmdEnd - cmdPos) + 1));
                rxBufferOffset -= ((cmdEnd - cmdPos) + 1) + cmdPos;
                rxBuffer = tempBuffer;

                //Make sure there's nothing odd with the buffer tracking
                if (rxBufferOffset < 0)
                    rxBufferOffset = 0;

                string cleanCommand = new string(parseBuffer);

                // Subscribers see the raw text, ';' included, before parsing.
                RaiseCommandEvent(cleanCommand);

                cleanCommand = cleanCommand.Replace(";", "");

                // At least three characters are needed: a two-letter code plus data.
                if (cleanCommand.Length <= 2) return;

                switch (cleanCommand.Substring(0, 2))
                {
                    case "IF":    // Information - multiple purpose
                        if (cleanCommand.Length < 37) return;

                        //Sample data
                        //IF000050100+000000 0 +00000000F;

                        IsSplitMode = cleanCommand.Substring(32, 1) == "1";                         //Extract Split Mode
                        ActiveVFO = cleanCommand.Substring(30, 1) == "0" ? "A" : "B";               //Extract active VFO
                        RitStatus = cleanCommand.Substring(23, 1) == "1" && ActiveVFO == "A";       //Extract RIT status. Accept only if VFO A is selected
                        TXStatus = cleanCommand.Substring(28, 1) == "1";                            //Extract TX status

                        if (RitStatus == true)
                        {
                            // Characters 18 to 22 hold a signed offset, e.g. '-0120' gives -120.
                            // RIT off or an unparsable value resets RitOffSet to 0.
                            if (int.TryParse(cleanCommand.Substring(18, 5), out int rit))           //Extract RIT offset
                            {
                                RitOffSet = rit;
                                break;
                            }
                        }

                        RitOffSet = 0;
                        break;
                    case "FA":    // VFO A frequency
                        // Hz to kHz, e.g. 14060000 becomes 14060.0.
                        if (double.TryParse(cleanCommand.Substring(2), out double freq1))
                            VFOAFrequency = freq1 / 1000F;
                        break;
                    case "FB":    // VFO B frequency
                        if (double.TryParse(cleanCommand.Substring(2), out double freq2))
                            VFOBFrequency = freq2 / 1000F;
                        break;
                    case "MD":
                        // One mode covers both VFOs, with 3 mapped to CW and 7 to CWR. Other
                        // values are ignored and leave the stored modes as they are.
                        switch (cleanCommand.Substring(2))
                        {
                            case "3":
                                VFOAMode = "CW";
                                VFOBMode = VFOAMode;
                                break;
                            case "7":
                                VFOAMode = "CWR";
                                VFOBMode = VFOAMode;
                                break;
                            default:
                                //Not used mode
                                break;
                        }
                        break;
                    default:
                        // No QMX specific parsing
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
            // The MD reply fills both VFO modes.
            Send("MD;");

        }

        public override void RequestSplitStatus()
        {
            Send("IF;");
        }

        /// <summary>
        /// A nonzero RIT offset on the active VFO A is cleared before retuning. The value goes out
        /// as 11 zero-padded Hz digits, e.g. 7030.5 becomes 'FA00007030500;'.
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            if (RitOffSet != 0 && ActiveVFO == "A")
                ClearRit();

            VFOAFrequency = frequency;

            //Frequency is in kHz so multiple with 1000
            Send($"FA{frequency * 1000.0:00000000000};");
        }
        public override void SetVFOBFrequency(double frequency)
        {
            if (RitOffSet != 0 && ActiveVFO == "B")
                ClearRit();

            VFOBFrequency = frequency;
            Send($"FB{frequency * 1000.0:00000000000};");
        }
        /// <summary>
        /// True because both CW (MD3) and reverse CW (MD7) can be read and set.
        /// </summary>
        public override bool HasReverseCW()
        {
            return true;
        }
        /// <summary>
        /// Unmapped names produce an empty command, which Send discards. The stored modes are not
        /// changed here, only by a parsed MD reply.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            string modeCommand = mode switch
            {
                "CW" => "MD3;",
                "CWR" => "MD7;",
                "RTTY" => "MD6;",   // Set it to RTTY if needed (not normally used)
                _ => string.Empty,
            };

            Send(modeCommand);
        }

        public override void SetVFOBMode(string mode)
        {
            //CAT Protocol has only MD command for both VFOs
            SetVFOAMode(mode);

        }
        /// <summary>
        /// FR and FT move receive and transmit together; a nonzero RIT is cleared only when the VFO
        /// actually changes.
        /// </summary>
        public override void SelectVFO(string vfo)
        {
            Send(vfo == "A" ? "FR0;FT0;" : "FR1;FT1;");

            //Reset RIT when changing VFO
            if (RitOffSet != 0 && vfo != ActiveVFO)
                ClearRit();

            ActiveVFO = vfo;
        }

        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus ? "SP1;" : "SP0;");
        }
        public override void ClearRit()
        {
            RitOffSet = 0;

            Send("RC;");
        }

        public override void SetTXStatus(bool txStatus)
        {
            Send(txStatus ? "TX;" : "RX;");
        }

        public override void SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            Send(ritStatus ? "RT1;" : "RT0;");
        }

        /// <summary>
        /// With RIT off the offset restarts from 0; otherwise the change is added, e.g. 50 plus -80
        /// gives -30, which goes out as 'RD030;'.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            if (RitStatus == false)
                RitOffSet = 0;

            SetRitAbsolute(RitOffSet + offsetChange);
        }

        public override bool hasRitAbsolute()
        {
            return true;
        }

        /// <summary>
        /// If RIT is off it is first switched on and cleared. The value is then clamped to ±999 and
        /// sent as a direction plus three digits, so 1500 becomes 'RU999;'.
        /// </summary>
        public override void SetRitAbsolute(int absRit)
        {
            // Enable RIT if disabled and reset RIT
            if (RitStatus == false)
            {
                SetRitStatus(true);
                ClearRit();
            }

            // Apply absolute value, limited to [-999;+999]
            int offsetInHz = Math.Max(Math.Min(absRit, 999), -999);

            RitOffSet = offsetInHz;

            string ritCommand = offsetInHz < 0 ? $"RD{-offsetInHz:000};" : $"RU{offsetInHz:000};";
            Send(ritCommand);
        }

        public override void SendCustomCommand(string chars)
        {
            Send(chars);
        }

        /// <summary>
        /// Nothing is written when the port is closed or the command is empty.
        /// </summary>
        void Send(string command)
        {
            if (_comPort.IsOpen && command != String.Empty)
                _comPort.Write(command);
        }
    }
}
