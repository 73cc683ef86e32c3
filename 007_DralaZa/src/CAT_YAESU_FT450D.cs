/*
 * Drives the radio over a serial port with semicolon-terminated text commands. Outgoing requests
 * and settings go through Send, and replies arriving through ReceiveData are cut at each ';' and
 * parsed by Process_rx_buffer into state inherited from CATCommon: VFO frequencies and modes,
 * active VFO, split, TX, RIT and message playback. Both VFO frequencies are read from IF and OI
 * reports, and the VFO each report belongs to is worked out from ActiveVFO, IsSplitMode and
 * TXStatus, so those must be current when the report is parsed. The ignoreNextIF/ignoreNextOI
 * flags tie VFO switching to parsing, and the phoneData fields carry state from enabling
 * phone-data mode to disabling it.
 */
using System;
using System.Windows.Forms;

namespace DralaZa
{
    namespace CATTRX
    {
        public class CAT_YAESU_FT450D : CATCommon
        {
            public static string RadioID = "Yaesu FT-450D";
            public static bool IsRadioClass = true;

            /// <summary>
            /// Count of received chars in rxBuffer not yet consumed; new data is appended at this
            /// index.
            /// </summary>
            private int rxBufferOffset = 0;
            /// <summary>
            /// Holds partial replies between calls; once more than 5000 chars are pending,
            /// Array.Copy throws and the catch in ReceiveData drops everything.
            /// </summary>
            private char[] rxBuffer = new char[5000];
            /// <summary>
            /// Set when the active VFO changes; the next well-formed IF report, 26 chars once the
            /// ';' is removed, is then skipped and the flag cleared.
            /// </summary>
            private bool ignoreNextIF = false;
            private bool ignoreNextOI = false;
            /// <summary>
            /// Mode of the transmit VFO before phone-data mode was enabled; empty means there is
            /// nothing to restore.
            /// </summary>
            private string phoneDataPreviousMode = "";
            /// <summary>
            /// Active and transmit VFO at the moment phone-data mode was enabled, used to rebuild
            /// the VS/FT layout when it is disabled.
            /// </summary>
            private string phoneDataVFO = "";
            private string phoneDataTxVFO = "";
            /// <summary>
            /// Last VS value, compared to detect a real VFO change; it starts as A to match the VS0
            /// sent by Initialization.
            /// </summary>
            private string lastActiveVFO = "A";

            public CAT_YAESU_FT450D(COMPort comPort)
            {
                if(comPort != null)
                {
                    Initialization(comPort);
                }
            }

            /// <summary>
            /// Leaves _comPort unset; Initialization must run before any request, because Send
            /// dereferences _comPort.
            /// </summary>
            public CAT_YAESU_FT450D() { }

