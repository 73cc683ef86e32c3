/*
 * Implements the CATCommon radio interface for a radio that mixes binary and text replies.
 * Commands are written as raw bytes beginning with '?' or '*' and ending with 13. ReceiveData
 * collects bytes until a 13 appears, and Process_rx_buffer splits off one reply. Binary 'A' and
 * 'B' frequency replies are cut to a fixed six bytes, because their payload can contain 13; '@'
 * replies carry the frequency as ASCII digits. Decoded values go into the inherited frequency,
 * mode and split properties. The write methods return early while the port is closed, but they
 * still need Initialization to have stored it.
 */
using DralaZa;
using System;

namespace DralaZa.CATTRX
{
    public class CAT_TT_OMNI_VII_OLD : CATCommon
    {
        public static string RadioID = "Ten-Tec Omni VII Old";
        public static bool IsRadioClass = true;

        public const int maxbuffersize = 50000;

        private int _rxBufferOffset = 0;
        /// <summary>
        /// Holds received bytes not yet parsed; _rxBufferOffset counts the valid ones at its start.
        /// </summary>
        private byte[] _rxBuffer = new byte[maxbuffersize];
        private readonly byte[] _txBuffer = new byte[maxbuffersize];
        private readonly byte _endSign = 13;

        public CAT_TT_OMNI_VII_OLD(COMPort comPort)
        {
            if (comPort != null) { Initialization(comPort); }
        }

        public CAT_TT_OMNI_VII_OLD() { }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
        }

