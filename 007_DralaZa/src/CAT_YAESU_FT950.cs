/*
 * Drives a radio over a serial port on which a single mode is tracked for both VFOs and the active
 * VFO is selected and read with FR. Replies arriving through ReceiveData are cut at each ';' and
 * parsed by Process_rx_buffer into state inherited from CATCommon, while requests and setters
 * write directly to _comPort, each guarded by IsOpen. FT and RT replies are read relative to
 * ActiveVFO, so their result depends on an earlier FR report having set it. previousMode carries
 * VFO A's mode from enabling phone-data mode to disabling it.
 */
using System;
using System.Windows.Forms;

namespace DralaZa
{
    namespace CATTRX
    {
        public class CAT_YAESU_FT950 : CATCommon
        {
            public static string RadioID = "Yaesu FT-950";
            public static bool IsRadioClass = true;

            private const char _endSign = ';';
            /// <summary>
            /// Count of received chars not yet consumed; new data is appended at this index.
            /// </summary>
            private int _rxBufferOffset = 0;
            /// <summary>
            /// Holds partial replies; once more than 5000 chars are pending, Array.Copy throws and
            /// the catch discards them.
            /// </summary>
            private char[] _rxBuffer = new char[5000];
            /// <summary>
            /// VFO A's mode before phone-data mode was enabled; empty means nothing to restore.
            /// </summary>
            private string previousMode = string.Empty;

            public CAT_YAESU_FT950(COMPort comPort)
            {
                if(comPort != null)
                {
                    Initialization(comPort);
                }
            }

            public CAT_YAESU_FT950() { }

