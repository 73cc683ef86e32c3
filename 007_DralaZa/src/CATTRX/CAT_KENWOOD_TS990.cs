/*
 * Drives a Kenwood TS-990S over a serial port, or over TCP when the port is named "TCP" and a user
 * name and password are configured. Initialization must run before anything else: it hooks
 * ReceiveData to the port and decides between the serial and TCP modes. Replies are split at ';'
 * into single commands, which update the cached VFO, mode, split, RIT and voice-message state.
 * Outgoing requests and settings all go through Send. On TCP, sending stays blocked until the
 * radio reports a connection (##CN1), LogOn answers it, and the radio accepts the login (##ID1).
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using Utilities;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS990 : CATCommon
    {
        public static string RadioID = "Kenwood TS-990S";
        public static bool IsRadioClass = true;

        private string userName = string.Empty;
        private string password = string.Empty;

        /// <summary>
        /// Every CAT command and reply ends with this character.
        /// </summary>
        const char _endSign = ';';

        /// <summary>
        /// Serial receive buffer: unprocessed characters sit at the front, and _rxBufferOffset is
        /// how many of them there are.
        /// </summary>
        private char[] _rxBuffer = new char[5000];
        private int _rxBufferOffset = 0;

        /// <summary>
        /// Passed as the allow flag to Send; on TCP it stays false until the radio confirms the
        /// login with ##ID1.
        /// </summary>
        private bool allowSending;
        private bool tcpConnection;
        /// <summary>
        /// Number of the last voice message started, which StopPlayingMessage needs to build its
        /// stop command; 0 until one is played.
        /// </summary>
        private int playingMessage;

        public CAT_KENWOOD_TS990() { }

        public CAT_KENWOOD_TS990(COMPort comPort)
        {
            if (comPort != null)
            {
                Initialization(comPort);
            }
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;

            // set default
            ActiveVFO = "A";

            // Both credentials must be non-empty for TCP mode; otherwise even a "TCP" port is
            // handled like a serial port and sending is allowed at once.
            userName = getConfigValue("UserName", string.Empty);
            password = getConfigValue("Password", string.Empty);
            tcpConnection = _comPort.PortName == "TCP" && userName != string.Empty && password != string.Empty;
            allowSending = !tcpConnection;
        }

        // -=-=-=-=-=  receive data methods  -=-=-=-=-=

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // On TCP each received packet is decoded as UTF-16, and every piece before a ';'
                // is handled on its own without the ';'. Text after the last ';' is not kept for
                // the next packet.
                if (tcpConnection)
                {
                    // process buffer like on TCP
                    string cmds = new UnicodeEncoding().GetString(rxData);
                    if (cmds == string.Empty) return;
                    int pos = 0;
                    int sign = cmds.IndexOf(_endSign, pos);
                    while (sign != -1)
                    {
                        process_rx_string(cmds.Substring(pos, sign - pos));
                        pos = sign + 1;
                        if (pos >= cmds.Length) break;
                        sign = cmds.IndexOf(_endSign, pos);
                    }
                }
                else
                {
                    // process buffer like on RS232 COM
                    Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.Length);
                    _rxBufferOffset += rxData.Length;
                    // Example: pending "FA00014025000;FB" (offset 16) gives _cmdEnd 13; the 14
                    // chars up to and including ';' are processed, and "FB" is moved to a fresh
                    // buffer with offset 2.
                    int _cmdEnd = Array.IndexOf(_rxBuffer, _endSign);
                    while (_cmdEnd >= 0)
                    {
                        char[] cmd = new char[_cmdEnd + 1];
                        Array.Copy(_rxBuffer, 0, cmd, 0, _cmdEnd + 1);

                        // A fresh array is used so that nothing beyond the new offset is left
                        // over, which keeps the next IndexOf from finding an old ';'.
                        char[] _tmp = new char[5000];
                        Array.Copy(_rxBuffer, _cmdEnd + 1, _tmp, 0, _rxBufferOffset - (_cmdEnd + 1));
                        _rxBufferOffset = _rxBufferOffset - (_cmdEnd + 1);
                        _rxBuffer = _tmp;
                        if (_rxBufferOffset < 0) _rxBufferOffset = 0;
                        process_rx_string(new string(cmd));

                        _cmdEnd = Array.IndexOf(_rxBuffer, _endSign);
                    }
                }
            }
            catch
            {
                // Any exception, from a buffer overflow or from parsing a short reply in
                // process_rx_string, throws away all pending data so that reception can start
                // again clean.
                _rxBuffer = new char[5000];
                _rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Receives one command, with its ';' on serial and without it on TCP. The raw text is
        /// raised as an event, and known two-letter prefixes are then parsed into the cached radio
        /// state. A reply too short for its Substring calls throws to ReceiveData's catch.
        /// </summary>
        private void process_rx_string(string catCommandString)
        {
            // raise event
            RaiseCommandEvent(catCommandString);
            // remove command end sign
            string cmd = catCommandString.Replace(";", "");
            // Replies of two characters or less carry no value and only reach the event.
            if (cmd.Length <= 2) return;

            double _tmpDouble;
            string _testCmd = cmd.Substring(0, 2);
            switch (_testCmd)
            {
                case "##": // ##AI0
                    if (cmd == "##CN0") // connection lost event
                    {
                        // Pauses briefly before asking the port to reconnect after the connection
                        // is lost.
                        Thread.Sleep(100);
                        _comPort.ReinitializePort();
                    }
                    else if (cmd == "##CN1") // connection opened event
                    {
                        // The connection is open, so the credentials are sent now; this is what
                        // later leads to the ##ID1 that opens allowSending.
                        LogOn();
                    }
                    else if (cmd == "##ID0") // bad username or password event 
                    {
                        MessageBox.Show("Incorrect administrator username or password", "Error " + _comPort._portDeviceName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (cmd == "##ID1") // successfull login event
                    {
                        allowSending = true;
                    }
                    break;

                case "FA":
                    // Digits after "FA" are divided by 1000, so "FA00014025000" gives 14025; a
                    // zero or unparseable value leaves the cached frequency unchanged.
                    double.TryParse(cmd.Substring(2), out _tmpDouble);      // Frequency format: ***1111111.111 
                    if (_tmpDouble == 0) break;
                    VFOAFrequency = _tmpDouble / 1000;
                    break;

                case "FB":
                    double.TryParse(cmd.Substring(2), out _tmpDouble);      // Frequency format: ***1111111.111 
                    if (_tmpDouble == 0) break;
                    VFOBFrequency = _tmpDouble / 1000;
                    break;

                case "RT": // IF string holds RIT status
                    RitStatus = (cmd.Substring(0, 3) == "RT1");
                    // On TCP, an RT reply triggers an RF request, because RequestRitStatus sends
                    // nothing in that mode. Each FT reply therefore leads on to RT and then RF.
                    if (tcpConnection) Send("RF;", allowSending);
                    break;

                case "RF": // RF holds RIT offset 
                    int _ritOffset;
                    if (RitStatus)
                    {
                        // Char 2 is the sign ('0' means positive) and chars 3 to 6 hold the
                        // offset. For example "RF00050" gives +50 and "RF10050" gives -50. The
                        // offset is forced to 0 whenever RIT is off.
                        if (int.TryParse(cmd.Substring(3, 4), out _ritOffset))
                        {
                            RitOffSet = (cmd.Substring(2, 1) == "0" ? _ritOffset : -_ritOffset);
                        }
                        else RitOffSet = 0;
                    }
                    else RitOffSet = 0;
                    break;

                case "FT": // TS status
                    IsSplitMode = (cmd.Substring(0, 3) == "FT1");
                    if (tcpConnection) Send("RT;", allowSending);
                    break;

                case "PB": // TX Status
                    if (cmd.Substring(0, 3) == "PB1")
                    {
                        // The fifth char of a "PB1" reply is the playback state: anything but '0'
                        // counts as playing. When it reads '0', PB00 is sent to end playback.
                        MessageIsPlaying = (cmd.Substring(4, 1) != "0");
                        if (MessageIsPlaying == false) Send("PB00;", allowSending); // stop playing when finished TS2000
                    }
                    break;

                case "OM": // Operation mode 
                    // Char 2 selects the VFO ('0' for A, anything else for B) and the rest is the
                    // mode code. For example "OM02" sets VFO A to USB. Codes 3 and 7 both read as
                    // CW, and codes 6 and 9 both read as RTTY.
                    string _modeFromRig = cmd.Substring(3);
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
                        case "9":
                            _mode1 = "RTTY";
                            break;
                    }
                    // Unknown mode codes leave both cached modes as they were.
                    if (_mode1 != string.Empty)
                    {
                        if (cmd.Substring(2, 1) == "0") VFOAMode = _mode1;
                        else VFOBMode = _mode1;
                    }
                    break;
            }
        }

        /// <summary>
        /// Example: user "admin" and password "secret" produce "##ID56adminsecret;". This goes out
        /// with allow forced to true, because allowSending is still false before the login
        /// succeeds.
        /// </summary>
        private void LogOn()
        {
            // msg format:  "##ID{len usrname}{len pass}{usrname}{pass};"
            string sendStr = String.Format("##ID{0:0}{1:0}{2}{3};", userName.Length.ToString(), password.Length.ToString(), userName, password);

            Send(sendStr, true);
        }

        // -=-=-=-=-=  send data methods  -=-=-=-=-=

        public override void RequestVFOAFrequency() { Send("FA;", allowSending); }
        public override void RequestVFOBFrequency() { Send("FB;", allowSending); }
        public override void RequestVFOAMode() { Send("OM0;", allowSending); }
        public override void RequestVFOBMode() { Send("OM1;", allowSending); }
        public override void RequestSplitStatus() { Send("FT;", allowSending); }
        /// <summary>
        /// On TCP, RIT status comes from the FT to RT to RF chain in process_rx_string instead.
        /// </summary>
        public override void RequestRitStatus()
        {
            if (!tcpConnection)
            {
                Send("RT;", allowSending);
                Send("RF;", allowSending);
            }
        }

        public override void SetVFOAFrequency(double _frequency)
        {
            // Any RIT offset is cleared first when the tuned VFO is the active one, so the new
            // frequency is not shifted by an old offset.
            if (ActiveVFO == "A" && RitOffSet != 0) ClearRit();
            VFOAFrequency = _frequency;
            // The value is scaled by 1000 into 11 digits, the inverse of the FA parsing. For
            // example 14025.0 gives "FA00014025000;".
            string cmd = (_frequency * 1000).ToString("00000000000");
            Send("FA" + cmd + ";", allowSending);
        }
        
        public override void SetVFOBFrequency(double _frequency)
        {
            if (ActiveVFO == "B" && RitOffSet != 0) ClearRit();
            VFOBFrequency = _frequency;
            string cmd = (_frequency * 1000).ToString("00000000000");
            Send("FB" + cmd + ";", allowSending);
        }

        public override void SetVFOAMode(string _mode)
        {
            // The cached mode is stored even for an unknown mode name, although no command is sent
            // for it.
            VFOAMode = _mode;
            string cmd;
            switch (_mode)
            {
                case "LSB":
                    cmd = "OM01;"; break;
                case "USB":
                    cmd = "OM02;"; break;
                case "CW":
                    cmd = "OM03;"; break;
                case "FM":
                    cmd = "OM04;"; break;
                case "AM":
                    cmd = "OM05;"; break;
                case "RTTY":
                    cmd = "OM06;"; break;
                default:
                    return;
            }
            Send(cmd, allowSending);
        }

        public override void SetVFOBMode(string _mode)
        {
            VFOBMode = _mode;
            string cmd;
            switch (_mode)
            {
                case "LSB":
                    cmd = "OM11;"; break;
                case "USB":
                    cmd = "OM12;"; break;
                case "CW":
                    cmd = "OM13;"; break;
                case "FM":
                    cmd = "OM14;"; break;
                case "AM":
                    cmd = "OM15;"; break;
                case "RTTY":
                    cmd = "OM16;"; break;
                default:
                    return;
            }
            Send(cmd, allowSending);
        }

        public override void SelectVFO(string _vfo)
        {
            // The cached active VFO changes before anything is sent, and ClearRit below then acts
            // on the newly selected VFO.
            ActiveVFO = _vfo;
            if (_vfo == "A")
            {
                Send("CB0;", allowSending);
                Send("SB0;", allowSending);
                Send("MU00;", allowSending);
                Send("MU11;", allowSending);
                Send("FT0;", allowSending); // elects the main stereo receiver
            }
            else
            {
                Send("CB1;", allowSending);
                Send("SB1;", allowSending);
                Send("MU01;", allowSending);
                Send("MU10;", allowSending);
                Send("FT1;", allowSending); // elects the sub stereo receiver
            }
            if (RitOffSet != 0) ClearRit();
        }

        public override void SetSplitMode(bool splitStatus)
        {
            if (splitStatus) Send("FT1;", allowSending);
            else Send("FT0;", allowSending);
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;", allowSending);
        }

        public override void SetTXStatus(bool txStatus)
        {
            // Keying uses "TX;" when the active VFO is in CW and "TX1;" in any other mode; "RX;"
            // returns to receive.
            string switchOn = (ActiveVFO == "A" ? VFOAMode : VFOBMode) == "CW" ? "TX;" : "TX1;";
            Send(txStatus ? switchOn : "RX;", allowSending);
        }

        public override void SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            Send(ritStatus ? "RT1;" : "RT0;", allowSending);
        }

        /// <summary>
        /// Steps the RIT offset by offsetChange. If RIT was off, it is switched on and cleared to
        /// zero, and the step is not added to the cached offset even though the step command is
        /// still sent. Example: -20 sends "RD00020;".
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            if (RitStatus == false)
            {
                SetRitStatus(true);
                ClearRit();
            }
            else RitOffSet += offsetChange;
            string cmd;
            if (offsetChange < 0) cmd = String.Format("RD{0};", (-offsetChange).ToString("00000"));
            else cmd = String.Format("RU{0};", offsetChange.ToString("00000"));

            Send(cmd, allowSending);
        }

        public override bool HasDVK() { return true; }

        /// <summary>
        /// MessageIsPlaying is set even for an out-of-range ID, which sends nothing. For IDs 1 to
        /// 6, ID 3 sends "PB01;" and then "PB135;".
        /// </summary>
        public override void PlayVoiceMessage(int msgID) // PB025;
        {
            MessageIsPlaying = true;
            if (msgID >= 1 && msgID <= 6)
            {
                playingMessage = msgID;
                Send("PB01;", allowSending);
                Send("PB1" + msgID.ToString() + "5;", allowSending);
            }
        }
        public override void RequestDVKPlayerStatus() { Send("PB1;", allowSending); } // request PB1 status = TX status

        /// <summary>
        /// The stop command is built from the last ID played: after ID 3 it sends "PB130;" and then
        /// "PB00;", and before any play it sends "PB100;".
        /// </summary>
        public override void StopPlayingMessage() // PB020; 
        {
            MessageIsPlaying = false;
            Send("PB1" + playingMessage.ToString() + "0;", allowSending);
            Send("PB00;", allowSending);
        }
        public override void SetSubRxStatus(bool subRxStatus)
        {
            SubRxStatus = subRxStatus;
            // Goes through Send, so the network encoding and the log-on gate apply.
            if (_comPort.IsOpen) Send(subRxStatus ? "SB1;" : "SB0;", allowSending);
        }

        public override bool hasUserName() { return true; }
        public override bool hasPassword() { return true; }
        public override void SendCustomCommand(string chars) { Send(chars, allowSending); }

        /// <summary>
        /// Sends nothing while the port is closed. On TCP, when _comPort.Opened() reports true, the
        /// connect request "##CN;" is sent in place of cmd and sending is blocked until the login
        /// completes; otherwise cmd goes out as UTF-16 bytes, but only if allow is set. On serial,
        /// cmd is written as a string and allow is not checked.
        /// </summary>
        private void Send(string cmd, bool allow)
        {
            if (_comPort.IsOpen)
            {
                if (tcpConnection)
                {
                    if (_comPort.Opened())
                    {
                        allowSending = false;
                        byte[] snd1 = new UnicodeEncoding().GetBytes("##CN;");
                        _comPort.Write(snd1, 0, snd1.Length);
                    }
                    else if (allow)
                    {
                        byte[] snd1 = new UnicodeEncoding().GetBytes(cmd);
                        _comPort.Write(snd1, 0, snd1.Length);
                    }
                }
                else _comPort.Write(cmd);
            }
        }
    }
}
