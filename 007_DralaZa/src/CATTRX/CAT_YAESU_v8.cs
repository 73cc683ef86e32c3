/*
 * Drives a Yaesu radio over a serial CAT link, where commands and replies are ';'-terminated
 * strings. Initialization must run first to hook ReceiveData to the port. ReceiveData collects
 * bytes, and process_rx_buffer takes complete commands off the front of the buffer and updates the
 * cached frequency, mode, split, active VFO, RIT and TX state. Both VFOs always share one mode.
 * Outgoing commands are written directly to the port only while it is open, and unsolicited
 * replies are not relied on, so state is refreshed through the Request methods.
 */
using System;
using Utilities;

namespace DralaZa.CATTRX
{
    public class CAT_YAESU_v8 : CATCommon
    {
        public static bool IsRadioClass;

        const char _endSign = ';';

        /// <summary>
        /// Unprocessed received characters start at index 0; _rxBufferOffset counts them.
        /// </summary>
        private char[] _rxBuffer = new char[5000];
        private int _rxBufferOffset = 0;
        /// <summary>
        /// Number of consecutive TX-off replies needed while a voice message plays before playback
        /// counts as finished.
        /// </summary>
        private const int TXoffCountdown = 2;
        private int countTXoff;

        /// <summary>
        /// Mode that was in use before SetPhoneDataMode switched to a data mode; empty when there
        /// is nothing to restore.
        /// </summary>
        private string previousMode = string.Empty;