        #region Receive data

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // A chunk that would pass the buffer's capacity makes Array.Copy throw, and the
                // catch drops all buffered data.
                Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.GetLength(0));
                _rxBufferOffset += rxData.GetLength(0);

                int iPos = Array.IndexOf(_rxBuffer, _endSign);
                while (iPos >= 0)
                {
                    // False means a binary frequency reply is not yet complete, so parsing waits
                    // for more data instead of looping on the same terminator.
                    if (!Process_rx_buffer(0, iPos)) { break; }
                    iPos = Array.IndexOf(_rxBuffer, _endSign);
                }
            }
            catch
            {
                _rxBuffer = new byte[5000]; _rxBufferOffset = 0;
            }
        }

        private bool Process_rx_buffer(int _cmdPos, int _cmdEnd)
        {
            try
            {
                // A reply starting with 'A' or 'B' is taken as the letter, four payload bytes and
                // the terminator, whatever the search found. If those six bytes have not all
                // arrived, the method returns false without changing the buffer.
                if (_rxBuffer[_cmdPos] == 'A' || _rxBuffer[_cmdPos] == 'B') { _cmdEnd = _cmdPos + 5; if (_cmdEnd >= _rxBufferOffset) { return false; } }

                byte[] _cmd = new byte[_cmdEnd - _cmdPos + 1];
                Array.Copy(_rxBuffer, _cmdPos, _cmd, 0, _cmdEnd - _cmdPos + 1);
                byte[] newrxBuffer = new byte[maxbuffersize];
                // Moves the bytes after the reply to the front of a fresh buffer; since _cmdPos is
                // 0, the offset shrinks by the reply length.
                Array.Copy(_rxBuffer, _cmdEnd + 1, newrxBuffer, 0, (_rxBufferOffset - (_cmdEnd - _cmdPos + 1)));
                _rxBufferOffset = _rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
                _rxBuffer = newrxBuffer;
                if (_rxBufferOffset < 0) { _rxBufferOffset = 0; }

                char command = (char)_cmd[0];

                switch (command)
                {
                    case '@':
                        switch ((char)_cmd[1])
                        {
                            case 'A':
                                // The eight characters at indices 3 to 10 are read as decimal
                                // digits, and index 2 is skipped. For example, "@AF07040000"
                                // followed by 13 gives 7040000, which is stored as 7040.0. Shorter
                                // replies and non-numeric text change nothing.
                                if (_cmd.Length >= 11)
                                {
                                    string vfoA = "";
                                    for (int i = 3; i <= 10; i++) { vfoA += ((char)_cmd[i]).ToString(); }
                                    int rxvfoA;
                                    if (int.TryParse(vfoA, out rxvfoA)) { VFOAFrequency = rxvfoA / 1000.0; }
                                }
                                break;
                            case 'B':
                                if (_cmd.Length >= 11)
                                {
                                    string vfoB = "";
                                    for (int i = 3; i <= 10; i++) { vfoB += ((char)_cmd[i]).ToString(); }
                                    int rxvfoB;
                                    if (int.TryParse(vfoB, out rxvfoB)) { VFOBFrequency = rxvfoB / 1000.0; }
                                }
                                break;
                        }
                        break;
                    case 'A':
                        try
                        {
                            // Each of the four bytes is rendered as two hex digits and the result
                            // is parsed as one number, which makes byte 1 the most significant.
                            // For example, the bytes 0, 107, 108, 0 give "006B6C00", which is
                            // 7040000, or 7040.0.
                            int rxFreq = int.Parse(_cmd[1].ToString("X2") + _cmd[2].ToString("X2") + _cmd[3].ToString("X2") + _cmd[4].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                            // Zero or a negative result, which occurs when byte 1 is 128 or more,
                            // leaves the frequency unchanged.
                            if (rxFreq > 0) { VFOAFrequency = rxFreq / 1000.0; }
                        }
                        catch { }
                        break;
                    case 'B':
                        try
                        {
                            int rxInFreq = int.Parse(_cmd[1].ToString("X2") + _cmd[2].ToString("X2") + _cmd[3].ToString("X2") + _cmd[4].ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                            if (rxInFreq > 0) { VFOBFrequency = rxInFreq / 1000.0; }
                        }
                        catch { }
                        break;
                    case 'M':
                        {
                            string modeB = string.Empty;
                            // Byte 2 is decoded into VFO A and byte 1 into VFO B, each with the
                            // radio's mode code table.
                            switch (_cmd[2])
                            {
                                case 48: modeB = "AM"; break;
                                case 49: modeB = "USB"; break;
                                case 50: modeB = "LSB"; break;
                                // C# has no octal literals, so 051 and 053 are decimal 51 and 53,
                                // the ASCII digits '3' and '5'; both mean CW.
                                case 051: case 053: modeB = "CW"; break;
                                case 52: modeB = "FM"; break;
                            }
                            if (modeB != string.Empty) { VFOAMode = modeB; }

                            modeB = string.Empty;
                            switch (_cmd[1])
                            {
                                case 48: modeB = "AM"; break;
                                case 49: modeB = "USB"; break;
                                case 50: modeB = "LSB"; break;
                                case 051: case 053: modeB = "CW"; break;
                            }
                            // The VFO B table has no code 52, so an FM code there leaves VFOBMode
                            // unchanged.
                            if (modeB != string.Empty) { VFOBMode = modeB; }
                        }
                        break;
                    case 'N':
                        // The split flag is the raw byte value 1, matching the 0 or 1 byte that
                        // SetSplitMode sends.
                        IsSplitMode = _cmd[1] == 1;
                        break;
                }
            }
            catch
            {
                _rxBuffer = new byte[maxbuffersize]; _rxBufferOffset = 0;
            }
            return true;
        }
        #endregion

        #region Send handling
        public override void RequestVFOAFrequency()
        {
            if (!_comPort.IsOpen) { return; }
            byte[] cmd = new byte[] { 63, 65, 13 };
            _comPort.Write(cmd, 0, cmd.Length);
        }

        public override void RequestVFOBFrequency()
        {
            if (!_comPort.IsOpen) { return; }
            byte[] cmd = new byte[] { 63, 66, 13 };
            _comPort.Write(cmd, 0, cmd.Length);
        }

        public override void RequestVFOAMode()
        {
            if (!_comPort.IsOpen) { return; }
            byte[] cmd = new byte[] { 63, 77, 13 };
            _comPort.Write(cmd, 0, cmd.Length);
        }

        public override void SetVFOAFrequency(double _frequency)
        {
            if (!_comPort.IsOpen) { return; }

            byte[] buf = new byte[] { 42, 65, 0, 0, 0, 0, 13 };
            // The frequency is rounded to two decimals, scaled by 1000 and converted to eight hex
            // digits. For example, 7040.0 becomes 7040000, then "6B6C00", padded to "006B6C00".
            string hexvalue = int.Parse((Math.Round(_frequency, 2) * 1000).ToString("00000000")).ToString("X2").PadLeft(8, '0');

            byte[] newbuf = new byte[4];

            for (int i = 0; i < 4; i++)
            {
                // Each pair of hex digits becomes one byte, most significant first, which is the
                // same order that the 'A' reply is decoded in.
                newbuf[i] = (byte)int.Parse(hexvalue.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }

            Array.Copy(newbuf, 0, buf, 2, 4);

            _comPort.Write(buf, 0, buf.Length);
        }

        public override void SetVFOBFrequency(double _frequency)
        {
            if (!_comPort.IsOpen) { return; }
            byte[] buf = new byte[] { 42, 66, 0, 0, 0, 0, 13 };
            string hexvalue = int.Parse((Math.Round(_frequency, 2) * 1000).ToString("00000000")).ToString("X2").PadLeft(8, '0');
            byte[] newbuf = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                newbuf[i] = (byte)int.Parse(hexvalue.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }

            Array.Copy(newbuf, 0, buf, 2, 4);

            _comPort.Write(buf, 0, buf.Length);
        }

        public override void SetVFOAMode(string _mode)
        {
            if (!_comPort.IsOpen) { return; }

            byte[] modeBytes = new byte[] { 42, 77, 0, 0, 13 };
            // The local mode is stored before the code is looked up, so it changes even for a mode
            // that is not sent.
            VFOAMode = _mode;
            byte newAMode = 0;
            switch (_mode)
            {
                case "AM": newAMode = 48; break;
                case "USB": newAMode = 49; break;
                case "LSB": newAMode = 50; break;
                case "CW": newAMode = 51; break;
                case "FM": newAMode = 52; break;
                case "RTTY": newAMode = 54; break;
            }
            // The same code is written into both mode slots, so one command sets both VFOs. An
            // unknown mode leaves the code at 0, and nothing is written.
            if (newAMode != 0) { modeBytes[2] = modeBytes[3] = newAMode; _comPort.Write(modeBytes, 0, modeBytes.Length); }
        }

        public override void SetVFOBMode(string _mode)
        {
            if (!_comPort.IsOpen) { return; }
            // VFO B shares VFO A's command, because that command already sets both mode slots.
            SetVFOAMode(_mode);
        }

        public override bool IsVFOBSupported()
        {
            return true;
        }

        public override void SetSplitMode(bool splitStatus)
        {
            if (!_comPort.IsOpen) { return; }

            byte[] _attBytes = new byte[] { 42, 78, 0, 13 };
            // 78 is 'N'; the flag goes out as a raw 0 or 1 byte in the third position.
            if (splitStatus) { _attBytes[2] = 1; }
            else { _attBytes[2] = 0; }
            _comPort.Write(_attBytes, 0, _attBytes.Length);
            IsSplitMode = splitStatus;
        }

        #endregion
    }
}
