/*
 * Drives a Ten-Tec Omni VII over a serial port. Outgoing methods build short byte commands that
 * start with '?' (query) or '*' (set) and end in 13, and ReceiveData turns the reply stream back
 * into the shared VFO, mode, split and RIT properties. Incoming chunks are appended to rxBuffer,
 * and Process_rx_buffer cuts each complete frame from the front, shifts the rest down and decodes
 * the frame by its first letter. Frequencies travel as four big-endian bytes and are held divided
 * by 1000, while RIT offsets travel as a 15-bit value whose upper half stands for negatives. The
 * frequency, mode and split setters store the new value locally right after sending, and nothing
 * is written while the port is closed.
 */
using System;
using System.Text;

/* CAT interface to control TenTec Omni VII */

namespace DralaZa.CATTRX
{
    public class CAT_TT_OMNI_VII : CATCommon
    {
        /// <summary>
        /// Capacity of rxBuffer. A chunk that would carry the buffered bytes past this size makes
        /// Array.Copy throw, and the catch in ReceiveData then discards everything held.
        /// </summary>
        public const int maxbuffersize = 5000;
        byte[] rxBuffer = new byte[maxbuffersize];
        /// <summary>
        /// Number of valid bytes at the front of rxBuffer, and also the index where the next chunk
        /// is appended.
        /// </summary>
        int rxBufferOffset;

