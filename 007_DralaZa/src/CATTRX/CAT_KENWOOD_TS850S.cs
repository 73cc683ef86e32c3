/*
 * Drives a radio over a serial CAT link with text commands that end in ';'. Received bytes collect
 * in a buffer, and each complete reply is parsed into the state inherited from CATCommon. Most
 * state here comes from IF replies, which give the active VFO, split, RIT, transmit and the active
 * VFO's mode in one fixed-position record. The inactive VFO's mode can be seen only by switching
 * to it. So Initialization selects VFO B and polls IF, and the first IF reply for B switches back
 * to A through InitialPollOfVFOBMode. Mode setters for the inactive VFO likewise switch over, send
 * the mode and switch back.
 */
namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS850S : CATCommon
	{
        public static string RadioID = "Kenwood TS-850S";
        public static bool IsRadioClass = true;
		private int rxBufferOffset = 0;
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// True until the first IF reply reporting VFO B has been read after Initialization.
        /// </summary>
        private bool InitialPollOfVFOBMode = true;

        public CAT_KENWOOD_TS850S()
            : base()
        {
        }

        public CAT_KENWOOD_TS850S(COMPort comPort)
        {
            if (comPort != null)
                this.Initialization(comPort);
        }

        public void Initialization(COMPort comPort)
        {
            this._comPort = comPort;
            this._comPort.DataReceivedEvent += new COMPort.DataReceived(this.ReceiveData);
            this.InitialPollOfVFOBMode = true;
            // Selects VFO B and requests IF, so the first reply reports B's mode;
            // Process_rx_buffer then switches back to A.
            this.Send("FR1;IF;");
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                System.Array.Copy((System.Array)rxData, 0, (System.Array)this.rxBuffer, this.rxBufferOffset, rxData.Length);
                this.rxBufferOffset += rxData.Length;
                // Each pass removes the first reply up to its ';' from the front of the buffer, so
                // the loop ends once no ';' remains in the leftover data.
                for (int index = System.Array.IndexOf<char>(this.rxBuffer, ';'); index >= 0; index = System.Array.IndexOf<char>(this.rxBuffer, ';'))
                    this.Process_rx_buffer(0, index);
            }
            catch
            {
                // Any failure, such as more than 5000 buffered chars, empties the buffer.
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
                char[] remaining = new char[5000];
                System.Array.Copy((System.Array)this.rxBuffer, cmdEnd + 1, (System.Array)remaining, 0, this.rxBufferOffset - (cmdEnd - cmdPos + 1));
                // Trace: with offset 40 and a reply ending at index 37, 38 chars leave and 2
                // remain. cmdPos is always 0 when called from ReceiveData.
                this.rxBufferOffset = this.rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                this.rxBuffer = remaining;
                if (this.rxBufferOffset < 0)
                    this.rxBufferOffset = 0;
                // The raw reply, ';' included, goes to listeners before parsing.
                this.RaiseCommandEvent(new string(command));
                string reply = new string(command).Replace(";", "");
                if (reply.Length < 3)
                    return;
                string prefix = reply.Substring(0, 2);
                string vfoMode;
                int offset;
                double frequencyA;
                double frequencyB;
                switch (prefix)
                {
                    case "FA":
                        if (!double.TryParse(reply.Substring(2), out frequencyA))
                            break;
                        // Divided by 1000, matching the multiply in SetVFOAFrequency:
                        // 'FA00007030000' stores 7030.
                        this.VFOAFrequency = frequencyA / 1000.0;
                        break;
                    case "FB":
                        if (!double.TryParse(reply.Substring(2), out frequencyB))
                            break;
                        this.VFOBFrequency = frequencyB / 1000.0;
                        break;
                    case "IF":
                        if (reply.Length < 37)
                            break;
                        // The selected VFO is read only from position 30 of IF, since no FR reply
                        // is parsed here.
                        this.ActiveVFO = reply.Substring(30, 1) == "1" ? "B" : "A";
                        this.IsSplitMode = reply.Substring(32, 1) == "1";
                        this.RitStatus = reply.Substring(23, 1) == "1";
                        this.TXStatus = reply.Substring(28, 1) == "1";
                        string mode;
                        // Position 29 holds the mode of whichever VFO is active, so the result is
                        // stored for that VFO only.
                        switch (reply.Substring(29, 1))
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
                        vfoMode = mode;
                        if (vfoMode != string.Empty)
                        {
                            if (this.ActiveVFO == "A")
                                this.VFOAMode = vfoMode;
                            else
                            {
                                // Only the first IF reply showing B switches back to A, which
                                // finishes the startup read begun by Initialization. Later replies
                                // just record B's mode.
                                if (this.InitialPollOfVFOBMode)
                                {
                                    this.InitialPollOfVFOBMode = false;
                                    this.Send("FR0;");
                                }
                                this.VFOBMode = vfoMode;
                            }
                        }
                        // The offset is read only while RIT counts as on, and is otherwise reset
                        // to 0.
                        if (this.RitStatus && int.TryParse(reply.Substring(18, 5), out offset))
                        {
                            this.RitOffSet = offset;
                            break;
                        }
                        this.RitOffSet = 0;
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

		public override void RequestSplitStatus()
		{
            this.Send("IF;");
		}

		public override void SetVFOAFrequency(double frequency)
		{
            if (this.RitOffSet != 0 && this.ActiveVFO == "A")
                this.ClearRit();
            // The frequency is not cached here; VFOAFrequency updates only when an FA reply comes
            // back. 7030.0 is sent as 'FA00007030000;'.
            this.Send(string.Format("FA{0:00000000000};", (object)(frequency * 1000.0)));
		}

		public override void SetVFOBFrequency(double frequency)
		{
            if (this.RitOffSet != 0 && this.ActiveVFO == "B")
                this.ClearRit();
            this.Send(string.Format("FB{0:00000000000};", (object)(frequency * 1000.0)));
		}

        public override bool HasReverseCW() => true;

		private void SetMode(string mode)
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
            // Unknown modes produce no command, because this class's Send does not skip empty
            // strings.
            if (!(data != string.Empty))
                return;
            this.Send(data);
		}

		public override void SetVFOAMode(string mode)
		{
            // When A is active, its mode goes out directly and VFOAMode waits for the next IF
            // reply.
            if (this.ActiveVFO == "A")
            {
                this.SetMode(mode);
            }
            else
            {
                // An unchanged mode needs no VFO switching.
                if (!(mode != this.VFOAMode))
                    return;
                // The mode command is sent while A is selected, and then B is selected again.
                // VFOAMode is recorded here because the next IF reply will report B, not A.
                this.Send("FR0;");
                this.SetMode(mode);
                this.VFOAMode = mode;
                this.Send("FR1;");
            }
		}

		public override void SetVFOBMode(string mode)
		{
            if (this.ActiveVFO == "B")
            {
                this.SetMode(mode);
            }
            else
            {
                if (!(mode != this.VFOBMode))
                    return;
                // Same sequence as for A, mirrored: select B, set and record its mode, then select
                // A again.
                this.Send("FR1;");
                this.SetMode(mode);
                this.VFOBMode = mode;
                this.Send("FR0;");
            }
		}

		public override void SelectVFO(string vfo)
		{
            // Receive and transmit VFOs are selected together, FR0 with FT0 for A and FR1 with FT1
            // for B, so both end on the same VFO.
            this.Send(vfo == "A" ? "FR0;FT0;" : "FR1;FT1;");
            // ActiveVFO still holds the old value here, since it changes only with the next IF
            // reply, so the comparison sees a real switch.
            if (this.RitOffSet != 0 && vfo != this.ActiveVFO)
                this.ClearRit();
		}

		/// <summary>
		/// Receive always returns to A; with split on, transmit goes to FT1, the pairing SelectVFO
		/// uses for B.
		/// </summary>
		public override void SetSplitMode(bool splitStatus) => this.Send(splitStatus ? "FR0;FT1;" : "FR0;FT0;");

		/// <summary>
		/// No local offset is reset here; RitOffSet changes only with the next IF reply.
		/// </summary>
		public override void ClearRit() => this.Send("RC;");

		public override void SetTXStatus(bool txStatus) => this.Send(txStatus ? "TX;" : "RX;");

		public override void SetRitStatus(bool ritStatus) => this.Send(ritStatus ? "RT1;" : "RT0;");

		/// <summary>
		/// Only the sign of offsetChange matters: negative sends RD, and zero or positive sends RU.
		/// RitStatus is the value last read from IF.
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

        public override void SendCustomCommand(string chars) => this.Send(chars);

		private void Send(string msg)
		{
            // Only the port state is checked; empty strings are filtered by callers such as
            // SetMode.
            if (!this._comPort.IsOpen)
                return;
            this._comPort.Write(msg);
		}
	}
}
