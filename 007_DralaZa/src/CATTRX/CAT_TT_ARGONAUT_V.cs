/*
 * Implements the CATCommon radio interface for a binary serial command set. Request and set
 * methods write short byte commands that begin with '?' or '*' and end with a carriage return. The
 * radio's replies arrive through ReceiveData and collect in rxBuffer until a carriage return
 * appears. Process_rx_buffer then cuts one reply off the front, shifts the rest into a fresh
 * buffer, and updates the inherited frequency, mode, split and VFO properties. Initialization must
 * run before anything is sent, because it stores the port and subscribes ReceiveData to the port's
 * data event.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_TT_ARGONAUT_V : CATCommon
    {
        public static string RadioID = "Ten-Tec Argonaut V";
        public static bool IsRadioClass = true;

        public const int maxbuffersize = 50000;
        /// <summary>
        /// Counts the valid bytes at the start of rxBuffer; after each parsed reply it drops by
        /// that reply's length.
        /// </summary>
        private int rxBufferOffset;
        private byte[] rxBuffer = new byte[maxbuffersize];

        /// <summary>
        /// A null port leaves the object unconnected; Initialization can be called later.
        /// </summary>
        public CAT_TT_ARGONAUT_V(COMPort comPort)
        {
            if(comPort != null) { Initialization(comPort); }
        }

        public CAT_TT_ARGONAUT_V(){ }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
        }

        #region Receive data

        /// <summary>
        /// Appends the chunk after the buffered bytes and then parses replies while a carriage
        /// return is present. The search always starts at index 0, so replies are handled oldest
        /// first. If the chunk does not fit in the remaining space, Array.Copy throws, and the
        /// catch discards everything that was buffered.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.GetLength(0));
                rxBufferOffset += rxData.GetLength(0);

                int iPos = Array.IndexOf(rxBuffer, (byte)13);
                while (iPos >= 0)
                {
                    // A false return means a binary frequency reply is still incomplete, so the
                    // loop stops and waits for the next chunk instead of spinning on the same
                    // carriage return.
                    if (!Process_rx_buffer(0, iPos)) { break; }
                    iPos = Array.IndexOf(rxBuffer, (byte)13);
                }
            }
            catch
            {
                rxBuffer = new byte[5000]; rxBufferOffset = 0;
            }
        }

        private bool Process_rx_buffer(int _cmdPos, int _cmdEnd)
        {
            try
            {
                // 'A' and 'B' replies carry four raw frequency bytes that may themselves equal 13,
                // so the carriage return found by the search is ignored. The reply is instead
                // taken as exactly six bytes: the letter, four bytes and the terminator. If fewer
                // have arrived, the method returns false and the buffer is left as it is.
                if (rxBuffer[_cmdPos] == 'A' || rxBuffer[_cmdPos] == 'B') { _cmdEnd = _cmdPos + 5; if (_cmdEnd >= rxBufferOffset) { return false; } }

                byte[] _cmd = new byte[_cmdEnd - _cmdPos + 1];
                Array.Copy(rxBuffer, _cmdPos, _cmd, 0, _cmdEnd - _cmdPos + 1);
                byte[] newrxBuffer = new byte[maxbuffersize];
                // Moves everything after the reply to the front of a new buffer. With _cmdPos
                // always 0 here, the subtraction of _cmdPos in the next line is zero and the
                // offset simply shrinks by the reply length.
                Array.Copy(rxBuffer, _cmdEnd + 1, newrxBuffer, 0, (rxBufferOffset - (_cmdEnd - _cmdPos + 1)));
                rxBufferOffset = rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
                rxBuffer = newrxBuffer;
                if (rxBufferOffset < 0) { rxBufferOffset = 0; }

                char command = (char)_cmd[0];

                switch (command)
                {
                    case 'A':
                        // Big-endian 32-bit value from bytes 1 to 4. For example, the bytes 0,
                        // 107, 108, 0 give 107*65536 + 108*256 = 7040000, which is stored as
                        // 7040.0.
                        int rxFreq = _cmd[4] + ((int)(_cmd[3] + ((int)(_cmd[2] + (_cmd[1] * 256)) * 256)) * 256);
                        VFOAFrequency = rxFreq / 1000.0;
                        break;
                    case 'B':
                        int rxInFreq = _cmd[4] + ((int)(_cmd[3] + ((int)(_cmd[2] + (_cmd[1] * 256)) * 256)) * 256);
                        VFOBFrequency = rxInFreq / 1000.0;
                        break;
                    case 'M':
                        // Byte 1 holds VFO A's mode code and byte 2 holds VFO B's. An unknown code
                        // leaves that VFO's mode unchanged.
                        string modeA = CharToMode((char)_cmd[1]);
                        if (modeA != string.Empty) { VFOAMode = modeA; }
                        string modeB = CharToMode((char)_cmd[2]);
                        if (modeB != string.Empty) { VFOBMode = modeB; }
                        break;
                    case 'O':
                        // The split flag is the raw byte value 1, not the character '1'.
                        IsSplitMode = _cmd[1] == 1;
                        break;
                    case 'E':
                        // Any byte other than 'A' at index 2 is treated as VFO B.
                        ActiveVFO = (_cmd[2] == 'A') ? "A" : "B";
                        break;
                    case 'C':
                        break;
                    case 'D':
                        break;
                }
            }
            catch
            {
                rxBuffer = new byte[maxbuffersize]; rxBufferOffset = 0;
            }
            return true;
        }
        #endregion

        #region Transform functions

        /// <summary>
        /// Maps the ASCII digits '0' to '4' to mode names; anything else returns an empty string,
        /// which callers treat as "no change".
        /// </summary>
        private string CharToMode(char c)
        {
            switch (c)
            {
                case '0': return "AM";
                case '1': return "USB";
                case '2': return "LSB";
                case '3': return "CW";
                case '4': return "FM";
            }
            return string.Empty;
        }

        #endregion

        #region Send handling
        public override void RequestVFOAFrequency()
        {
            Send(new byte[] { 63, 65, 13 });
        }

        public override void RequestVFOBFrequency()
        {
            Send(new byte[] { 63, 66, 13 });
        }

        public override void RequestVFOAMode()
        {
            Send(new byte[] { 63, 77, 13 });
        }

        public override void RequestSplitStatus()
        {
            Send(new byte[] { 63, 79, 13 });
        }

        public override void RequestVFOSelection()
        {
            Send(new byte[] { 63, 69, 13 });
        }

        private byte[] FreqToByte(double frequency)
        {
            // Scales by 1000, the inverse of the division on receive, and truncates toward zero.
            int freq = (int)(frequency * 1000);

            byte[] f = new byte[4];

            // Splits the value into bytes with f[0] least significant. For example, 7040.0 becomes
            // 7040000, so f[3]=0, f[2]=107, f[1]=108 and f[0]=0.
            f[3] = (byte)((freq / 16777216) % 256);
            f[2] = (byte)((freq / 65536) % 256);
            f[1] = (byte)((freq / 256) % 256);
            f[0] = (byte)(freq % 256);

            return f;
        }

        public override void SetVFOAFrequency(double frequency)
        {
            byte[] f = FreqToByte(frequency);
            // '*' 'A' followed by the bytes most significant first, the same order that
            // ReceiveData decodes.
            Send(new byte[] { 42, 65, f[3], f[2], f[1], f[0], 13 });
        }

        public override void SetVFOBFrequency(double frequency)
        {
            byte[] f = FreqToByte(frequency);
            Send(new byte[] { 42, 66, f[3], f[2], f[1], f[0], 13 });
        }

        /// <summary>
        /// Returns ASCII digit codes matching CharToMode ('0' is 48), plus 54 for RTTY.
        /// </summary>
        private byte ModeToByte(string mode)
        {
            switch (mode) 
            {
                case "AM": return 48;
                case "USB": return 49;
                case "LSB": return 50;
                case "CW": return 51;
                case "FM": return 52;
                case "RTTY": return 54;
            }
            return 51;  // default CW
        }

        public override void SetVFOAMode(string mode)
        {
            // The 'M' command carries both VFO modes at once, so the stored VFOBMode is sent along
            // unchanged. The local VFOAMode is updated without waiting for a reply.
            Send(new byte[] { 42, 77, ModeToByte(mode), ModeToByte(VFOBMode), 13 });
            VFOAMode = mode;
        }

        public override void SetVFOBMode(string mode)
        {
            Send(new byte[] { 42, 77, ModeToByte(VFOAMode), ModeToByte(mode), 13 });
            VFOBMode = mode;
        }

        public override void SetSplitMode(bool splitStatus) // * N x 13
        {
            // The flag is sent as a raw 0 or 1 byte.
            Send(new byte[] { 42, (byte)'N', (byte)(splitStatus ? 1 : 0), 13 });
            IsSplitMode = splitStatus;
        }

        public override void SelectVFO(string vfo)  // * E V A 13 * E V B 13
        {
            // 86 is 'V'; only the first character of vfo is sent.
            Send(new byte[] { 42, (byte)'E', 86, (byte)vfo[0], 13 });
        }

        private void Send(byte[] cmd)
        {
            // Every send dereferences _comPort, so Initialization must have run first. Commands
            // written while the port is closed are silently dropped.
            if (_comPort.IsOpen) { _comPort.Write(cmd, 0, cmd.Length); }
        }

        #endregion
    }
}
