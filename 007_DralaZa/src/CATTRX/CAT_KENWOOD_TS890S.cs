using DralaZa;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Forms;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS890S : CATCommon
    {
        public static String RadioID = "Kenwood TS-890S";
        public static Boolean IsRadioClass = true;
        /// <summary>
        /// Holds received characters until a ';' completes a command. It has room for 5000 and is
        /// replaced by an empty array whenever processing throws.
        /// </summary>
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// Number of characters currently held in rxBuffer; new data is appended at this index.
        /// </summary>
        private int rxBufferOffset = 0;
        /// <summary>
        /// VFO from the previous FR reply, compared with the next one so that a change of VFO
        /// clears RIT.
        /// </summary>
        private string lastActiveVFO = "A";
        /// <summary>
        /// Gate for ordinary commands. On a login link it is false until the radio answers ##ID1,
        /// and Send clears it again whenever it starts a ##CN exchange. On any other link it starts
        /// true and nothing clears it.
        /// </summary>
        private bool allowSending;
        /// <summary>
        /// Message number from 1 to 6 last started by PlayVoiceMessage and reused by
        /// StopPlayingMessage; it is 0 until a message is played.
        /// </summary>
        private int playingMessage;
        /// <summary>
        /// True only for a port named "TCP" with both a user name and a password configured; it
        /// selects the login path in Send.
        /// </summary>
        private bool tcpConnection;
        private string userName = String.Empty;
        private string password = String.Empty;

        public CAT_KENWOOD_TS890S()
        {
        }

        /// <summary>
        /// With a null port nothing is wired up, so Initialization must be called before any method
        /// that sends.
        /// </summary>
        public CAT_KENWOOD_TS890S(COMPort comPort)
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

            userName = getConfigValue("UserName", String.Empty);
            password = getConfigValue("Password", String.Empty);

            // For example, port "TCP" with both credentials set gives tcpConnection true and
            // allowSending false until login succeeds. An empty password gives plain writes with
            // the gate open.
            tcpConnection = (_comPort.PortName == "TCP") && (userName != String.Empty) && (password != String.Empty);
            allowSending = !tcpConnection;
        }

        /// <summary>
        /// Appends the new bytes and hands each complete command to Process_rx_buffer, oldest
        /// first. Any characters after the last ';' wait in the buffer for the next call.
        /// </summary>
        public override void ReceiveData(Byte[] rxData)
        {
            try
            {
                // Each byte widens to one char. Data that would run past the 5000 slots throws,
                // and the catch below then discards everything buffered.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;
                var end = Array.IndexOf(rxBuffer, ';');
                while (end >= 0)
                {
                    // Process_rx_buffer removes the command from the front of the buffer, so the
                    // next search finds the following ';'. If it fails it empties the buffer,
                    // which ends the loop.
                    Process_rx_buffer(0, end);
                    end = Array.IndexOf(rxBuffer, ';');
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
        /// Cuts rxBuffer[cmdPos..cmdEnd], ';' included, into its own array and shifts the rest into
        /// a fresh buffer. It then parses the command by its two-letter prefix. ReceiveData always
        /// passes cmdPos 0.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                var command = new Char[(cmdEnd - cmdPos + 1)];
                Array.Copy(rxBuffer, cmdPos, command, 0, (cmdEnd - cmdPos + 1));

                var tmpBuffer = new Char[5000];
                // Example: with offset 17 holding "FA00014025000;FB0" and cmdEnd 13, the 3 chars
                // "FB0" move to the front and the offset becomes 3.
                Array.Copy(rxBuffer, (cmdEnd + 1), tmpBuffer, 0, (rxBufferOffset - (cmdEnd - cmdPos + 1)));
                rxBufferOffset -= (cmdEnd + 1);
                rxBuffer = tmpBuffer;
                if (rxBufferOffset < 0)
                {
                    rxBufferOffset = 0;
                }

                // The raw text, ';' included, is raised before parsing, so replies that are
                // ignored or rejected below are still reported.
                RaiseCommandEvent(new String(command));

                string commandString = new String(command).Replace(";", "");

                // A bare reply such as "FA" carries no value.
                if (commandString.Length < 3)
                {
                    return;
                }

                string commandStart = commandString.Substring(0, 2);

                switch (commandStart)
                {
                    // Login exchange on a TCP link. ##CN1 triggers LogOn, ##ID1 opens the gate,
                    // and ##ID0 shows an error box. ##CN0 waits 100 ms and then reinitializes the
                    // port.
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
                        // Example: "FA00014025000" parses to 14025000, which is stored as 14025.
                        if (!Double.TryParse(commandString.Substring(2), out vfoAFreq))
                        {
                            return;
                        }
                        VFOAFrequency = (vfoAFreq / 1000d);
                        break;
                    case "FB":
                        double vfoBFreq;
                        if (!Double.TryParse(commandString.Substring(2), out vfoBFreq))
                        {
                            return;
                        }
                        VFOBFrequency = (vfoBFreq / 1000d);
                        break;
                    case "FR":
                        // A third character "1" selects B; any other value selects A.
                        ActiveVFO = commandString.Substring(2, 1) == "1" ? "B" : "A";
                        if (ActiveVFO != lastActiveVFO)
                        {
                            // ClearRit also sends RC;, and it runs before lastActiveVFO is
                            // updated.
                            ClearRit();
                        }
                        lastActiveVFO = ActiveVFO;
                        break;
                    case "IF":
                        // Fields are read at fixed character positions, so replies shorter than 37
                        // characters are ignored.
                        if (commandString.Length < 37)
                        {
                            return;
                        }
                        IsSplitMode = (commandString.Substring(32, 1) == "1");
                        // RIT counts as on only while VFO A is active.
                        RitStatus = (commandString.Substring(23, 1) == "1" && ActiveVFO == "A");
                        TXStatus = (commandString.Substring(28, 1) == "1");
                        int newRitOffset;
                        // Five characters from index 18 are parsed as a signed integer; for
                        // example, "-0120" gives -120. If RIT is off or the text does not parse,
                        // the offset is 0.
                        if (RitStatus && Int32.TryParse(commandString.Substring(18, 5), out newRitOffset))
                        {
                            RitOffSet = newRitOffset;
                        }
                        else
                        {
                            RitOffSet = 0;
                        }
                        break;
                    case "PB":
                        // Only PB1 replies are handled. Index 4 holding "0" means playback has
                        // stopped.
                        if (!commandString.StartsWith("PB1"))
                        {
                            return;
                        }
                        MessageIsPlaying = commandString.Substring(4, 1) != "0";
                        if (MessageIsPlaying)
                        {
                            return;
                        }
                        // Once playback stops, the same PB00; that StopPlayingMessage ends with is
                        // sent.
                        Send("PB00;", allowSending);
                        break;
                    case "OM":
                        // Unlisted mode codes give an empty string and leave both modes
                        // unchanged.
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
                            // Routing: digit 0 with A active and digit 1 with B active go to
                            // VFOAMode. Digit 1 with A active and digit 0 with B active go to
                            // VFOBMode.
                            var forVfoA = commandString.Substring(2, 1) == "0";
                            if ((forVfoA && ActiveVFO == "A") || (!forVfoA && ActiveVFO == "B"))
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
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
            return;
        }

        /// <summary>
        /// Builds "##ID0", then both lengths as two digits, then the user name and password. For
        /// example, "abc" and "defg" give "##ID00304abcdefg;". It passes allow=true so the command
        /// goes out while the gate is still closed.
        /// </summary>
        void LogOn()
        {
            Send(String.Format("##ID0{0:00}{1:00}{2}{3};", userName.Length, password.Length, userName, password), true);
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
        /// The IF reply carries RIT, TX and split together, so this one query refreshes all three.
        /// </summary>
        public override void RequestRitStatus()
        {
            Send("IF;", allowSending);
        }

        public override void RequestVFOSelection()
        {
            Send("FR;", allowSending);
        }

        /// <summary>
        /// If VFO A is active with a nonzero RIT, RIT is cleared first. The cached frequency is set
        /// without waiting for a reply. Example: 14025 is sent as "FA00014025000;".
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
        /// Uses prefix OM0 when A is active, otherwise OM1, matching the routing in the OM reply
        /// handler. An unlisted mode yields an empty command, which Send drops, but VFOAMode is
        /// still updated.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            var modePrefix = ActiveVFO == "A" ? "OM0" : "OM1";
            var vfoMode = mode switch
            {
                CATDefinitions.CATMode.LSB => modePrefix + "1;",
                CATDefinitions.CATMode.USB => modePrefix + "2;",
                CATDefinitions.CATMode.CW => modePrefix + "3;",
                CATDefinitions.CATMode.FM => modePrefix + "4;",
                CATDefinitions.CATMode.AM => modePrefix + "5;",
                CATDefinitions.CATMode.RTTY => modePrefix + "6;",
                CATDefinitions.CATMode.CWR => modePrefix + "7;",
                _ => String.Empty
            };

            Send(vfoMode, allowSending);
        }
        /// <summary>
        /// Mirror of SetVFOAMode: prefix OM0 when B is active, otherwise OM1.
        /// </summary>
        public override void SetVFOBMode(string mode)
        {
            VFOBMode = mode;
            var modePrefix = ActiveVFO == "B" ? "OM0" : "OM1";
            var vfoMode = mode switch
            {
                CATDefinitions.CATMode.LSB => modePrefix + "1;",
                CATDefinitions.CATMode.USB => modePrefix + "2;",
                CATDefinitions.CATMode.CW => modePrefix + "3;",
                CATDefinitions.CATMode.FM => modePrefix + "4;",
                CATDefinitions.CATMode.AM => modePrefix + "5;",
                CATDefinitions.CATMode.RTTY => modePrefix + "6;",
                CATDefinitions.CATMode.CWR => modePrefix + "7;",
                _ => String.Empty
            };

            Send(vfoMode, allowSending);
        }

        public override void SelectVFO(string vfo)
        {
            Send(vfo == "A" ? "FR0;" : "FR1;", allowSending);
        }

        /// <summary>
        /// Trace: split on with A active sends FT1, and with B active sends FT0. Split off with A
        /// active sends FT0, and with B active sends FT1.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus == (ActiveVFO == "A") ? "FT1;" : "FT0;", allowSending);
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Send("RC;", allowSending);
        }

        /// <summary>
        /// Keying in CW or CWR sends TX0; any other mode sends TX1. Unkeying always sends RX.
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
        /// Applies a relative step; the base is 0 while RIT is off. Example: RIT on at 100 with a
        /// step of 50 gives an absolute 150.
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
        /// Clamps the offset to ±9999 and sends a sign digit plus four digits. For example, 150
        /// gives "RF00150;" and -120 gives "RF10120;". RIT is switched on afterwards if it was off.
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
        /// An ID outside 1..6 sends nothing, yet MessageIsPlaying is still set to true.
        /// </summary>
        public override void PlayVoiceMessage(int msgID)
        {
            if (msgID >= 1 && msgID <= 6)
            {
                playingMessage = msgID;
                Send("PB01;", allowSending);
                Send($"PB1{playingMessage}5;", allowSending);
            }
            MessageIsPlaying = true;
        }
        public override void RequestDVKPlayerStatus()
        {
            Send("PB1;", allowSending);
        }
        /// <summary>
        /// Uses the stored message number; if nothing has been played yet, this sends "PB100;".
        /// </summary>
        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            Send($"PB1{playingMessage}0;", allowSending);
            Send("PB00;", allowSending);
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
        /// Drops the command if the port is closed or the command is empty. On a login link, when
        /// Opened() returns true it closes the gate and writes "##CN;" in place of cmd. Otherwise
        /// it writes cmd only if allow is true. Other links write cmd directly.
        /// </summary>
        private void Send(string cmd, bool allow)
        {
            if (_comPort.IsOpen && cmd != String.Empty)
            {
                if (tcpConnection)
                {
                    if (_comPort.Opened())
                    {
                        allowSending = false;
                        _comPort.Write("##CN;");
                    }
                    else if (allow)
                    {
                        _comPort.Write(cmd);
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
