/*
 * Drives a Ten-Tec Orion over a serial port. Each request and set method writes one fixed-layout
 * command that starts with '?' or '*' and ends in 13, and ReceiveData decodes '@'-prefixed replies
 * into the shared frequency, mode and active-VFO properties. Incoming bytes accumulate in
 * _rxBuffer; FindFrameEnd locates the end of the first complete frame, and Process_rx_buffer cuts
 * that frame from the front, shifts the rest down and dispatches on its second byte. Frequency
 * replies carry four raw big-endian bytes, so FindFrameEnd skips past them before looking for 13.
 * Every sender returns without writing when the port is closed.
 */
using System;

/* CAT interface to control TenTec Orion */

namespace DralaZa.CATTRX
{
    public class CAT_TT_ORION : CATCommon
    {
        /// <summary>
        /// Carriage return, which ends every command and every text reply.
        /// </summary>
        private const int _endSign = 13;
        /// <summary>
        /// Capacity of _rxBuffer. A chunk that would overflow it makes Array.Copy throw, and the
        /// catch in ReceiveData then drops all buffered bytes.
        /// </summary>
        public const int maxbuffersize = 50000;
        private byte[] _rxBuffer = new byte[maxbuffersize];
        /// <summary>
        /// Count of valid bytes at the front of _rxBuffer, and also the index where the next chunk
        /// is appended.
        /// </summary>
        private int _rxBufferOffset = 0;

        private readonly byte[] _txBuffer = new byte[maxbuffersize];

        // default constructor
        public CAT_TT_ORION(COMPort comPort)
        {
            // With a null port nothing is subscribed. Initialization must run before any request
            // or set method, because they all read _comPort.IsOpen.
            if (comPort != null)
                Initialization(comPort);
        }
        // default constructor
        public CAT_TT_ORION()
        {
            // Nothing to do here
        }
        public void Initialization(COMPort comPort)
        {
            this._comPort = comPort;
            // Each call adds another subscription, so a second Initialization would make every
            // chunk be appended twice.
            this._comPort.DataReceivedEvent += new COMPort.DataReceived(this.ReceiveData);
        }
        // static variables which identify radio class
        public static String RadioID = "Ten-Tec Orion";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Appends the chunk and processes every frame up to each 13 found. Frequency replies are
        /// held until their full 7-byte length is present, so a binary frequency byte equal to 13
        /// does not split them.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Appends after the bytes already held, so a reply split across chunks is rejoined
                // before framing.
                Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.GetLength(0));
                _rxBufferOffset += rxData.GetLength(0);

                int cmdEnd = FindFrameEnd();

