using System;

namespace DralaZa.CATTRX
{
    /// <summary>
    /// Yaesu FT-1000MP family CAT on the queued CATDriver. Commands are five bytes, four
    /// parameters then the opcode; a frequency is sent as packed BCD in 10 Hz steps, least
    /// significant pair first. "Update" (0x10, P4 = 3) answers both VFO records, 16 bytes each:
    /// bytes 1-4 the frequency in 0.625 Hz steps (big-endian), bytes 5-6 the clarifier offset in
    /// the same steps, byte 7 the mode. "Read flags" (0xFA) answers five bytes, bit 0 of the
    /// first one is split.
    /// </summary>
    public class CATD_YAESU_v10 : CATDriver
    {
        public const int RecordLength = 16;

        private readonly byte[] _rxBuffer = new byte[256];
        private int _rxBufferOffset = 0;
        private int _expected = 0;

        public CATD_YAESU_v10()
        {
            Option_ReadVFOB = true;
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            Initialization();
        }

        /// <summary>
        /// 14074.5 kHz gives 50 74 40 01.
        /// </summary>
        public static byte[] FrequencyToBCD(double frequency)
        {
            string digits = Math.Round(frequency * 100).ToString("00000000");
            byte[] bcd = new byte[4];
            for (int i = 0; i < 4; i++)
                bcd[i] = Convert.ToByte(digits.Substring(6 - i * 2, 2), 16);
            return bcd;
        }

        public static string ModeFromRecord(byte mode)
        {
            switch (mode & 0x07)
            {
                case 0: return "LSB";
                case 1: return "USB";
                case 2: return (mode & 0x80) != 0 ? "CWR" : "CW";
                case 3: return "AM";
                case 4: return "FM";
                case 5: return "RTTY";
                default: return string.Empty;
            }
        }

        private void Command(byte p4, byte opcode, int replyLength)
        {
            Command(new byte[] { 0, 0, 0, p4, opcode }, replyLength);
        }

        private void Command(byte[] command, int replyLength)
        {
            if (!_comPort.IsOpen)
                return;
            _rxBufferOffset = 0;
            _expected = replyLength;
            Send(command, 0, 5, replyLength > 0);
        }

        public override void Driver_RequestVFOAFrequency()
        {
            Command(0x03, 0x10, 2 * RecordLength);
        }

        public override void Driver_RequestVFOBFrequency()
        {
            Driver_RequestVFOAFrequency();
        }

        public override void Driver_RequestVFOAMode()
        {
            Driver_RequestVFOAFrequency();
        }

        public override void Driver_RequestVFOBMode()
        {
            Driver_RequestVFOAFrequency();
        }

        public override void Driver_RequestSplitStatus()
        {
            Command(0x00, 0xFA, 5);
        }

        public override bool ProcessRxData(byte[] buffer, int length)
        {
            if (_expected == 0)
                return false;
            int n = Math.Min(length, _rxBuffer.Length - _rxBufferOffset);
            Array.Copy(buffer, 0, _rxBuffer, _rxBufferOffset, n);
            _rxBufferOffset += n;
            if (_rxBufferOffset < _expected)
                return false;
            byte[] reply = new byte[_expected];
            Array.Copy(_rxBuffer, reply, _expected);
            _rxBufferOffset = 0;
            _expected = 0;
            RaiseCommandEvent(reply);
            if (reply.Length == 5)
            {
                Driver_IsSplitMode = (reply[0] & 0x01) != 0;
                return true;
            }
            for (int vfo = 0; vfo < 2; vfo++)
            {
                int r = vfo * RecordLength;
                double frequency = (uint)((reply[r + 1] << 24) | (reply[r + 2] << 16) | (reply[r + 3] << 8) | reply[r + 4]) * 0.625 / 1000.0;
                int clarifier = (short)((reply[r + 5] << 8) | reply[r + 6]);
                string mode = ModeFromRecord(reply[r + 7]);
                if (vfo == 0)
                {
                    Driver_VFOAFrequency = frequency;
                    Driver_RitOffSet = (int)Math.Round(clarifier * 0.625);
                    if (mode != string.Empty)
                        Driver_VFOAMode = mode;
                }
                else
                {
                    Driver_VFOBFrequency = frequency;
                    if (mode != string.Empty)
                        Driver_VFOBMode = mode;
                }
            }
            return true;
        }

        public override void Driver_SetVFOAFrequency(double frequency)
        {
            byte[] command = new byte[5];
            Array.Copy(FrequencyToBCD(frequency), command, 4);
            command[4] = 0x0A;
            Command(command, 0);
        }

        public override void Driver_SetVFOBFrequency(double frequency)
        {
            byte[] command = new byte[5];
            Array.Copy(FrequencyToBCD(frequency), command, 4);
            command[4] = 0x8A;
            Command(command, 0);
        }

        private static int ModeCode(string mode)
        {
            switch (mode)
            {
                case "LSB": return 0x00;
                case "USB": return 0x01;
                case "CW": return 0x02;
                case "CWR": return 0x03;
                case "AM": return 0x04;
                case "FM": return 0x06;
                case "RTTY": return 0x08;
                default: return -1;
            }
        }

        public override void Driver_SetVFOAMode(string mode)
        {
            int code = ModeCode(mode);
            if (code >= 0)
                Command((byte)code, 0x0C, 0);
        }

        /// <summary>
        /// The 0x80 bit of the mode code addresses VFO B.
        /// </summary>
        public override void Driver_SetVFOBMode(string mode)
        {
            int code = ModeCode(mode);
            if (code >= 0)
                Command((byte)(code | 0x80), 0x0C, 0);
        }

        public override void Driver_SelectVFO(string vfo)
        {
            Command((byte)(vfo == "B" ? 0x01 : 0x00), 0x05, 0);
        }

        public override void Driver_SetSplitMode(bool splitStatus)
        {
            Command((byte)(splitStatus ? 0x01 : 0x00), 0x01, 0);
        }

        public override void Driver_SetTXStatus(bool txStatus)
        {
            Command((byte)(txStatus ? 0x01 : 0x00), 0x0F, 0);
        }

        public override void Driver_SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            Command((byte)(ritStatus ? 0x01 : 0x00), 0x09, 0);
        }

        public override void Driver_ClearRit()
        {
            RitOffSet = 0;
            Command(0xFF, 0x09, 0);
        }

        /// <summary>
        /// Clarifier offset in Hz: P1 P2 the BCD value (low pair first), P3 0xFF for minus.
        /// </summary>
        public override void Driver_SetRit(int offsetChange)
        {
            RitOffSet = Math.Max(-9999, Math.Min(9999, RitOffSet + offsetChange));
            string digits = Math.Abs(RitOffSet).ToString("0000");
            Command(new byte[] { Convert.ToByte(digits.Substring(2, 2), 16), Convert.ToByte(digits.Substring(0, 2), 16), (byte)(RitOffSet < 0 ? 0xFF : 0x00), 0xFF, 0x09 }, 0);
        }

        public override void Driver_SendCustomCommand(byte[] bytes)
        {
            if (_comPort.IsOpen)
                Send(bytes, 0, bytes.Length, NO_RESPONSE);
        }
    }
}
