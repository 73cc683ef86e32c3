/*
 * Drives a Kenwood TS-890S over a COMPort, using the same ';'-terminated receive buffering as the
 * TS-590 class plus a login handshake for TCP links. Incoming text is cut into commands and parsed
 * into the shared CATCommon state. Replies starting with "##" drive the login: ##CN1 triggers
 * LogOn, ##ID1 sets allowSending, and ##CN0 reinitializes the port. Every outgoing command passes
 * through Send. On a TCP link with stored credentials, Send starts the handshake when
 * _comPort.Opened() returns true and otherwise writes only while allowed. Mode commands use a slot
 * chosen by ActiveVFO, and OM replies are mapped back the same way.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS890_EXP : CATCommon
    {
        const char _endSign = ';';
        /// <summary>
        /// Holds received characters not yet cut into a command. After each command or failure it
        /// is replaced with a fresh 5000-char array.
        /// </summary>
        char[] _rxBuffer = new char[5000];
        int _rxBufferOffset;

        /// <summary>
        /// The VFO seen in the previous FR reply; a change against it clears RIT. It starts as "A".
        /// </summary>
        string lastActiveVFO = "A";
        /// <summary>
        /// Gates normal commands on TCP links and stays false until ##ID1 arrives. On other links
        /// it starts true, and Send does not consult it there.
        /// </summary>
        bool allowSending = false;

        public static string RadioID = "Kenwood TS-890S";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Credentials are read in Initialization; both must be non-empty to enable the login
        /// handshake.
        /// </summary>
        string userName = string.Empty;
        string password = string.Empty;
        bool tcpConnection = false;
        /// <summary>
        /// The message number last started by PlayVoiceMessage, which StopPlayingMessage reuses. It
        /// stays 0 until a message is played.
        /// </summary>
        int playingMessage = 0;

        public CAT_KENWOOD_TS890_EXP()
        {

        }

        public CAT_KENWOOD_TS890_EXP( COMPort comPort )
        {
            if( comPort != null )
            {
                Initialization( comPort );
            }
        }

        public void Initialization( COMPort comPort )
        {
            _comPort = comPort;
            // Subscribes ReceiveData for replies. Each call to Initialization adds another
            // handler.
            _comPort.DataReceivedEvent += new COMPort.DataReceived( ReceiveData );

            userName = getConfigValue( "UserName", String.Empty );
            password = getConfigValue( "Password", String.Empty );

            // Login is used only when the port name is "TCP" and both credentials are set. On any
            // other link, sending is allowed from the start.
            tcpConnection = _comPort.PortName == "TCP" && userName != String.Empty && password != String.Empty;
            allowSending = !tcpConnection;
        }

        public override void ReceiveData( byte[] rxData )
        {
            try
            {
                // Each byte is copied as one char at the current offset. Data that would overflow
                // the 5000 slots throws, and the catch clears the buffer.
                Array.Copy( rxData, 0, _rxBuffer, _rxBufferOffset, rxData.Length );
                _rxBufferOffset += rxData.Length;

                // Each pass consumes the command at index 0 and swaps in the shortened buffer. A
                // trailing partial command waits for more data, since slots past the offset stay
                // zero.
                int _endPos = Array.IndexOf( _rxBuffer, _endSign );
                while( _endPos >= 0 )
                {
                    process_rx_buffer( 0, _endPos );

                    _endPos = Array.IndexOf( _rxBuffer, _endSign );
                }
            }
            catch
            {
                _rxBuffer = new char[5000];
                _rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Cuts the command at _cmdPos.._cmdEnd, terminator included, out of the buffer and applies
        /// it. Example: buffer "FR1;OM" with offset 6 and _cmdEnd 3 gives "FR1;", a new buffer "OM"
        /// and an offset of 6 - 3 - 1 - 0 = 2.
        /// </summary>
        private void process_rx_buffer( int _cmdPos, int _cmdEnd )
        {
            try
            {
                char[] tmpChArr = new char[(_cmdEnd - _cmdPos) + 1];
                Array.Copy( _rxBuffer, _cmdPos, tmpChArr, 0, (_cmdEnd - _cmdPos) + 1 );

                char[] tmpChArr1 = new char[5000];
                Array.Copy( _rxBuffer, _cmdEnd + 1, tmpChArr1, 0, _rxBufferOffset - ((_cmdEnd - _cmdPos) + 1) );
                _rxBufferOffset = (_rxBufferOffset - (_cmdEnd - _cmdPos) - 1) - _cmdPos;
                _rxBuffer = tmpChArr1;
                if( _rxBufferOffset < 0 )
                {
                    _rxBufferOffset = 0;
                }

                // Listeners receive every raw command with its ';', including login replies and
                // commands ignored below.
                RaiseCommandEvent( new string( tmpChArr ) );

                String rxCmd = new string( tmpChArr ).Replace( _endSign.ToString(), String.Empty );

                // Text of two characters or fewer is only a prefix with no data, so it is skipped.
                if( rxCmd.Length <= 2 )
                {
                    return;
                }

                switch( rxCmd.Substring( 0, 2 ) )
                {
                    case "##":
                        {
                            // ##CN0 waits 100 ms and then reinitializes the port. ##CN1 sends the
                            // credentials, and ##ID0 shows a modal error box on the thread that
                            // delivered the data. Any other "##" reply is ignored.
                            switch( rxCmd )
                            {
                                case "##CN0":
                                    {
                                        System.Threading.Thread.Sleep( 100 );

                                        _comPort.ReinitializePort();
                                        break;
                                    }
                                case "##CN1":
                                    {
                                        LogOn();
                                        break;
                                    }
                                case "##ID0":
                                    {
                                        System.Windows.Forms.MessageBox.Show( "Incorrect administrator username or password", "Error " + _comPort._portDeviceName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
                                        break;
                                    }
                                case "##ID1":
                                    {
                                        // From here on, Request and Set methods write their
                                        // commands on a TCP link.
                                        allowSending = true;

                                        break;
                                    }
                            }
                            break;
                        }
                    case "FA":
                        {
                            double VFOAFreq;
                            // The digits are divided by 1000, so "FA00014074000" stores 14074.
                            // TryParse yields 0 on failure, so a zero or unparsable value leaves
                            // the stored frequency unchanged.
                            double.TryParse( rxCmd.Substring( 2 ), out VFOAFreq );
                            if( VFOAFreq != 0 )
                            {
                                VFOAFrequency = VFOAFreq / 1000;
                            }
                            break;
                        }
                    case "FB":
                        {
                            double VFOBFreq;
                            double.TryParse( rxCmd.Substring( 2 ), out VFOBFreq );
                            if( VFOBFreq != 0 )
                            {
                                VFOBFrequency = VFOBFreq / 1000;
                            }
                            break;
                        }
                    case "FR":
                        {
                            int vfosel = -1;
                            // "1" selects B. Any other value selects A, including text that fails
                            // to parse, because TryParse then yields 0.
                            int.TryParse( rxCmd.Substring( 2 ), out vfosel );
                            if( vfosel != -1 )
                            {
                                ActiveVFO = (vfosel == 1 ? "B" : "A");
                            }
                            // A VFO different from the one in the previous FR reply clears RIT,
                            // which also sends RC;.
                            if( ActiveVFO != lastActiveVFO )
                            {
                                ClearRit();
                            }
                            lastActiveVFO = ActiveVFO;
                            break;
                        }
                    case "IF":
                        {
                            // A shorter IF reply is ignored. Unlike the flags, voice playback
                            // status is not taken from here; it comes from PB replies.
                            if( rxCmd.Length >= 37 )
                            {
                                IsSplitMode = rxCmd.Substring( 32, 1 ) == "1" ? true : false;
                                RitStatus = rxCmd.Substring( 23, 1 ) == "1" ? true : false;
                                TXStatus = rxCmd.Substring( 28, 1 ) == "1" ? true : false;
                                int ritOffSet;
                                if( RitStatus )
                                {
                                    if( int.TryParse( rxCmd.Substring( 19, 4 ), out ritOffSet ) )
                                    {
                                        RitOffSet = rxCmd.Substring( 18, 1 ) != "-" ? ritOffSet : -ritOffSet;
                                    }
                                    else
                                    {
                                        RitOffSet = 0;
                                    }
                                }
                                else
                                {
                                    RitOffSet = 0;
                                }
                            }
                            break;
                        }
                    case "PB":
                        {
                            // Player status replies start with PB1. Index 3 holds the message
                            // digit and index 4 the state, where '0' means stopped, and a stop
                            // triggers PB00;. A PB1 reply shorter than five characters throws, and
                            // the catch clears the buffer.
                            if( rxCmd.Substring( 0, 3 ) == "PB1" )
                            {
                                MessageIsPlaying = rxCmd.Substring( 4, 1 ) != "0";

                                if( !MessageIsPlaying )
                                {
                                    Send( "PB00;", allowSending );
                                }
                            }
                            break;
                        }
                    case "OM":
                        {
                            string VFOMode = string.Empty;
                            // Index 2 names the slot, and the rest is the mode digit mapped as in
                            // the TS-590 parser. For example, "OM03" means slot 0 in CW.
                            switch( rxCmd.Substring( 3 ) )
                            {
                                case "1":
                                    VFOMode = "LSB";
                                    break;
                                case "2":
                                    VFOMode = "USB";
                                    break;
                                case "3":
                                case "7":
                                    VFOMode = "CW";
                                    break;
                                case "4":
                                    VFOMode = "FM";
                                    break;
                                case "5":
                                    VFOMode = "AM";
                                    break;
                                case "6":
                                case "9":
                                    VFOMode = "RTTY";
                                    break;
                            }
                            if( VFOMode != String.Empty )
                            {
                                // Slot 0 reports the active VFO. With B active, "OM02" sets
                                // VFOBMode to USB, while "OM12" sets VFOAMode. This mirrors
                                // SetVFOAMode and SetVFOBMode, which choose their slot by
                                // ActiveVFO.
                                bool isVFOA = rxCmd.Substring( 2, 1 ) == "0";
                                if( isVFOA && ActiveVFO == "A" || !isVFOA && ActiveVFO == "B" )
                                {
                                    VFOAMode = VFOMode;
                                }
                                else
                                {
                                    VFOBMode = VFOMode;
                                }
                            }
                            break;
                        }
                }
            }
            catch
            {
                _rxBuffer = new char[5000];
                _rxBufferOffset = 0;
            }
        }

        private void LogOn()
        {
            // "{0:00}" pads each length to at least two digits. A 5-character name and an
            // 8-character password give "##ID00508", then both strings and ';'. A length above 99
            // takes three digits.
            string cmd = string.Format( "##ID0{0:00}{1:00}{2}{3};", userName.Length, password.Length, userName, password );

            // Sent with allow set to true, so it goes out even though allowSending stays false
            // until ##ID1.
            Send( cmd, true );
        }

        #region requests

        public override void RequestVFOAFrequency()
        {
            Send( "FA;", allowSending );
        }

        public override void RequestVFOBFrequency()
        {
            Send( "FB;", allowSending );
        }

        public override void RequestVFOAMode()
        {
            // Asks for slot 0, which the OM parser maps to the active VFO, so with B active the
            // reply updates VFOBMode.
            Send( "OM0;", allowSending );
        }

        public override void RequestVFOBMode()
        {
            Send( "OM1;", allowSending );
        }

        public override void RequestRitStatus()
        {
            // The IF reply refreshes split, RIT and the TX flag together.
            Send( "IF;", allowSending );
        }

        #endregion

        #region settings

        public override void SetVFOAFrequency( double _frequency )
        {
            // When VFO A is active and holds a nonzero offset, RIT is cleared before retuning it.
            if( ActiveVFO == "A" && RitOffSet != 0 )
            {
                ClearRit();
            }

            // The value is stored even when Send writes nothing (port closed or sending gated), so
            // the local value can differ from the radio.
            VFOAFrequency = _frequency;

            // For example, 14074 becomes "00014074000"; any fraction is rounded away by the
            // format.
            string str = ( _frequency * 1000 ).ToString( "00000000000" );
            Send( "FA" + str + ";", allowSending );
        }

        public override void SetVFOBFrequency( double _frequency )
        {
            if( ActiveVFO == "B" && RitOffSet != 0 )
            {
                ClearRit();
            }

            VFOBFrequency = _frequency;

            string str = (_frequency * 1000).ToString( "00000000000" );
            Send( "FB" + str + ";", allowSending );
        }

        public override void SetVFOAMode( string _mode )
        {
            // The name is stored before it is checked, so an unknown name is kept locally while
            // nothing is sent.
            VFOAMode = _mode;

            string str;
            switch( _mode )
            {
                case "LSB":
                    str = "1;";
                    break;

                case "USB":
                    str = "2;";
                    break;

                case "CW":
                    str = "3;";
                    break;

                case "FM":
                    str = "4;";
                    break;

                case "AM":
                    str = "5;";
                    break;

                case "RTTY":
                    str = "6;";
                    break;

                default:
                    return;
            }

            // Slot 0 is used while A is active and slot 1 otherwise, matching how the OM parser
            // assigns replies.
            Send( ActiveVFO == "A" ? ("OM0" + str) : ("OM1" + str), allowSending );
        }

        public override void SetVFOBMode( string _mode )
        {
            VFOBMode = _mode;

            string str;
            switch( _mode )
            {
                case "LSB":
                    str = "1;";
                    break;

                case "USB":
                    str = "2;";
                    break;

                case "CW":
                    str = "3;";
                    break;

                case "FM":
                    str = "4;";
                    break;

                case "AM":
                    str = "5;";
                    break;

                case "RTTY":
                    str = "6;";
                    break;

                default:
                    return;
            }

            // For B the mapping is inverted: slot 0 is used while B is active.
            Send( ActiveVFO == "B" ? ("OM0" + str) : ("OM1" + str), allowSending );
        }

        public override void SelectVFO( string _vfo )
        {
            // Any nonzero offset is cleared, even when _vfo is already the active VFO.
            if( RitOffSet != 0 )
            {
                ClearRit();
            }

            Send( _vfo == "A" ? "FR0;" : "FR1;", allowSending );
        }

        public override void RequestVFOSelection()
        {
            Send( "FR;", allowSending );
        }

        public override void SetSplitMode( bool splitStatus )
        {
            // Split on sends FT1 with A active and FT0 with B active. Split off sends FT0 with A
            // active and FT1 with B active.
            Send( splitStatus != (ActiveVFO == "B") ? "FT1;" : "FT0;", allowSending );
        }

        public override void ClearRit()
        {
            RitOffSet = 0;

            Send( "RC;", allowSending );
        }

        public override void SetTXStatus( bool txStatus )
        {
            // While the active VFO is in CW, keying sends "TX;"; any other mode sends "TX1;".
            // False sends "RX;".
            string CWTXcmd = ActiveVFO == "A" ? VFOAMode : VFOBMode;
            if( CWTXcmd == "CW" )
            {
                CWTXcmd = "TX;";
            }
            else
            { 
                CWTXcmd = "TX1;";
            }

            Send( txStatus ? CWTXcmd : "RX;", allowSending );
        }

        public override void SetRitStatus( bool ritStatus )
        {
            RitStatus = ritStatus;

            Send( ritStatus ? "RT1;" : "RT0;", allowSending );
        }

        public override void SetRit( int offsetChange )
        {
            // The first call turns RIT on and clears it, which leaves RitOffSet at 0 while the
            // step is still sent. For example, with RIT off, SetRit(30) sends RT1;, RC; and
            // RU00030;, and RitOffSet stays 0 until an IF reply updates it. Later calls add the
            // change locally.
            if( !RitStatus )
            {
                SetRitStatus( true );
                ClearRit();
            }
            else
            {
                RitOffSet += offsetChange;
            }

            string ritCmd;
            // The sign picks RD or RU, with the magnitude padded to five digits. For example, -50
            // sends "RD00050;".
            if( offsetChange < 0 )
            {
                ritCmd = string.Format( "RD{0};", (-offsetChange).ToString( "00000" ) );
            }
            else
            {
                ritCmd = string.Format( "RU{0};", (offsetChange).ToString( "00000" ) );
            }

            Send( ritCmd, allowSending );
        }

        public override bool HasDVK()
        {
            return true;
        }

        public override void PlayVoiceMessage( int msgID )
        {
            // The flag is set even when msgID is outside 1-6 and nothing is sent.
            MessageIsPlaying = true;
            if( msgID >= 1 && msgID <= 6 )
            {
                playingMessage = msgID;
                // Message 3, for example, sends "PB01;" and then "PB135;". The number is
                // remembered so that StopPlayingMessage can address it.
                Send( "PB01;", allowSending );
                Send( "PB1" + playingMessage.ToString() + "5;", allowSending );
            }
        }

        public override void RequestDVKPlayerStatus()
        {
            // The reply is handled in the PB branch of the parser, which sends PB00; on its own
            // once it reports the player as stopped.
            Send( "PB1;", allowSending );
        }

        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;
            // After message 3 this sends "PB130;", or "PB100;" if no message was played, followed
            // by PB00;.
            Send( "PB1" + playingMessage.ToString() + "0;", allowSending );
            Send( "PB00;", allowSending );
        }

        public override bool hasUserName()
        {
            return true;
        }

        public override bool hasPassword()
        {
            return true;
        }

        #endregion

        public override void SendCustomCommand( string chars )
        {
            Send( chars, allowSending );
        }

        /// <summary>
        /// On a link without the login, allow is ignored and the command is written whenever the
        /// port is open. On a TCP login link, when _comPort.Opened() returns true the command is
        /// dropped and "##CN;" is sent instead; otherwise the command goes out only if allow is
        /// true. Nothing is written while the port is closed.
        /// </summary>
        void Send( string cmd, bool allow )
        {
            if( _comPort.IsOpen )
            {
                if( tcpConnection )
                {
                    if( _comPort.Opened() )
                    {
                        // Closing the gate lets only LogOn's forced send through until ##ID1
                        // reopens it.
                        allowSending = false;
                        _comPort.Write( "##CN;" );
                    }
                    else if ( allow )
                    {
                        _comPort.Write( cmd );
                    }
                    return;
                }

                _comPort.Write( cmd );
            }
        }
    }
}
