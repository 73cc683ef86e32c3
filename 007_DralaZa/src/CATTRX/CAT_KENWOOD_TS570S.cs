/*
 * Drives a radio over a serial CAT link using short text commands that end in ';'. Bytes from the
 * port arrive through ReceiveData and collect in a char buffer. Process_rx_buffer cuts out each
 * complete reply up to its ';', passes it to RaiseCommandEvent, then parses it into the state
 * inherited from CATCommon: VFO frequencies, modes, active VFO, split, RIT and transmit flags. The
 * Request and Set methods only write commands through Send, and the answers come back later
 * through the same receive path. Initialization must run before any command goes out, because Send
 * uses the port it stores.
 */
namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS570S : CATCommon
	{
        public static string RadioID = "Kenwood TS-570S";
        public static bool IsRadioClass = true;
		/// <summary>
		/// Number of valid chars at the start of rxBuffer, which is also where the next received
		/// bytes are written.
		/// </summary>
		private int rxBufferOffset = 0;
        /// <summary>
        /// Fixed 5000-char store for partial replies. Incoming data that would run past its end
        /// makes Array.Copy throw, and the catch in ReceiveData then empties it.
        /// </summary>
        private char[] rxBuffer = new char[5000];

        public CAT_KENWOOD_TS570S()
            : base()
        {
        }

        public CAT_KENWOOD_TS570S(COMPort comPort)
        {
            if (comPort != null)
                this.Initialization(comPort);
        }

        /// <summary>
        /// Subscribes ReceiveData to the port's data event. Each call adds a further subscription,
        /// and no command is sent here.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            this._comPort = comPort;
            this._comPort.DataReceivedEvent += new COMPort.DataReceived(this.ReceiveData);
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Each received byte is copied as one char after the data already held.
                System.Array.Copy((System.Array)rxData, 0, (System.Array)this.rxBuffer, this.rxBufferOffset, rxData.Length);
                this.rxBufferOffset += rxData.Length;
                // Each pass hands the first reply, from index 0 through its ';', to
                // Process_rx_buffer, which removes it from the buffer. The search then moves on
                // until no ';' remains. Example: 'FA00014025000;MD' holds one reply; afterwards
                // the buffer keeps 'MD' and waits for more data.
                for (int index = System.Array.IndexOf<char>(this.rxBuffer, ';'); index >= 0; index = System.Array.IndexOf<char>(this.rxBuffer, ';'))
                    this.Process_rx_buffer(0, index);
            }
            catch
            {
                // Any failure, including overflow of the 5000-char buffer, drops everything
                // buffered and starts again from empty.
                this.rxBuffer = new char[5000];
                this.rxBufferOffset = 0;
            }
        }

        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                // The reply keeps its ';'. The text after it moves to a new buffer, so the next
                // reply again starts at index 0.
                char[] command = new char[cmdEnd - cmdPos + 1];
                System.Array.Copy((System.Array)this.rxBuffer, cmdPos, (System.Array)command, 0, cmdEnd - cmdPos + 1);
                char[] remaining = new char[5000];
                System.Array.Copy((System.Array)this.rxBuffer, cmdEnd + 1, (System.Array)remaining, 0, this.rxBufferOffset - (cmdEnd - cmdPos + 1));
                // Trace with offset 16, cmdPos 0 and cmdEnd 13: 14 chars leave and 2 remain, so
                // the offset becomes 2.
                this.rxBufferOffset = this.rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                this.rxBuffer = remaining;
                if (this.rxBufferOffset < 0)
                    this.rxBufferOffset = 0;
                // Listeners get the raw reply, ';' included, before any parsing and even for
                // prefixes not handled below.
                this.RaiseCommandEvent(new string(command));
                string reply = new string(command).Replace(";", "");
                // A reply of two chars or fewer, such as a bare ';' or a prefix alone, carries no
                // value to parse.
                if (reply.Length <= 2)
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
                        // The reply's number is divided by 1000 and SetVFOAFrequency multiplies by
                        // 1000, so 'FA00014025000' stores 14025.
                        this.VFOAFrequency = frequencyA / 1000.0;
                        break;
                    case "FB":
                        if (!double.TryParse(reply.Substring(2), out frequencyB))
                            break;
                        this.VFOBFrequency = frequencyB / 1000.0;
                        break;
                    case "FR":
                        // Any digit other than '0' counts as B.
                        this.ActiveVFO = reply.Substring(2, 1) == "0" ? "A" : "B";
                        break;
                    case "IF":
                        // Fields are read by fixed position, so a reply shorter than 37 chars once
                        // its ';' is removed is ignored entirely.
                        if (reply.Length < 37)
                            break;
                        this.IsSplitMode = reply.Substring(32, 1) == "1";
                        this.RitStatus = reply.Substring(23, 1) == "1";
                        this.TXStatus = reply.Substring(28, 1) == "1";
                        // PlayVoiceMessage sets MessageIsPlaying, and the first IF reply showing
                        // receive clears it. Polling with RequestSplitStatus is therefore what
                        // ends the playing state.
                        if (this.MessageIsPlaying && !this.TXStatus)
                            this.MessageIsPlaying = false;
                        // The five chars from index 18 are parsed only while RIT is on; for
                        // example '-0050' gives -50. A failed parse, or RIT off, leaves the offset
                        // at 0.
                        if (this.RitStatus && int.TryParse(reply.Substring(18, 5), out offset))
                        {
                            this.RitOffSet = offset;
                            break;
                        }
                        this.RitOffSet = 0;
                        break;
                    case "MD":
                        // Digits 1 to 7 map to the same mode names that SetVFOAMode sends. Any
                        // other value changes nothing.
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
                            this.VFOAMode = mode;
                            // Only one mode is reported, so both VFO modes are overwritten with
                            // it.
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
            this.Send("FA;");
		}

		public override void RequestVFOBFrequency()
		{
            this.Send("FB;");
		}

		public override void RequestVFOAMode()
		{
            this.Send("MD;");
		}

		public override void RequestSplitStatus()
		{
            this.Send("IF;");
		}

		public override void SetVFOAFrequency(double frequency)
		{
            // A nonzero RIT offset on the VFO being retuned is cleared first.
            if (this.RitOffSet != 0 && this.ActiveVFO == "A")
                this.ClearRit();
            // The value is stored before any reply arrives, and is kept even when the port is
            // closed and nothing is sent.
            this.VFOAFrequency = frequency;
            // The custom format rounds to a whole number padded to 11 digits: 14025.5 becomes
            // 'FA00014025500;'.
            this.Send(string.Format("FA{0:00000000000};", (object)(frequency * 1000.0)));
		}

		public override void SetVFOBFrequency(double frequency)
		{
            if (this.RitOffSet != 0 && this.ActiveVFO == "B")
                this.ClearRit();
            this.VFOBFrequency = frequency;
            this.Send(string.Format("FB{0:00000000000};", (object)(frequency * 1000.0)));
		}

        public override bool HasReverseCW() => true;

		public override void SetVFOAMode(string mode)
		{
            string str;
            // An unknown mode yields an empty command, which Send then drops.
            switch (mode)
            {
                case "LSB":
                    str = "MD1;";
                    break;
                case "USB":
                    str = "MD2;";
                    break;
                case "CW":
                    str = "MD3;";
                    break;
                case "FM":
                    str = "MD4;";
                    break;
                case "AM":
                    str = "MD5;";
                    break;
                case "RTTY":
                    str = "MD6;";
                    break;
                case "CWR":
                    str = "MD7;";
                    break;
                default:
                    str = string.Empty;
                    break;
            }
            this.Send(str);
		}

        /// <summary>
        /// The single MD command serves for B as well, so B gets the same command as A.
        /// </summary>
        public override void SetVFOBMode(string mode) => this.SetVFOAMode(mode);

		public override void SelectVFO(string vfo)
		{
            // RIT is cleared only when switching to the other VFO with a nonzero offset. ActiveVFO
            // itself changes only when an FR reply arrives.
            if (this.RitOffSet != 0 && vfo != this.ActiveVFO)
                this.ClearRit();
            // Any value other than "A" selects the second VFO.
            this.Send(vfo == "A" ? "FR0;" : "FR1;");
		}

		public override void RequestVFOSelection()
		{
            this.Send("FR;");
		}

		public override void SetSplitMode(bool splitStatus)
		{
            // A active with split on, or B active with split off, sends FT1. The other two
            // combinations send FT0.
            this.Send(splitStatus == (this.ActiveVFO == "A") ? "FT1;" : "FT0;");
		}

		public override void ClearRit()
		{
            // The local offset is zeroed at once; the radio's value comes back with the next IF
            // reply.
            this.RitOffSet = 0;
            this.Send("RC;");
		}

		public override void SetTXStatus(bool txStatus) => this.Send(txStatus ? "TX;" : "RX;");

		public override void SetRitStatus(bool ritStatus)
		{
            this.RitStatus = ritStatus;
            this.Send(ritStatus ? "RT1;" : "RT0;");
		}

		/// <summary>
		/// Only the sign of offsetChange is used: a negative value sends one RD step, and zero or
		/// positive sends one RU step. If RIT is off, it is first switched on and reset to zero.
		/// </summary>
		public override void SetRit(int offsetChange)
		{
            if (!this.RitStatus)
            {
                this.SetRitStatus(true);
                this.ClearRit();
            }
            this.Send(offsetChange < 0 ? "RD;" : "RU;");
		}

        public override bool HasDVK() => true;

		public override void PlayVoiceMessage(int msgID)
		{
            // Only message numbers 1 to 3 are sent, yet MessageIsPlaying becomes true for any
            // number.
            if (msgID > 0 && msgID < 4)
                this.Send(string.Format("PB{0};", (object)msgID));
            this.MessageIsPlaying = true;
		}

		public override void StopPlayingMessage()
		{
            this.MessageIsPlaying = false;
            this.Send("PB0;");
		}

        public override void SendCustomCommand(string chars) => this.Send(chars);

		private void Send(string command)
		{
            // Nothing is written while the port is closed or when the command is empty.
            if (!this._comPort.IsOpen || !(command != string.Empty))
                return;
            this._comPort.Write(command);
		}
	}
}