        // default constructor
        public CAT_TT_OMNI_VII(COMPort comPort)
        {
            // With a null port nothing is subscribed, and Initialization must run before any Send,
            // because Send reads _comPort.
            if (comPort != null)
                Initialization(comPort);
        }
        // default constructor
        public CAT_TT_OMNI_VII()
        {
            // Nothing to do here
        }
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            // Each call adds another subscription, so calling Initialization twice would make
            // every chunk be appended twice.
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);
        }
        // static variables which identify radio class
        public static String RadioID = "Ten-Tec Omni VII";
        public static bool IsRadioClass = true;

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Appends after the bytes already held, so a partial frame stays at the front
                // until its remaining bytes arrive.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.GetLength(0));
                rxBufferOffset += rxData.GetLength(0);

                // 13 ends text frames. The search covers the whole array, but bytes past
                // rxBufferOffset are zero after each shift, so only buffered data can match.
                int cmdEnd = Array.IndexOf(rxBuffer, (byte)13);

                while (cmdEnd >= 0)
                {
                    // A false result means an 'A'/'B'/'L' binary frame is still incomplete. The loop
                    // stops here and waits for the next chunk instead of spinning on the same
                    // frame.
                    if (!Process_rx_buffer(0, cmdEnd))
                    {
                        break;
                    }

                    // Each processed frame moves the remainder to index 0, so the next search
                    // starts over from the front.
                    cmdEnd = Array.IndexOf(rxBuffer, (byte)13);
                }
            }
            catch
            {
                // Any exception, such as a chunk overflowing the buffer, drops all buffered bytes
                // and restarts framing from empty.
                rxBuffer = new byte[maxbuffersize];
                rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Frames always start at index 0 (cmdPos is 0 from the only caller). Returns false only
        /// when a binary frequency or RIT frame is not yet complete.
        /// </summary>
        private bool Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                // 'A' and 'B' replies carry four raw frequency bytes that can contain 13
                // themselves, so their length is fixed at 6 bytes (letter, 4 bytes, CR) instead of
                // ending at the first 13.
                // 'L' replies carry two raw offset bytes that can also contain 13, so their length
                // is fixed at 5 bytes (letter, status, 2 bytes, CR).
                if ((rxBuffer[cmdPos] == (byte)'A') || (rxBuffer[cmdPos] == (byte)'B') || (rxBuffer[cmdPos] == (byte)'L'))
                {
                    // The frame length comes from the letter rather than from the 13 that was
                    // found: an 'L' frame ends at index 4 and an 'A' or 'B' frame at index 5.
                    cmdEnd = cmdPos + ((rxBuffer[cmdPos] == (byte)'L') ? 4 : 5);
                    // Needs bytes 0..cmdEnd present, i.e. rxBufferOffset greater than cmdEnd.
                    if (cmdEnd >= rxBufferOffset)
                    {
                        // Example: 'A', 0x00, 0xD6, 0x0D have arrived (offset 4, and that 0x0D is
                        // a frequency byte). cmdEnd 5 >= 4, so the frame waits and the buffer is
                        // left untouched.
                        return false;
                    }
                }

                // The frame is copied out before the buffer is replaced, so the decoding below
                // reads its own array.
                byte[] rxFrame = new byte[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, rxFrame, 0, cmdEnd - cmdPos + 1);

                //Shift the buffer by one frame length

                var buf = new byte[maxbuffersize];
                // Copies everything after the frame into a new zeroed array; the count is the
                // valid bytes minus the frame length.
                Array.Copy(rxBuffer, cmdEnd + 1, buf, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));

                // With cmdPos 0 the new count is just the number of bytes after the frame.
                // Example: 10 buffered bytes and a 6-byte 'A' frame (cmdEnd 5) leave 4.
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = buf;

                if (rxBufferOffset < 0)
                {
                    rxBufferOffset = 0;
                }

                // Frames are dispatched on their first byte; frames with any other first byte are
                // consumed and ignored.
                switch ((char)rxFrame[0])
                {
                    case '@': // Aux Frequency Response
                        // An ASCII frequency reply must reach index 10: '@', the VFO letter, one
                        // more byte, then eight decimal digits at indexes 3 to 10.
                        if (rxFrame.Length >= 11)
                        {
                            switch ((char)rxFrame[1])
                            {
                                case 'A':
                                    // Example: the digits "14074000" parse to 14074000 and are
                                    // stored as 14074. Text that does not parse leaves
                                    // VFOAFrequency unchanged.
                                    if (Int32.TryParse(Encoding.ASCII.GetString(rxFrame, 3, 8), out int freqA))
                                    {
                                        VFOAFrequency = freqA / 1000.0D;
                                    }
                                    break;

                                case 'B':
                                    if(Int32.TryParse(Encoding.ASCII.GetString(rxFrame, 3, 8), out int freqB))
                                    {
                                        VFOBFrequency = freqB / 1000.0D;
                                    }
                                    break;
                            }
                        }
                        break;

                    case 'A':
                        // Bytes 1 to 4 are big-endian. Example: 0x00 0xD6 0xC0 0x90 give
                        // ((0*256+214)*256+192)*256+144 = 14074000, stored as 14074.
                        int frequencyA = rxFrame[4] + ((rxFrame[3] + (rxFrame[2] + (rxFrame[1] * 256)) * 256) * 256); // in Hz
                        VFOAFrequency = frequencyA / 1000.0D;
                        break;

                    case 'B':
                        // Same big-endian decoding as the 'A' reply, applied to VFO B.
                        int frequencyB = (rxFrame[4] + (rxFrame[3] + (rxFrame[2] + (rxFrame[1] * 256)) * 256) * 256);  // in Hz
                        VFOBFrequency = frequencyB / 1000.0D;
                        break;

                    case 'L':
                        // Only bit 0 of the status byte is read, as the on/off flag.
                        RitStatus = (rxFrame[1] & 0x01) != 0;
                        // While RIT is off, the offset is forced to 0 whatever the two offset
                        // bytes hold.
                        var ritRAW = (RitStatus) ? rxFrame[2] * 256 + rxFrame[3] : 0;
                        // Values above 16383 stand for negatives: 32668 (0x7F 0x9C) becomes 32668
                        // - 32768 = -100. SetOmniRit performs the reverse mapping.
                        RitOffSet = ritRAW > 16383 ? ritRAW - 32768 : ritRAW;
                        break;

                    case 'M':
                        // Bytes 1 and 2 carry the VFO A and VFO B mode digits. A digit that
                        // ByteToMode does not map leaves that VFO's mode as it was.
                        string newVFOAMode = ByteToMode(rxFrame[1]);
                        if (newVFOAMode != string.Empty)
                        {
                            VFOAMode = newVFOAMode;
                        }
                        string newVFOBMode = ByteToMode(rxFrame[2]);
                        if (newVFOBMode != string.Empty)
                        {
                            VFOBMode = newVFOBMode;
                        }
                        break;

                    case 'N':
                        // Any nonzero byte counts as split on.
                        IsSplitMode = rxFrame[1] != 0;
                        break;
                }
            }
            catch
            {
                // A frame shorter than the bytes its case reads, such as a 2-byte 'M' frame,
                // throws after the shift and discards all remaining buffered bytes. True is still
                // returned, and the caller's next search then finds nothing.
                rxBuffer = new byte[maxbuffersize];
                rxBufferOffset = 0;
            }

            return true;
        }
        /// <summary>
        /// The receive mapping covers only the digits 0, 1, 2, 3 and 5. '4' and '6', which
        /// ModeToByte sends for FM and RTTY, come back as empty.
        /// </summary>
        private string ByteToMode(byte b)
        {
            switch (b)
            {
                case (byte)'0':
                    return "AM";
                case (byte)'1':
                    return "USB";
                case (byte)'2':
                    return "LSB";
                case (byte)'3':
                    return "CW";
                case (byte)'5':
                    return "CWR";
                default:
                    return string.Empty;
            }
        }
        public override void RequestVFOAFrequency()
        {
            // Queries are '?', a letter and 13; the reply arrives later through ReceiveData.
            Send(new byte[] { (byte)'?', (byte)'A', 0x0D });
        }
        public override void RequestVFOBFrequency()
        {
            Send(new byte[] { (byte)'?', (byte)'B', 0x0D });
        }
        public override void RequestVFOAMode()
        {
            Send(new byte[] { (byte)'?', (byte)'M', 0x0D });
        }
        public override void RequestSplitStatus()
        {
            Send(new byte[] { (byte)'?', (byte)'N', 0x0D });
        }
        public override void RequestVFOSelection()
        {
            // Process_rx_buffer has no case for 'E', and nothing in this class sets ActiveVFO from
            // a reply.
            Send(new byte[] { (byte)'?', (byte)'E', 0x0D });
        }
        private byte[] FreqToByte(double frequency)
        {
            // Converts to an integer count (the value times 1000), dropping any fraction.
            int freqToSet = (int)(frequency * 1000.0D);
            // The bytes are returned least significant first, and callers send them in reverse so
            // the wire order is big-endian. Example: 14074 gives 14074000, held as [0x90, 0xC0,
            // 0xD6, 0x00].
            byte[] bytes = new byte[] { 0x00, 0x00, 0x00, (byte)((freqToSet / 16777216) % 256) };
            bytes[2] = (byte)((freqToSet / 65536) % 256);
            bytes[1] = (byte)((freqToSet / 256) % 256);
            bytes[0] = (byte)(freqToSet % 256);
            return bytes;
        }
        public override void SetVFOAFrequency(double frequency)
        {
            byte[] bytes = FreqToByte(frequency);
            // Sent as '*', 'A', the four bytes most significant first, then 13. VFOAFrequency is
            // set locally without waiting for a reply.
            Send(new byte[] { (byte)'*', (byte)'A', bytes[3], bytes[2], bytes[1], bytes[0], 0x0D });
            VFOAFrequency = frequency;

            // Changing VFO A resets a nonzero RIT offset to 0 and keeps the current RIT on/off
            // state.
            if (RitOffSet != 0)
            {
                ClearRit();
            }
        }
        public override void SetVFOBFrequency(double frequency)
        {
            byte[] bytes = FreqToByte(frequency);
            Send(new byte[] { (byte)'*', (byte)'B', bytes[3], bytes[2], bytes[1], bytes[0], 0x0D });
            VFOBFrequency = frequency;
        }
        public override bool HasReverseCW()
        {
            return true;
        }
        /// <summary>
        /// Any unknown mode falls back to CW's digit '3'.
        /// </summary>
        byte ModeToByte(string mode)
        {
            switch (mode)
            {
                case "AM":
                    return (byte)'0';

                case "USB":
                    return (byte)'1';

                case "LSB":
                    return (byte)'2';

                case "CW":
                    return (byte)'3';

                case "FM":
                    return (byte)'4';

                case "CWR":
                    return (byte)'5';

                case "RTTY":
                    return (byte)'6';
            }
            return (byte)'3';
        }

        public override void SetVFOAMode(string mode)
        {
            // The 'M' command sets both VFOs at once, so the current VFOBMode is resent alongside
            // the new VFO A mode.
            Send(new byte[] { (byte)'*', (byte)'M', ModeToByte(mode), ModeToByte(VFOBMode), 0x0D });
            VFOAMode = mode;
        }
        public override void SetVFOBMode(string mode)
        {
            // Mirror of SetVFOAMode: VFO A's current mode is resent in the first slot.
            Send(new byte[] { (byte)'*', (byte)'M', ModeToByte(VFOAMode), ModeToByte(mode), 0x0D });
            VFOBMode = mode;
        }
        public override void SetSplitMode(bool splitStatus)
        {
            Send(new byte[] { (byte)'*', (byte)'N', (byte)(splitStatus ? 0x01 : 0x00), 0x0D });
            IsSplitMode = splitStatus;
        }
        public override void SelectVFO(string vfo)
        {
            // Sends the first character of vfo as a raw byte after 'E', 'V'. An empty string
            // throws IndexOutOfRangeException.
            Send(new byte[] { (byte)'*', (byte)'E', (byte)'V', (byte)vfo[0], 0x0D });
        }
        public override void ClearRit()
        {
            SetOmniRit(0, RitStatus);
        }
        public override void SetRitStatus(bool ritStatus)
        {
            SetOmniRit(RitOffSet, ritStatus);
        }
        /// <summary>
        /// The change is applied to the locally held offset and RIT is switched on. Example: an
        /// offset of 100 and a change of -30 sends 70.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            SetRitAbsolute(RitOffSet + offsetChange);
        }
        public override bool hasRitAbsolute()
        {
            return true;
        }
        public override void SetRitAbsolute(int absRit)
        {
            SetOmniRit(absRit, true);
        }
        private void SetOmniRit(int offset, bool status)
        {
            // RitOffSet is updated before sending and clamped to -8192..8191, so later relative
            // changes start from the clamped value.
            RitOffSet = offset;
            if (RitOffSet < -8192)
            {
                RitOffSet = -8192;
            }
            if (RitOffSet > 8191)
            {
                RitOffSet = 8191;
            }
            // Negative offsets map into 16384..32767. Example: -100 becomes 32668 and is sent as
            // high byte 127 and low byte 156.
            int ritConverted = RitOffSet < 0 ? 32768 + RitOffSet : RitOffSet;
            byte high = (byte)(ritConverted / 256);
            byte low = (byte)(ritConverted % 256);

            var rit = new byte[] { (byte)'*', (byte)'L', (byte)(status ? 0x01 : 0x00), high, low, 0x0D };
            Send(rit);
        }
        public override void SetTXStatus(bool txStatus)
        {
            byte[] prefix = new byte[] { (byte)'*', (byte)'T', (byte)0, (byte)0x02, 0x0D };

            // The byte comes from the txStatus argument: 4 when txStatus is true, 0 otherwise.
            prefix[2] = (byte)(txStatus ? 4 : 0);
            Send(prefix);
        }
        /// <summary>
        /// When the port is closed the write is dropped silently, with no queue or retry.
        /// </summary>
        private void Send(byte[] cmd)
        {
            if (_comPort.IsOpen)
            {
                _comPort.Write(cmd, 0, cmd.Length);
            }
        }
    }
}
