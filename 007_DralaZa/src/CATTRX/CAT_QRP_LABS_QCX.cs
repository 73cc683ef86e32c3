/*
 * Talks to the radio over a serial port with semicolon-terminated, Kenwood-style text commands.
 * Send writes every outgoing query and setting. Replies arrive through the port's
 * DataReceivedEvent into ReceiveData, which buffers them and hands each complete command to
 * Process_rx_buffer to update the shared CATCommon state. Request methods therefore only send a
 * query, and the state changes later, when the reply is parsed. RIT is tracked locally in
 * RitOffSet and sent as an absolute up or down offset clamped to ±999.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_QRP_LABS_QCX : CATCommon
    {
        public static string RadioID = "QRP Labs QCX";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Count of unparsed characters, which are always kept from index 0 of rxBuffer.
        /// </summary>
        private int rxBufferOffset = 0;
        private char[] rxBuffer = new char[5000];

        public CAT_QRP_LABS_QCX()
        {

        }

        public CAT_QRP_LABS_QCX(COMPort comPort)
        {
            if (comPort != null)
                Initialization(comPort);
        }

        /// <summary>
        /// This subscription is what routes replies into ReceiveData; without it no request ever
        /// updates state.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
        }

        /// <summary>
        /// Appends the new bytes, then repeatedly cuts the first ';'-terminated command off the
        /// front. E.g. 'FA00007030000;FB' (16 characters) yields the 14-character FA command and
        /// leaves 'FB' at offset 2 until its ';' arrives. Input past 5000 characters, or any other
        /// exception, empties the buffer.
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
        /// Always called with cmdPos 0 and cmdEnd at the first ';', so the command spans cmdEnd + 1
        /// characters and the remainder moves into a fresh buffer.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                //Copy one complete command over to the parse buffer
                char[] parseBuffer = new char[(cmdEnd - cmdPos) + 1];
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

                // Listeners get the raw command, terminator included, before any parsing.
                RaiseCommandEvent(cleanCommand);

                cleanCommand = cleanCommand.Replace(";", "");

                // Anything shorter than a two-letter code plus data, such as a lone ';', is
                // ignored.
                if (cleanCommand.Length < 3) return;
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
                        // Both modes are forced to CW on every IF reply; no mode reply is parsed
                        // for this radio.
                        VFOAMode = "CW";
                        VFOBMode = "CW";

                        if (RitStatus == true)
                        {
                            // Characters 18 to 22 hold a signed offset: '+0050' parses to 50 and
                            // '-0120' to -120. When RIT is off or the parse fails, RitOffSet falls
                            // through to 0.
                            if (int.TryParse(cleanCommand.Substring(18, 5), out int rit))           //Extract RIT offset
                            {
                                RitOffSet = rit;
                                break;
                            }
                        }

                        RitOffSet = 0;
                        break;
                    case "FA":    // VFO A frequency
                        // Hz to kHz: 'FA00007030000' gives 7030.0.
                        if (double.TryParse(cleanCommand.Substring(2), out double freq1))
                            VFOAFrequency = freq1 / 1000.0;
                        break;
                    case "FB":    // VFO B frequency
                        if (double.TryParse(cleanCommand.Substring(2), out double freq2))
                            VFOBFrequency = freq2 / 1000.0;
                        break;
                    default:
                        // No QCX specific parsing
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

        public override void RequestSplitStatus()
        {
            Send("IF;");
        }

        public override void SetVFOAFrequency(double frequency)
        {
            // A nonzero RIT on the active VFO is cleared first, so the new frequency is not
            // shifted by the old offset.
            if (RitOffSet != 0 && ActiveVFO == "A")
                ClearRit();

            // The value is sent as 11 zero-padded Hz digits, so 7030.5 becomes 'FA00007030500;'.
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

        public override void SelectVFO(string vfo)
        {
            // FR picks the receive VFO and FT the transmit VFO, so both move together.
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
        /// <summary>
        /// Resets the local offset together with the radio's, so the next SetRit starts from 0.
        /// </summary>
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
        /// With RIT off the running offset restarts from 0, so a change of +20 gives an absolute
        /// 20.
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
        /// If RIT was off, it is first switched on and cleared with 'RC;'. The offset is clamped
        /// and sent as a direction plus three digits: 1200 becomes 'RU999;' and -45 becomes
        /// 'RD045;'.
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
        /// Drops the command when the port is closed or the text is empty.
        /// </summary>
        void Send(string command)
        {
            if (_comPort.IsOpen && command != String.Empty)
                _comPort.Write(command);
        }
    }
}
