/*
 * Turns a FlexRadio text command stream into radio state and sends the matching text commands back
 * over a COMPort. Each received chunk is appended to a character buffer. Every command ending in
 * ';' is cut off the front and handed to process_rx_buffer, which raises a command event and then
 * decodes IF, FB and ZZME replies into the inherited VFO, mode, split, TX and RIT properties. The
 * Set and Request methods mostly write fixed strings and only do so while the port is open.
 * Several of them also update the local property first, so local state can differ from the radio's
 * until the next poll reply corrects it.
 */
using System;

namespace DralaZa.CATTRX
{
    public class CAT_FLEXRADIO_OLD : CATCommon
    {
        /// <summary>
        /// Number of received characters still waiting in _rxBuffer, which is also the index where
        /// the next chunk is appended.
        /// </summary>
        private int _rxBufferOffset;
        /// <summary>
        /// Fixed 5000-character receive buffer that is replaced by a fresh array after each command
        /// is consumed or on any error.
        /// </summary>
        private char[] _rxBuffer = new char[5000];
        private readonly char _endSign = ';';

        public static string RadioID = "FlexRadio Old";

        public CAT_FLEXRADIO_OLD()
        {
        }

        /// <summary>
        /// With a null port nothing is wired up, and Initialization must run before any Set or
        /// Request method, because those methods dereference _comPort without a null check.
        /// </summary>
        public CAT_FLEXRADIO_OLD(COMPort comPort)
        {
            if (comPort != null) Initialization(comPort);
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            // From here on the port pushes every incoming chunk into ReceiveData.
            _comPort.DataReceivedEvent += ReceiveData;
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // If more than 5000 characters pile up without a terminator, this copy throws and
                // the catch below drops everything buffered.
                Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.Length);
                _rxBufferOffset += rxData.Length;
                // Searching the whole array is sound because each fresh buffer holds only default
                // characters past the offset, so the only ';' found is a real terminator.
                var cmdEnd = Array.IndexOf(_rxBuffer, _endSign);
                while (cmdEnd >= 0)
                {
                    // Commands are always taken from index 0, so any text before the first ';'
                    // becomes part of that command.
                    process_rx_buffer(0, cmdEnd);
                    cmdEnd = Array.IndexOf(_rxBuffer, _endSign);
                }
            }
            catch
            {
                // On any failure all buffered input is discarded and parsing restarts from an
                // empty buffer.
                _rxBuffer = new char[5000];
                _rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Consumes the characters from _cmdPos through _cmdEnd (inclusive) as one command, shifts
        /// the rest into a new buffer, and then decodes the command into properties.
        /// </summary>
        private void process_rx_buffer(int _cmdPos, int _cmdEnd)
        {
            try
            {
                // Example: buffer "FB00014074000;IF" with offset 16 and _cmdEnd 13 gives a
                // 14-character command "FB00014074000;".
                var _command = new char[_cmdEnd - _cmdPos + 1];
                Array.Copy(_rxBuffer, _cmdPos, _command, 0, _cmdEnd - _cmdPos + 1);
                var _newBuffer = new char[5000];
                Array.Copy(_rxBuffer, _cmdEnd + 1, _newBuffer, 0, _rxBufferOffset - (_cmdEnd - _cmdPos + 1));
                // Continuing the example, 16 - 14 - 0 leaves an offset of 2, covering the partial
                // "IF" that stays for the next chunk.
                _rxBufferOffset = _rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
                _rxBuffer = _newBuffer;
                if (_rxBufferOffset < 0) _rxBufferOffset = 0;
                // Listeners get the raw text including ';' for every command, even ones that are
                // too short or unknown for the decoding below.
                RaiseCommandEvent(new string(_command));
                var cmd = new string(_command).Replace(";", "");
                var cmdParam = string.Empty;
                double freq;
                var mode = string.Empty;

                // Commands of two characters or fewer after stripping ';' carry no parameters and
                // are only reported through the event.
                if (cmd.Length <= 2) return;
                var cmdID = cmd.Substring(0, 2);

                // The IF fields below are read at fixed positions up to index 32, so shorter IF
                // replies are ignored rather than allowed to throw.
                if (cmdID == "IF" && cmd.Length < 37) return;

                switch (cmdID)
                {
                    case "IF":
                        // Characters 2 to 12 hold the frequency. "00014074000" parses to 14074000
                        // and is stored as 14074, the inverse of the scaling in SetVFOAFrequency.
                        // A failed parse leaves 0, and the stored frequency is then left
                        // unchanged.
                        double.TryParse(cmd.Substring(2, 11), out freq);
                        if (freq != 0) VFOAFrequency = freq / 1000;
                        // The single digit at index 29 selects the mode. Any other digit leaves
                        // VFOAMode unchanged.
                        switch (cmd.Substring(29, 1))
                        {
                            case "1":
                                mode = "LSB";
                                break;
                            case "2":
                                mode = "USB";
                                break;
                            case "3":
                                mode = "CW";
                                break;
                            case "4":
                                mode = "FM";
                                break;
                            case "5":
                                mode = "AM";
                                break;
                            case "6":
                                mode = "RTTY";
                                break;
                            default:
                                mode = string.Empty;
                                break;
                        }
                        if (mode != string.Empty) VFOAMode = mode;

                        // Index 32 is the split flag and index 28 is the TX flag, both set to true
                        // only on "1".
                        IsSplitMode = cmd.Substring(32, 1) == "1";
                        TXStatus = cmd.Substring(28, 1) == "1";
                        // RIT fields are applied only while VFO A is active. Otherwise RitStatus
                        // is forced off and RitOffSet is left as it was.
                        if (ActiveVFO == "A")
                        {
                            RitStatus = cmd.Substring(23, 1) == "1";
                            if (RitStatus)
                            {
                                int ritOffset;
                                // Index 17 is the sign and 18 to 22 are five digits. For example
                                // "-" followed by "00120" gives -120. Unparsable digits reset the
                                // offset to 0.
                                if (int.TryParse(cmd.Substring(18, 5), out ritOffset))
                                    RitOffSet = cmd.Substring(17, 1) == "-" ? -ritOffset : ritOffset;
                                else
                                    RitOffSet = 0;
                            }
                            else
                                RitOffSet = 0;
                        }
                        else
                            RitStatus = false;
                        break;

                    case "FB":
                        // Everything after "FB" is the VFO B frequency, with the same division by
                        // 1000 and the same skip on zero as in the IF case.
                        double.TryParse(cmd.Substring(2), out freq);
                        if (freq != 0) VFOBFrequency = freq / 1000;
                        break;

                    case "ZZ":

                        // Only ZZME replies are decoded. Any other ZZ command is reported through
                        // the event and otherwise ignored.
                        if (cmd.Substring(2, 2) == "ME")
                        {
                            // mode data
                            cmdParam = cmd.Substring(4);
                            // Several codes share one mode name. Every code that SetVFOBMode sends
                            // ("00", "01", "03", "05", "06", "30") is in this table, so a
                            // read-back matches what was set.
                            switch (cmdParam)
                            {
                                case "00":
                                    mode = "LSB";
                                    break;
                                case "10":
                                    mode = "AM";
                                    break;
                                case "30":
                                    mode = "RTTY";
                                    break;
                                case "01":
                                    mode = "USB";
                                    break;
                                case "11":
                                    mode = "FM";
                                    break;
                                case "03":
                                    mode = "CW";
                                    break;
                                case "04":
                                    mode = "CW";
                                    break;
                                case "05":
                                    mode = "FM";
                                    break;
                                case "12":
                                    mode = "FM";
                                    break;
                                case "06":
                                    mode = "AM";
                                    break;
                                case "09":
                                    mode = "RTTY";
                                    break;
                                default:
                                    mode = string.Empty;
                                    break;
                            }
                            if (mode != string.Empty) VFOBMode = mode;
                        }
                        break;
                }
            }
            catch
            {
                // The buffer was already swapped before decoding, so a decoding error here also
                // throws away any later commands still waiting in it.
                _rxBuffer = new char[5000];
                _rxBufferOffset = 0;
            }
        }

        public override bool IsFlexRadio()
        {
            return true;
        }

        public override void SetFlexDAX(bool enable)
        {
            // Like every sender below, this writes only while the port is open. Nothing is queued
            // for later.
            if (_comPort.IsOpen)
                _comPort.Write(enable ? "ZZDX1;" : "ZZDX0;");
        }

        public override void RequestVFOAFrequency()
        {
            if (_comPort.IsOpen)
                _comPort.Write("IF;");
        }

        public override void RequestVFOBFrequency()
        {
            if (_comPort.IsOpen)
                _comPort.Write("FB;");
        }

        public override void RequestVFOBMode()
        {
            if (_comPort.IsOpen)
                _comPort.Write("ZZME;");
        }

        public override void SetVFOAFrequency(double _frequency)
        {
            VFOAFrequency = _frequency;
            // Example: 14074.5 becomes 14074500 and is formatted as the 11 digits "00014074500".
            var _freqStr = (_frequency * 1000).ToString("00000000000");
            // The frequency command is followed by ZZRC, the same command ClearRit sends.
            if (_comPort.IsOpen)
                _comPort.Write("FA" + _freqStr + ";" + "ZZRC;");
        }

        public override void SetVFOBFrequency(double _frequency)
        {
            VFOBFrequency = _frequency;
            var _freqStr = (_frequency * 1000).ToString("00000000000");
            // VFO B uses ZZFB and is followed by ZZRW+00000, the same suffix SelectVFO sends when
            // switching to B.
            if (_comPort.IsOpen)
                _comPort.Write("ZZFB" + _freqStr + ";" + "ZZRW+00000;");
        }

        public override void SetVFOAMode(string _mode)
        {
            // The property is stored before the mode is checked, so an unknown mode still changes
            // VFOAMode locally even though nothing is sent.
            VFOAMode = _mode;
            string flexMode;
            switch (_mode)
            {
                case "LSB":
                    flexMode = "00";
                    break;

                case "USB":
                    flexMode = "01";
                    break;

                case "CW":
                    flexMode = "03";
                    break;

                case "FM":
                    flexMode = "05";
                    break;

                case "AM":
                    flexMode = "06";
                    break;

                case "RTTY":
                    flexMode = "30";
                    break;

                default:
                    return;
            }
            // VFO A uses ZZMD, while VFO B uses ZZME with the same mode codes.
            if (_comPort.IsOpen)
                _comPort.Write("ZZMD" + flexMode + ";");
        }

        public override void SetVFOBMode(string _mode)
        {
            VFOBMode = _mode;
            string flexMode;
            switch (_mode)
            {
                case "LSB":
                    flexMode = "00";
                    break;

                case "USB":
                    flexMode = "01";
                    break;

                case "CW":
                    flexMode = "03";
                    break;

                case "FM":
                    flexMode = "05";
                    break;

                case "AM":
                    flexMode = "06";
                    break;

                case "RTTY":
                    flexMode = "30";
                    break;

                default:
                    return;
            }
            if (_comPort.IsOpen)
                _comPort.Write("ZZME" + flexMode + ";");
        }

        public override void SetDiversityStatus(bool diversityStatus)
        {
            DiversityStatus = diversityStatus;
            if (_comPort.IsOpen)
                _comPort.Write("ZZDE" + (diversityStatus ? "1" : "0") + ";");
        }

        public override void SetSubVfoFocus(bool vfoKnobFocus)
        {
            // ActiveVFO changes even when the port is closed, and it controls whether the RIT
            // methods act at all.
            ActiveVFO = vfoKnobFocus ? "B" : "A";
            if (_comPort.IsOpen)
                _comPort.Write(vfoKnobFocus ? "FR1;" : "FR0;");
        }

        public override void SetSubRxStatus(bool subRxStatus)
        {
            SubRxStatus = subRxStatus;
            // Each state sends a fixed group of four ZZ commands in one write.
            if (_comPort.IsOpen)
                _comPort.Write(subRxStatus ? "ZZLB000;ZZLF100;ZZMA0;ZZMB0;" : "ZZLB050;ZZLF050;ZZMA0;ZZMB1;");
        }

        public override void SelectVFO(string _vfo)
        {
            // ActiveVFO is stored even when the port is closed, so the later RIT checks follow
            // this choice.
            ActiveVFO = _vfo;
            if (_comPort.IsOpen)
                if (_vfo == "A")
                    _comPort.Write("FR0;FT0;ZZRC;ZZLB050;ZZMA0;ZZMB1;");
                else
                {
                    // VFO B's stored frequency is written to the radio again before switching
                    // transmit and receive to B.
                    SetVFOBFrequency(VFOBFrequency);
                    _comPort.Write("FR1;FT1;ZZRW+00000;ZZLF050;ZZMA1;ZZMB0;");
                }
        }

        public override void SetSplitMode(bool splitStatus)
        {
            // IsSplitMode is not changed here. It follows the split field of the next IF reply.
            if (_comPort.IsOpen)
            {
                if (splitStatus)
                {
                    SetVFOBFrequency(VFOBFrequency);
                    _comPort.Write("FT1;");
                }
                else
                {
                    _comPort.Write("FT0;");
                }
            }
        }

        public override void ClearRit()
        {
            // The local offset is cleared even when nothing is sent because VFO B is active or the
            // port is closed.
            RitOffSet = 0;
            if (_comPort.IsOpen && ActiveVFO == "A")
                _comPort.Write("ZZRC;");
        }

        public override void SetTXStatus(bool txStatus)
        {
            if (_comPort.IsOpen)
                _comPort.Write(txStatus ? "ZZTX1;" : "ZZTX0;");
        }

        public override void SetRitStatus(bool ritStatus)
        {
            // RIT on or off is sent only while VFO A is active.
            if (_comPort.IsOpen)
                if (ActiveVFO == "A")
                    _comPort.Write(ritStatus ? "ZZRT1;" : "ZZRT0;");
        }

        public override void SetRit(int offsetChange)
        {
            if (ActiveVFO ==
                "A")
            {
                if (!RitStatus) RitOffSet = 0;   // Start Rit-Drift
                // Example: with RIT on and RitOffSet 100, a change of 20 requests an absolute
                // offset of 120. With RIT off, the same change starts from 0 and requests 20.
                SetRitAbsolute(RitOffSet + offsetChange);
            }
        }

        public override void SetRitAbsolute(int rit)
        {
            if (ActiveVFO == "A")
            {
                rit =
                    Math.Max(rit,
                        -99999);   // Flex gibt nur eine 5-stellige Zahl zuruck, darum max Offset von 99.999 Hz verwenden
                rit = Math.Min(rit,
                    99999);   // Flex accepts a max 5 zhif e.g. -99999 up to 99999 wihtout rounding parameters
                // The "+00000;-00000" format gives 120 as "+00120" and -50 as "-00050". ZZRT1 is
                // appended only if RIT was off.
                var cmdStr = "ZZRG" + rit.ToString("+00000;-00000") + ";" + (RitStatus ? "" : "ZZRT1;");
                // Local RIT state is updated before the write, so it changes even when the port is
                // closed.
                RitOffSet = rit;
                RitStatus = true;
                if (_comPort.IsOpen)
                    _comPort.Write(cmdStr);
            }
        }

        public override bool hasRitAbsolute()
        {
            return true;    // FlexRadio allows a frequency shift by a given offset, using. ZZRG
        }

        public override void SendCustomCommand(string chars)
        {
            // The text is written unchanged, so the caller must supply the ';' terminators.
            if (_comPort.IsOpen)
                _comPort.Write(chars);
        }
    }
}
