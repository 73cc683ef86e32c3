/*
 * Drives a transceiver through the same three-step poll and BCD command frames as CAT_YAESU_FT920,
 * but with one CW mode. Status code 1 always reads as "CW", the mode setters send 0x03 or 0x83 for
 * it, and "CWR" is not accepted. RequestVFOAFrequency opens each cycle, ReceiveData gathers bytes
 * until the current step's reply length arrives, and Process_rx_buffer sends the next request or
 * parses both VFO records. VFOisSwapped, set by SelectVFO, routes status records and commands to
 * the selected VFO.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_YAESU_FT920_OLD : CATCommon
    {
        public static string RadioID = "Yaesu FT-920 Old";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Reply bytes gathered so far, with _rxBufferOffset as the fill count. Every reset
        /// replaces the array instead of clearing it.
        /// </summary>
        private byte[] _rxBuffer = new byte[5000];
        private int _rxBufferOffset;
        private readonly byte[] _txBuffer = new byte[5000];
        private static readonly byte[] _yaesuInfoReq = { Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(3), Convert.ToByte(16) };
        private static readonly byte[] _yaesuOpInfoReq = { Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(2), Convert.ToByte(16) };
        /// <summary>
        /// Opens each poll cycle. The operating-info and VFO-info requests follow from
        /// Process_rx_buffer as each reply arrives.
        /// </summary>
        private static readonly byte[] _yaesuFlagReq = { Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(1), Convert.ToByte(250) };
        /// <summary>
        /// 0 idle, then 1, 2 and 3 while waiting for the replies to the flag, operating-info and
        /// VFO-info requests in turn. Any mismatch or error puts it back to 0.
        /// </summary>
        private int flagRequestLevel;
        private readonly object lockObject = new object();
        private DateTime flagRequestSent = DateTime.UtcNow;
        private DateTime opInfoRequestSent = DateTime.UtcNow;
        private DateTime vfoRequestSent = DateTime.UtcNow;
        private bool ignore2Sec;
        private DateTime startIgnore = DateTime.UtcNow;
        /// <summary>
        /// Kept equal to ActiveVFO == "B". While true, the first status record belongs to VFO B and
        /// each setter sends the other VFO's code.
        /// </summary>
        private bool VFOisSwapped = false;

        public CAT_YAESU_FT920_OLD(COMPort comPort)
        {
            if (comPort != null)
            {
                Initialization(comPort);
            }
        }

        public CAT_YAESU_FT920_OLD()
        {
        }

        /// <summary>
        /// Each call adds another ReceiveData handler to the port, so calling it twice on one port
        /// would append every chunk twice.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);
            ActiveVFO = "A";
            VFOisSwapped = false;
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.GetLength(0));

                _rxBufferOffset = _rxBufferOffset + rxData.GetLength(0);

                // During the 2-second pause, received bytes are appended and then immediately
                // thrown away.
                if (ignore2Sec == true)
                {
                    _rxBuffer = new byte[5000];
                    _rxBufferOffset = 0;
                    return;
                }

                // Step 1 needs exactly 8 bytes and steps 2 and 3 exactly 28. A longer buffer means
                // misaligned data, so it is cleared and the poll goes idle until the next
                // RequestVFOAFrequency.
                while (_rxBufferOffset >= (flagRequestLevel == 1 ? 8 : 28))
                {
                    if ((flagRequestLevel == 1 && _rxBufferOffset != 8) ||
                        ((flagRequestLevel == 2 && _rxBufferOffset != 28) ||
                          (flagRequestLevel == 3 && _rxBufferOffset != 28)))
                    {
                        _rxBuffer = new byte[5000];
                        _rxBufferOffset = 0;
                        flagRequestLevel = 0;
                        return;
                    }

                    lock (lockObject)
                    {
                        Process_rx_buffer();
                    }
                }
            }
            catch
            {
                _rxBuffer = new byte[5000];
                _rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Handles one complete reply for the current step. Only step 3 falls through to parsing,
        /// where buffer1 is the record for the selected VFO and buffer2 the other VFO's.
        /// </summary>
        private void Process_rx_buffer()
        {
            var commandBuffer = new byte[8];
            var buffer1 = new byte[14];
            var buffer2 = new byte[14];

            try
            {
                switch (flagRequestLevel)
                {
                    case 1:
                        {
                            Array.Copy(_rxBuffer, 0, commandBuffer, 0, 8);

                            RaiseCommandEvent(commandBuffer);
                            _rxBuffer = new byte[5000];
                            _rxBufferOffset = 0;

                            // Split is on when the first flag byte's low two bits are 01 or 10.
                            // With 0x02 it is on, with 0x03 it is off.
                            IsSplitMode = (commandBuffer[0] & 0x03) == 0x01 || (commandBuffer[0] & 0x03) == 0x02;

                            // The next request goes out straight away, so the cycle continues
                            // without waiting for another poll call.
                            flagRequestLevel = 2;
                            opInfoRequestSent = DateTime.UtcNow;
                            _comPort.Write(_yaesuOpInfoReq, 0, _yaesuOpInfoReq.Length);
                            return;
                        }
                    case 2:
                        {
                            _rxBuffer = new byte[5000];
                            _rxBufferOffset = 0;
                            flagRequestLevel = 3;
                            vfoRequestSent = DateTime.UtcNow;
                            _comPort.Write(_yaesuInfoReq, 0, _yaesuInfoReq.Length);
                            return;
                        }
                    case 3:
                        {
                            // Bytes 0 to 13 and 14 to 27 are the two VFO records. All 28 bytes are
                            // raised unparsed before the fields are read.
                            Array.Copy(_rxBuffer, 0, buffer1, 0, 14);
                            Array.Copy(_rxBuffer, 14, buffer2, 0, 14);

                            var commandStatus = new byte[28];
                            Array.Copy(_rxBuffer, 0, commandStatus, 0, 28);
                            RaiseCommandEvent(commandStatus);

                            _rxBuffer = new byte[5000];
                            _rxBufferOffset = 0;
                            flagRequestLevel = 0;

                            break;
                        }
                    default:
                        {
                            flagRequestLevel = 0;
                            _rxBuffer = new byte[5000];
                            _rxBufferOffset = 0;
                            return;
                        }
                }
            }
            catch
            {
                flagRequestLevel = 0;
                _rxBuffer = new byte[5000];
                _rxBufferOffset = 0;
                return;
            }

            string ModeFromFT;

            try
            {
                // Four bytes joined as hex text and parsed give a big-endian value. For example,
                // 00 0F 42 40 gives 1,000,000, the lowest frequency accepted, stored as 1000.
                int freq = int.Parse(buffer1[1].ToString("X2") + buffer1[2].ToString("X2") + buffer1[3].ToString("X2") + buffer1[4].ToString("X2"), System.Globalization.NumberStyles.HexNumber);

                // An out-of-range value stops parsing here, leaves the other record unread and
                // starts the pause checked by RequestVFOAFrequency.
                if (freq < 1000000 || freq > 60000000)
                {
                    flagRequestLevel = 0;
                    ignore2Sec = true;
                    startIgnore = DateTime.UtcNow;
                    _rxBuffer = new byte[5000];
                    _rxBufferOffset = 0;
                    return;
                }

                if (!VFOisSwapped)
                {
                    VFOAFrequency = (double)freq / 1000;
                }
                else
                {
                    VFOBFrequency = (double)freq / 1000;
                }

                int rit = int.Parse(buffer1[5].ToString("X2") + buffer1[6].ToString("X2"), System.Globalization.NumberStyles.HexNumber);

                // The 16-bit value wraps to negative above 15983, so 0xFFFF becomes -1.
                RitOffSet = rit > 15983 ? rit - 65536 : rit;

                int tmpMode = buffer1[7] & 0x07;
                bool tmpWide = (buffer1[7] & 0x40) != 0;

                switch (tmpMode)
                {
                    case 0:
                        {
                            ModeFromFT = tmpWide ? "USB" : "LSB";

                            break;
                        }
                    case 1:
                        {
                            // The 0x40 bit is ignored for CW, so every CW report reads as "CW".
                            ModeFromFT = "CW";
                            break;
                        }
                    case 2:
                        {
                            ModeFromFT = "AM";
                            break;
                        }
                    case 3:
                        {
                            ModeFromFT = "FM";
                            break;
                        }
                    default:
                        {
                            ModeFromFT = string.Empty;
                            break;
                        }
                }

                if (ModeFromFT != string.Empty)
                {
                    if (!VFOisSwapped)
                    {
                        VFOAMode = ModeFromFT;
                    }
                    else
                    {
                        VFOBMode = ModeFromFT;
                    }
                }
            }
            catch { }

            try
            {
                // The same decoding as the first record, but routed to the other VFO and without
                // RIT.
                int freq = int.Parse(buffer2[1].ToString("X2") + buffer2[2].ToString("X2") + buffer2[3].ToString("X2") + buffer2[4].ToString("X2"), System.Globalization.NumberStyles.HexNumber);

                if (freq < 1000000 || freq > 60000000)
                {
                    flagRequestLevel = 0;
                    ignore2Sec = true;
                    startIgnore = DateTime.UtcNow;
                    _rxBuffer = new byte[5000];
                    _rxBufferOffset = 0;
                    return;
                }

                if (!VFOisSwapped)
                {
                    VFOBFrequency = (double)freq / 1000;
                }
                else
                {
                    VFOAFrequency = (double)freq / 1000;
                }

                int tmpMode = buffer2[7] & 0x07;
                bool tmpWide = (buffer2[7] & 0x40) != 0;

                switch (tmpMode)
                {
                    case 0:
                        {
                            ModeFromFT = tmpWide ? "USB" : "LSB";

                            break;
                        }
                    case 1:
                        {
                            ModeFromFT = "CW";
                            break;
                        }
                    case 2:
                        {
                            ModeFromFT = "AM";
                            break;
                        }
                    case 3:
                        {
                            ModeFromFT = "FM";
                            break;
                        }
                    default:
                        {
                            ModeFromFT = string.Empty;
                            break;
                        }
                }

                if (ModeFromFT != string.Empty)
                {
                    if (!VFOisSwapped)
                    {
                        VFOBMode = ModeFromFT;
                    }
                    else
                    {
                        VFOAMode = ModeFromFT;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Lifts the pause once it is over 2 seconds old and then polls in the same call. A pending
        /// step blocks a new cycle until 2 seconds after its request was sent.
        /// </summary>
        public override void RequestVFOAFrequency()
        {
            if (ignore2Sec == true)
            {
                if (DateTime.UtcNow.Subtract(startIgnore).TotalSeconds > 2)
                {
                    ignore2Sec = false;
                    flagRequestLevel = 0;   
                    _rxBuffer = new byte[5000];
                    _rxBufferOffset = 0;
                }
                else
                {
                    return;
                }
            }


            if (flagRequestLevel == 1)
            {
                if (DateTime.UtcNow.Subtract(flagRequestSent).TotalSeconds < 2)
                {
                    return;
                }
            }

            if (flagRequestLevel == 2)
            {
                if (DateTime.UtcNow.Subtract(opInfoRequestSent).TotalSeconds < 2)
                {
                    return;
                }
            }

            if (flagRequestLevel == 3)
            {
                if (DateTime.UtcNow.Subtract(vfoRequestSent).TotalSeconds < 2)
                {
                    return;
                }
            }

            // Level and timestamp change only when the port is open and the request is actually
            // written.
            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    flagRequestLevel = 1;
                    flagRequestSent = DateTime.UtcNow;
                    _comPort.Write(_yaesuFlagReq, 0, _yaesuFlagReq.Length);
                }
            }
        }

        /// <summary>
        /// Packs the frequency, rounded to two decimals and scaled by 100, into four BCD bytes, low
        /// pair first. For example, 7040.5 becomes "00704050" and is sent as 50 40 70 00.
        /// </summary>
        public override void SetVFOAFrequency(double _frequency)
        {
            var freqCoded = new byte[4];
            var formattedFreq = (Math.Round(_frequency, 2) * 100).ToString("00000000");

            for (int i = 0; i < 4; i++)
            {
                freqCoded[i] = Convert.ToByte(int.Parse(formattedFreq.Substring(6 - i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            }

            Array.Copy(freqCoded, 0, _txBuffer, 0, 4);
            _txBuffer[4] = Convert.ToByte(!VFOisSwapped ? 0x0a : 0x8a);

            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    _comPort.Write(_txBuffer, 0, 5);
                }
            }
        }

        /// <summary>
        /// The same encoding as SetVFOAFrequency, with 0x8a and 0x0a chosen the other way round.
        /// </summary>
        public override void SetVFOBFrequency(double _frequency)
        {
            var freqCoded = new byte[4];
            var formattedFreq = (Math.Round(_frequency, 2) * 100).ToString("00000000");

            for (int i = 0; i < 4; i++)
            {
                freqCoded[i] = Convert.ToByte(int.Parse(formattedFreq.Substring(6 - i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            }

            Array.Copy(freqCoded, 0, _txBuffer, 0, freqCoded.GetUpperBound(0) + 1);
            _txBuffer[4] = Convert.ToByte(!VFOisSwapped ? 0x8a : 0x0a);


            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    _comPort.Write(_txBuffer, 0, 5);
                }
            }
        }

        /// <summary>
        /// Maps the mode name to a code and sends it with instruction 0x0c. Names other than the
        /// five listed send nothing.
        /// </summary>
        public override void SetVFOAMode(string _mode)
        {
            VFOAMode = _mode;

            byte tmpMode;

            switch (_mode)
            {
                case "LSB":
                    {
                        tmpMode = 0x00;
                        break;
                    }
                case "USB":
                    {
                        tmpMode = 0x01;
                        break;
                    }
                case "CW":
                    {
                        tmpMode = 0x03;
                        break;
                    }
                case "AM":
                    {
                        tmpMode = 0x04;
                        break;
                    }
                case "FM":
                    {
                        tmpMode = 0x06;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }

            if (VFOisSwapped)
            {
                // While swapped, the high bit gives VFO B's code, so CW 0x03 goes out as 0x83.
                tmpMode |= 128;
            }

            var buffer = new byte[5] { 0, 0, 0, tmpMode, 0x0c };

            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    _comPort.Write(buffer, 0, 5);
                }
            }
        }

        public override void SetVFOBMode(string _mode)
        {
            VFOBMode = _mode;

            byte tmpMode;

            switch (_mode)
            {
                case "LSB":
                    {
                        tmpMode = 0x80;
                        break;
                    }
                case "USB":
                    {
                        tmpMode = 0x81;
                        break;
                    }
                case "CW":
                    {
                        tmpMode = 0x83;
                        break;
                    }
                case "AM":
                    {
                        tmpMode = 0x84;
                        break;
                    }
                case "FM":
                    {
                        tmpMode = 0x86;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }

            if (VFOisSwapped)
            {
                // Masking with 0x0f drops the high bit, so 0x84 (AM) goes out as 0x04 while VFO B
                // is selected.
                tmpMode &= 0x0f;
            }

            var buffer = new byte[5] { 0, 0, 0, tmpMode, 0x0c };

            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    _comPort.Write(buffer, 0, 5);
                }
            }
        }

        /// <summary>
        /// The flag is stored locally, and the next flag poll overwrites it with the radio's split
        /// bits.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            IsSplitMode = splitStatus;

            var buffer = new byte[5] { 0, 0, 0, Convert.ToByte(splitStatus ? 0x01 : 0x00), 0x01 };

            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    _comPort.Write(buffer, 0, 5);
                }
            }
        }

        /// <summary>
        /// Resets the local offset to 0 and sends 0xff as the fourth byte with instruction 0x09.
        /// </summary>
        public override void ClearRit()
        {
            RitOffSet = 0;
            var buffer = new byte[5] { 0, 0, 0, 0xff, 0x09 };

            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    _comPort.Write(buffer, 0, 5);
                }
            }
        }

        /// <summary>
        /// RitOffSet is a running total, so successive calls accumulate. For example, +200 then -50
        /// sends 150 as "00150", packed as 50 01 00 FF 09.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            if (!RitStatus)
            {
                SetRitStatus(true);
            }

            RitOffSet = RitOffSet + offsetChange;

            var buffer = new byte[5] { 0, 0, Convert.ToByte(RitOffSet < 0 ? 0xff : 0x00), 0xff, 0x09 };

            string b = Math.Abs(RitOffSet).ToString("00000");

            buffer[0] = Convert.ToByte(int.Parse(b.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            buffer[1] = Convert.ToByte(int.Parse(b.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier));

            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    _comPort.Write(buffer, 0, 5);
                }
            }
        }

        public override void SetRitStatus(bool ritStatus)
        {
            var buffer = new byte[5] { 0, 0, 0, Convert.ToByte(ritStatus ? 0x01 : 0x00), 0x09 };
            RitStatus = ritStatus;

            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    _comPort.Write(buffer, 0, 5);
                }
            }
        }

        /// <summary>
        /// Nothing is sent when the requested VFO is already active, so repeated calls cannot undo
        /// the change.
        /// </summary>
        public override void SelectVFO(string _vfo)
        {
            if (_vfo != ActiveVFO)
            {
                ActiveVFO = _vfo;

                VFOisSwapped = ActiveVFO == "B";

                var buffer = new byte[5] { 0, 0, 0, 0x01, 0x05 };

                if (_comPort.IsOpen)
                {
                    lock (lockObject)
                    {
                        _comPort.Write(buffer, 0, 5);
                    }
                }
            }
        }

        public override void SetTXStatus(bool txStatus)
        {
            var buffer = new byte[5] { 0, 0, 0, Convert.ToByte(txStatus ? 0x01 : 0x00), 0x0f };

            if (_comPort.IsOpen)
            {
                lock (lockObject)
                {
                    _comPort.Write(buffer, 0, 5);
                }
            }
        }
    }
}
