/*
 * Drives a Kenwood TS-590S over a COMPort by exchanging text commands that end in ';'. Bytes
 * raised by the port's DataReceivedEvent are appended to a char buffer and cut into one command
 * per terminator. Each command is forwarded raw through RaiseCommandEvent and then parsed into the
 * shared CATCommon state: frequencies, modes, active VFO, split, RIT and TX. Request and Set
 * methods write commands only while the port is open, and several Set methods update that shared
 * state themselves before writing. Initialization must run before any request or setting, because
 * they all use _comPort.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_KENWOOD_TS590 : CATCommon
    {
        /// <summary>
        /// Splits the incoming stream into commands and is stripped from each command before
        /// parsing.
        /// </summary>
        readonly char _endSign = ';';
        /// <summary>
        /// Holds received characters not yet cut into a command. After every command and after any
        /// failure it is replaced with a fresh 5000-char array, so it is never resized.
        /// </summary>
        char[] _rxBuffer = new char[5000];
        /// <summary>
        /// Number of valid characters at the start of _rxBuffer, which is also the index where the
        /// next received bytes are written.
        /// </summary>
        int _rxBufferOffset;

        public static string RadioID = "Kenwood TS-590S";
        public static bool IsRadioClass = true;

        public CAT_KENWOOD_TS590()
        {

        }

        /// <summary>
        /// With a null port nothing is wired up, so Initialization has to be called later, before
        /// any request.
        /// </summary>
        public CAT_KENWOOD_TS590( COMPort comPort )
        {
            if( comPort != null )
            {
                Initialization( comPort );
            }
        }

        public void Initialization( COMPort comPort )
        {
            _comPort = comPort;
            // Subscribes ReceiveData so replies are parsed as they arrive. Each call to
            // Initialization adds another handler.
            _comPort.DataReceivedEvent += new COMPort.DataReceived( ReceiveData );
        }

        public override void ReceiveData( byte[] rxData )
        {
            try
            {
                // Each byte is copied as one char at the current offset. If the data would run
                // past the 5000 slots, Array.Copy throws and the catch discards everything
                // buffered.
                Array.Copy( rxData, 0, _rxBuffer, _rxBufferOffset, rxData.Length );
                _rxBufferOffset += rxData.Length;

                // The search scans the whole array, but slots past _rxBufferOffset stay zero, so
                // only received text can match. Each pass consumes the command at index 0, and
                // process_rx_buffer swaps in the shortened buffer. The loop therefore ends once no
                // terminator is left, and a partial command waits for the next call.
                int _endPos = Array.IndexOf( _rxBuffer, _endSign );
                while( _endPos >= 0 )
                {
                    process_rx_buffer( 0, _endPos );

                    _endPos = Array.IndexOf( _rxBuffer, _endSign );
                }
            }
            catch
            {
                // A failure drops all buffered text, including any partial command, so the next
                // reply starts from an empty buffer.
                _rxBuffer = new char[5000];
                _rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Cuts the command at _cmdPos.._cmdEnd, terminator included, out of the buffer and applies
        /// it. Example: buffer "FR0;FA" with offset 6 and _cmdEnd 3 gives the command "FR0;", a new
        /// buffer "FA" and an offset of 6 - 3 - 1 - 0 = 2. The caller always passes 0 for _cmdPos.
        /// </summary>
        private void process_rx_buffer( int _cmdPos, int _cmdEnd )
        {
            try
            {
                char[] tmpChArr = new char[( _cmdEnd - _cmdPos ) + 1];
                Array.Copy( _rxBuffer, _cmdPos, tmpChArr, 0, ( _cmdEnd - _cmdPos ) + 1 );

                // The remainder after the terminator moves to the front of a new array, so the
                // next command again starts at index 0.
                char[] tmpChArr1 = new char[5000];
                Array.Copy( _rxBuffer, _cmdEnd + 1, tmpChArr1, 0, _rxBufferOffset - ( ( _cmdEnd - _cmdPos ) + 1 ) );
                _rxBufferOffset = ( _rxBufferOffset - ( _cmdEnd - _cmdPos ) - 1 ) - _cmdPos;
                _rxBuffer = tmpChArr1;
                if( _rxBufferOffset < 0 )
                {
                    _rxBufferOffset = 0;
                }

                // Listeners receive the raw command with its ';' before any parsing, including
                // commands the switch below ignores.
                RaiseCommandEvent( new string( tmpChArr ) );

                String rxCmd = new string( tmpChArr ).Replace( _endSign.ToString(), String.Empty );

                // Text of two characters or fewer is only a prefix with no data, so it is skipped.
                if( rxCmd.Length <= 2 )
                {
                    return;
                }
                            
                switch( rxCmd.Substring( 0, 2 ) )
                {
                    case "IF":
                        {
                            // The fields below are read at fixed offsets, so a shorter IF reply is
                            // dropped without touching any state.
                            if( rxCmd.Length < 37 )
                            {
                                return;
                            }
                            // Each flag is one character at a fixed offset: 32 for split, 23 for
                            // RIT and 28 for TX. Any character other than '1' counts as off.
                            IsSplitMode = rxCmd.Substring( 32, 1 ) == "1" ? true : false;
                            RitStatus = rxCmd.Substring( 23, 1 ) == "1" ? true : false;
                            TXStatus = rxCmd.Substring( 28, 1 ) == "1" ? true : false;

                            // A voice message is treated as finished once an IF reply shows the
                            // radio is not transmitting. Within this class, only this check and
                            // StopPlayingMessage clear the flag.
                            if( MessageIsPlaying && !TXStatus )
                            {
                                MessageIsPlaying = false;
                            }

                            int ritOffSet;
                            if( RitStatus )
                            {
                                // The offset is four digits at 19-22 with its sign at 18. For
                                // example, "-0120" there gives RitOffSet -120. Digits that fail to
                                // parse, or RIT being off, reset it to 0.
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
                            break;
                        }
                    case "FA":
                        {
                            double VFOAFreq;
                            // The digits after the prefix are divided by 1000, so "FA00014074000"
                            // stores 14074. TryParse yields 0 on failure, so a zero or unparsable
                            // value leaves the stored frequency unchanged.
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
                            // '0' selects A; any other character selects B.
                            ActiveVFO = rxCmd.Substring( 2, 1 ) == "0" ? "A" : "B";
                            break;
                        }
                    case "MD":
                        {
                            string VFOMode = string.Empty;

                            // Maps the mode digit to a name: 3 and 7 both give CW, and 6 and 9
                            // both give RTTY. An unknown digit leaves both modes unchanged.
                            switch( rxCmd.Substring( 2 ) )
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
                            if( VFOMode != string.Empty)
                            {
                                // The MD reply carries a single mode, so both VFO modes receive
                                // the same value.
                                VFOAMode = VFOMode;
                                VFOBMode = VFOMode;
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

        #region requests

        public override void RequestVFOAFrequency()
        {
            if( _comPort.IsOpen )
            {
                // Request methods only write; the answer arrives later through ReceiveData. If the
                // port is closed, nothing is queued.
                _comPort.Write( "FA;" );
            }
        }

        public override void RequestVFOBFrequency()
        {
            if( _comPort.IsOpen )
            {
                _comPort.Write( "FB;" );
            }
        }

        public override void RequestVFOAMode()
        {
            if( _comPort.IsOpen )
            {
                _comPort.Write( "MD;" );
            }
        }

        public override void RequestSplitStatus()
        {
            if( _comPort.IsOpen )
            {
                // The IF reply carries split, RIT and TX together, so this one request refreshes
                // all three.
                _comPort.Write( "IF;" );
            }
        }

        #endregion

        #region settings

        public override void SetVFOAFrequency( double _frequency )
        {
            // When VFO A is active and holds a nonzero RIT offset, RC; is sent before FA.
            if( RitOffSet != 0 && ActiveVFO == "A" )
            {
                ClearRit();
            }

            // The property is set even when the port is closed, so the local value can differ from
            // the radio until the next FA reply.
            VFOAFrequency = _frequency;

            // Reverses the FA parsing: 14074 becomes 14074000, padded to the eleven digits
            // "00014074000". The format rounds away any fraction.
            string str = ( _frequency * 1000 ).ToString( "00000000000" );
            if( _comPort.IsOpen )
            {
                _comPort.Write( "FA" + str + ";" );
            }
        }

        public override void SetVFOBFrequency( double _frequency )
        {
            if( RitOffSet != 0 && ActiveVFO == "B" )
            {
                ClearRit();
            }

            VFOBFrequency = _frequency;

            string str = ( _frequency * 1000 ).ToString( "00000000000" );
            if( _comPort.IsOpen )
            {
                _comPort.Write( "FB" + str + ";" );
            }
        }

        public override void SetVFOAMode( string _mode )
        {
            int VFOChannel;
            // An unknown name returns without writing. The codes mirror the MD parsing, except 7
            // and 9, which are only read. VFOAMode is not set here; it changes with the next MD
            // reply.
            switch( _mode )
            {
                case "LSB":
                    VFOChannel = 1;
                    break;

                case "USB":
                    VFOChannel = 2;
                    break;

                case "CW":
                    VFOChannel = 3;
                    break;

                case "FM":
                    VFOChannel = 4;
                    break;
                     
                case "AM":
                    VFOChannel = 5;
                    break;
                     
                case "RTTY":
                    VFOChannel = 6;
                    break;

                default:
                    return;
            }

            if( _comPort.IsOpen )
            {
                _comPort.Write( "MD" + VFOChannel.ToString() + ";" );
            }
        }

        public override void SetVFOBMode( string _mode )
        {
            // MD carries no VFO selector in this class, so setting B sends the same command as
            // setting A.
            SetVFOAMode( _mode );
        }

        public override void SelectVFO( string _vfo )
        {
            // RIT is cleared only when switching to the other VFO. Any value other than "A"
            // selects B.
            if( RitOffSet != 0 && _vfo != ActiveVFO )
            {
                ClearRit();
            }

            if( _comPort.IsOpen )
            {
                _comPort.Write( _vfo == "A" ? "FR0;" : "FR1;" );
            }
        }

        public override void RequestVFOSelection()
        {
            if( _comPort.IsOpen )
            {
                _comPort.Write( "FR;" );
            }
        }

        public override void SetSplitMode( bool splitStatus )
        {
            if( _comPort.IsOpen )
            {
                // With split on, FT1 is sent while A is active and FT0 while B is active. With
                // split off, FR0 or FR1 is sent to match ActiveVFO.
                if( splitStatus )
                {
                    if( ActiveVFO == "A" )
                    {
                        _comPort.Write( "FT1;" );
                    }
                    else
                    {
                        _comPort.Write( "FT0;" );
                    }
                }
                else
                {
                    if( ActiveVFO == "A" )
                    {
                        _comPort.Write( "FR0;" );
                    }
                    else
                    {
                        _comPort.Write( "FR1;" );
                    }
                }
            }
        }

        public override void ClearRit()
        {
            // The local offset is zeroed first, so SetRit's additions start from 0.
            RitOffSet = 0;

            if( _comPort.IsOpen )
            {
                _comPort.Write( "RC;" );
            }
        }

        public override void SetTXStatus( bool txStatus )
        {
            // While the active VFO is in CW, keying sends "TX;"; in any other mode it sends
            // "TX1;". False always sends "RX;".
            string CWTXcmd = ActiveVFO == "A" ? VFOAMode : VFOBMode;
            if( CWTXcmd == "CW" )
            {
                CWTXcmd = "TX;";
            }
            else
            { 
                CWTXcmd = "TX1;";
            }

            if( _comPort.IsOpen )
            {
                _comPort.Write( txStatus ? CWTXcmd : "RX;" );
            }
        }

        public override void SetRitStatus( bool ritStatus )
        {
            RitStatus = ritStatus;

            if( _comPort.IsOpen )
            {
                _comPort.Write( ritStatus ? "RT1;" : "RT0;" );
            }
        }

        public override void SetRit( int offsetChange )
        {
            // Turning RIT on also clears it, so the first step starts from an offset of 0.
            if( !RitStatus )
            {
                SetRitStatus( true );
                ClearRit();
            }

            // The change is added whether or not RIT was just enabled.
            RitOffSet += offsetChange;

            string ritCmd;
            // The sign picks RD or RU, and the magnitude is padded to five digits. For example,
            // -50 sends "RD00050;" and +20 sends "RU00020;". A zero change sends "RU00000;".
            if( offsetChange < 0 )
            {
                ritCmd = string.Format( "RD{0};", (-offsetChange).ToString( "00000" ) );
            }
            else
            {
                ritCmd = string.Format( "RU{0};", (offsetChange).ToString( "00000" ) );
            }

            if( _comPort.IsOpen )
            {
                _comPort.Write( ritCmd );
            }
        }

        public override bool HasDVK()
        {
            return true;
        }

        public override void PlayVoiceMessage( int msgID )
        {
            // Only IDs 1 to 4 map to a PB command. Any other ID returns without sending anything
            // or changing MessageIsPlaying.
            string Msg;
            switch( msgID )
            {
                case 1:
                    Msg = "PB1;";
                    break;
                case 2:
                    Msg = "PB2;";
                    break;
                case 3:
                    Msg = "PB3;";
                    break;
                case 4:
                    Msg = "PB4;";
                    break;

                default: 
                    return;
            }

            if( _comPort.IsOpen )
            {
                // The flag is set only when the command is actually written. A later IF reply that
                // shows no TX clears it.
                MessageIsPlaying = true;
                _comPort.Write( Msg );
            }
        }

        public override void StopPlayingMessage()
        {
            MessageIsPlaying = false;

            if( _comPort.IsOpen )
            {
                // Stops playback and returns to receive in a single write.
                _comPort.Write( "PB0;" + "RX;" );
            }
        }

        #endregion

        public override void SendCustomCommand( string chars )
        {
            if( _comPort.IsOpen )
            {
                // The text is sent as given, and no ';' is appended.
                _comPort.Write( chars );
            }
        }
    }
}
