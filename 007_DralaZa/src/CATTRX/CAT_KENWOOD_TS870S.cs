/*
 * Drives a radio over a serial CAT link with text commands that end in ';'. Received bytes build
 * up in a char buffer, and ReceiveData cuts out each reply ending in ';'. Process_rx_buffer passes
 * it to RaiseCommandEvent and parses FA, FB, FR, IF and MD replies into the state inherited from
 * CATCommon. Each outgoing method checks the port itself and writes directly, so commands are
 * dropped while it is closed. Most setters still update local state first, and SelectVFO, SetRit
 * and the frequency setters keep local copies, so later decisions, such as which VFO's mode picks
 * the transmit command, do not wait for the next poll.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS870S : CATCommon
	{
        public static string RadioID = "Kenwood TS-870S";
        public static bool IsRadioClass = true;
		private int rxBufferOffset = 0;
        /// <summary>
        /// Holds up to 5000 chars of unfinished replies; rxBufferOffset counts how many of them are
        /// valid.
        /// </summary>
        private char[] rxBuffer = new char[5000];

        public CAT_KENWOOD_TS870S()
            : base()
        {
        }

        public CAT_KENWOOD_TS870S(COMPort comPort)
        {
            if (comPort != null)
                this.Initialization(comPort);
        }

        public void Initialization(COMPort comPort)
        {
            this._comPort = comPort;
            // Each call adds another subscription; nothing is sent to the radio here.
            this._comPort.DataReceivedEvent += new COMPort.DataReceived(this.ReceiveData);
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                System.Array.Copy((System.Array)rxData, 0, (System.Array)this.rxBuffer, this.rxBufferOffset, rxData.Length);
                this.rxBufferOffset += rxData.Length;
                // Every pass cuts the first reply, through its ';', off the front of the buffer,
                // so the loop stops once only an unterminated tail remains.
                for (int index = System.Array.IndexOf<char>(this.rxBuffer, ';'); index >= 0; index = System.Array.IndexOf<char>(this.rxBuffer, ';'))
                    this.Process_rx_buffer(0, index);
            }
            catch
            {
                // Overflow past 5000 chars, or any other failure, discards all buffered data.
                this.rxBuffer = new char[5000];
                this.rxBufferOffset = 0;
            }
        }

        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                char[] command = new char[cmdEnd - cmdPos + 1];
                System.Array.Copy((System.Array)this.rxBuffer, cmdPos, (System.Array)command, 0, cmdEnd - cmdPos + 1);
                // Leftover chars move to a fresh array so the next reply starts at index 0. With
                // offset 20 and a 14-char reply, 6 chars remain.
                char[] remaining = new char[5000];
                System.Array.Copy((System.Array)this.rxBuffer, cmdEnd + 1, (System.Array)remaining, 0, this.rxBufferOffset - (cmdEnd - cmdPos + 1));
                this.rxBufferOffset = this.rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                this.rxBuffer = remaining;
                if (this.rxBufferOffset < 0)
                    this.rxBufferOffset = 0;
                // Listeners see every complete reply with its ';', whatever its prefix.
                this.RaiseCommandEvent(new string(command));
                string reply = new string(command).Replace(";", "");
                // Replies under three chars hold no value after the two-letter prefix.
                if (reply.Length < 3)
                    return;
                string prefix = reply.Substring(0, 2);
                string mode;
                int offset;
                double frequencyA;
                double frequencyB;
                switch (prefix)
                {
                    case "FA":
                        if (!double.TryParse(reply.Substring(2), out frequencyA))
                            break;
                        // The number is divided by 1000 here and multiplied back in
                        // SetVFOAFrequency: 'FA00021074000' stores 21074.
                        this.VFOAFrequency = frequencyA / 1000.0;
                        break;
                    case "FB":
                        if (!double.TryParse(reply.Substring(2), out frequencyB))
                            break;
                        this.VFOBFrequency = frequencyB / 1000.0;
                        break;
                    case "FR":
                        // Answers RequestVFOSelection; only '0' means A.
                        this.ActiveVFO = reply.Substring(2, 1) == "0" ? "A" : "B";
                        break;
                    case "IF":
                        // Fields sit at fixed positions, so replies shorter than 37 chars are
                        // skipped.
                        if (reply.Length < 37)
                            break;
                        this.IsSplitMode = reply.Substring(32, 1) == "1";
                        this.RitStatus = reply.Substring(23, 1) == "1";
                        this.TXStatus = reply.Substring(28, 1) == "1";
                        // Playback started by PlayVoiceMessage counts as over as soon as an IF
                        // reply shows the radio is not transmitting.
                        if (this.MessageIsPlaying && !this.TXStatus)
                            this.MessageIsPlaying = false;
                        // The five chars from index 18 are read only while RIT is on, so '+0120'
                        // gives 120; otherwise the offset is reset to 0.
                        if (this.RitStatus && int.TryParse(reply.Substring(18, 5), out offset))
                        {
                            this.RitOffSet = offset;
                            break;
                        }
                        this.RitOffSet = 0;
                        break;
                    case "MD":
                        switch (reply.Substring(2))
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
                            case "4":
                                mode = "FM";
                                break;
                            case "5":
                                mode = "AM";
                                break;
                            case "6":
                                mode = "RTTY";
                                break;
                            case "7":
                                mode = "CWR";
                                break;
                            default:
                                mode = string.Empty;
                                break;
                        }
                        if (mode != string.Empty)
                        {
                            // One MD reply sets both VFO modes alike.
                            this.VFOAMode = mode;
                            this.VFOBMode = mode;
                        }
                        break;
                }
            }
            catch
            {
                this.rxBuffer = new char[5000];
                this.rxBufferOffset = 0;
            }
        }

		public override void RequestVFOAFrequency()
		{
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write("FA;");
		}

		public override void RequestVFOBFrequency()
		{
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write("FB;");
		}

		public override void RequestVFOAMode()
		{
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write("MD;");
		}

		public override void RequestSplitStatus()
		{
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write("IF;");
		}

        public override void RequestVFOSelection()
		{
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write("FR;");
		}

		public override void SetVFOAFrequency(double frequency)
		{
            // A nonzero RIT offset on the VFO being retuned is cleared before the new frequency
            // goes out.
            if (this.RitOffSet != 0 && this.ActiveVFO == "A")
                this.ClearRit();
            // Cached even when the port is closed; 21074.0 goes out as 'FA00021074000;'.
            this.VFOAFrequency = frequency;
            if (this._comPort.IsOpen)
                this._comPort.Write(string.Format("FA{0:00000000000};", (object)(frequency * 1000.0)));
		}

		public override void SetVFOBFrequency(double frequency)
		{
            if (this.RitOffSet != 0 && this.ActiveVFO == "B")
                this.ClearRit();
            this.VFOBFrequency = frequency;
            if (this._comPort.IsOpen)
                this._comPort.Write(string.Format("FB{0:00000000000};", (object)(frequency * 1000.0)));
		}

        public override bool HasReverseCW() => true;

		public override void SetVFOAMode(string mode)
		{
            string data;
            switch (mode)
            {
                case "LSB":
                    data = "MD1;";
                    break;
                case "USB":
                    data = "MD2;";
                    break;
                case "CW":
                    data = "MD3;";
                    break;
                case "FM":
                    data = "MD4;";
                    break;
                case "AM":
                    data = "MD5;";
                    break;
                case "RTTY":
                    data = "MD6;";
                    break;
                case "CWR":
                    data = "MD7;";
                    break;
                default:
                    data = string.Empty;
                    break;
            }
            // Unknown modes give an empty string, which is not written.
            if (!this._comPort.IsOpen || !(data != string.Empty))
                return;
            this._comPort.Write(data);
		}

        /// <summary>
        /// The same MD command serves for B.
        /// </summary>
        public override void SetVFOBMode(string mode) => this.SetVFOAMode(mode);

		public override void SelectVFO(string vfo)
		{
            if (this._comPort.IsOpen)
                this._comPort.Write(vfo == "A" ? "FR0;" : "FR1;");
            // This comparison must run before ActiveVFO is overwritten below, or a real switch
            // would never clear RIT.
            if (this.RitOffSet != 0 && vfo != this.ActiveVFO)
                this.ClearRit();
            // Set locally at once rather than waiting for an FR reply.
            this.ActiveVFO = vfo;
		}

		public override void SetSplitMode(bool splitStatus)
		{
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write(splitStatus ? "FT1;" : "FT0;");
		}

		public override void ClearRit()
		{
            // Zeroed locally even if the port is closed.
            this.RitOffSet = 0;
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write("RC;");
		}

		public override void SetTXStatus(bool txStatus)
		{
            // The transmit command depends on the cached mode of the active VFO: CW or CWR sends
            // 'TX;', and any other mode, including an empty one, sends 'TX1;'. Receive always
            // sends 'RX;'.
            string currentMode = this.ActiveVFO == "A" ? this.VFOAMode : this.VFOBMode;
            string txCommand;
            if (currentMode == "CW" || currentMode == "CWR")
                txCommand = "TX;";
            else
                txCommand = "TX1;";
            string data = txCommand;
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write(txStatus ? data : "RX;");
		}

		public override void SetRitStatus(bool ritStatus)
		{
            this.RitStatus = ritStatus;
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write(ritStatus ? "RT1;" : "RT0;");
		}

		public override void SetRit(int offsetChange)
		{
            // With RIT off, it is first turned on and its offset zeroed, so the step starts from
            // 0.
            if (!this.RitStatus)
            {
                this.SetRitStatus(true);
                this.ClearRit();
            }
            // The cached offset follows each step at once. Example: offsetChange -20 sends
            // 'RD00020;' and lowers RitOffSet by 20, while zero sends 'RU00000;'.
            this.RitOffSet += offsetChange;
            string data = offsetChange < 0 ? string.Format("RD{0:00000};", (object)-offsetChange) : string.Format("RU{0:00000};", (object)offsetChange);
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write(data);
		}

        public override bool HasDVK() => true;

		public override void PlayVoiceMessage(int msgID)
		{
            // Message numbers 1 to 4 are sent, but MessageIsPlaying is set for any number, even
            // with the port closed.
            if (msgID > 0 && msgID < 5 && this._comPort.IsOpen)
                this._comPort.Write(string.Format("PB{0};", (object)msgID));
            this.MessageIsPlaying = true;
		}

		public override void StopPlayingMessage()
		{
            this.MessageIsPlaying = false;
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write("PB0;");
		}

        /// <summary>
        /// Passes the text through unchanged, without adding a ';'.
        /// </summary>
        public override void SendCustomCommand(string chars)
		{
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write(chars);
		}
	}
}
