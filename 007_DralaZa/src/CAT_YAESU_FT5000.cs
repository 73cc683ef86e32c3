/*
 * Drives a radio over a serial port that reports each VFO separately: FA and FB give the
 * frequencies, MD0 and MD1 the modes of A and B, and VS, FT and RT the active VFO, split and RIT.
 * Replies arriving through ReceiveData are cut at each ';' and parsed by Process_rx_buffer into
 * state inherited from CATCommon, while setters write commands through Send. Some setters update
 * that state at once, such as modes and ActiveVFO in SelectVFO; others leave it to a later report.
 * previousMode carries the mode from enabling phone-data mode to disabling it.
 */
using System;
using System.Windows.Forms;

namespace DralaZa
{
    namespace CATTRX
    {
        public class CAT_YAESU_FT5000 : CATCommon
        {
            public static string RadioID = "Yaesu FTDX5000";
            public static bool IsRadioClass = true;

            /// <summary>
            /// Count of received chars not yet consumed; new data is appended at this index.
            /// </summary>
            private int rxBufferOffset = 0;
            /// <summary>
            /// Holds partial replies; once more than 5000 chars are pending, Array.Copy throws and
            /// the catch drops them all.
            /// </summary>
            private char[] rxBuffer = new char[5000];
            /// <summary>
            /// Mode to restore when phone-data mode is turned off; empty means nothing to restore.
            /// </summary>
            private string previousMode = string.Empty;

            public CAT_YAESU_FT5000(COMPort comPort)
            {
                if(comPort != null)
                {
                    Initialization(comPort);
                }
            }

            public CAT_YAESU_FT5000() { }

            /// <summary>
            /// Only subscribes to received data; nothing is sent, so cached state stays at its
            /// defaults until reports are requested and parsed.
            /// </summary>
            public void Initialization(COMPort comPort)
            {
                _comPort = comPort;
                _comPort.DataReceivedEvent += ReceiveData;
            }

