/*
 * Drives a radio over a CAT link of ';'-terminated text commands, with two receive paths. Serial
 * data is buffered until each ';' completes a command. On a login TCP link, each block of received
 * bytes is decoded as UTF-16 and split on its own. Process_rx_string updates the shared CATCommon
 * state from FA, FB, RT, RF, FT, PB and OM replies and handles the ##CN/##ID login exchange. On
 * the TCP link, status reads chain: an FT reply triggers RT;, and an RT reply triggers RF;. As a
 * result RequestSplitStatus also refreshes RIT, while RequestRitStatus sends nothing there.
 * ActiveVFO is never read from replies; only Initialization and SelectVFO set it.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Forms;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS990S : CATCommon
    {
        public static String RadioID = "Kenwood TS-990S";
        public static Boolean IsRadioClass = true;
        /// <summary>
        /// Serial-path receive buffer of 5000 chars; it is reset whenever receiving throws.
        /// </summary>
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// Number of chars currently held in rxBuffer.
        /// </summary>
        private int rxBufferOffset = 0;
        /// <summary>
        /// Gate for ordinary commands on a login link; it opens on ##ID1 and closes when Send
        /// starts a ##CN exchange.
        /// </summary>
        private bool allowSending;
        /// <summary>
        /// Last message number started by PlayVoiceMessage, or 0 before any has played.
        /// </summary>
        private int playingMessage;
        /// <summary>
        /// True only for a port named "TCP" with both credentials set; it selects the UTF-16
        /// receive and send paths.
        /// </summary>
        private bool tcpConnection;
        private string userName = String.Empty;
        private string password = String.Empty;

        public CAT_KENWOOD_TS990S()
        {
        }

        public CAT_KENWOOD_TS990S(COMPort comPort)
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
            // Starts at A; after this, only SelectVFO changes it in this class.
            ActiveVFO = "A";

            userName = getConfigValue("UserName", String.Empty);
            password = getConfigValue("Password", String.Empty);

            tcpConnection = (_comPort.PortName == "TCP") && (userName != String.Empty) && (password != String.Empty);
            allowSending = !tcpConnection;
        }

        /// <summary>
        /// Splits incoming data into commands and passes each one to Process_rx_string.
        /// </summary>
        public override void ReceiveData(Byte[] rxData)
        {
            try
            {
                if (!tcpConnection)
                {
                    // Serial path: each byte widens to one char. Overrunning the 5000 slots
                    // throws, and the catch discards the buffer.
                    Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                    rxBufferOffset += rxData.Length;
                    var end = Array.IndexOf(rxBuffer, ';');
                    while (end >= 0)
                    {
                        var command = new Char[(end + 1)];
                        Array.Copy(rxBuffer, 0, command, 0, (end + 1));

                        var tmpBuffer = new Char[5000];
                        // Example: offset 17 holding "FA00014025000;FB0" with end 13 leaves "FB0"
                        // at the front with offset 3.
                        Array.Copy(rxBuffer, (end + 1), tmpBuffer, 0, (rxBufferOffset - (end + 1)));
                        rxBufferOffset -= (end + 1);
                        rxBuffer = tmpBuffer;
                        if (rxBufferOffset < 0)
                        {
                            rxBufferOffset = 0;
                        }

                        Process_rx_string(new String(command));
                        end = Array.IndexOf(rxBuffer, ';');
                    }
                }
                else
                {
                    // TCP path: each call is decoded and parsed on its own, and text after the
                    // last ';' is not kept. The pieces passed on exclude the ';'. For example,
                    // "FA00014025000;FT1;" yields "FA00014025000" and then "FT1".
                    UnicodeEncoding encoding = new UnicodeEncoding();
                    var rxStr = encoding.GetString(rxData);
                    if (rxStr == String.Empty)
                    {
                        return;
                    }

                    int start = 0;
                    int end = rxStr.IndexOf(';', start);
                    while (end != -1)
                    {
                        Process_rx_string(rxStr.Substring(start, end - start));
                        start = end + 1;
                        if (start >= rxStr.Length)
                        {
                            break;
                        }
                        end = rxStr.IndexOf(';', start);
                    }
                }
            }
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
            return;
        }

        /// <summary>
        /// Raises the raw command, then parses it by its two-letter prefix. Anything of two
        /// characters or fewer is ignored.
        /// </summary>
        private void Process_rx_string(String catCommandString)
        {
            RaiseCommandEvent(catCommandString);

            string commandString = catCommandString.Replace(";", "");

            if (commandString.Length <= 2)
            {
                return;
            }

            string commandStart = commandString.Substring(0, 2);

            switch (commandStart)
            {
                // ##CN1 sends the login, ##ID1 opens the gate, and ##ID0 shows an error. ##CN0
                // waits 100 ms and reinitializes the port.
                case "##":
                    {
                        switch (commandString)
                        {
                            case "##CN0":
                                System.Threading.Thread.Sleep(100);
                                _comPort.ReinitializePort();
                                break;
                            case "##CN1":
                                LogOn();
                                break;
                            case "##ID0":
                                System.Windows.Forms.MessageBox.Show("Incorrect administrator username or password", "Error " + _comPort._portDeviceName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            case "##ID1":
                                allowSending = true;
                                break;
                        }
                        break;
                    }
                case "FA":
                    double vfoAFreq;
                    // A value that does not parse leaves the cached frequency unchanged.
                    if (!Double.TryParse(commandString.Substring(2), out vfoAFreq))
                    {
                        break;
                    }
                    VFOAFrequency = (vfoAFreq / 1000d);
                    break;

                case "FB":
                    double vfoBFreq;
                    if (!Double.TryParse(commandString.Substring(2), out vfoBFreq))
                    {
                        break;
                    }
                    VFOBFrequency = (vfoBFreq / 1000d);
                    break;
                case "RT":
                    RitStatus = commandString.Substring(0, 3) == "RT1";
                    // On TCP the RT reply prompts an RF query, so the offset is read after
                    // RitStatus has been set.
                    if (tcpConnection)
                    {
                        Send("RF;", allowSending);
                    }
                    break;
                // While RitStatus is off, or if the value does not parse, the offset becomes 0.
                // The RT reply must therefore be handled before the RF reply.
                case "RF":
                    int ritOffset;
                    // The RF value carries a leading sign digit. For example, RF10120
                    // reads as -120.
                    if (RitStatus && Int32.TryParse(commandString.Substring(3), out ritOffset))
                    {
                        RitOffSet = commandString.Substring(2, 1) == "1" ? -ritOffset : ritOffset;
                    }
                    else
                    {
                        RitOffSet = 0;
                    }
                    break;
                case "FT":
                    IsSplitMode = commandString.Substring(0, 3) == "FT1";
                    // On TCP this starts the FT, RT, RF chain of queries.
                    if (tcpConnection)
                    {
                        Send("RT;", allowSending);
                    }
                    break;
                case "PB":
                    // Index 4 holding "0" means stopped, and PB00; is then sent back.
                    if (commandString.Substring(0, 3) == "PB1")
                    {
                        MessageIsPlaying = commandString.Substring(4, 1) != "0";
                        if (!MessageIsPlaying)
                        {
                            Send("PB00;", allowSending);
                        }
                    }
                    break;
                case "OM":
                    // The digit after OM picks the VFO: 0 updates VFOAMode and any other digit
                    // updates VFOBMode. Unlisted mode codes change nothing.
                    string mode = commandString.Substring(3) switch
                    {
                        "1" => CATDefinitions.CATMode.LSB,
                        "2" => CATDefinitions.CATMode.USB,
                        "3" => CATDefinitions.CATMode.CW,
                        "4" => CATDefinitions.CATMode.FM,
                        "5" => CATDefinitions.CATMode.AM,
                        "6" => CATDefinitions.CATMode.RTTY,
                        "7" => CATDefinitions.CATMode.CWR,
                        _ => String.Empty
                    };

                    if (mode != String.Empty)
                    {
                        if (commandString.Substring(2, 1) == "0")
                        {
                            VFOAMode = mode;
                        }
                        else
                        {
                            VFOBMode = mode;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Lengths use at least one digit each. For example, "abc" and "defg" give
        /// "##ID34abcdefg;". It passes allow=true so the command goes out before the gate opens.
        /// </summary>
        void LogOn()
        {
            Send(String.Format("##ID{0:0}{1:0}{2}{3};", userName.Length, password.Length, userName, password), true);
        }

        public override void RequestVFOAFrequency()
        {
            Send("FA;", allowSending);
        }
        public override void RequestVFOBFrequency()
        {
            Send("FB;", allowSending);
        }
        public override void RequestVFOAMode()
        {
            Send("OM0;", allowSending);
        }
        public override void RequestVFOBMode()
        {
            Send("OM1;", allowSending);
        }
        /// <summary>
        /// On TCP the FT reply also pulls RT and RF.
        /// </summary>
        public override void RequestSplitStatus()
        {
            Send("FT;", allowSending);
        }
        /// <summary>
        /// On serial, RT; is sent before RF; so the RF reply is read with RitStatus already
        /// current. On TCP nothing is sent, because the FT chain covers RIT.
        /// </summary>
        public override void RequestRitStatus()
        {
            if (!tcpConnection)
            {
                Send("RT;", allowSending);
                Send("RF;", allowSending);
            }
        }
        /// <summary>
        /// Clears a nonzero RIT first when A is active, caches the value, then sends 11 digits. For
        /// example, 14025 becomes "FA00014025000;".
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            if (ActiveVFO == "A" && RitOffSet != 0)
            {
                ClearRit();
            }
            VFOAFrequency = frequency;
            String tx_string = String.Format("FA{0:00000000000};", frequency * 1000d);
            Send(tx_string, allowSending);
        }
        public override void SetVFOBFrequency(double frequency)
        {
            if (ActiveVFO == "B" && RitOffSet != 0)
            {
                ClearRit();
            }
            VFOBFrequency = frequency;
            String tx_string = String.Format("FB{0:00000000000};", frequency * 1000d);
            Send(tx_string, allowSending);
        }

        public override bool HasReverseCW()
        {
            return true;
        }

        /// <summary>
        /// Always uses OM0 whatever VFO is active. An unlisted mode sends nothing but still updates
        /// VFOAMode.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            var vfoMode = mode switch
            {
                CATDefinitions.CATMode.LSB => "OM01;",
                CATDefinitions.CATMode.USB => "OM02;",
                CATDefinitions.CATMode.CW => "OM03;",
                CATDefinitions.CATMode.FM => "OM04;",
                CATDefinitions.CATMode.AM => "OM05;",
                CATDefinitions.CATMode.RTTY => "OM06;",
                CATDefinitions.CATMode.CWR => "OM07;",
                _ => String.Empty
            };
            Send(vfoMode, allowSending);
        }
        /// <summary>
        /// Always uses OM1. An unlisted mode sends nothing but still updates VFOBMode.
        /// </summary>
        public override void SetVFOBMode(string mode)
        {
            VFOBMode = mode;
            var vfoMode = mode switch
            {
                CATDefinitions.CATMode.LSB => "OM11;",
                CATDefinitions.CATMode.USB => "OM12;",
                CATDefinitions.CATMode.CW => "OM13;",
                CATDefinitions.CATMode.FM => "OM14;",
                CATDefinitions.CATMode.AM => "OM15;",
                CATDefinitions.CATMode.RTTY => "OM16;",
                CATDefinitions.CATMode.CWR => "OM17;",
                _ => String.Empty
            };
            Send(vfoMode, allowSending);
        }

        /// <summary>
        /// Sets ActiveVFO locally, because no reply updates it. It then sends five commands in a
        /// fixed order; for A these are CB0, SB0, MU00, MU11 and FT0. A nonzero RIT is cleared
        /// last.
        /// </summary>
        public override void SelectVFO(string vfo)
        {
            ActiveVFO = vfo;
            if (vfo == "A")
            {
                Send("CB0;", allowSending);
                Send("SB0;", allowSending);

                Send("MU00;", allowSending);
                Send("MU11;", allowSending);

                Send("FT0;", allowSending);
            }
            else
            {
                Send("CB1;", allowSending);
                Send("SB1;", allowSending);

                Send("MU01;", allowSending);
                Send("MU10;", allowSending);

                Send("FT1;", allowSending);
            }

            if (RitOffSet != 0)
            {
                ClearRit();
            }
        }

        /// <summary>
        /// Sends FT1 or FT0 directly, without regard to the active VFO.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus ? "FT1;" : "FT0;", allowSending);
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;", allowSending);
        }

        /// <summary>
        /// CW or CWR sends TX0 and any other mode sends TX1; unkeying sends RX.
        /// </summary>
        public override void SetTXStatus(bool txStatus)
        {
            var mode = ActiveVFO == "A" ? VFOAMode : VFOBMode;
            var cwCommand = mode is CATDefinitions.CATMode.CW or CATDefinitions.CATMode.CWR ? "TX0;" : "TX1;";
            Send(txStatus ? cwCommand : "RX;", allowSending);
        }
        public override void SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            Send(ritStatus ? "RT1;" : "RT0;", allowSending);
        }

        /// <summary>
        /// Relative step; the base is 0 while RIT is off. Example: 100 plus 50 gives 150.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            RitOffSet = RitStatus ? RitOffSet : 0;
            SetRitAbsolute(RitOffSet + offsetChange);
        }

        public override bool hasRitAbsolute()
        {
            return true;
        }
        /// <summary>
        /// Clamps to ±9999 and sends a sign digit plus four digits; for example, -120 gives
        /// "RF10120;". RIT is then switched on if it was off.
        /// </summary>
        public override void SetRitAbsolute(int rit)
        {
            rit = rit < -9999 ? -9999 : rit;
            rit = rit > 9999 ? 9999 : rit;
            RitOffSet = rit;
            var offset = RitOffSet < 0 ? -RitOffSet : RitOffSet;
            var sign = RitOffSet < 0 ? "1" : "0";
            Send($"RF{sign}{offset:0000};", allowSending);
            if (!RitStatus)
            {
                SetRitStatus(true);
            }
        }

        public override bool HasDVK()
        {
            return true;
        }

        /// <summary>
        /// IDs outside 1..6 send nothing but still set MessageIsPlaying.
        /// </summary>
        public override void PlayVoiceMessage(int msgID)
        {
            if (msgID >= 1 && msgID <= 6)
            {
                playingMessage = msgID;
                Send("PB01;", allowSending);
                Send($"PB1{msgID}5;", allowSending);
            }
            MessageIsPlaying = true;
        }
        public override void RequestDVKPlayerStatus()
        {
            Send("PB1;", allowSending);
        }
        /// <summary>
        /// With no message played yet, playingMessage is 0 and "PB100;" is sent.
        /// </summary>
        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            Send($"PB1{playingMessage}0;", allowSending);
            Send("PB00;", allowSending);
        }

        /// <summary>
        /// Sends only when the requested state differs from the cached one, then stores it either
        /// way.
        /// </summary>
        public override void SetSubRxStatus(bool subRxStatus)
        {
            if (subRxStatus != SubRxStatus)
            {
                Send(subRxStatus ? "SB1;" : "SB0;", allowSending);
            }
            SubRxStatus = subRxStatus;
        }

        public override bool hasUserName()
        {
            return true;
        }

        public override bool hasPassword()
        {
            return true;
        }

        public override void SendCustomCommand(string chars)
        {
            Send(chars, allowSending);
        }

        /// <summary>
        /// Drops the command when the port is closed or the command is empty. On TCP, when Opened()
        /// returns true, "##CN;" is written instead of cmd and the gate closes. Otherwise cmd is
        /// written, as UTF-16 bytes, only if allow is true. Serial links write the string directly.
        /// </summary>
        private void Send(string cmd, bool allow)
        {
            if (_comPort.IsOpen && cmd != String.Empty)
            {
                if (tcpConnection)
                {
                    byte[] txBytes;
                    if (_comPort.Opened())
                    {
                        allowSending = false;
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        var txString = "##CN;";
                        txBytes = encoding.GetBytes(txString);
                        _comPort.Write(txBytes, 0, txBytes.Length);
                    }
                    else if (allow)
                    {
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        txBytes = encoding.GetBytes(cmd);
                        _comPort.Write(txBytes, 0, txBytes.Length);
                    }
                }
                else
                {
                    _comPort.Write(cmd);
                }
            }
        }
    }
}