        public CAT_YAESU_v8() { }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
            countTXoff = TXoffCountdown;
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Overflowing the 5000-char buffer makes Array.Copy throw, and the catch then
                // drops all pending data.
                Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.Length);
                _rxBufferOffset += rxData.Length;
                int _cmdEnd = Array.IndexOf(_rxBuffer, _endSign);
                // Each pass removes one command from the front of the buffer. After a parse error
                // the buffer is replaced by an empty one, so the next search finds no ';' and the
                // loop ends.
                while (_cmdEnd >= 0)
                {
                    process_rx_buffer(0, _cmdEnd);
                    _cmdEnd = Array.IndexOf(_rxBuffer, _endSign);
                }
            }
            catch
            {
                _rxBuffer = new char[5000];
                _rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Called with _cmdPos 0 only. It moves the command ending at _cmdEnd out of the buffer and
        /// shifts the rest to the front of a fresh array. Example: "FA14025000;TX0" (offset 14)
        /// with _cmdEnd 10 leaves "TX0" and offset 3. It then raises the raw command and parses it.
        /// </summary>
        private void process_rx_buffer(int _cmdPos, int _cmdEnd)
        {
            try
            {
                char[] cmd = new char[_cmdEnd - _cmdPos + 1];
                Array.Copy(_rxBuffer, _cmdPos, cmd, 0, _cmdEnd - _cmdPos + 1);

                char[] _tmp = new char[5000];
                Array.Copy(_rxBuffer, _cmdEnd + 1, _tmp, 0, _rxBufferOffset - (_cmdEnd - _cmdPos + 1));
                _rxBufferOffset = _rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
                _rxBuffer = _tmp;
                if (_rxBufferOffset < 0) _rxBufferOffset = 0;

                // raise event
                RaiseCommandEvent(new string(cmd));

                // remove command end sign
                string fullCmdStr = new string(cmd).Replace(";", "");
                double _tmpDouble;
                int _tmpInt = -1;

                // A two-character or shorter reply is only raised as an event.
                if (fullCmdStr.Length <= 2) return;

                switch (fullCmdStr.Substring(0, 2))
                {
                    case "FA": // Frequency A
                        // Digits after the prefix are divided by 1000: "FA14025000" gives 14025. A
                        // zero or unparseable value is ignored.
                        double.TryParse(fullCmdStr.Substring(2), out _tmpDouble);      // Frequency format: ***1111111.111 
                        if (_tmpDouble == 0) break;
                        VFOAFrequency = _tmpDouble / 1000;
                        break;

                    case "FB": // Frequency B
                        double.TryParse(fullCmdStr.Substring(2), out _tmpDouble);      // Frequency format: ***1111111.111 
                        if (_tmpDouble == 0) break;
                        VFOBFrequency = _tmpDouble / 1000;
                        break;

                    case "FT": // Split Status
                        // The reply is read relative to the active VFO. With A active, "FT0" means
                        // no split; with B active, "FT1" means no split, so "FT1" with B active
                        // gives IsSplitMode false.
                        string notSplit = ActiveVFO == "A" ? "0" : "1"; // answer =0 -> split off  =1 split on
                        IsSplitMode = (fullCmdStr.Substring(2, 1) != notSplit);
                        break;

                    case "VS": // Active VFO
                        // A value of 0 selects VFO A and any other parsed value selects B.
                        int.TryParse(fullCmdStr.Substring(2), out _tmpInt);
                        if (_tmpInt == -1) break;
                        ActiveVFO = (_tmpInt == 0 ? "A" : "B");
                        break;

                    case "RT": // RIT Status
                        RitStatus = (fullCmdStr.Substring(0, 3) == "RT1");
                        break;

                    case "TX": // TX Status
                        TXStatus = (fullCmdStr.Substring(0, 3) != "TX0");
                        // During voice playback, each TX-on reply resets the countdown and each
                        // TX-off reply lowers it. With TXoffCountdown 2, the first "TX0" takes it
                        // to 1 and the second ends playback and resets it to 2.
                        if (MessageIsPlaying == true)
                        {
                            if (TXStatus == true) countTXoff = TXoffCountdown;
                            else if (countTXoff > 1) countTXoff -= 1;
                            else
                            {
                                MessageIsPlaying = false;
                                countTXoff = TXoffCountdown;
                            }
                        }
                        break;
                    case "MD": // Operation mode 
                        // Char 3 onward is the mode code, so "MD02" gives USB and codes 3 and 7
                        // both give CW.
                        string _modeFromRig = fullCmdStr.Substring(3);
                        string _mode1 = string.Empty;
                        switch (_modeFromRig)
                        {
                            case "1":
                                _mode1 = "LSB";
                                break;
                            case "2":
                                _mode1 = "USB";
                                break;
                            case "3":
                            case "7":
                                _mode1 = "CW";
                                break;
                            case "4":
                                _mode1 = "FM";
                                break;
                            case "5":
                                _mode1 = "AM";
                                break;
                            case "6":
                                _mode1 = "RTTY";
                                break;
                        }
                        // Both VFOs take the same mode. An unknown code sets both to an empty
                        // string.
                        VFOAMode = _mode1;
                        VFOBMode = _mode1;
                        break;
                }
            }
            catch
            {
                _rxBuffer = new char[5000];
                _rxBufferOffset = 0;
            }
        }

        // -=-=-=-=-=  send data methods  -=-=-=-=-=

        public override void RequestVFOAFrequency()
        {
            if (_comPort.IsOpen) _comPort.Write("FA;");
        }

        public override void RequestVFOBFrequency()
        {
            if (_comPort.IsOpen) _comPort.Write("FB;");
        }

        public override void RequestVFOAMode()
        {
            if (_comPort.IsOpen) _comPort.Write("MD0;");
        }

        public override void RequestVFOSelection()
        {
            if (_comPort.IsOpen) _comPort.Write("VS;");
        }

        public override void RequestSplitStatus()
        {
            if (_comPort.IsOpen) _comPort.Write("FT;");
        }

        public override void RequestRitStatus()
        {
            if (_comPort.IsOpen) _comPort.Write("RT;");
        }

        public override void SetVFOAFrequency(double _frequency)
        {
            // RIT is cleared whenever the tuned VFO is the active one, even at a zero offset.
            // 14025 is sent as "FA14025000;".
            if (ActiveVFO == "A") ClearRit();
            string cmd = "FA" + (_frequency * 1000).ToString("00000000") + ";";
            if (_comPort.IsOpen) _comPort.Write(cmd);
        }

        public override void SetVFOBFrequency(double _frequency)
        {

            if (ActiveVFO == "B") ClearRit();
            string cmd = "FB" + (_frequency * 1000).ToString("00000000") + ";";
            if (_comPort.IsOpen) _comPort.Write(cmd);
        }

        public override void SetVFOAMode(string _mode)
        {
            VFOAMode = _mode;
            VFOBMode = _mode; // FTdx no sub receiver
            string cmd;
            switch (_mode)
            {
                case "LSB":
                    cmd = "MD01;"; break;
                case "USB":
                    cmd = "MD02;"; break;
                case "CW":
                    cmd = "MD03;"; break;
                case "FM":
                    cmd = "MD04;"; break;
                case "AM":
                    cmd = "MD05;"; break;
                case "RTTY":
                    cmd = "MD06;"; break;
                default:
                    return;
            }
            if (_comPort.IsOpen) _comPort.Write(cmd);
        }

        public override void SetVFOBMode(string _mode)
        {
            SetVFOAMode(_mode);
        }

        /// <summary>
        /// RIT is cleared before switching VFOs. The VS command is sent together with the matching
        /// FT command in one write.
        /// </summary>
        public override void SelectVFO(string _vfo)
        {
            ClearRit(); // before changing VFOs, RIT must be cleared (it has no procedural effect on the RIT's ON/OFF status)
            if (_comPort.IsOpen) _comPort.Write(_vfo == "A" ? "VS0;FT2;" : "VS1;FT3;");
            // the FT2 or FT3 must be sent, because the radio doesn't send unsolicited responses of the ActiveVFO (FT;) automaticly
        }

        /// <summary>
        /// Trace: split on with A active sends "FT3;", split on with B active sends "FT2;", split
        /// off with A active sends "FT2;", and split off with B active sends "FT3;".
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            // must not try to set VFO as split active with same radio active VFO
            if (_comPort.IsOpen) _comPort.Write((splitStatus != (ActiveVFO == "A")) ? "FT2;" : "FT3;");
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            if (_comPort.IsOpen) _comPort.Write("RC;");
        }

        public override void SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            if (_comPort.IsOpen) _comPort.Write(ritStatus ? "RT1;" : "RT0;");
        }

        /// <summary>
        /// The cached offset adds up each step and is held within ±9999, but the command always
        /// carries the raw step in four digits. For example +10 sends "RU0010;" and -25 sends
        /// "RD0025;".
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            RitOffSet += offsetChange;
             
            if (RitStatus == false) SetRitStatus(true);

            if (RitOffSet >= 9999) RitOffSet = 9999;
            if (RitOffSet <= -9999) RitOffSet = -9999;

            string cmd;
            if (offsetChange < 0) cmd = String.Format("RD{0};", (-offsetChange).ToString("0000"));
            else cmd = String.Format("RU{0};", offsetChange.ToString("0000"));

            if (_comPort.IsOpen) _comPort.Write(cmd);
        }

        public override void SetTXStatus(bool txStatus)
        {
            // TX is keyed with MX1 and released with MX0.
            if (_comPort.IsOpen) _comPort.Write(txStatus ? "MX1;" : "MX0;");
        }

        public override void SetPhoneDataMode(bool isOn)
        {
            // Switching on works only from USB or LSB. The previous mode is remembered only if a
            // command was actually written, and any other mode sends nothing and leaves nothing to
            // restore.
            if (isOn)
            {
                string newMode = string.Empty;
                previousMode = string.Empty;
                if (VFOAMode == "USB") newMode = "MD0C;";
                else if (VFOAMode == "LSB") newMode = "MD08;";

                if (_comPort.IsOpen && newMode != string.Empty)
                {
                    previousMode = VFOAMode;
                    _comPort.Write(newMode);
                }
            }
            else
            {
                // Switching off restores the saved mode through SetVFOAMode, which sets both VFOs
                // and sends the MD command, and then forgets it.
                if (previousMode!=string.Empty)
                {
                    SetVFOAMode(previousMode);
                    previousMode = string.Empty;
                }
            }
        }

        public override bool HasDVK() { return true; }

        /// <summary>
        /// MessageIsPlaying is set even for an ID outside 1 to 5, which sends nothing. ID 3 sends
        /// "PB03;". Playback is later reported finished by the TX countdown in process_rx_buffer.
        /// </summary>
        public override void PlayVoiceMessage(int msgID) // PB025;
        {
            MessageIsPlaying = true;
            if (msgID >= 1 && msgID <= 5)
            {
                if (_comPort.IsOpen) _comPort.Write("PB0" + msgID.ToString() + ";");
            }
        }

        public override void StopPlayingMessage() // PB020; 
        {
            MessageIsPlaying = false;
            if (_comPort.IsOpen) _comPort.Write("PB00;");
        }

        /// <summary>
        /// The TX reply to this request drives the countdown that clears MessageIsPlaying.
        /// </summary>
        public override void RequestDVKPlayerStatus() // TX status determines if msg is playing or not
        {
            if (_comPort.IsOpen) _comPort.Write("TX;");
        }

        public override void SendCustomCommand(string chars)
        {
            if (_comPort.IsOpen) _comPort.Write(chars);
        }
    }
}
