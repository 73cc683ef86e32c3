using System;

namespace DralaZa.CATTRX
{
    /// <summary>
    /// Yaesu FT-1000 / FT-1000D CAT: five-byte commands (four parameters, then the opcode), a
    /// frequency as packed BCD in 10 Hz steps, least significant pair first. The poll asks for
    /// the update of both VFOs (0x10, P4 = 3): two 16-byte records, bytes 1-3 the frequency in
    /// 10 Hz steps (big-endian), bytes 5-6 the clarifier offset in 10 Hz steps, byte 7 the mode.
    /// Flags (0xFA) answer five bytes; bit 0 of the first is split.
    /// </summary>
    public class CAT_YAESU_v9 : CATCommon
    {
        private readonly byte[] _rxBuffer = new byte[256];
        private int _rxBufferOffset = 0;
        private int _expected = 0;
        private DateTime _requestSent = DateTime.MinValue;
        private readonly object _lock = new object();

        public CAT_YAESU_v9() { }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
        }

        private void Command(byte p1, byte p2, byte p3, byte p4, byte opcode)
        {
            if (_comPort.IsOpen)
                _comPort.Write(new byte[] { p1, p2, p3, p4, opcode }, 0, 5);
        }

        /// <summary>
        /// A request waits for its answer; after 2 seconds without one a new request may go out.
        /// </summary>
        private void Request(byte p4, byte opcode, int replyLength)
        {
            lock (_lock)
            {
                if (_expected != 0 && DateTime.UtcNow.Subtract(_requestSent).TotalSeconds < 2)
                    return;
                _rxBufferOffset = 0;
                _expected = replyLength;
                _requestSent = DateTime.UtcNow;
                Command(0, 0, 0, p4, opcode);
            }
        }

        public override void ReceiveData(byte[] rxData)
        {
            byte[] reply;
            lock (_lock)
            {
                if (_expected == 0)
                    return;
                int n = Math.Min(rxData.Length, _rxBuffer.Length - _rxBufferOffset);
                Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, n);
                _rxBufferOffset += n;
                if (_rxBufferOffset < _expected)
                    return;
                reply = new byte[_expected];
                Array.Copy(_rxBuffer, reply, _expected);
                _rxBufferOffset = 0;
                _expected = 0;
            }
            RaiseCommandEvent(reply);
            if (reply.Length == 5)
            {
                IsSplitMode = (reply[0] & 0x01) != 0;
                return;
            }
            for (int vfo = 0; vfo < 2; vfo++)
            {
                int r = vfo * CATD_YAESU_v10.RecordLength;
                double frequency = ((reply[r + 1] << 16) | (reply[r + 2] << 8) | reply[r + 3]) / 100.0;
                string mode = CATD_YAESU_v10.ModeFromRecord(reply[r + 7]);
                if (vfo == 0)
                {
                    VFOAFrequency = frequency;
                    RitOffSet = (short)((reply[r + 5] << 8) | reply[r + 6]) * 10;
                    if (mode != string.Empty)
                        VFOAMode = mode;
                }
                else
                {
                    VFOBFrequency = frequency;
                    if (mode != string.Empty)
                        VFOBMode = mode;
                }
            }
        }

        public override void RequestVFOAFrequency()
        {
            Request(0x03, 0x10, 2 * CATD_YAESU_v10.RecordLength);
        }

        public override void RequestSplitStatus()
        {
            Request(0x00, 0xFA, 5);
        }

        public override void SetVFOAFrequency(double frequency)
        {
            VFOAFrequency = frequency;
            byte[] bcd = CATD_YAESU_v10.FrequencyToBCD(frequency);
            Command(bcd[0], bcd[1], bcd[2], bcd[3], 0x0A);
        }

        public override void SetVFOBFrequency(double frequency)
        {
            VFOBFrequency = frequency;
            byte[] bcd = CATD_YAESU_v10.FrequencyToBCD(frequency);
            Command(bcd[0], bcd[1], bcd[2], bcd[3], 0x8A);
        }

        /// <summary>
        /// Mode codes: 0 LSB, 1 USB, 2 CW, 4 AM, 6 FM, 8 RTTY; the 0x80 bit addresses VFO B.
        /// </summary>
        private void SetMode(string mode, byte vfoBit)
        {
            byte code;
            switch (mode)
            {
                case "LSB": code = 0x00; break;
                case "USB": code = 0x01; break;
                case "CW": code = 0x02; break;
                case "AM": code = 0x04; break;
                case "FM": code = 0x06; break;
                case "RTTY": code = 0x08; break;
                default: return;
            }
            Command(0, 0, 0, (byte)(code | vfoBit), 0x0C);
        }

        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            SetMode(mode, 0x00);
        }

        public override void SetVFOBMode(string mode)
        {
            VFOBMode = mode;
            SetMode(mode, 0x80);
        }

        public override void SelectVFO(string vfo)
        {
            ActiveVFO = vfo;
            Command(0, 0, 0, (byte)(vfo == "B" ? 0x01 : 0x00), 0x05);
        }

        public override void SetSplitMode(bool splitStatus)
        {
            IsSplitMode = splitStatus;
            Command(0, 0, 0, (byte)(splitStatus ? 0x01 : 0x00), 0x01);
        }

        public override void SetTXStatus(bool txStatus)
        {
            TXStatus = txStatus;
            Command(0, 0, 0, (byte)(txStatus ? 0x01 : 0x00), 0x0F);
        }

        public override void SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            Command(0, 0, 0, (byte)(ritStatus ? 0x01 : 0x00), 0x09);
        }

        public override void ClearRit()
        {
            RitOffSet = 0;
            Command(0, 0, 0, 0xFF, 0x09);
        }

        /// <summary>
        /// Clarifier offset in Hz: P1 P2 the BCD value (low pair first), P3 0xFF for minus.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            RitOffSet = Math.Max(-9999, Math.Min(9999, RitOffSet + offsetChange));
            if (!RitStatus)
                SetRitStatus(true);
            string digits = Math.Abs(RitOffSet).ToString("0000");
            Command(Convert.ToByte(digits.Substring(2, 2), 16), Convert.ToByte(digits.Substring(0, 2), 16), (byte)(RitOffSet < 0 ? 0xFF : 0x00), 0xFF, 0x09);
        }

        public override void SendCustomCommand(byte[] bytes)
        {
            if (_comPort.IsOpen)
                _comPort.Write(bytes, 0, bytes.Length);
        }
    }
}