            public override void ReceiveData(byte[] rxData)
            {
                try
                {
                    // Appends after the unconsumed chars; then the command ending at each ';'
                    // found from index 0 is consumed in turn, each pass replacing rxBuffer.
                    Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                    rxBufferOffset += rxData.Length;
                    int index = Array.IndexOf(rxBuffer, ';');
                    while(index >= 0)
                    {
                        Process_rx_buffer(0, index);
                        index = Array.IndexOf(rxBuffer, ';');
                    }
                }
                catch(Exception)
                {
                    // Any error drops all buffered input, including partial commands.
                    rxBuffer = new char[5000];
                    rxBufferOffset = 0;
                }
            }
            private void Process_rx_buffer(int cmdPos, int cmdEnd)
            {
                try
                {
                    char[] cmdBuffer = new char[cmdEnd - cmdPos + 1];
                    Array.Copy(rxBuffer, cmdPos, cmdBuffer, 0, cmdEnd - cmdPos + 1);

                    char[] newBuffer = new char[5000];
                    // For 'FT0;RT1;' with offset 8 and cmdEnd 3, the 4 chars 'RT1;' move to the
                    // front and the offset becomes 4.
                    Array.Copy(rxBuffer, cmdEnd + 1, newBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                    rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                    rxBuffer = newBuffer;
                    if(rxBufferOffset < 0)
                    {
                        rxBufferOffset = 0;
                    }

                    // Every complete command, with its ';', goes to RaiseCommandEvent before
                    // parsing.
                    RaiseCommandEvent(new string(cmdBuffer));
                    string cmdString = new string(cmdBuffer).Replace(";", "");
                    if(cmdString.Length < 3)
                    {
                        return;
                    }
                    string cmdType = cmdString.Substring(0, 2);
                    switch(cmdType)
                    {
                        case "FA":
                            // Everything after 'FA' is the frequency: '00014025000' gives 14025
                            // after the division, matching the multiplication by 1000 in
                            // SetVFOAFrequency. Non-numeric text leaves the cache unchanged.
                            if(double.TryParse(cmdString.Substring(2), out double frequencyA))
                            {
                                VFOAFrequency = frequencyA / 1000;
                            }
                            break;
                        case "FB":
                            if(double.TryParse(cmdString.Substring(2), out double frequencyB))
                            {
                                VFOBFrequency = frequencyB / 1000;
                            }
                            break;
                        case "FT":
                            // Only FT0 means no split; FT1 and any other value count as split.
                            IsSplitMode = cmdString == "FT0" ? false : true;
                            break;
                        case "RT":
                            RitStatus = cmdString == "RT0" ? false : true;
                            break;
                        case "VS":
                            ActiveVFO = cmdString == "VS0" ? "A" : "B";
                            break;
                        case "PB":
                            // Playback counts as off only for exactly 'PB00'; any other value
                            // reads as playing.
                            MessageIsPlaying = cmdString == "PB00" ? false : true;
                            break;
                        case "MD":
                            string mode;
                            // For 'MD02', char 2 is the VFO digit ('0' for A, anything else for B)
                            // and the rest is the mode char. A bare 'MD0' has nothing after the
                            // digit and matches no mode, so nothing is stored.
                            switch(cmdString.Substring(3))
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
                                case "B":
                                    mode = "FM";
                                    break;
                                case "5":
                                    mode = "AM";
                                    break;
                                case "7":
                                    mode = "CWR";
                                    break;
                                default:
                                    mode = string.Empty;
                                    break;
                            }
                            if(mode != string.Empty)
                            {
                                if(cmdString.Substring(2, 1) == "0")
                                {
                                    VFOAMode = mode;
                                }
                                else
                                {
                                    VFOBMode = mode;
                                }
                            }
                            break;
                        default:
                            break;
                    }

                }
                catch(Exception)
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
                Send("MD0;");
            }
            public override void RequestVFOBMode()
            {
                Send("MD1;");
            }
            public override void RequestSplitStatus()
            {
                Send("FT;");
            }
            public override void RequestRitStatus()
            {
                Send("RT;");
            }
            public override void RequestVFOSelection()
            {
                Send("VS;");
            }
            public override void SetVFOAFrequency(double frequency)
            {
                // Clears the radio's RIT before retuning the active VFO while an offset is held.
                // VFOAFrequency is not set here; it changes when an FA report is parsed.
                if(ActiveVFO == "A" && RitOffSet != 0)
                {
                    ClearRit();
                }
                // 14025.5 becomes 'FA14025500;'.
                Send("FA" + string.Format("{0:00000000};", frequency * 1000));
            }
            public override void SetVFOBFrequency(double frequency)
            {
                if(ActiveVFO == "B" && RitOffSet != 0)
                {
                    ClearRit();
                }
                Send("FB" + string.Format("{0:00000000};", frequency * 1000));
            }
            public override bool HasReverseCW()
            {
                return true;
            }
            /// <summary>
            /// Returns only the mode digit plus ';', which callers prefix with MD0 or MD1: USB
            /// gives '2;', and SetVFOBMode then sends 'MD12;'.
            /// </summary>
            private string ModeString(string mode)
            {
                string result;
                switch(mode)
                {
                    case "LSB":
                        result = "1;";
                        break;
                    case "USB":
                        result = "2;";
                        break;
                    case "CW":
                        result = "3;";
                        break;
                    case "CWR":
                        result = "7;";
                        break;
                    case "FM":
                        result = "4;";
                        break;
                    case "AM":
                        result = "5;";
                        break;
                    case "RTTY":
                        result = "6;";
                        break;
                    default:
                        result = string.Empty;
                        break;
                }
                return result;
            }
            public override void SetVFOAMode(string mode)
            {
                // The cache takes the new name even when it has no command, so an unknown name is
                // stored but not sent.
                VFOAMode = mode;
                string cmd = ModeString(mode);
                if(cmd != string.Empty)
                {
                    Send("MD0" + cmd);
                }
            }
            public override void SetVFOBMode(string mode)
            {
                VFOBMode = mode;
                string cmd = ModeString(mode);
                if(cmd != string.Empty)
                {
                    Send("MD1" + cmd);
                }
            }
            public override void SelectVFO(string vfo)
            {
                // ActiveVFO is set locally right after, without waiting for a VS report, and a
                // held RIT offset is cleared only on a real change.
                Send(vfo == "A" ? "VS0;" : "VS1;");
                if(vfo != ActiveVFO && RitOffSet != 0)
                {
                    ClearRit();
                }
                ActiveVFO = vfo;
            }
            public override void SetSplitMode(bool splitStatus)
            {
                // Sends FT3 for split and FT2 for no split, values that differ from the FT0 the
                // parser reads as no split.
                Send(splitStatus == true ? "FT3;" : "FT2;");
            }
            public override void SetSubRxStatus(bool subRxStatus)
            {
                SubRxStatus = subRxStatus;
                // The cache is set first, then FR2 is sent when SubRxStatus is true and FR0
                // otherwise.
                Send(SubRxStatus == true ? "FR2;" : "FR0;");
            }
            public override void ClearRit()
            {
                RitOffSet = 0;
                Send("RC;");
            }
            public override void SetRitStatus(bool ritStatus)
            {
                // Only sends RT1/RT0; RitStatus changes when an RT report is parsed.
                Send(ritStatus ? "RT1;" : "RT0;");
            }
            public override void SetRit(int offsetChange)
            {
                // The local total is clamped to ±9999, but the step sent is the unclamped change:
                // 9990 plus 20 stores 9999 and still sends 'RU0020;'.
                RitOffSet += offsetChange;
                if(RitOffSet > 9999)
                {
                    RitOffSet = 9999;
                }
                if(RitOffSet < -9999)
                {
                    RitOffSet = -9999;
                }
                // RT1 goes out before the step whenever the cached RitStatus is false.
                if(!RitStatus)
                {
                    SetRitStatus(true);
                }
                if(offsetChange < 0)
                {
                    Send(string.Format("RD{0:0000};", -offsetChange));
                }
                else
                {
                    Send(string.Format("RU{0:0000};", offsetChange));
                }
            }
            public override void SetTXStatus(bool txStatus)
            {
                // Keying uses MX1/MX0 on this radio.
                Send(txStatus ? "MX1;" : "MX0;");
            }
            public override void SetPhoneDataMode(bool activate)
            {
                // The transmit VFO is B in split and A otherwise, and its cached mode picks the
                // data-mode command; for example, split with USB on B sends 'MD1C;'. Only USB, LSB
                // and FM are handled.
                string VFO = IsSplitMode ? "B" : "A";
                string mode = IsSplitMode ? VFOBMode : VFOAMode;
                if(activate)
                {
                    // Cleared first so an unsupported mode leaves nothing to restore.
                    previousMode = string.Empty;
                    string cmd;
                    switch(VFO + mode)
                    {
                        case "AUSB":
                            cmd = "MD0C;";
                            break;
                        case "BUSB":
                            cmd = "MD1C;";
                            break;
                        case "ALSB":
                            cmd = "MD08;";
                            break;
                        case "BLSB":
                            cmd = "MD18;";
                            break;
                        case "AFM":
                            cmd = "MD0A;";
                            break;
                        case "BFM":
                            cmd = "MD1A;";
                            break;
                        default:
                            cmd = string.Empty;
                            break;
                    }
                    if(cmd != string.Empty)
                    {
                        previousMode = mode;
                        Send(cmd);
                    }
                }
                else
                {
                    // Restores through the mode setters, choosing the VFO from IsSplitMode at
                    // disable time; for example, 'USB' restored on A sends 'MD02;'.
                    if(previousMode != string.Empty)
                    {
                        if(IsSplitMode)
                        {
                            SetVFOBMode(previousMode);
                        }
                        else
                        {
                            SetVFOAMode(previousMode);
                        }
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
                // IDs 1 to 5 become 'PB01;' to 'PB05;'; other IDs send nothing.
                if(msgID > 0 && msgID < 6)
                {
                    Send(string.Format("PB0{0};", msgID));
                }
                MessageIsPlaying = true;
            }
            public override void StopPlayingMessage()
            {
                MessageIsPlaying = false;
                Send("PB00;");
            }
            public override void RequestDVKPlayerStatus()
            {
                // Status is queried with 'PB0;', and a reply of exactly 'PB00' reads as not
                // playing.
                Send("PB0;");
            }
            public override bool HasDVKrecording(int msgID)
            {
                return msgID > 0 && msgID < 6;
            }
            public override void RecordVoiceMessage(int msgID)
            {
                if(msgID > 0 && msgID < 6)
                {
                    recordingMsgID = msgID;
                    // Message 3 sends 'LM03;'; out-of-range IDs leave recordingMsgID as it was.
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
                // The only path to the port for this class; it skips a closed port and empty
                // commands, such as an unknown mode from ModeString.
                if(_comPort.IsOpen && command != string.Empty)
                    _comPort.Write(command);
            }
        }
    }
}