            /// <summary>
            /// Only subscribes to received data; no startup commands are sent.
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
                    // Appends after the unconsumed chars; for example, 'FR4;' at offset 0 fills
                    // slots 0 to 3 and sets the offset to 4.
                    Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.Length);
                    _rxBufferOffset += rxData.Length;
                    // Unused slots hold '\0', so only real terminators match; each pass consumes
                    // the first command and replaces _rxBuffer, so the search restarts at index 0.
                    int index = Array.IndexOf(_rxBuffer, ';');
                    while(index >= 0)
                    {
                        Process_rx_buffer(0, index);
                        index = Array.IndexOf(_rxBuffer, ';');
                    }
                }
                catch(Exception)
                {
                    // Any error drops all buffered input.
                    _rxBuffer = new char[5000];
                    _rxBufferOffset = 0;
                }
            }
            private void Process_rx_buffer(int _cmdPos, int _cmdEnd)
            {
                try
                {
                    char[] cmdBuffer = new char[_cmdEnd - _cmdPos + 1];
                    Array.Copy(_rxBuffer, _cmdPos, cmdBuffer, 0, _cmdEnd - _cmdPos + 1);

                    char[] newBuffer = new char[5000];
                    // For 'FT0;RT1;' with offset 8 and end 3, the 4 chars 'RT1;' move to the front
                    // and the offset becomes 4.
                    Array.Copy(_rxBuffer, _cmdEnd + 1, newBuffer, 0, _rxBufferOffset - (_cmdEnd - _cmdPos + 1));
                    _rxBufferOffset = _rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
                    _rxBuffer = newBuffer;
                    if(_rxBufferOffset < 0)
                    {
                        _rxBufferOffset = 0;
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
                    string mode;
                    switch(cmdType)
                    {
                        case "FA":
                            // Everything after the two letters is the frequency: '00014025000'
                            // gives 14025, matching the multiplication by 1000 in the setters.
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
                            // The reply is compared with the FT value matching the active VFO:
                            // with A active only 'FT0' means no split, and with B active only
                            // 'FT1'.
                            IsSplitMode = cmdString == (ActiveVFO == "A" ? "FT0" : "FT1") ? false : true;
                            break;
                        case "FR":
                            // FR values 0 and 1 mean A, 4 and 5 mean B; any other value leaves
                            // ActiveVFO unchanged.
                            switch(cmdString.Substring(2))
                            {
                                case "0":
                                case "1":
                                    ActiveVFO = "A";
                                    break;
                                case "4":
                                case "5":
                                    ActiveVFO = "B";
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case "RT":
                            // Only the first three chars are checked, and RIT counts as on only
                            // while A is active.
                            RitStatus = cmdString.Substring(0, 3) == "RT1" && ActiveVFO == "A" ? true : false;
                            break;
                        case "PB":
                            MessageIsPlaying = cmdString == "PB00" ? false : true;
                            break;
                        case "MD":
                            mode = string.Empty;
                            // The mode char follows 'MD0'; with no default case, an unmatched char
                            // leaves mode empty. A match is stored as the mode of both VFOs.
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
                                case "7":
                                    mode = "CWR";
                                    break;
                                case "4":
                                    mode = "FM";
                                    break;
                                case "5":
                                    mode = "AM";
                                    break;
                            }
                            if(mode != string.Empty)
                            {
                                VFOAMode = mode;
                                VFOBMode = mode;
                            }
                            break;
                        default:
                            break;
                    }
                }
                catch(Exception)
                {
                    _rxBuffer = new char[5000];
                    _rxBufferOffset = 0;
                }
            }
            public override void RequestVFOAFrequency()
            {
                if(_comPort.IsOpen)
                    _comPort.Write("FA;");
            }
            public override void RequestVFOBFrequency()
            {
                if(_comPort.IsOpen)
                    _comPort.Write("FB;");
            }
            public override void RequestVFOAMode()
            {
                if(_comPort.IsOpen)
                    _comPort.Write("MD0;");
            }
            /// <summary>
            /// The active VFO is read with FR, and the reply is handled by the FR case.
            /// </summary>
            public override void RequestVFOSelection()
            {
                if(_comPort.IsOpen)
                    _comPort.Write("FR;");
            }
            public override void RequestSplitStatus()
            {
                if(_comPort.IsOpen)
                    _comPort.Write("FT;");
            }
            public override void RequestRitStatus()
            {
                if(_comPort.IsOpen)
                    _comPort.Write("RT;");
            }
            public override void SetVFOAFrequency(double _frequency)
            {
                // The cache is set before the write; 14025.5 gives 'FA14025500;'.
                VFOAFrequency = _frequency;
                string cmd = "FA" + ((1000 * _frequency).ToString("00000000") + ";");
                // When A is not active, the write is wrapped in 'VS0;...VS1;'.
                if(ActiveVFO != "A")
                {
                    cmd = "VS0;" + cmd + "VS1;";
                }

                if(_comPort.IsOpen)
                    _comPort.Write(cmd);
            }
            public override void SetVFOBFrequency(double _frequency)
            {
                VFOBFrequency = _frequency;
                string cmd = "FB" + ((1000 * _frequency).ToString("00000000") + ";");
                if(ActiveVFO != "B")
                {
                    cmd = "VS1;" + cmd + "VS0;";
                }

                if(_comPort.IsOpen)
                    _comPort.Write(cmd);
            }
            public override bool HasReverseCW()
            {
                return true;
            }
            public override void SetVFOAMode(string _mode)
            {
                // Both cached modes take the new name before the switch, so an unknown name is
                // cached even though the default case returns without writing.
                VFOAMode = _mode;
                VFOBMode = _mode;
                string cmd;
                switch(_mode)
                {
                    case "LSB":
                        cmd = "MD01;";
                        break;
                    case "USB":
                        cmd = "MD02;";
                        break;
                    case "CW":
                        cmd = "MD03;";
                        break;
                    case "CWR":
                        cmd = "MD07;";
                        break;
                    case "FM":
                        cmd = "MD04;";
                        break;
                    case "AM":
                        cmd = "MD05;";
                        break;
                    case "RTTY":
                        cmd = "MD06;";
                        break;
                    default:
                        return;
                }
                if(_comPort.IsOpen)
                    _comPort.Write(cmd);
            }
            public override void SetVFOBMode(string _mode)
            {
                // Shares VFO A's handling, so a B mode change also goes out as MD0 and sets both
                // caches.
                SetVFOAMode(_mode);
            }
            public override void SelectVFO(string _vfo)
            {
                // Any value other than 'B' selects with FR0. RIT is then cleared on every call,
                // even without a change, and ActiveVFO waits for an FR report.
                if(_comPort.IsOpen)
                    _comPort.Write(_vfo == "B" ? "FR4;" : "FR0;");
                ClearRit();
            }
            public override void SetSplitMode(bool splitStatus)
            {
                // FT3 is sent when the requested split matches A being active, otherwise FT2: A
                // active with split gives FT3, and B active with split gives FT2.
                if(_comPort.IsOpen)
                    _comPort.Write(splitStatus == (ActiveVFO == "A") ? "FT3;" : "FT2;");
            }
            public override void ClearRit()
            {
                RitOffSet = 0;
                if(_comPort.IsOpen)
                    _comPort.Write("RC;");
            }
            public override void SetRitStatus(bool ritStatus)
            {
                if(_comPort.IsOpen)
                    _comPort.Write(ritStatus ? "RT1;" : "RT0;");
            }
            public override void SetRit(int offsetChange)
            {
                // The change is added, RT1 is sent if the cached RitStatus is false, then the
                // total is clamped to ±9999. The step written is its absolute value in four
                // digits, so -35 gives 'RD0035;'.
                RitOffSet += offsetChange;
                if(!RitStatus)
                    SetRitStatus(true);
                if(RitOffSet >= 9999)
                    RitOffSet = 9999;
                if(RitOffSet <= -9999)
                    RitOffSet = -9999;

                if(_comPort.IsOpen)
                    _comPort.Write((offsetChange < 0 ? "RD" : "RU") + Math.Abs(offsetChange).ToString("0000") + ";");
            }
            public override void SetTXStatus(bool txStatus)
            {
                if(_comPort.IsOpen)
                {
                    _comPort.Write(txStatus ? "TX1;" : "TX0;");
                }
            }
            public override void SetPhoneDataMode(bool isOn)
            {
                if(isOn)
                {
                    // Only VFO A's mode is considered: USB, LSB and FM map to data commands, and
                    // previousMode is set only when the command is actually written.
                    string cmd = string.Empty;
                    previousMode = string.Empty;
                    if(VFOAMode == "USB")
                        cmd = "MD0C;";
                    else if(VFOAMode == "LSB")
                        cmd = "MD08;";
                    else if(VFOAMode == "FM")
                        cmd = "MD0A;";

                    if(_comPort.IsOpen && (cmd != string.Empty))
                    {
                        previousMode = VFOAMode;
                        _comPort.Write(cmd);
                    }
                }
                else
                {
                    if(previousMode != string.Empty)
                    {
                        // SetVFOAMode writes the old mode and sets both cached modes to it.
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
                // IDs 1 to 5 become 'PB01;' to 'PB05;'.
                if(_comPort.IsOpen && (msgID > 0 && msgID < 6))
                {
                    _comPort.Write("PB" + msgID.ToString("00") + ";");
                }
                MessageIsPlaying = true;
            }
            /// <summary>
            /// A reply of exactly 'PB00' reads as stopped.
            /// </summary>
            public override void RequestDVKPlayerStatus()
            {
                if(_comPort.IsOpen)
                {
                    _comPort.Write("PB0;");
                }
            }
            public override void StopPlayingMessage()
            {
                MessageIsPlaying = false;
                // TX0 is sent with PB00, so stopping playback also ends transmit.
                if(_comPort.IsOpen)
                    _comPort.Write("TX0;PB00;");
            }
            public override void SendCustomCommand(string chars)
            {
                // Written as given; the caller supplies any ';' terminators.
                if(_comPort.IsOpen)
                    _comPort.Write(chars);
            }
        }
    }
}
