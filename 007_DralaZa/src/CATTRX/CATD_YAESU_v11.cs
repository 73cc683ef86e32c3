using System;

namespace DralaZa.CATTRX
{
    /// <summary>
    /// Yaesu binary CAT of the FT-817 family on the queued CATDriver. Every command is five
    /// bytes, four parameters then the opcode; a frequency is packed BCD in 10 Hz steps, most
    /// significant digits first. "Read frequency and mode" (0x03) answers five bytes: the
    /// frequency and the mode code. The radio cannot read VFO B, so the subclasses set
    /// Option_VFOBHack and VFO A/B is switched with the toggle command.
    /// </summary>
    public class CATD_YAESU_v11 : CATDriver
    {
        private readonly byte[] _rxBuffer = new byte[64];
        private int _rxBufferOffset = 0;
        private string _radioVFO = "A";

        public CATD_YAESU_v11() { }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            Initialization();
        }

        /// <summary>
        /// 14250.00 kHz gives 01 42 50 00.
        /// </summary>
        public static byte[] FrequencyToBCD(double frequency)
        {
            string digits = Math.Round(frequency * 100).ToString("00000000");
            byte[] bcd = new byte[4];
            for (int i = 0; i < 4; i++)
                bcd[i] = Convert.ToByte(digits.Substring(i * 2, 2), 16);
            return bcd;
        }

        public static double BCDToFrequency(byte[] buffer, int offset)
        {
            string digits = string.Empty;
            for (int i = 0; i < 4; i++)
                digits += buffer[offset + i].ToString("X2");
            return double.Parse(digits) / 100.0;
        }

        private void Command(byte p1, byte p2, byte p3, byte p4, byte opcode, bool response)
        {
            if (_comPort.IsOpen)
                Send(new byte[] { p1, p2, p3, p4, opcode }, 0, 5, response);
        }

        public override void Driver_RequestVFOAFrequency()
        {
            _rxBufferOffset = 0;
            Command(0, 0, 0, 0, 0x03, HAS_RESPONSE);
        }

        public override void Driver_RequestVFOAMode()
        {
            Driver_RequestVFOAFrequency();
        }

        public override bool ProcessRxData(byte[] buffer, int length)
        {
            int n = Math.Min(length, _rxBuffer.Length - _rxBufferOffset);
            Array.Copy(buffer, 0, _rxBuffer, _rxBufferOffset, n);
            _rxBufferOffset += n;
            if (_rxBufferOffset < 5)
                return false;
            byte[] reply = new byte[5];
            Array.Copy(_rxBuffer, reply, 5);
            _rxBufferOffset = 0;
            RaiseCommandEvent(reply);
            Driver_VFOAFrequency = BCDToFrequency(reply, 0);
            string mode;
            switch (reply[4])
            {
                case 0x00: mode = "LSB"; break;
                case 0x01: mode = "USB"; break;
                case 0x02: mode = "CW"; break;
                case 0x03: mode = "CWR"; break;
                case 0x04: mode = "AM"; break;
                case 0x06:
                case 0x08: mode = "FM"; break;
                case 0x0A: mode = "RTTY"; break;
                default: mode = string.Empty; break;
            }
            if (mode != string.Empty)
                Driver_VFOAMode = mode;
            return true;
        }

        public override void Driver_SetVFOAFrequency(double frequency)
        {
            byte[] bcd = FrequencyToBCD(frequency);
            Command(bcd[0], bcd[1], bcd[2], bcd[3], 0x01, NO_RESPONSE);
        }

        public override void Driver_SetVFOAMode(string mode)
        {
            byte code;
            switch (mode)
            {
                case "LSB": code = 0x00; break;
                case "USB": code = 0x01; break;
                case "CW": code = 0x02; break;
                case "CWR": code = 0x03; break;
                case "AM": code = 0x04; break;
                case "FM": code = 0x08; break;
                case "RTTY": code = 0x0A; break;
                default: return;
            }
            Command(code, 0, 0, 0, 0x07, NO_RESPONSE);
        }

        public override void Driver_SetVFOBMode(string mode)
        {
            Driver_SetVFOAMode(mode);
        }

        public override void Driver_SelectVFO(string vfo)
        {
            // the radio only toggles between A and B
            if (vfo != _radioVFO)
            {
                Command(0, 0, 0, 0, 0x81, NO_RESPONSE);
                _radioVFO = vfo;
            }
        }

        public override void Driver_SetSplitMode(bool splitStatus)
        {
            Command(0, 0, 0, 0, (byte)(splitStatus ? 0x02 : 0x82), NO_RESPONSE);
        }

        public override void Driver_SetTXStatus(bool txStatus)
        {
            Command(0, 0, 0, 0, (byte)(txStatus ? 0x08 : 0x88), NO_RESPONSE);
        }

        public override void Driver_SetRitStatus(bool ritStatus)
        {
            RitStatus = ritStatus;
            Command(0, 0, 0, 0, (byte)(ritStatus ? 0x05 : 0x85), NO_RESPONSE);
        }

        public override void Driver_ClearRit()
        {
            RitOffSet = 0;
            Command(0, 0, 0, 0, 0xF5, NO_RESPONSE);
        }

        /// <summary>
        /// Clarifier offset: sign (0 plus, non-zero minus), then the Hz value as four BCD digits
        /// (-120 Hz gives 01 00 01 20).
        /// </summary>
        public override void Driver_SetRit(int offsetChange)
        {
            RitOffSet = Math.Max(-9990, Math.Min(9990, RitOffSet + offsetChange));
            int offset = RitOffSet;
            string digits = Math.Abs(offset).ToString("0000");
            Command((byte)(offset < 0 ? 0x01 : 0x00), 0, Convert.ToByte(digits.Substring(0, 2), 16), Convert.ToByte(digits.Substring(2, 2), 16), 0xF5, NO_RESPONSE);
        }

        public override void Driver_SendCustomCommand(byte[] bytes)
        {
            if (_comPort.IsOpen)
                Send(bytes, 0, bytes.Length, NO_RESPONSE);
        }
    }
}