            public void Initialization(COMPort comPort)
            {
                _comPort = comPort;
                // Subscribing is additive, so calling Initialization twice would parse every reply
                // twice.
                _comPort.DataReceivedEvent += ReceiveData;
                // Starts from a known state: VFO A active, FT0, which the FT parser reads as
                // transmit on A, and RT0, the same command SetRitStatus(false) sends.
                _comPort.Write("VS0;FT0;RT0;");
            }
            public override void ReceiveData(byte[] rxData)
            {
                try
                {
                    // Appends after the unconsumed chars; for example, 'FT0;VS1;' arriving at
                    // offset 0 fills slots 0 to 7 and sets the offset to 8.
                    Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                    rxBufferOffset += rxData.Length;
                    // Searches the whole array; unused slots hold '\0', so only real terminators
                    // match. Each pass consumes the first command and replaces rxBuffer, so the
                    // search restarts at index 0.
                    int index = Array.IndexOf(rxBuffer, ';');
                    while(index >= 0)
                    {
                        Process_rx_buffer(0, index);
                        index = Array.IndexOf(rxBuffer, ';');
                    }
                }
                catch(Exception)
                {
                    // Any failure, including overflow of the 5000-char buffer, discards all
                    // buffered data, along with any partial command.
                    rxBuffer = new char[5000];
                    rxBufferOffset = 0;
                }
            }
            private void Process_rx_buffer(int cmdPos, int cmdEnd)
            {
                try
                {
                    // Copies the command with its ';'; for 'FT0;VS1;' and cmdEnd 3, this is
                    // 'FT0;'.
                    char[] cmdBuffer = new char[cmdEnd - cmdPos + 1];
                    Array.Copy(rxBuffer, cmdPos, cmdBuffer, 0, cmdEnd - cmdPos + 1);

                    // Moves the remainder to the front of a fresh buffer: 8 - 4 = 4 chars, 'VS1;',
                    // are kept and the offset drops to 4. With cmdPos always 0, the extra
                    // subtraction is zero.
                    char[] newBuffer = new char[5000];
                    Array.Copy(rxBuffer, cmdEnd + 1, newBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                    rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                    rxBuffer = newBuffer;
                    // Keeps the offset non-negative so the next Array.Copy in ReceiveData starts
                    // at a valid index.
                    if(rxBufferOffset < 0)
                    {
                        rxBufferOffset = 0;
                    }

                    // Every complete command, with its ';', goes to RaiseCommandEvent before
                    // parsing, including those too short to be parsed.
                    RaiseCommandEvent(new string(cmdBuffer));
                    string cmdString = new string(cmdBuffer).Replace(";", "");
                    // A bare two-letter reply such as 'FT' carries no value to read.
                    if(cmdString.Length < 3)
                    {
                        return;
                    }
                    // The first two chars pick the handler; unknown prefixes fall to default and
                    // only reach RaiseCommandEvent.
                    string cmdType = cmdString.Substring(0, 2);
                    switch(cmdType)
                    {
                        case "FT":
                            // FT names the transmit VFO, with FT0 meaning A, and split is true
                            // when that differs from the active VFO; for example, VS1 then FT0
                            // gives split. The result depends on ActiveVFO already being set.
                            IsSplitMode = (cmdString == "FT0" ? "A" : "B") != ActiveVFO;
                            break;
                        case "VS":
                            // On a real VFO change, RIT is cleared on the radio and the next IF
                            // and OI reports are each skipped once.
                            ActiveVFO = cmdString == "VS0" ? "A" : "B";
                            if(ActiveVFO != lastActiveVFO)
                            {
                                ClearRit();
                                ignoreNextIF = true;
                                ignoreNextOI = true;
                            }
                            lastActiveVFO = ActiveVFO;
                            break;
                        case "TX":
                            // Any TX reply other than TX0 counts as transmitting.
                            TXStatus = cmdString == "TX0" ? false : true;
                            break;
                        case "PB":
                            MessageIsPlaying = cmdString == "PB0" ? false : true;
                            break;
                        case "IF":
                            // Only a 26-char report whose 8-char field at index 5 is numeric is
                            // used; for example, '14025000' becomes 14025, the unit that
                            // SetVFOAFrequency multiplies back by 1000.
                            if(cmdString.Length == 26 && double.TryParse(cmdString.Substring(5, 8), out double frequency))
                            {
                                if(!ignoreNextIF)
                                {
                                    string mode = ModeString(cmdString.Substring(20, 1));
                                    // IF reports the VFO in use, which is the other VFO while
                                    // transmitting in split, so the XOR flips the target. Active
                                    // A, split and transmitting gives true ^ true = false, storing
                                    // into B; receiving on A stores into A.
                                    if((ActiveVFO == "A") ^ (TXStatus ? IsSplitMode : false))
                                    {
                                        VFOAFrequency = frequency / 1000;
                                        // An unrecognised mode char leaves the cached mode alone.
                                        if(mode != "")
                                            VFOAMode = mode;
                                    }
                                    else
                                    {
                                        VFOBFrequency = frequency / 1000;
                                        if(mode != "")
                                            VFOBMode = mode;
                                    }
                                    // The RIT flag is char 18 and is honoured only while A is
                                    // active, so on B RitStatus is false and the offset is reset
                                    // to 0.
                                    RitStatus = cmdString.Substring(18, 1) == "1" && ActiveVFO == "A" ? true : false;
                                    // The 5-char field at index 13 may carry a sign: '+0150'
                                    // parses as 150 and '-0150' as -150.
                                    if(RitStatus && int.TryParse(cmdString.Substring(13, 5), out int offset))
                                    {
                                        RitOffSet = offset;
                                    }
                                    else
                                    {
                                        RitOffSet = 0;
                                    }
                                }
                                // Cleared even when the report was skipped, so exactly one valid
                                // IF report is ignored per VFO change.
                                ignoreNextIF = false;
                            }
                            break;
                        case "OI":
                            // OI carries the same 26-char layout as IF, but for the VFO not in
                            // use.
                            if(cmdString.Length == 26 && double.TryParse(cmdString.Substring(5, 8), out double frequencyInactive))
                            {
                                if(!ignoreNextOI)
                                {
                                    string mode = ModeString(cmdString.Substring(20, 1));
                                    // Active A while receiving gives false, storing into B. Active
                                    // A, split and transmitting gives true, storing into A,
                                    // because IF then holds B.
                                    if((ActiveVFO == "B") ^ (IsSplitMode ? TXStatus : false))
                                    {
                                        VFOAFrequency = frequencyInactive / 1000;
                                        if(mode != "")
                                            VFOAMode = mode;
                                    }
                                    else
                                    {
                                        VFOBFrequency = frequencyInactive / 1000;
                                        if(mode != "")
                                            VFOBMode = mode;
                                    }
                                }
                                ignoreNextOI = false;
                            }
                            break;
                        default:
                            break;
                    }

                }
                catch(Exception)
                {
                    // A parse failure resets the buffer, dropping any commands still queued behind
                    // this one.
                    rxBuffer = new char[5000];
                    rxBufferOffset = 0;
                }
            }
            /// <summary>
            /// Maps the IF/OI mode char to a name: '4' and 'B' both give FM, and '5' and 'D' both
            /// give AM. Any other char, including '6', which ModeCommand sends for RTTY, returns ''
            /// and leaves the cached mode unchanged.
            /// </summary>
            private string ModeString(string character)
            {
                string result;
                switch(character)
                {
                    case "1":
                        result = "LSB";
                        break;
                    case "2":
                        result = "USB";
                        break;
                    case "3":
                        result = "CW";
                        break;
                    case "7":
                        result = "CWR";
                        break;
                    case "4":
                    case "B":
                        result = "FM";
                        break;
                    case "5":
                    case "D":
                        result = "AM";
                        break;
                    default:
                        result = "";
                        break;
                }
                return result;
            }
            public override void RequestVFOAFrequency()
            {
                // TX is queried first; since replies are handled in arrival order, TXStatus is
                // updated before the IF routing reads it.
                Send("TX;IF;");
            }
            public override void RequestVFOBFrequency()
            {
                // OI routing uses TXStatus only in split, so TX is queried only then.
                Send(IsSplitMode ? "TX;OI;" : "OI;");
            }
            public override void RequestVFOSelection()
            {
                Send("VS;");
            }
            public override void RequestSplitStatus()
            {
                Send("FT;");
            }
            public override void SetVFOAFrequency(double frequency)
            {
                // 14025.5 becomes 14025500, giving 'FA14025500;'.
                string cmd = string.Format("FA{0:00000000};", frequency * 1000);
                // When B is active, the write is wrapped as 'VS0;...VS1;' to select A for the
                // write and return to B. The cache is set at once, without waiting for a report.
                Send(ActiveVFO == "A" ? cmd : "VS0;" + cmd + "VS1;");
                VFOAFrequency = frequency;
            }
            public override void SetVFOBFrequency(double frequency)
            {
                string cmd = string.Format("FB{0:00000000};", frequency * 1000);
                Send(ActiveVFO == "B" ? cmd : "VS1;" + cmd + "VS0;");
                VFOBFrequency = frequency;
            }
            public override bool HasReverseCW()
            {
                return true;
            }
            /// <summary>
            /// Inverse of ModeString for sending; unknown names give '', which callers test and
            /// Send would also skip.
            /// </summary>
            private string ModeCommand(string mode)
            {
                string result;
                switch(mode)
                {
                    case "LSB":
                        result = "MD01;";
                        break;
                    case "USB":
                        result = "MD02;";
                        break;
                    case "CW":
                        result = "MD03;";
                        break;
                    case "FM":
                        result = "MD04;";
                        break;
                    case "AM":
                        result = "MD05;";
                        break;
                    case "RTTY":
                        result = "MD06;";
                        break;
                    case "CWR":
                        result = "MD07;";
                        break;
                    default:
                        result = "";
                        break;
                }
                return result;
            }
            public override void SetVFOAMode(string mode)
            {
                string cmd = ModeCommand(mode);
                // Nothing is sent for an unknown name or when the cached VFOAMode already matches;
                // the cache itself is updated only from later IF/OI reports.
                if(cmd != "" && VFOAMode != mode)
                {
                    Send(ActiveVFO == "A" ? cmd : "VS0;" + cmd + "VS1;");
                }
            }
            public override void SetVFOBMode(string mode)
            {
                string cmd = ModeCommand(mode);
                if(cmd != "" && VFOBMode != mode)
                {
                    Send(ActiveVFO == "B" ? cmd : "VS1;" + cmd + "VS0;");
                }
            }
            public override void SelectVFO(string vfo)
            {
                // ActiveVFO is not changed here but follows the next VS report; the flags make one
                // IF and one OI report be skipped after the switch.
                Send(vfo == "A" ? "VS0;" : "VS1;");
                ignoreNextOI = true;
                ignoreNextIF = true;
            }
            public override void SetSplitMode(bool splitStatus)
            {
                // The radio takes the transmit VFO: active A with split gives true ^ true = false,
                // sending FT1 (transmit on B); active B with split gives FT0.
                Send((ActiveVFO == "A") ^ splitStatus ? "FT0;" : "FT1;");
            }
            public override void ClearRit()
            {
                RitOffSet = 0;
                // RC zeroes the radio's offset along with the cached one.
                Send("RC;");
            }
            public override void SetRitStatus(bool ritStatus)
            {
                if(ritStatus != RitStatus)
                {
                    // Turning RIT on first clears the offset so it starts at 0.
                    if(ritStatus && !RitStatus)
                    {
                        ClearRit();
                    }
                    Send(ritStatus ? "RT1;" : "RT0;");
                    RitStatus = ritStatus;
                }
            }
            public override void SetRit(int offsetChange)
            {
                // Enabling RIT here may send RC and zero RitOffSet before the step is added.
                SetRitStatus(true);
                RitOffSet += offsetChange;
                // The step, not the total, is sent as four digits: -20 gives 'RD0020;' and 35
                // gives 'RU0035;'. The local total is not limited here.
                string cmd = offsetChange < 0 ? string.Format("RD{0:0000};", -offsetChange) : string.Format("RU{0:0000};", offsetChange);
                Send(cmd);
            }
            public override void SetTXStatus(bool txStatus)
            {
                Send(txStatus ? "TX1;" : "TX0;");
            }
            public override void SetPhoneDataMode(bool activate)
            {
                if(activate)
                {
                    // The transmit VFO is B when split with A active, or not split with B active;
                    // for example, A active and split gives B.
                    string TXvfo = (IsSplitMode == (ActiveVFO == "A")) ? "B" : "A";
                    string mode = TXvfo == "A" ? VFOAMode : VFOBMode;
                    string cmd;
                    // Keys combine the active VFO, transmit VFO and its mode. Where the two VFOs
                    // differ, VS/FT first make the transmit VFO the selected one so the MD command
                    // applies to it; only USB and LSB are handled.
                    switch(ActiveVFO + TXvfo + mode)
                    {
                        case "AAUSB":
                        case "BBUSB":
                            cmd = "MD0C;";
                            break;
                        case "ABUSB":
                            cmd = "VS1;FT1;MD0C;";
                            break;
                        case "BAUSB":
                            cmd = "VS0;FT0;MD0C;";
                            break;
                        case "AALSB":
                        case "BBLSB":
                            cmd = "MD08;";
                            break;
                        case "ABLSB":
                            cmd = "VS1;FT1;MD08;";
                            break;
                        case "BALSB":
                            cmd = "VS0;FT0;MD08;";
                            break;
                        default:
                            cmd = "";
                            break;
                    }
                    if(cmd != "")
                    {
                        // Records the layout and mode so disabling can restore them.
                        phoneDataVFO = ActiveVFO;
                        phoneDataTxVFO = TXvfo;
                        phoneDataPreviousMode = mode;
                        Send(cmd);
                    }
                    else
                    {
                        // Other modes leave nothing to restore, so a later disable sends nothing.
                        phoneDataPreviousMode = "";
                    }
                }
                else
                {
                    if(phoneDataPreviousMode != "")
                    {
                        string VFOcmd;
                        switch(phoneDataVFO + phoneDataTxVFO)
                        {
                            case "AB":
                                VFOcmd = "VS0;FT1;";
                                break;
                            case "BA":
                                VFOcmd = "VS1;FT0;";
                                break;
                            default:
                                VFOcmd = "";
                                break;
                        }
                        // Restores the mode while the transmit VFO is still selected, then the
                        // original active/transmit layout; same-VFO cases need no VFO command. For
                        // example, after 'ABUSB' it sends 'MD02;VS0;FT1;'.
                        string cmd = ModeCommand(phoneDataPreviousMode) + VFOcmd;
                        Send(cmd);
                        phoneDataPreviousMode = "";
                        phoneDataTxVFO = "";
                        phoneDataVFO = "";
                    }
                }
            }
            public override void RequestDVKPlayerStatus()
            {
                Send("PB;");
            }
            public override bool HasDVK()
            {
                return true;
            }
            public override bool HasDVKrecording(int msgID)
            {
                // Only messages 1 and 2 are offered.
                if(msgID == 1 || msgID == 2)
                    return true;
                else
                    return false;
            }
            public override void PlayVoiceMessage(int msgID)
            {
                // Messages 1 and 2 map to PB7 and PB8; other IDs send nothing.
                switch(msgID)
                {
                    case 1:
                        Send("PB7;");
                        break;
                    case 2:
                        Send("PB8;");
                        break;
                    default:
                        break;
                }
                MessageIsPlaying = true;
            }
            public override void StopPlayingMessage()
            {
                Send("PB0;");
                MessageIsPlaying = false;
            }
            public override void RecordVoiceMessage(int msgID)
            {
                // recordingMsgID, from CATCommon, is set only for messages 1 and 2, and
                // StopRecordingMessage sets it back to 0.
                switch(msgID)
                {
                    case 1:
                        Send("LM01;");
                        recordingMsgID = 1;
                        break;
                    case 2:
                        Send("LM02;");
                        recordingMsgID = 2;
                        break;
                    default:
                        break;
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
            /// All outgoing commands pass through here. Nothing is written when the port is closed
            /// or the command is empty, which is how '' results from ModeCommand and the phone-data
            /// switch are dropped.
            /// </summary>
            private void Send(string command)
            {
                if(_comPort.IsOpen && command != "")
                    _comPort.Write(command);
            }
        }
    }
}