                while (cmdEnd >= 0)
                {
                    // cmdEnd always closes a frame that starts at index 0. Processing consumes
                    // that frame, so the next search starts over from the front.
                    Process_rx_buffer(0, cmdEnd);

                    cmdEnd = FindFrameEnd();
                }
            }
            catch
            {
                // Any failure drops all buffered bytes and restarts with an empty buffer.
                _rxBuffer = new byte[5000];
                _rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Returns the index of the 13 that closes the first frame, or -1 when no complete frame is
        /// buffered.
        /// </summary>
        private int FindFrameEnd()
        {
            int start = 0;
            // 0x40 is '@'. '@A' and '@B' are binary frequency replies whose four value bytes may
            // equal 13.
            if (_rxBufferOffset > 1 && _rxBuffer[0] == 0x40 && (_rxBuffer[1] == (byte)'A' || _rxBuffer[1] == (byte)'B'))
            {
                // Fewer than 7 bytes means the '@', the letter, the four bytes and the terminator
                // are not all present yet. Example: '@', 'A', 0x00, 0x0D give offset 4, so -1 is
                // returned and that 0x0D is not taken as the end.
                if (_rxBufferOffset < 7)
                {
                    return -1;
                }
                // The terminator of a 7-byte frequency reply sits at index 6, so the search starts
                // there.
                start = 6;
            }
            // For other frames the first 13 from index 0 ends the frame. Bytes past
            // _rxBufferOffset are zero after each shift and cannot match.
            return Array.IndexOf(_rxBuffer, (byte)_endSign, start);
        }

        private void Process_rx_buffer(int _cmdPos, int _cmdEnd)
        {
            try
            {
                // The frame is copied out before the buffer is replaced, so decoding reads its own
                // array.
                byte[] rxFrame = new byte[_cmdEnd - _cmdPos + 1];
                Array.Copy(_rxBuffer, _cmdPos, rxFrame, 0, _cmdEnd - _cmdPos + 1);

                //Shift the buffer by one frame length
                byte[] buf = new byte[maxbuffersize];
                // Moves the bytes after the frame to the front of a new zeroed array.
                Array.Copy(_rxBuffer, _cmdEnd + 1, buf, 0, _rxBufferOffset - (_cmdEnd - _cmdPos + 1));
                // With _cmdPos 0 this is the buffered count minus the frame length. Example: 12
                // bytes with a 7-byte frequency frame leave 5.
                _rxBufferOffset = _rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
                _rxBuffer = buf;

                if (_rxBufferOffset < 0)
                {
                    _rxBufferOffset = 0;
                }

                // Frames that do not start with '@' are consumed without effect.
                if (rxFrame[0] == 0x40)  //Orion transceiver replies start with (@)
                {

                    switch (rxFrame[1])
                    {
                        case (byte)'A':   // VFO A Frequency Response
                            {
                                try
                                {
                                    // Each byte becomes two hex digits, and the eight digits parse
                                    // back as one big-endian integer. Example: 0x00 0xD6 0xC0 0x90
                                    // give "00D6C090" = 14074000, stored as 14074.
                                    int frequency = int.Parse(rxFrame[2].ToString("X2") + rxFrame[3].ToString("X2")
                                                            + rxFrame[4].ToString("X2") + rxFrame[5].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                                    // Zero leaves VFOAFrequency unchanged. So does any value whose
                                    // top byte has its high bit set, because the hex parse then
                                    // yields a negative int.
                                    if (frequency > 0)
                                    {
                                        VFOAFrequency = frequency / 1000.0D;
                                    }
                                }
                                catch
                                {
                                }

                                break;
                            }

                        case (byte)'B':   // VFO B Frequency Response
                            {
                                try
                                {
                                    // Same decoding as the VFO A reply, written to VFOBFrequency.
                                    int frequency = int.Parse(rxFrame[2].ToString("X2") + rxFrame[3].ToString("X2") + rxFrame[4].ToString("X2") + rxFrame[5].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                                    if (frequency > 0)
                                    {
                                        VFOBFrequency = frequency / 1000.0D;
                                    }
                                }
                                catch
                                {
                                }

                                break;
                            }
                        case (byte)'R':   // Mode Response
                            {
                                string tempMode = string.Empty;

                                // Reply layout '@', 'R', channel letter, 'M', mode digit. The
                                // same codes are written in SetVFOAMode.
                                switch (rxFrame[4])
                                {
                                    // Digits not listed leave tempMode empty, and the reply is
                                    // then ignored.
                                    case (byte)'0':
                                        tempMode = "USB";
                                        break;
                                    case (byte)'1':
                                        tempMode = "LSB";
                                        break;
                                    case (byte)'2':
                                        //CW - no CWR on Orion
                                    case (byte)'3':
                                        tempMode = "CW";
                                        break;
                                    case (byte)'4':
                                        tempMode = "AM";
                                        break;
                                    case (byte)'5':
                                        tempMode = "FM";
                                        break;
                                }

                                if (tempMode != string.Empty)
                                {
                                    // 'M' updates channel A and 'R' or 'S' updates channel B. Any
                                    // other channel letter is ignored.
                                    switch (rxFrame[2])
                                    {
                                        case (byte)'M':
                                            VFOAMode = tempMode;
                                            break;
                                        case (byte)'R':
                                        case (byte)'S':
                                            VFOBMode = tempMode;
                                            break;
                                    }
                                }
                            }

                            break;

                        case (byte)'K':   // VFO SELECTION RESPONSE
                            {
                                // Only a 'V' sub-reply is read, and its next byte names the active
                                // VFO. Any letter other than 'A' or 'B' changes nothing.
                                if (rxFrame[2] == (byte)'V')
                                {
                                    //'V'FO
                                    switch (rxFrame[3])
                                    {
                                        case (byte)'A':
                                            ActiveVFO = "A";
                                            break;
                                        case (byte)'B':
                                            ActiveVFO = "B";
                                            break;
                                    }
                                }
                            }

                            break;
                    }
                }
            }
            catch
            {
                // A frame too short for the bytes its case reads throws here, and all remaining
                // buffered bytes are discarded.
                _rxBuffer = new byte[maxbuffersize];
                _rxBufferOffset = 0;
            }
        }
        public override void RequestVFOAFrequency()
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            // The query is '?', 'A', 13. The 7-byte '@A' reply is decoded in Process_rx_buffer.
            byte[] cmdBuffer = new byte[3];

            cmdBuffer[0] = (byte)'?';
            cmdBuffer[1] = (byte)'A';
            cmdBuffer[2] = _endSign;

            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void RequestVFOBFrequency()
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            byte[] cmdBuffer = new byte[3];

            cmdBuffer[0] = (byte)'?';
            cmdBuffer[1] = (byte)'B';
            cmdBuffer[2] = _endSign;

            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void RequestVFOAMode()
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            // '?RMM' asks for channel 'M', which the reply handler maps to VFO A.
            byte[] cmdBuffer = new byte[5];

            cmdBuffer[0] = (byte)'?';
            cmdBuffer[1] = (byte)'R';
            cmdBuffer[2] = (byte)'M';
            cmdBuffer[3] = (byte)'M';
            cmdBuffer[4] = (byte)_endSign;
            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void RequestVFOBMode()
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            // '?RSM' asks for channel 'S', which the reply handler maps to VFO B.
            byte[] cmdBuffer = new byte[5];

            cmdBuffer[0] = (byte)'?';
            cmdBuffer[1] = (byte)'R';
            cmdBuffer[2] = (byte)'S';
            cmdBuffer[3] = (byte)'M';
            cmdBuffer[4] = (byte)_endSign;
            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void RequestVFOSelection()
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            // '?KV' asks which VFO is active; the '@KV' reply sets ActiveVFO.
            byte[] cmdBuffer = new byte[4];

            cmdBuffer[0] = (byte)'?';
            cmdBuffer[1] = (byte)'K';
            cmdBuffer[2] = (byte)'V';
            cmdBuffer[3] = _endSign;
            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void SelectVFO(string _vfo)
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            // The layout is '*', 'K', 'V', a letter, 'N', a letter, 13. Both letter slots start as
            // 'A'.
            byte[] cmdBuffer = new byte[7];

            cmdBuffer[0] = (byte)'*';
            cmdBuffer[1] = (byte)'K';
            cmdBuffer[2] = (byte)'V';
            cmdBuffer[3] = (byte)'A';
            cmdBuffer[4] = (byte)'N';
            cmdBuffer[5] = (byte)'A';
            cmdBuffer[6] = (byte)_endSign;

            // Only exactly "B" selects B; any other string, including null, sends the 'A' form.
            // ActiveVFO is not updated here and changes only when a '@KV' reply is decoded.
            if (_vfo == "B")
            {
                cmdBuffer[3] = (byte)'B';
                cmdBuffer[5] = (byte)'B';
            }

            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void SetVFOAFrequency(double _frequency)
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            byte[] cmdBuffer = new byte[7];

            cmdBuffer[0] = (byte)'*';
            cmdBuffer[1] = (byte)'A';
            cmdBuffer[2] = 0;
            cmdBuffer[3] = 0;
            cmdBuffer[4] = 0;
            cmdBuffer[5] = 0;
            cmdBuffer[6] = (byte)_endSign;

            // Rounds to two decimals, scales by 1000 and formats without decimals to get an
            // integer. Example: 14074.0 gives 14074000.
            int _tfreq = int.Parse((Math.Round(_frequency, 2) * 1000).ToString("00000000"));
            // "X2" writes hex with at least two digits: 14074000 becomes "D6C090", which is why it
            // must be padded to eight digits ("00D6C090") before splitting.
            string _tShex = _tfreq.ToString("X2");
            _tShex = _tShex.PadLeft(8, '0');   // add leading 0 e.g. CDCA8CC -> 0CDCA8CC

            // get the hex data - 4 pairs
            byte[] _tbyteArr = new byte[4];
            for (int x = 0; x < 4; x += 1)
            {
                // Each pair of hex digits becomes one byte, most significant first: 0x00, 0xD6,
                // 0xC0, 0x90.
                _tbyteArr[x] = (byte)int.Parse(_tShex.Substring(x * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }

            Array.Copy(_tbyteArr, 0, cmdBuffer, 2, 4);

            // VFOAFrequency is not set locally; it changes only when a '@A' reply arrives.
            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void SetVFOBFrequency(double _frequency)
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            byte[] cmdBuffer = new byte[7];

            cmdBuffer[0] = (byte)'*';
            cmdBuffer[1] = (byte)'B';
            cmdBuffer[2] = 0;
            cmdBuffer[3] = 0;
            cmdBuffer[4] = 0;
            cmdBuffer[5] = 0;
            cmdBuffer[6] = (byte)_endSign;

            // Same encoding as SetVFOAFrequency, sent with the letter 'B'.
            int _tfreq = int.Parse((Math.Round(_frequency, 2) * 1000).ToString("00000000"));
            string _tShex = _tfreq.ToString("X2");
            _tShex = _tShex.PadLeft(8, '0');   // add leading 0 e.g. CDCA8CC -> 0CDCA8CC

            // get the hex data - 4 pairs
            byte[] _tbyteArr = new byte[4];
            for (int x = 0; x < 4; x += 1)
            {
                _tbyteArr[x] = (byte)int.Parse(_tShex.Substring(x * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }

            Array.Copy(_tbyteArr, 0, cmdBuffer, 2, 4);

            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void SetVFOAMode(string _mode)
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            byte[] cmdBuffer = new byte[6];

            cmdBuffer[0] = (byte)'*';
            cmdBuffer[1] = (byte)'R';
            cmdBuffer[2] = (byte)'M';
            cmdBuffer[3] = (byte)'M';
            // cmdBuffer[4] is filled by the switch below.
            cmdBuffer[5] = _endSign;

            // The property is set before the mode is checked. An unsupported mode such as CWR is
            // therefore stored locally, while the default branch returns without writing.
            VFOAMode = _mode;

            switch (_mode)
            {
                case "LSB":
                    cmdBuffer[4] = (byte)'1';
                    break;

                case "USB":
                    cmdBuffer[4] = (byte)'0';
                    break;

                case "CW":
                    // CW is sent as '2'; '3' is accepted on receive but is never sent.
                    cmdBuffer[4] = (byte)'2';
                    break;

                case "AM":
                    cmdBuffer[4] = (byte)'4';
                    break;

                case "FM":
                    cmdBuffer[4] = (byte)'5';
                    break;

                default:
                    return;
            }
            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void SetVFOBMode(string _mode)
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            byte[] cmdBuffer = new byte[6];

            cmdBuffer[0] = (byte)'*';
            cmdBuffer[1] = (byte)'R';
            // Same layout as SetVFOAMode, but with channel 'S' for VFO B.
            cmdBuffer[2] = (byte)'S';
            cmdBuffer[3] = (byte)'M';
            cmdBuffer[5] = _endSign;

            VFOBMode = _mode;

            switch (_mode)
            {
                case "LSB":
                    cmdBuffer[4] = (byte)'1';
                    break;

                case "USB":
                    cmdBuffer[4] = (byte)'0';
                    break;

                case "CW":
                    cmdBuffer[4] = (byte)'2';
                    break;

                case "AM":
                    cmdBuffer[4] = (byte)'4';
                    break;

                case "FM":
                    cmdBuffer[4] = (byte)'5';
                    break;

                default:
                    return;
            }
            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }

        public override void SetSplitMode(bool splitStatus)
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            byte[] cmdBuffer = new byte[7];

            cmdBuffer[0] = (byte)'*';
            cmdBuffer[1] = (byte)'K';
            cmdBuffer[2] = (byte)'V';
            cmdBuffer[3] = (byte)'A';
            cmdBuffer[4] = (byte)'N';
            // Overwritten below with the letter that follows 'N'.
            cmdBuffer[5] = (byte)0;
            cmdBuffer[6] = _endSign;

            // Split sends '*KVAN' followed by 'B', otherwise by 'A'. The non-split form is the
            // same command SelectVFO("A") sends.
            if (splitStatus)
            {
                cmdBuffer[5] = (byte)'B';
            }
            else
            {
                cmdBuffer[5] = (byte)'A';
            }

            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);

            // IsSplitMode is set only after a write, because a closed port returns earlier.
            IsSplitMode = splitStatus;
        }

        public override void ClearRit()
        {
            if (!_comPort.IsOpen)
            {
                return;
            }

            // Sends '*RMR0'. RitOffSet and RitStatus are not changed locally.
            byte[] cmdBuffer = new byte[6];

            cmdBuffer[0] = (byte)'*';
            cmdBuffer[1] = (byte)'R';
            cmdBuffer[2] = (byte)'M';
            cmdBuffer[3] = (byte)'R';
            cmdBuffer[4] = (byte)'0';
            cmdBuffer[5] = _endSign;

            _comPort.Write(cmdBuffer, 0, cmdBuffer.Length);
        }
    }
}
